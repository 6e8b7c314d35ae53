/*
 * Runs one match on top of the shared static Items state. Initialize resets that state and the
 * camera. LoadContent loads minimap, objects, fleets and HUD assets before AI.Initialize. Each
 * unpaused Update advances the controller-image fade, objects, fleets, AI, minimap, income and the
 * win check, then moves the camera. Draw renders the money and income HUD, the world, the fading
 * controller image and the pause overlay. endGame is set here on Back while paused or on a click
 * after the match ends, and is never cleared in this class.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace SpacePC
{
    public class Level
    {
        /// <summary>
        /// Ten income pips; each source rectangle's X, 0 or 15, selects one of two 15-pixel-wide
        /// frames of the income texture.
        /// </summary>
        Vector2[] incomePosition = new Vector2[10];
        Rectangle[] incomeSource = new Rectangle[10];

        Texture2D controller;
        Rectangle controllerRectangle;
        /// <summary>
        /// Tint and alpha of the controller image; it is drawn only while A &gt; 0, and Start
        /// cannot toggle pause until A reaches 0.
        /// </summary>
        public Color controllerColor;
        /// <summary>
        /// Frames to wait before controllerColor starts fading; 0 means the fade runs every
        /// unpaused frame.
        /// </summary>
        public int controllerTimer;
        Texture2D blank;
        public bool paused;
        /// <summary>
        /// Kept from the previous Update so Start toggles pause once per press, not every frame it
        /// is held.
        /// </summary>
        GamePadState prevGamePad;

        /// <summary>
        /// Their controller fields decide defeat or victory in WinOrLose, so both must be assigned
        /// before the first Update.
        /// </summary>
        public Planet homePlanet;
        public Planet enemyHomePlanet;

        public SpriteFont text;
        public bool gameOver;
        public string gameOverText;

        public SpriteFont endGameText;
        public bool endGame;

        Texture2D income;
        public int incomeCharge;

        Cue cue;
        /// <summary>
        /// Latches after the first defeat or victory so the sound cue plays once; Initialize clears
        /// it for the next match.
        /// </summary>
        public bool gameEnd;

        public Level()
        {

        }

        public void Initialize()
        {
            Items.Initialize();
            gameEnd = false;
            Items.Camera = new Vector2(-1920, -1200);
        }

        public void LoadContent(ContentManager Content)
        {
            Items.miniMap.LoadContent(Content);
            Items.miniMapCamera.LoadContent(Content);

            foreach (Obj o in Items.objList)
                o.LoadContent(Content);

            foreach (Fleet f in Items.fleetList)
                f.LoadContent(Content);

            text = Content.Load<SpriteFont>("text");
            endGameText = Content.Load<SpriteFont>("gameOver");

            controller = Content.Load<Texture2D>("controller");
            // Also used as the source rectangle of the pause overlay, so that overlay has the
            // controller image's size.
            controllerRectangle = new Rectangle(0, 0, controller.Width, controller.Height);

            income = Content.Load<Texture2D>("income");

            for (int i = 0; i < incomePosition.Length; i++)
            {
                // Pips are spaced 20 pixels apart from x 210, so pip 3 sits at (270, 108).
                incomePosition[i] = new Vector2(210 + i * 20, 108);
                incomeSource[i] = new Rectangle(0, 0, 15, 20);
            }

            blank = Content.Load<Texture2D>("blank");

            // Runs after the objects and fleets have loaded their content.
            AI.Initialize();
        }

        public void UnloadContent()
        {

        }

        public void Update(GameTime gameTime)
        {
            if (paused == false)
            {
                if (controllerTimer > 0)
                    controllerTimer -= 1;

                // Each channel drops by 1 per frame, so after ControllerScreenStart the image
                // stays for 200 frames, then takes 255 more to vanish from white. Meanwhile the
                // music climbs 0.001 per frame, about 700 frames from 0 to 0.7.
                if (controllerTimer == 0)
                {
                    if (controllerColor.A > 0)
                        controllerColor.A -= 1;
                    if (controllerColor.B > 0)
                        controllerColor.B -= 1;
                    if (controllerColor.G > 0)
                        controllerColor.G -= 1;
                    if (controllerColor.R > 0)
                        controllerColor.R -= 1;

                    if (Items.musicVolume < 0.7f)
                        Items.musicVolume += 0.001f;
                }

                // Fixed order: objects, fleets, AI, minimap, money, win check, camera; this whole
                // block is skipped while paused.
                foreach (Obj o in Items.objList)
                    o.Update(gameTime);

                foreach (Fleet f in Items.fleetList)
                    f.Update(gameTime);

                AI.Update(gameTime);

                UpdateMiniMap(gameTime);
                UpdateMoney();
                WinOrLose();

                Items.moveCamera();
            }

            // Read even while paused so Start can unpause and Back can leave.
            GamePadState gamePad = GamePad.GetState(Items.controller);

            // True only on the frame Start goes from released to pressed.
            if (GamePad.GetState(Items.controller).Buttons.Start == ButtonState.Pressed &&
                prevGamePad.Buttons.Start != ButtonState.Pressed &&
                controllerColor.A == 0)
            {
                if (paused == false)
                {
                    paused = true;
                }
                else
                    paused = false;
            }

            // Back is not edge-checked: any frame it is held while paused sets endGame.
            if (paused == true &&
                GamePad.GetState(Items.controller).Buttons.Back == ButtonState.Pressed)
            {
                endGame = true;
            }

            prevGamePad = gamePad;
        }

        public void Draw(SpriteBatch spriteBatch)
        {
            spriteBatch.DrawString(text,
                                   "Z  :  " + Items.money,
                                   new Vector2(70, 70),
                                   Color.Yellow,
                                   0, Vector2.Zero, 1, 0, 0.1f);
            spriteBatch.DrawString(text,
                                   "INCOME ", 
                                   new Vector2(70, 100),
                                   Color.Red,
                                   0, Vector2.Zero, 1, 0, 0.1f);

            // Centred on (640, 300) by using half the measured text size as the origin.
            if (gameOver == true)
                spriteBatch.DrawString(endGameText,
                                       gameOverText,
                                       new Vector2(640, 300),
                                       Color.Yellow,
                                       0, endGameText.MeasureString(gameOverText) / 2, 1, 0, 1);
            if (gameOver == true)
                spriteBatch.DrawString(endGameText,
                                       "PRESS A TO CONTINUE",
                                       new Vector2(640, 375),
                                       Color.Green,
                                       0, endGameText.MeasureString("PRESS A TO CONTINUE") / 2,
                                       0.5f,
                                       0, 1);

            Items.miniMap.Draw(spriteBatch);
            Items.miniMapCamera.Draw(spriteBatch);

            foreach (Obj o in Items.objList)
                o.Draw(spriteBatch);

            foreach (Fleet f in Items.fleetList)
                f.Draw(spriteBatch);

            for (int i = 0; i < incomePosition.Length; i++)
                spriteBatch.Draw(income, incomePosition[i], incomeSource[i], Color.Red,
                                 0, Vector2.Zero, 1, 0, 0.1f);

            // The controller image is skipped once its alpha has faded to 0.
            if (controllerColor.A > 0)
                spriteBatch.Draw(controller, Vector2.Zero, controllerRectangle, controllerColor,
                                 0, Vector2.Zero, 1, 0, 1);

            if (paused == true)
            {
                // Translucent white (alpha 150) over the controller image's area, at depth 0.99,
                // under the PAUSED text drawn at depth 1.
                spriteBatch.Draw(blank, Vector2.Zero, controllerRectangle, 
                    new Color(255, 255, 255, 150), 0, Vector2.Zero, 1, 0, 0.99f);

                if (paused == true)
                {
                    spriteBatch.DrawString(endGameText,
                                   "PAUSED",
                                   new Vector2(640, 300),
                                   Color.Yellow,
                                   0, endGameText.MeasureString("PAUSED") / 2, 1, 0, 1);

                    // The origin comes from the first line only, so the two-line block is centred
                    // on that line's width.
                    spriteBatch.DrawString(endGameText,
                                   "START : CONTINUE \n     BACK : MENU",
                                   new Vector2(640, 375),
                                   Color.Green,
                                   0, endGameText.MeasureString("START : CONTINUE") / 2,
                                   0.5f,
                                   0, 1);
                }
            }
        }

        public void UpdateMiniMap(GameTime gameTime)
        {
            // Camera is subtracted from the fixed screen offsets 70 and 650, so the minimap's
            // position moves with the camera.
            Items.miniMap.position.X = (70 + (Items.miniMap.texture.Width / 2)) - Items.Camera.X;
            Items.miniMap.position.Y = (650 - (Items.miniMap.texture.Height / 2)) - Items.Camera.Y;

            // The camera marker is placed at one tenth of the camera offset, truncated to int,
            // inside the minimap. For example, Camera.X = -1920 puts the marker's left edge 192
            // pixels right of the minimap's left edge; adding half the marker width makes that
            // edge, not the centre, land there.
            Items.miniMapCamera.position.X =
                (int)(Items.Camera.X * -0.1) +
                (Items.miniMap.position.X - Items.miniMap.texture.Width / 2) +
                Items.miniMapCamera.texture.Width / 2;
            Items.miniMapCamera.position.Y =
                (int)(Items.Camera.Y * -0.1) +
                (Items.miniMap.position.Y - Items.miniMap.texture.Height / 2) +
                Items.miniMapCamera.texture.Height / 2;

            Items.miniMapCamera.Update(gameTime);
            Items.miniMap.Update(gameTime);
        }

        /// <summary>
        /// Each call adds 1 to incomeTimer. Once the timer exceeds incomeInterval it resets to 0,
        /// and every planet's income is paid to its owner, player or enemy. Items.Planets holds
        /// indices into objList, and each of those entries is cast to Planet.
        /// </summary>
        public void UpdateMoney()
        {
            UpdateIncome();

            Items.incomeTimer += 1;
            if (Items.incomeTimer > Items.incomeInterval)
            {
                Items.incomeTimer = 0;
                for (int i = 0; i < Items.Planets.Length; i++)
                {
                    Planet p = (Planet)Items.objList[Items.Planets[i]];
                    if (p.controller == Items.player)
                        Items.money += p.income;
                    if (p.controller == Items.enemy)
                        Items.enemyMoney += p.income;
                }
            }
        }

        public void WinOrLose()
        {
            if (homePlanet.controller == Items.enemy)
            {
                gameOver = true;
                gameOverText = "DEFEAT!";
                if (gameEnd == false)
                {
                    cue = Items.soundBank.GetCue("defeat");
                    cue.Play();
                    gameEnd = true;
                }
            }
            else if (enemyHomePlanet.controller == Items.player)
            {
                gameOver = true;
                gameOverText = "VICTORY!";
                if (gameEnd == false)
                {
                    cue = Items.soundBank.GetCue("victory");
                    cue.Play();
                    gameEnd = true;
                }
            }

            if (gameOver == true)
            {
                if (Cursor.leftClicked == true)
                {
                    endGame = true;
                }
            }
        }

        /// <summary>
        /// incomeCharge counts how many 100-frame steps incomeTimer has passed, capped at 9; a
        /// timer of 350 gives 3.
        /// </summary>
        public void UpdateIncome()
        {
            incomeCharge = 0;

            if (Items.incomeTimer >= 100)
                incomeCharge += 1;

            if (Items.incomeTimer >= 200)
                incomeCharge += 1;

            if (Items.incomeTimer >= 300)
                incomeCharge += 1;
            
            if (Items.incomeTimer >= 400)
                incomeCharge += 1;
            
            if (Items.incomeTimer >= 500)
                incomeCharge += 1;
           
            if (Items.incomeTimer >= 600)
                incomeCharge += 1;
            
            if (Items.incomeTimer >= 700)
                incomeCharge += 1;
           
            if (Items.incomeTimer >= 800)
                incomeCharge += 1;

            if (Items.incomeTimer >= 900)
                incomeCharge += 1;
            

            
            // Pip i uses frame X 0 once incomeCharge >= i, else X 15. Pip 0 is never changed here
            // and keeps the X 0 set in LoadContent.
            if (incomeCharge >= 1)
                incomeSource[1].X = 0;
            else
                incomeSource[1].X = 15;

            
            if (incomeCharge >= 2)
                incomeSource[2].X = 0;
            else
                incomeSource[2].X = 15;

            
            if (incomeCharge >= 3)
                incomeSource[3].X = 0;
            else
                incomeSource[3].X = 15;

            
            if (incomeCharge >= 4)
                incomeSource[4].X = 0;
            else
                incomeSource[4].X = 15;

            
            if (incomeCharge >= 5)
                incomeSource[5].X = 0;
            else
                incomeSource[5].X = 15;

            
            if (incomeCharge >= 6)
                incomeSource[6].X = 0;
            else
                incomeSource[6].X = 15;

            
            if (incomeCharge >= 7)
                incomeSource[7].X = 0;
            else
                incomeSource[7].X = 15;

            
            if (incomeCharge >= 8)
                incomeSource[8].X = 0;
            else
                incomeSource[8].X = 15;

            
            if (incomeCharge >= 9)
                incomeSource[9].X = 0;
            else
                incomeSource[9].X = 15;

        }

        /// <summary>
        /// Shows the controller image at full white for 200 frames before it fades, and mutes the
        /// music so it ramps back up during the fade.
        /// </summary>
        public void ControllerScreenStart()
        {
            controllerColor = Color.White;
            controllerTimer = 200;
            Items.musicVolume = 0;
        }
    }
}
