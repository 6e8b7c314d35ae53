/*
 * Runs a ten-level scripted campaign on top of the shared Items state. Update reads the gamepad
 * for pausing, advances the fade and controller overlays, and runs the current level's script. It
 * then updates every object and fleet, calls AI.Update, and updates the minimap, money and camera.
 * Draw renders the HUD, the overlays and the dialogue box. Each LevelXInitialize rewrites the
 * shared pools, money, planets and camera for one level; the matching LevelXUpdate fires dialogue,
 * tips and enemy waves at set levelTimer frames and decides victory or defeat. After the player
 * clicks and the fade is nearly opaque, the script calls the next Initialize or the same one
 * again. Level scripts move ships only through pooled objects in Items, using CreateShip,
 * AddToFleet, AttackCommand and MoveCommand; TextBoxDraw opens a dialogue box that freezes the
 * game until Start is pressed.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.GamerServices;

namespace SpacePC
{
    /// <summary>
    /// Most of the state this class changes lives in the static Items and AI classes, so what a
    /// level sets up stays in place after the level ends until the next Initialize overwrites it.
    /// </summary>
    public class Campaign
    {
        /// <summary>
        /// Chooses which LevelXUpdate Update dispatches to. In this class it is assigned only
        /// inside the LevelXInitialize methods, so changing level means calling the next Initialize
        /// rather than setting this field directly.
        /// </summary>
        public enum Level { One, Two, Three, Four, Five, Six, Seven, Eight, Nine, Ten }

        /// <summary>
        /// Speaker name passed to TextBoxDraw. Update maps "Industry", "Economy", "Military",
        /// "Enemy" and "Ally" to a portrait column; any other value keeps whichever column was
        /// chosen last.
        /// </summary>
        public string characters;
        /// <summary>
        /// Sheet of 250x250 speaker portraits laid side by side; charSource.X selects one portrait
        /// and charRectangle puts it at the text box's top-left corner.
        /// </summary>
        private Texture2D charactersTexture;
        private Rectangle charRectangle;
        private Rectangle charSource;

        /// <summary>
        /// One-shot flags that let a conditional dialogue line fire once per level attempt. Every
        /// LevelXInitialize clears them, and the scripts here read only index 0.
        /// </summary>
        bool[] textIsDone = new bool[5];

        /// <summary>
        /// Screen rectangle of the dialogue box, set in LoadContent so that it is centred on x 640
        /// with its top at y 400.
        /// </summary>
        private Rectangle TextBoxRectangle;
        private Rectangle TextBoxSource;
        private Texture2D TextBox;
        /// <summary>
        /// While true, Update sets freeze every frame, which stops the game logic, and a Start
        /// press closes the box.
        /// </summary>
        private bool TextBoxOn;
        /// <summary>
        /// Raw dialogue text as passed to TextBoxDraw, before ParseText inserts line breaks.
        /// </summary>
        private string TextBoxText;
        /// <summary>
        /// Area inside the box where the typed text is drawn; its width is the wrap limit that
        /// ParseText uses.
        /// </summary>
        private Rectangle TextRectangle;
        /// <summary>
        /// Font used for dialogue text; ParseText measures with it, so LoadContent must run before
        /// any TextBoxDraw.
        /// </summary>
        private SpriteFont type;
        /// <summary>
        /// TextBoxText with line breaks inserted by ParseText; typedText is the prefix of it
        /// revealed so far.
        /// </summary>
        private string parsedText;
        private string typedText;
        /// <summary>
        /// Fractional count of revealed characters, kept as a double so that frames shorter than
        /// one character's delay still build up partial progress.
        /// </summary>
        private double typedTextLength;
        /// <summary>
        /// Milliseconds per revealed character; a value of zero shows the whole text on the next
        /// frame.
        /// </summary>
        private int delayInMilliseconds;
        /// <summary>
        /// Set once every character is shown, which stops the typing step and its sound restarts.
        /// </summary>
        private bool isDoneDrawing;

        /// <summary>
        /// Full-screen controller picture started by ControllerScreenStart. It holds for
        /// controllerTimer frames, then fades one colour step per frame, and Update refuses the
        /// Start pause toggle until its alpha reaches zero.
        /// </summary>
        private Texture2D controller;
        private Rectangle controllerRectangle;
        public Color controllerColor;
        public int controllerTimer;

        /// <summary>
        /// Fade overlay. StartDarken sets blankColor.A to 1; Update raises it to 255, holds it
        /// there for darkTimer frames, then lowers it to 0. darken marks the falling half.
        /// </summary>
        private Texture2D blank;
        private bool darken;
        private int darkTimer;
        private Color blankColor;

        /// <summary>
        /// HUD font for money, the INCOME label and tips.
        /// </summary>
        public SpriteFont text;
        /// <summary>
        /// gameOver is set by the level scripts when a win or loss condition holds, and
        /// gameOverText is the outcome they compare against "VICTORY!", "DEFEAT!" or
        /// "CONGRATULATIONS!".
        /// </summary>
        public bool gameOver;
        public string gameOverText;
        public SpriteFont endGameText;
        /// <summary>
        /// Set when Back is pressed while paused; Campaign only sets it and leaves the response to
        /// its caller.
        /// </summary>
        public bool endGame;
        public Level level;
        /// <summary>
        /// Frames since the level began, counting only frames that are neither paused nor frozen.
        /// Scripts compare it with exact values, so each timed event fires on a single frame.
        /// </summary>
        public int levelTimer;
        /// <summary>
        /// Hint text drawn while tipOn is true. Levels One and Two also use its exact contents as
        /// the current step of their scripted sequence, so any change to the wording must be made
        /// in both the assignments and the comparisons.
        /// </summary>
        public string tip;
        public bool tipOn;
        /// <summary>
        /// Frame countdown used for scripted delays and alien spawn cycles. Update lowers it only
        /// while it is at least 0, so it settles at -1 and "&lt;= 0" tests keep passing until a
        /// script reloads it.
        /// </summary>
        public int attackBuffer;
        public int attackBufferInterval = 200;

        /// <summary>
        /// Survival clock for Levels Four and Nine, counted in updated frames: 60 ticks of
        /// miliseconds make one second and 60 seconds make one minute.
        /// </summary>
        public int minutes;
        public int seconds;
        public int miliseconds;

        /// <summary>
        /// One-shot flags for the level scripts, cleared by every LevelXInitialize; Level Two uses
        /// indexes 0 to 3.
        /// </summary>
        public bool[] action = new bool[20];
        /// <summary>
        /// Detection areas. When a player fleet or ship overlaps one (Level Two), or the home
        /// planet overlaps one (Levels Four and Nine), enemy fleets are ordered to attack.
        /// </summary>
        public Rectangle[] AttackRectangle = new Rectangle[20];

        /// <summary>
        /// Ten income pips drawn at x = 210 + 20k, y 108. UpdateIncome sets the source X of pips 1
        /// to 9 to 0 or 15 as Items.incomeTimer fills, and incomeCharge holds how many of those
        /// pips are charged.
        /// </summary>
        private Texture2D income;
        Vector2[] incomePosition = new Vector2[10];
        Rectangle[] incomeSource = new Rectangle[10];
        public int incomeCharge;

        /// <summary>
        /// Cue most recently started: the typing sound, or the victory or defeat sound. Each use
        /// replaces it with a fresh cue from GetCue.
        /// </summary>
        private Cue cue;
        /// <summary>
        /// Limits the victory or defeat sound to one play per outcome, because the checks that set
        /// gameOver run on every frame.
        /// </summary>
        bool gameEnd;

        /// <summary>
        /// Set when the player clicks after Level Ten's final win; Campaign does not read it.
        /// </summary>
        public bool campaignEnd;

        /// <summary>
        /// paused is the player's Start toggle; freeze follows the text box being open. Either one
        /// skips the whole game-logic block in Update.
        /// </summary>
        public bool paused;
        private bool freeze;

        /// <summary>
        /// Gamepad state from the previous frame, used so that Start reacts only on the frame it
        /// goes down.
        /// </summary>
        private GamePadState prevGamePad;

        /// <summary>
        /// Both flags are set true in LevelFourInitialize; this class only assigns them.
        /// </summary>
        public bool showPurchase;
        public bool pastTrialPeriod;

        /// <summary>
        /// Empty; all setup happens in Initialize and LoadContent.
        /// </summary>
        public Campaign()
        {

        }

        /// <summary>
        /// Prepares audio and the shared pools. It must run before Update handles a text box,
        /// because the typing step reads cue.IsPlaying.
        /// </summary>
        public void Initialize()
        {
            cue = Items.soundBank.GetCue("textWriting");
            Items.CampaignInitialize();
            // AI.AIon starts false; the levels that use it switch it on in their own Initialize
            // or, for Level Six, during the level.
            AI.AIon = false;
            // The null check covers the case where no track has been assigned yet; otherwise the
            // current track stops immediately so that two tracks do not overlap.
            if (Items.music != null)
            {
                Items.music.Stop(AudioStopOptions.Immediate);
            }
            // Items.music is shared, so LevelFiveInitialize can later stop this track and start
            // song2 in the same way.
            Items.music = Items.soundBank.GetCue("song1");
            Items.music.Play();
        }

        /// <summary>
        /// Loads every texture and font, lays out the HUD and the dialogue box, and then starts
        /// level one. The text box geometry is set before LevelOneInitialize, and ParseText depends
        /// on TextRectangle for wrapping.
        /// </summary>
        public void LoadContent(ContentManager Content)
        {
            // LoadContent also walks Items.objList and Items.fleetList, so both lists must be
            // filled before this method runs.
            Items.miniMap.LoadContent(Content);
            Items.miniMapCamera.LoadContent(Content);

            foreach (Obj o in Items.objList)
                o.LoadContent(Content);
            foreach (Fleet f in Items.fleetList)
                f.LoadContent(Content);

            text = Content.Load<SpriteFont>("text");
            endGameText = Content.Load<SpriteFont>("gameOver");

            type = Content.Load<SpriteFont>("typing");

            controller = Content.Load<Texture2D>("controller");
            // Covers the whole controller picture. The same rectangle is reused as the source for
            // the fade and dim overlays drawn with the blank texture.
            controllerRectangle = new Rectangle(0, 0, controller.Width, controller.Height);

            blank = Content.Load<Texture2D>("blank");

            // One income texture holds both pip cells side by side, 15 pixels apart.
            income = Content.Load<Texture2D>("income");
            for (int k = 0; k < incomePosition.Length; k++)
            {
                // Ten pips 20 pixels apart: k = 0 sits at x 210 and k = 9 at x 390, all on y 108.
                incomePosition[k] = new Vector2(210 + k * 20, 108);
                // Every pip starts on the cell at X 0; UpdateIncome later switches pips 1 to 9 to
                // X 15 whenever they are not charged.
                incomeSource[k] = new Rectangle(0, 0, 15, 20);
            }

            TextBox = Content.Load<Texture2D>("TextBox");
            // Centres the box horizontally on x 640 by subtracting half the texture width; for a
            // 1000-pixel-wide texture the left edge would be at 140.
            TextBoxRectangle = new Rectangle(640 - TextBox.Width / 2, 400, TextBox.Width, TextBox.Height);
            // The source rectangle is the whole TextBox texture, so the box is drawn unscaled.
            TextBoxSource = new Rectangle(0, 0, TextBox.Width, TextBox.Height);
            // The text area starts 250 pixels right of the box edge, beside the 250-pixel
            // portrait, and 25 pixels down. That leaves 275 pixels of width and 50 of height as
            // margins; a 1000-pixel-wide box would give text at x 390 with 725 pixels to wrap in.
            TextRectangle = new Rectangle(TextBoxRectangle.X + 250, TextBoxRectangle.Y + 25, TextBox.Width - 275, TextBox.Height - 50);

            charactersTexture = Content.Load<Texture2D>("characters");
            // The portrait fills a 250x250 square at the box's top-left corner, the same 250
            // pixels that TextRectangle skips.
            charRectangle = new Rectangle(TextBoxRectangle.X, TextBoxRectangle.Y, 250, 250);
            // Only the X of this source changes afterwards (in Update), in steps of 250, to pick a
            // speaker.
            charSource = new Rectangle(0, 0, 250, 250);

            // AI.Initialize is called here, and again in the LevelXInitialize methods that set an
            // AI mode.
            AI.Initialize();

            // Because level one is started here, reloading content also restarts the campaign at
            // level one.
            LevelOneInitialize();
        }

        public void UnloadContent()
        {
        }

        /// <summary>
        /// Per-frame order: input and pause first; then, unless paused or frozen, fades, the
        /// controller overlay, the level script, objects, fleets, AI, the minimap, money and the
        /// camera; then the text box. prevGamePad is saved last so that every edge test in this
        /// frame compares against the previous frame.
        /// </summary>
        public void Update(GameTime gameTime)
        {
            GamePadState gamePadState = GamePad.GetState(Items.controller);

            // Start toggles pause only on the frame it goes down, and not while a text box is open
            // or the controller overlay still shows. This test runs before the text box block, so
            // the press that closes a box does not also pause the game.
            if (GamePad.GetState(Items.controller).Buttons.Start == ButtonState.Pressed && prevGamePad.Buttons.Start != ButtonState.Pressed && !TextBoxOn && controllerColor.A == 0)
            {
                if (paused)
                    paused = false;
                else
                    paused = true;
            }

            // Back is read as held rather than as a press edge, and it only counts while paused.
            if (paused && GamePad.GetState(Items.controller).Buttons.Back == ButtonState.Pressed)
            {
                endGame = true;
            }

            // Everything in this block stops while paused or while a text box is open, including
            // levelTimer, attackBuffer and the fade, so scripted events wait for the player.
            if (!paused && !freeze)
            {
                // Fade-in half. StartDarken leaves A at 1, and A then rises by one per frame,
                // reaching 255 after 254 frames. Over those frames the music volume drops by 0.003
                // per frame and is floored at 0.001.
                if (!darken && blankColor.A >= 1)
                {
                    Items.musicVolume -= .003f;
                    if (Items.musicVolume <= .001)
                    Items.musicVolume = .001f;
                    blankColor.A += 1;
                    if (blankColor.A >= 255)
                    {
                        darken = true;
                    }
                }

                // At full opacity the overlay holds for 50 frames, counted by darkTimer. It then
                // falls by one per frame while the music volume rises by 0.003 per frame; A
                // reaching 0 ends the fade.
                if (darken && blankColor.A <= 255)
                {
                    if (darkTimer < 50)
                    {
                        darkTimer++;
                    }
                    if (darkTimer >= 50)
                    {
                        Items.musicVolume += .003f;
                        blankColor.A -= 1;
                        if (blankColor.A <= 0)
                        {
                            darken = false;
                        }
                    }
                }

                // The controller overlay holds at full colour for controllerTimer frames (200
                // after ControllerScreenStart). After that every channel drops by one per frame,
                // so a white overlay has disappeared after 255 more frames.
                if (controllerTimer > 0)
                {
                    controllerTimer--;
                }
                if (controllerTimer == 0)
                {
                    if (controllerColor.A > 0)
                    {
                        controllerColor.A -= 1;
                    }
                    if (controllerColor.B > 0)
                    {
                        controllerColor.B -= 1;
                    }
                    if (controllerColor.G > 0)
                    {
                        controllerColor.G -= 1;
                    }
                    if (controllerColor.R > 0)
                    {
                        controllerColor.R -= 1;
                    }
                    // While the controller overlay fades, or after it has gone, music rises by
                    // 0.001 per frame up to 0.7, but only when no fade overlay is active; starting
                    // from 0 this takes 700 frames.
                    if (Items.musicVolume < 0.7f && blankColor.A == 0)
                    {
                        Items.musicVolume += .001f;
                    }
                }

                // Each level script runs only when level matches it. These are separate if-tests,
                // so a script that switches level by calling the next Initialize lets the new
                // level's update also run in the same frame.
                if (level == Level.One)
                {
                    LevelOneUpdate(gameTime);
                }
                if (level == Level.Two)
                {
                    LevelTwoUpdate(gameTime);
                }
                if (level == Level.Three)
                {
                    LevelThreeUpdate(gameTime);
                }
                if (level == Level.Four)
                {
                    LevelFourUpdate(gameTime);
                }
                if (level == Level.Five)
                {
                    LevelFiveUpdate(gameTime);
                }
                if (level == Level.Six)
                {
                    LevelSixUpdate(gameTime);
                }
                if (level == Level.Seven)
                {
                    LevelSevenUpdate(gameTime);
                }
                if (level == Level.Eight)
                {
                    LevelEightUpdate(gameTime);
                }
                if (level == Level.Nine)
                {
                    LevelNineUpdate(gameTime);
                }
                if (level == Level.Ten)
                {
                    LevelTenUpdate(gameTime);
                }

                // Scripts run before objects update, so commands a script issues take effect in
                // this frame's object and fleet updates.
                foreach (Obj o in Items.objList)
                    o.Update(gameTime);
                foreach (Fleet f in Items.fleetList)
                    f.Update(gameTime);
                AI.Update(gameTime);
                // The minimap is placed after the scripts and objects have run, but before
                // moveCamera, so it uses the camera value from before this frame's camera move.
                UpdateMiniMap(gameTime);
                // Income is paid here, so money does not accumulate while paused or while a
                // dialogue box is open.
                UpdateMoney();

                Items.moveCamera();

                // levelTimer is raised after the script has run. A script's levelTimer == 1 check
                // is therefore first met on the second updated frame after its Initialize.
                levelTimer++;
                // attackBuffer is not lowered below -1, so "<= 0" tests keep passing until a
                // script reloads it.
                if (attackBuffer >= 0)
                {
                    attackBuffer--;
                }
            }

            // This block is outside the paused/frozen block, so typing and the Start check still
            // run while the box itself is freezing the game.
            if (TextBoxOn)
            {
                // Each speaker selects a 250-pixel column of the characters sheet: Economy 0,
                // Enemy 250, Military 500, Industry 750, Ally 1000. An unknown name leaves the
                // previous column.
                switch (characters)
                {
                    case "Industry":
                        charSource.X = 750;
                        break;
                    case "Economy":
                        charSource.X = 0;
                        break;
                    case "Military":
                        charSource.X = 500;
                        break;
                    case "Enemy":
                        charSource.X = 250;
                        break;
                    case "Ally":
                        charSource.X = 1000;
                        break;
                }

                // freeze set here takes effect on the next frame's update; the frame in which the
                // box opened has already run the game logic.
                freeze = true;
                if (!isDoneDrawing)
                {
                    // A zero delay shows the whole text at once. TextBoxDraw always sets 25, so
                    // normal dialogue takes the typing path.
                    if (delayInMilliseconds == 0)
                    {
                        typedText = parsedText;
                        isDoneDrawing = true;
                    }
                    else if (typedTextLength < parsedText.Length)
                    {
                        // Starts a new typing cue whenever the previous one has finished, so the
                        // sound repeats while characters are still being revealed.
                        if (!cue.IsPlaying)
                        {
                            cue = Items.soundBank.GetCue("textWriting");
                            cue.Play();
                        }
                        // Adds elapsed milliseconds divided by the per-character delay. At about
                        // 16.7 ms per frame and 25 ms per character, that is about 0.67 characters
                        // per frame, or 40 per second.
                        typedTextLength += gameTime.ElapsedGameTime.TotalMilliseconds / delayInMilliseconds;
                        if (typedTextLength >= parsedText.Length)
                        {
                            // Clamped so that the Substring below stays within the text.
                            typedTextLength = parsedText.Length;
                            isDoneDrawing = true;
                        }

                        // The double is truncated when converted to int, so a length of 2.67 shows
                        // 2 characters.
                        typedText = parsedText.Substring(0, (int)typedTextLength);
                    }
                }

                // Start closes the box at any point, even before typing finishes. freeze is then
                // cleared on the next frame through the else branch.
                if (GamePad.GetState(Items.controller).Buttons.Start == ButtonState.Pressed && prevGamePad.Buttons.Start != ButtonState.Pressed)
                {
                    TextBoxOn = false;
                }
            }
            else
            {
                freeze = false;
            }
            prevGamePad = gamePadState;
        }

        /// <summary>
        /// Draws HUD text first, then the minimap, world objects, fleets and income pips, then the
        /// overlays: controller picture, fade, pause dim, and the text box with its portrait. The
        /// layer depths (0.1 for the HUD, 0.95 to 1 for overlays) affect stacking only when the
        /// SpriteBatch was begun in a depth-sorting mode.
        /// </summary>
        public void Draw(SpriteBatch spriteBatch)
        {
            Planet p = (Planet)Items.objList[Items.Planets[4]];

            // Money is shown at (70,70) with the label "Z  :  ".
            spriteBatch.DrawString(text, "Z  :  " + Items.money,
            new Vector2(70, 70), Color.Yellow, 0f,
            Vector2.Zero, 1.0f, 0, 0.1f);

            // Only the label is drawn as text; the income amount is shown by the pips drawn
            // further down.
            spriteBatch.DrawString(text, "INCOME ",
            new Vector2(70, 100), Color.Red, 0f,
            Vector2.Zero, 1.0f, 0, 0.1f);

            // The outcome text is hidden while paused, because the PAUSED text takes the same
            // centre position at y 300.
            if (gameOver && !paused)
            {
                // Centred on x 640 by using half the measured string as the origin; the hint below
                // is drawn at half scale.
                spriteBatch.DrawString(endGameText, gameOverText ?? "",
                new Vector2(640, 300), Color.Yellow, 0,
                endGameText.MeasureString(gameOverText) / 2, 1f, 0, 0.99f);

                spriteBatch.DrawString(endGameText, "PRESS A TO CONTINUE",
                new Vector2(640, 375), Color.Green, 0,
                endGameText.MeasureString("PRESS A TO CONTINUE") / 2, 0.5f, 0, 0.99f);
            }

            // The tip is centred on (750,600); multi-line tips are centred on their whole measured
            // block.
            if (tipOn)
            {
                spriteBatch.DrawString(text, tip ?? "",
                new Vector2(750, 600), Color.Yellow, 0,
                text.MeasureString(tip) / 2, 1f, 0, 0.1f);
            }

            // The minimap and its view marker are drawn at the positions UpdateMiniMap computed
            // this frame.
            Items.miniMap.Draw(spriteBatch);
            Items.miniMapCamera.Draw(spriteBatch);

            foreach (Obj o in Items.objList)
                o.Draw(spriteBatch);
            foreach (Fleet f in Items.fleetList)
                f.Draw(spriteBatch);

            // All ten pips are drawn red; which cell each one shows comes from incomeSource, set
            // in UpdateIncome.
            for (int k = 0; k < incomePosition.Length; k++)
            {
                spriteBatch.Draw(income, incomePosition[k], incomeSource[k], Color.Red, 0f, Vector2.Zero, 1f, 0, 0.1f);
            }

            // Drawn only while its alpha is above zero; the same alpha blocks the Start pause
            // toggle in Update.
            if (controllerColor.A > 0)
            {
                spriteBatch.Draw(controller, new Vector2(0, 0),
                controllerRectangle, controllerColor, 0, new Vector2(0, 0), 1f, 0, 1f);
            }
            // The test A > 1 skips the single frame right after StartDarken, when A is still 1.
            if (blankColor.A > 1)
            {
                spriteBatch.Draw(blank, new Vector2(0, 0),
                controllerRectangle, blankColor, 0, new Vector2(0, 0), 1f, 0, 1f);
            }

            // A translucent dim (alpha 150) covers the game whenever it is paused or frozen by a
            // text box; the PAUSED text is added only for a real pause.
            if (paused || freeze)
            {
                spriteBatch.Draw(blank, new Vector2(0, 0),
                controllerRectangle, new Color(255, 255, 255, 150), 0, new Vector2(0, 0), 1f, 0, 0.99f);

                if (paused)
                {
                    spriteBatch.DrawString(endGameText, "PAUSED",
                    new Vector2(640, 300), Color.Yellow, 0,
                    endGameText.MeasureString("PAUSED") / 2, 1f, 0, 1f);

                    // The origin is measured from the first line only, so the two-line string is
                    // centred using that line's width.
                    spriteBatch.DrawString(endGameText, "START : CONTINUE \n     BACK : MENU",
                    new Vector2(640, 375), Color.Green, 0,
                    endGameText.MeasureString("START : CONTINUE") / 2, 0.5f, 0, 1f);
                }
            }

            // The box, its typed text, the continue hint and the portrait are drawn only while the
            // box is open.
            if (TextBoxOn)
            {
                spriteBatch.Draw(TextBox, TextBoxRectangle, TextBoxSource, Color.White, 0,
                Vector2.Zero, 0, 0.95f);
                // typedText is null right after TextBoxDraw until the next Update reveals the
                // first characters.
                if (typedText != null)
                {
                    spriteBatch.DrawString(type, typedText, new Vector2(TextRectangle.X, TextRectangle.Y), Color.White, 0, Vector2.Zero, 1f, 0, 1f);
                }
                // The leading spaces in the drawn string shift it right of the origin, which is
                // measured without them.
                spriteBatch.DrawString(text, "      PRESS START TO CONTINUE", new Vector2(700, TextBoxRectangle.Y + TextBoxRectangle.Height - 25),
                    Color.Green, 0, text.MeasureString("PRESS START TO CONTINUE") / 2, 1f, 0, 1f);
                spriteBatch.Draw(charactersTexture, charRectangle, charSource,
                Color.White, 0, Vector2.Zero, 0, 1f);
            }
        }

        /// <summary>
        /// Positions are centre-based: the map's left edge is position.X minus half its texture
        /// width, and the same holds for the view marker.
        /// </summary>
        public void UpdateMiniMap(GameTime gameTime)
        {
            // Places the map's left edge at 70 and its bottom edge at 650, offset by minus the
            // camera. With Camera.X at -900, the map's centre X is 70 + w/2 + 900.
            Items.miniMap.position.X = 70 + Items.miniMap.texture.Width / 2 - Items.Camera.X;
            Items.miniMap.position.Y = 650 - Items.miniMap.texture.Height / 2 - Items.Camera.Y;

            // The view marker moves one tenth of the camera offset from the map's top-left corner.
            // With Camera.X at -900, its left edge is 90 pixels right of the map's left edge.
            Items.miniMapCamera.position.X = (int)(Items.Camera.X * -.1) +
                (Items.miniMap.position.X - (Items.miniMap.texture.Width / 2)) + (Items.miniMapCamera.texture.Width / 2);

            Items.miniMapCamera.position.Y = (int)(Items.Camera.Y * -.1) +
                (Items.miniMap.position.Y - (Items.miniMap.texture.Height / 2)) + (Items.miniMapCamera.texture.Height / 2);

            // Positions are set before both objects update, so their Update calls see this frame's
            // placement.
            Items.miniMapCamera.Update(gameTime);
            Items.miniMap.Update(gameTime);
        }

        /// <summary>
        /// Refreshes the pip display, then counts frames. When Items.incomeTimer passes
        /// Items.incomeInterval it restarts at 0 and each owned planet pays its income to its
        /// owner; a planet owned by neither the player nor the enemy pays nobody.
        /// </summary>
        public void UpdateMoney()
        {
            // The pips are computed before the timer is raised, so the display lags the timer by
            // one frame.
            UpdateIncome();

            Items.incomeTimer++;
            // The comparison is > rather than >=: with an interval of 900, payment comes on the
            // frame the timer reaches 901.
            if (Items.incomeTimer > Items.incomeInterval)
            {
                Items.incomeTimer = 0;
                for (int k = 0; k < Items.Planets.Length; k++)
                {
                    // Items.Planets holds indexes into Items.objList, and the cast requires every
                    // one of those entries to be a Planet.
                    Planet p = (Planet)Items.objList[Items.Planets[k]];

                    if (p.controller == Items.player)
                    {
                        Items.money += p.income;
                    }
                    if (p.controller == Items.enemy)
                    {
                        Items.enemyMoney += p.income;
                    }
                    Items.enemyMoney += Items.enemyBonus;
                }
            }
        }

        /// <summary>
        /// Sets up the tutorial: one player planet that can only build small ships and has no
        /// upgrades, money 800, and a fixed camera start. The enemy has no ships until
        /// LevelOneUpdate spawns them.
        /// </summary>
        public void LevelOneInitialize()
        {
            // Clears one-shot flags left from the previous attempt; every LevelXInitialize repeats
            // these two loops.
            for (int k = 0; k < textIsDone.Length; k++)
            {
                textIsDone[k] = false;
            }
            for (int k = 0; k < action.Length; k++)
            {
                action[k] = false;
            }

            // gameOver is cleared so the outcome checks start fresh on a restart after defeat.
            gameOver = false;
            // Items.ResetItems runs before the planet is configured, so the settings written below
            // are what the level starts with.
            Items.ResetItems();
            // level is set here, so a restart from LevelOneUpdate keeps Update dispatching to
            // LevelOneUpdate.
            level = Level.One;
            Items.money = 1000;
            Items.incomeTimer = 0;
            gameEnd = false;

            // Planets[1] is the player's home in this level and the target of every enemy wave;
            // losing it is the defeat condition.
            Planet h = (Planet)Items.objList[Items.Planets[1]];
            // Only small ships can be built at first; later stages of LevelOneUpdate swap this for
            // medium and then large.
            h.smallShipAvailable = true;
            h.alive = true;
            h.controller = Items.player;
            h.position = new Vector2(1500, 1000);
            h.mediumShipAvailable = false;
            h.largeShipAvailable = false;
            h.CreationUpgradeAvailable = false;
            h.IncomeUpgradeAvailable = false;
            h.HealthUpgradeAvailable = false;
            Items.money = 800;

            Items.Camera.X = -900;
            Items.Camera.Y = -750;

            // With tip null, none of LevelOneUpdate's string checks match until the first tip is
            // shown at frame 200.
            tipOn = false;
            tip = null;
            levelTimer = 0;
            // AI mode "None" with AIon false leaves every enemy move in this level to the script.
            AI.AImode = "None";
            AI.AIon = false;
        }

        /// <summary>
        /// A tutorial driven by the tip string. Each stage waits for a player goal (build small
        /// ships, form a fleet, survive a wave, build the newly unlocked ship type). It then spawns
        /// an enemy wave into enemyFleet[0], waits attackBuffer frames, and sends the wave at
        /// Planets[1]. Later stages reuse enemyShips[0] and up after the previous wave has been
        /// destroyed.
        /// </summary>
        public void LevelOneUpdate(GameTime gameTime)
        {
            // The three lines are 5 frames apart, but levelTimer stops while a box is open. Each
            // line therefore appears only after the previous one is dismissed and 5 more frames
            // have passed.
            if (levelTimer == 500)
            {
                TextBoxDraw("Military", "Glad you finally decided it was time to join the war efforts. The Advisory Council was nervous you would never come out of hiding.");
            }
            if (levelTimer == 505)
            {
                TextBoxDraw("Economy", "You couldn't have picked a better time to come back. After the old Empire fell, all hell broke loose. Now all the factions are fighting amongst each other to gain control of the galaxy.");
            }
            if (levelTimer == 510)
            {
                TextBoxDraw("Industry", "The war has dwindled down to only two major factions. We are trying to restore order and the Arachnid Empire is fighting us at every front. Without your help we would have lost the fight for the galaxy.");
            }

            // p1 is the home planet set up in LevelOneInitialize; later stages unlock ship types
            // on it and check its owner for defeat.
            Planet p1 = (Planet)Items.objList[Items.Planets[1]];

            // The first tip both instructs the player and starts the stage chain; frame 200 comes
            // before the dialogue at 500.
            if (levelTimer == 200)
            {
                tipOn = true;
                tip = "CREATE SHIP BY SELECTING PLANET AND" + "\n" + "  PRESSING CREATE SMALL SHIP BUTTON";
            }

            // Counts the player's live ships by type on every frame; these counts gate the later
            // stages.
            int small = 0;
            int medium = 0;
            int large = 0;
            bool setFleetOn = false;
            for (int k = 0; k < Items.myShips.Length; k++)
            {
                Ship s = Items.myShips[k];
                if (s.alive && s.type == "small")
                {
                    small++;
                }
                if (s.alive && s.type == "medium")
                {
                    medium++;
                }
                if (s.alive && s.type == "large")
                {
                    large++;
                }
            }
            // setFleetOn becomes true if any player fleet is alive. Assigning r the array length
            // ends the loop at the first live fleet.
            if (!setFleetOn)
            {
                for (int r = 0; r < Items.playerFleet.Length; r++)
                {
                    if (Items.playerFleet[r].alive)
                    {
                        setFleetOn = true;
                        r = Items.playerFleet.Length;
                    }
                }
            }
            // small > 1 means at least two live small ships.
            if (small > 1 && tip == "CREATE SHIP BY SELECTING PLANET AND" + "\n" + "  PRESSING CREATE SMALL SHIP BUTTON")
            {
                tip = "CREATE A FLEET BY SELECTING ONE AND " + "\n" + "       PRESSING X ON ANOTHER";
            }

            // Once a player fleet exists, two enemy small ships spawn at (0,2000) and (50,2000)
            // and form enemyFleet[0]. The tip moves to the hidden step next1, and attackBuffer
            // waits 200 frames before the attack.
            if (setFleetOn && tip == "CREATE A FLEET BY SELECTING ONE AND " + "\n" + "       PRESSING X ON ANOTHER")
            {
                CreateShip(Items.enemy, "small", new Vector2(0, 2000), Items.enemyShips[0]);
                CreateShip(Items.enemy, "small", new Vector2(50, 2000), Items.enemyShips[1]);
                AddToFleet(Items.enemyShips[0], Items.enemyFleet[0]);
                AddToFleet(Items.enemyShips[1], Items.enemyFleet[0]);

                tip = "next1";
                tipOn = false;
                attackBuffer = attackBufferInterval;
            }

            // Each hidden step runs once, because its block changes tip to the next step.
            if (tip == "next1" && attackBuffer <= 0)
            {
                AttackCommand(Items.enemyFleet[0], Items.objList[Items.Planets[1]]);
                tip = "next2";
            }
            // When the first wave's fleet is dead, a second wave of three small ships spawns
            // around (3000,1000) with the same 200-frame delay.
            if (!Items.enemyFleet[0].alive && tip == "next2")
            {
                CreateShip(Items.enemy, "small", new Vector2(3000, 1000), Items.enemyShips[2]);
                CreateShip(Items.enemy, "small", new Vector2(2900, 1000), Items.enemyShips[3]);
                CreateShip(Items.enemy, "small", new Vector2(3100, 1000), Items.enemyShips[4]);
                AddToFleet(Items.enemyShips[2], Items.enemyFleet[0]);
                AddToFleet(Items.enemyShips[3], Items.enemyFleet[0]);
                AddToFleet(Items.enemyShips[4], Items.enemyFleet[0]);

                tip = "next3";
                attackBuffer = attackBufferInterval;
            }
            if (tip == "next3" && attackBuffer <= 0)
            {
                AttackCommand(Items.enemyFleet[0], Items.objList[Items.Planets[1]]);
                tip = "next4";
            }
            // After the second wave, money is set to 1000 and the next tip is shown. The block
            // runs once, because tip changes in it.
            if (!Items.enemyFleet[0].alive && tip == "next4")
            {
                tipOn = true;
                tip = "FRIGATES ARE A GREAT COUNTER TO TITANS";
                Items.money = 1000;
            }
            // Five live small ships trigger a single large enemy ship at (0,0), with only a
            // 50-frame delay.
            if (tip == "FRIGATES ARE A GREAT COUNTER TO TITANS" && small >= 5)
            {
                CreateShip(Items.enemy, "large", new Vector2(0, 0), Items.enemyShips[0]);
                AddToFleet(Items.enemyShips[0], Items.enemyFleet[0]);

                tip = "next5";
                tipOn = false;
                attackBuffer = 50;
            }
            if (tip == "next5" && attackBuffer <= 0)
            {
                AttackCommand(Items.enemyFleet[0], p1);
                tip = "next6";
            }
            // Destroying the large ship swaps p1's build option from small to medium, so the next
            // goal needs medium ships.
            if (!Items.enemyFleet[0].alive && tip == "next6")
            {
                p1.smallShipAvailable = false;
                p1.mediumShipAvailable = true;
                Items.money = 1000;

                tipOn = true;
                tip = "DESTROYERS ARE GREAT FOR FIGHTING " + "\n" + "                         FRIGATES";
            }
            // Two live medium ships trigger five enemy small ships near (1500,2000), with a
            // 400-frame delay.
            if (tip == "DESTROYERS ARE GREAT FOR FIGHTING " + "\n" + "                         FRIGATES" && medium >= 2)
            {
                CreateShip(Items.enemy, "small", new Vector2(1500, 2000), Items.enemyShips[0]);
                CreateShip(Items.enemy, "small", new Vector2(1500, 2100), Items.enemyShips[1]);
                CreateShip(Items.enemy, "small", new Vector2(1500, 2200), Items.enemyShips[2]);
                CreateShip(Items.enemy, "small", new Vector2(1500, 1900), Items.enemyShips[3]);
                CreateShip(Items.enemy, "small", new Vector2(1500, 1900), Items.enemyShips[4]);
                AddToFleet(Items.enemyShips[0], Items.enemyFleet[0]);
                AddToFleet(Items.enemyShips[1], Items.enemyFleet[0]);
                AddToFleet(Items.enemyShips[2], Items.enemyFleet[0]);
                AddToFleet(Items.enemyShips[3], Items.enemyFleet[0]);
                AddToFleet(Items.enemyShips[4], Items.enemyFleet[0]);

                attackBuffer = 400;
                tipOn = false;
                tip = "next7";
            }
            if (tip == "next7" && attackBuffer <= 0)
            {
                AttackCommand(Items.enemyFleet[0], Items.objList[Items.Planets[1]]);
                tip = "next8";
            }
            // Next, large ships are unlocked instead of medium, and one large ship triggers three
            // enemy medium ships near (3000,0) with a 200-frame delay.
            if (tip == "next8" && !Items.enemyFleet[0].alive)
            {
                Items.money = 1000;
                p1.mediumShipAvailable = false;
                p1.largeShipAvailable = true;
                tipOn = true;
                tip = "THE DESTROYER'S WEAKNESS IS THE TITAN";
            }
            if (tip == "THE DESTROYER'S WEAKNESS IS THE TITAN" && large >= 1)
            {
                CreateShip(Items.enemy, "medium", new Vector2(3000, 0), Items.enemyShips[0]);
                CreateShip(Items.enemy, "medium", new Vector2(3000, 100), Items.enemyShips[1]);
                CreateShip(Items.enemy, "medium", new Vector2(3000, -100), Items.enemyShips[2]);
                AddToFleet(Items.enemyShips[0], Items.enemyFleet[0]);
                AddToFleet(Items.enemyShips[1], Items.enemyFleet[0]);
                AddToFleet(Items.enemyShips[2], Items.enemyFleet[0]);

                tipOn = false;
                tip = "next9";

                attackBuffer = 200;
            }
            if (attackBuffer <= 0 && tip == "next9")
            {
                AttackCommand(Items.enemyFleet[0], p1);
                tip = "next10";
            }
            // Destroying the last wave wins. The check runs on every frame, and gameEnd limits the
            // sound to one play.
            if (tip == "next10" && !Items.enemyFleet[0].alive)
            {
                gameOver = true;
                gameOverText = "VICTORY!";
                if (!gameEnd)
                {
                    cue = Items.soundBank.GetCue("victory");
                    cue.Play();
                    gameEnd = true;
                }
            }
            // Losing Planets[1] to the enemy at any stage means defeat. It is checked after
            // victory, so if both hold in the same frame the text ends as DEFEAT!.
            if (p1.controller == Items.enemy)
            {
                gameOver = true;
                gameOverText = "DEFEAT!";
                if (!gameEnd)
                {
                    cue = Items.soundBank.GetCue("defeat");
                    cue.Play();
                    gameEnd = true;
                }
            }
            // A click starts the fade only when no fade is running (A == 0); both outcomes use the
            // same fade.
            if (gameOver)
            {
                if (Cursor.leftClicked)
                {
                    if (gameOverText == "VICTORY!" && blankColor.A == 0)
                    {
                        StartDarken();
                    }
                    if (gameOverText == "DEFEAT!" && blankColor.A == 0)
                    {
                        StartDarken();
                    }
                }
            }
            // Once the fade is at 254 or 255, the next level is set up, or this one restarts after
            // a defeat. This happens under the opaque overlay, which then fades back in over the
            // new setup.
            if (gameOverText == "VICTORY!" && blankColor.A >= 254)
            {
                LevelTwoInitialize();
            }
            else if (gameOverText == "DEFEAT!" && blankColor.A >= 254)
            {
                LevelOneInitialize();
            }
        }

        /// <summary>
        /// Sets up three neutral planets, Planets[4], [5] and [6], with every ship type but no
        /// upgrades, and money 1000. The player's starting fleet is created by LevelTwoUpdate at
        /// frame 1.
        /// </summary>
        public void LevelTwoInitialize()
        {
            for (int k = 0; k < textIsDone.Length; k++)
            {
                textIsDone[k] = false;
            }
            for (int k = 0; k < action.Length; k++)
            {
                action[k] = false;
            }

            levelTimer = 0;
            Items.ResetItems();
            level = Level.Two;
            gameOver = false;
            tipOn = false;
            tip = null;
            Items.money = 1000;
            Items.incomeTimer = 0;
            gameEnd = false;
            // gameOverText is cleared so the previous level's VICTORY! cannot trigger this level's
            // fade checks.
            gameOverText = null;

            // Planets[4] starts neutral at (1000,1000).
            Planet p7 = (Planet)Items.objList[Items.Planets[4]];

            p7.smallShipAvailable = true;
            p7.mediumShipAvailable = true;
            p7.largeShipAvailable = true;
            p7.alive = true;
            p7.controller = null;
            p7.position = new Vector2(1000, 1000);
            p7.CreationUpgradeAvailable = false;
            p7.IncomeUpgradeAvailable = false;
            p7.HealthUpgradeAvailable = false;

            // Planets[5] starts neutral at (1800,700).
            Planet p5 = (Planet)Items.objList[Items.Planets[5]];

            p5.smallShipAvailable = true;
            p5.mediumShipAvailable = true;
            p5.largeShipAvailable = true;
            p5.alive = true;
            p5.controller = null;
            p5.position = new Vector2(1800, 700);
            p5.CreationUpgradeAvailable = false;
            p5.IncomeUpgradeAvailable = false;
            p5.HealthUpgradeAvailable = false;

            // Planets[6] starts neutral at (2500,1300). The enemy targets it later, and in the
            // final stage its capture by the enemy is the defeat condition.
            Planet p6 = (Planet)Items.objList[Items.Planets[6]];

            p6.smallShipAvailable = true;
            p6.mediumShipAvailable = true;
            p6.largeShipAvailable = true;
            p6.alive = true;
            p6.controller = null;
            p6.position = new Vector2(2500, 1300);
            p6.CreationUpgradeAvailable = false;
            p6.IncomeUpgradeAvailable = false;
            p6.HealthUpgradeAvailable = false;

            AI.AImode = "None";
            AI.AIon = false;

            // The camera start (100,-720) is fixed for this level.
            Items.Camera = new Vector2(100, -720);
        }

        /// <summary>
        /// Stages: the player fleet spawns and moves in; the player captures a planet, upgrades
        /// one, and takes more planets while a five-ship enemy group goes after Planets[6]. At
        /// three planets, two more enemy fleets attack Planets[6]; destroying both wins.
        /// </summary>
        public void LevelTwoUpdate(GameTime gameTime)
        {
            if (levelTimer == 500)
            {
                TextBoxDraw("Military", "There are Arachnid forces closing in on this system. If we don't hold them here they will overrun us.");
            }

            // AttackRectangle[0] is recentred on Planets[6] every frame. It keeps whatever size it
            // last had, and becomes 400x400 once the enemy captures that planet.
            AttackRectangle[0].X = (int)Items.objList[Items.Planets[6]].location.X - AttackRectangle[0].Width / 2;
            AttackRectangle[0].Y = (int)Items.objList[Items.Planets[6]].location.Y - AttackRectangle[0].Height / 2;

            // planetsControlled counts live planets owned by the player; upgraded is true if any
            // planet, owned by anyone, has an upgrade.
            int planetsControlled = 0;
            bool upgraded = false;
            for (int k = 0; k < Items.Planets.Length; k++)
            {
                Planet p = (Planet)Items.objList[Items.Planets[k]];
                if (p.alive && p.controller == Items.player)
                {
                    planetsControlled++;
                }
                if (p.upgrade != Planet.PlanetUpgrade.none)
                {
                    upgraded = true;
                }
            }

            // Frame 1 gives the player three small ships and one medium ship at (-150,1000),
            // joined into playerFleet[0].
            if (levelTimer == 1)
            {
                CreateShip(Items.player, "small", new Vector2(-150, 1000), Items.myShips[0]);
                CreateShip(Items.player, "small", new Vector2(-150, 1000), Items.myShips[1]);
                CreateShip(Items.player, "small", new Vector2(-150, 1000), Items.myShips[2]);
                CreateShip(Items.player, "medium", new Vector2(-150, 1000), Items.myShips[3]);

                AddToFleet(Items.myShips[0], Items.playerFleet[0]);
                AddToFleet(Items.myShips[1], Items.playerFleet[0]);
                AddToFleet(Items.myShips[2], Items.playerFleet[0]);
                AddToFleet(Items.myShips[3], Items.playerFleet[0]);
            }
            // At frame 50 the fleet is moved to (300,1000) and the first goal is shown.
            if (levelTimer == 50)
            {
                MoveCommand(Items.playerFleet[0], new Vector2(300, 1000));
                tipOn = true;
                tip = "TAKE CONTROL OF YOUR FIRST PLANET";
            }
            // Owning any planet moves the step on to the upgrade instruction.
            if (planetsControlled >= 1 && tip == "TAKE CONTROL OF YOUR FIRST PLANET")
            {
                tip = "  CHOOSE AND UPGRADE FOR A PLANET BY SELECTING " + "\n" + "          AN UPGRADE IN THE PLANET'S MENU";
            }

            // Any upgrade moves the step on and spawns five enemy small ships near (3000,1000);
            // the next block is what groups them into a fleet.
            if (upgraded && tip == "  CHOOSE AND UPGRADE FOR A PLANET BY SELECTING " + "\n" + "          AN UPGRADE IN THE PLANET'S MENU")
            {
                tip = "CONQUER MORE PLANETS TO INCREASE INCOME";
                CreateShip(Items.enemy, "small", new Vector2(3000, 1000), Items.enemyShips[0]);
                CreateShip(Items.enemy, "small", new Vector2(3100, 1000), Items.enemyShips[1]);
                CreateShip(Items.enemy, "small", new Vector2(3200, 1000), Items.enemyShips[2]);
                CreateShip(Items.enemy, "small", new Vector2(3000, 1100), Items.enemyShips[3]);
                CreateShip(Items.enemy, "small", new Vector2(3000, 900), Items.enemyShips[4]);

                attackBuffer = 200;
            }
            // && binds tighter than ||, so the test reads: (delay over, or fleet dead, or
            // action[0] set) with the CONQUER tip, or else tip equals next1. On every frame it
            // holds, the five ships are added to enemyFleet[0], and action[0] keeps the first part
            // true.
            if ((attackBuffer <= 0 || !Items.enemyFleet[0].alive || action[0]) && tip == "CONQUER MORE PLANETS TO INCREASE INCOME" || tip == "next1")
            {
                AddToFleet(Items.enemyShips[0], Items.enemyFleet[0]);
                AddToFleet(Items.enemyShips[1], Items.enemyFleet[0]);
                AddToFleet(Items.enemyShips[2], Items.enemyFleet[0]);
                AddToFleet(Items.enemyShips[3], Items.enemyFleet[0]);
                AddToFleet(Items.enemyShips[4], Items.enemyFleet[0]);
                action[0] = true;
            }
            // Holding two planets hides the tip and moves to the hidden step next1.
            if (tip == "CONQUER MORE PLANETS TO INCREASE INCOME" && planetsControlled >= 2)
            {
                tipOn = false;
                tip = "next1";
            }
            // A third planet starts the final stage: enemy dialogue, a new goal, and two
            // three-ship fleets near (2600,-200) and (500,2000), with a 400-frame delay before
            // they attack.
            if (tip == "next1" && planetsControlled >= 3)
            {
                TextBoxDraw("Enemy", "Why do you fools keep interfering with my plans? Once I conquer the entire galaxy there can be peace. Surrender now and your death will be painless.");
                textIsDone[0] = false;
                tipOn = true;
                tip = "DEFEND GYRO FROM THE INCOMING INVASION";

                CreateShip(Items.enemy, "small", new Vector2(2600, -200), Items.enemyShips[10]);
                CreateShip(Items.enemy, "small", new Vector2(2600, -100), Items.enemyShips[11]);
                CreateShip(Items.enemy, "medium", new Vector2(2500, -200), Items.enemyShips[12]);

                AddToFleet(Items.enemyShips[10], Items.enemyFleet[1]);
                AddToFleet(Items.enemyShips[11], Items.enemyFleet[1]);
                AddToFleet(Items.enemyShips[12], Items.enemyFleet[1]);

                CreateShip(Items.enemy, "small", new Vector2(500, 2000), Items.enemyShips[13]);
                CreateShip(Items.enemy, "small", new Vector2(500, 2100), Items.enemyShips[14]);
                CreateShip(Items.enemy, "small", new Vector2(500, 2200), Items.enemyShips[16]);

                AddToFleet(Items.enemyShips[13], Items.enemyFleet[2]);
                AddToFleet(Items.enemyShips[14], Items.enemyFleet[2]);
                AddToFleet(Items.enemyShips[16], Items.enemyFleet[2]);

                attackBuffer = 400;
            }
            // action[3] makes the final attack order run once. It is also part of the victory
            // test, so victory cannot come before this attack has been launched.
            if (tip == "DEFEND GYRO FROM THE INCOMING INVASION" && attackBuffer <= 0 && !action[3])
            {
                action[3] = true;

                AttackCommand(Items.enemyFleet[1], Items.objList[Items.Planets[6]]);
                AttackCommand(Items.enemyFleet[2], Items.objList[Items.Planets[6]]);
            }
            // Until the enemy owns Planets[6] or action[1] is set, enemyFleet[0] is ordered again
            // on every frame to attack it.
            if (Items.enemyFleet[0].alive && Items.objList[Items.Planets[6]].controller != Items.enemy && !action[1])
            {
                AttackCommand(Items.enemyFleet[0], Items.objList[Items.Planets[6]]);
            }
            // When the enemy takes Planets[6], enemyFleet[0] moves to a point 150 pixels less on
            // both axes than the planet's position, and the 400x400 guard area switches on.
            // action[1] and [2] stop both this block and the attack block above.
            if (Items.objList[Items.Planets[6]].controller == Items.enemy && !action[2])
            {
                Planet p = (Planet)Items.objList[Items.Planets[6]];
                MoveCommand(Items.enemyFleet[0], new Vector2(p.position.X - 150, p.position.Y - 150));

                AttackRectangle[0] = new Rectangle(0, 0, 400, 400);

                action[2] = true;
                action[1] = true;
            }

            // While the guard area overlaps a live player fleet or ship, that target (fleets are
            // checked first) is given to every live enemy fleet.
            if (AttackRectangleTrue(AttackRectangle[0]) != null && Items.enemyFleet[0].alive)
            {
                for (int k = 0; k < Items.enemyFleet.Length; k++)
                {
                    if (Items.enemyFleet[k].alive)
                    {
                        AttackCommand(Items.enemyFleet[k], AttackRectangleTrue(AttackRectangle[0]));
                    }
                }
            }

            // Victory needs both final-stage fleets dead after their attack was launched.
            if (!Items.enemyFleet[1].alive && !Items.enemyFleet[2].alive && tip == "DEFEND GYRO FROM THE INCOMING INVASION" && action[3])
            {
                gameOver = true;
                gameOverText = "VICTORY!";
                if (!gameEnd)
                {
                    cue = Items.soundBank.GetCue("victory");
                    cue.Play();
                    gameEnd = true;
                }
            }

            // Defeat applies only in the final stage: Planets[6] falling to the enemy earlier only
            // switches on the guard behaviour above.
            if (Items.objList[Items.Planets[6]].controller == Items.enemy && tip == "DEFEND GYRO FROM THE INCOMING INVASION")
            {
                gameOver = true;
                gameOverText = "DEFEAT!";
                if (!gameEnd)
                {
                    cue = Items.soundBank.GetCue("defeat");
                    cue.Play();
                    gameEnd = true;
                }
            }

            // As in every level, a click starts the fade only when none is running.
            if (gameOver)
            {
                if (Cursor.leftClicked)
                {
                    if (gameOverText == "VICTORY!" && blankColor.A == 0)
                    {
                        StartDarken();
                    }
                    if (gameOverText == "DEFEAT!" && blankColor.A == 0)
                    {
                        StartDarken();
                    }
                }
            }
            // A VICTORY! here leads to LevelThreeInitialize; a DEFEAT! replays Level Two.
            if (gameOverText == "VICTORY!" && blankColor.A >= 254)
            {
                LevelThreeInitialize();
            }
            else if (gameOverText == "DEFEAT!" && blankColor.A >= 254)
            {
                LevelTwoInitialize();
            }
        }

        /// <summary>
        /// A five-planet map: the player owns Planets[2] at (700,600), the enemy owns Planets[8] at
        /// (2300,1400), and three planets in between start neutral. The enemy starts with 1000
        /// money, and upgrades are available on every planet from here on.
        /// </summary>
        public void LevelThreeInitialize()
        {
            for (int k = 0; k < textIsDone.Length; k++)
            {
                textIsDone[k] = false;
            }
            for (int k = 0; k < action.Length; k++)
            {
                action[k] = false;
            }

            levelTimer = 0;
            Items.ResetItems();
            level = Level.Three;
            gameOver = false;
            tipOn = false;
            tip = null;
            Items.money = 1000;
            Items.enemyMoney = 1000;
            Items.incomeTimer = 0;
            gameEnd = false;
            gameOverText = null;

            // Planets[2] is the player's home; its capture by the enemy is the defeat condition.
            Planet p8 = (Planet)Items.objList[Items.Planets[2]];

            p8.smallShipAvailable = true;
            p8.mediumShipAvailable = true;
            p8.largeShipAvailable = true;
            p8.CreationUpgradeAvailable = true;
            p8.IncomeUpgradeAvailable = true;
            p8.HealthUpgradeAvailable = true;
            p8.alive = true;
            p8.controller = null;
            p8.position = new Vector2(700, 600);
            p8.controller = Items.player;

            // Planets[9] starts neutral at (800,1100).
            Planet p7 = (Planet)Items.objList[Items.Planets[9]];

            p7.smallShipAvailable = true;
            p7.mediumShipAvailable = true;
            p7.largeShipAvailable = true;
            p7.CreationUpgradeAvailable = true;
            p7.IncomeUpgradeAvailable = true;
            p7.HealthUpgradeAvailable = true;
            p7.alive = true;
            p7.controller = null;
            p7.position = new Vector2(800, 1100);

            // Planets[7] starts neutral at (1500,1000).
            Planet p3 = (Planet)Items.objList[Items.Planets[7]];

            p3.smallShipAvailable = true;
            p3.mediumShipAvailable = true;
            p3.largeShipAvailable = true;
            p3.CreationUpgradeAvailable = true;
            p3.IncomeUpgradeAvailable = true;
            p3.HealthUpgradeAvailable = true;
            p3.alive = true;
            p3.controller = null;
            p3.position = new Vector2(1500, 1000);

            // Planets[5] starts neutral at (2200,900).
            Planet p5 = (Planet)Items.objList[Items.Planets[5]];

            p5.smallShipAvailable = true;
            p5.mediumShipAvailable = true;
            p5.largeShipAvailable = true;
            p5.CreationUpgradeAvailable = true;
            p5.IncomeUpgradeAvailable = true;
            p5.HealthUpgradeAvailable = true;
            p5.alive = true;
            p5.controller = null;
            p5.position = new Vector2(2200, 900);

            // Planets[8] is the enemy's planet; capturing it is the victory condition.
            Planet p2 = (Planet)Items.objList[Items.Planets[8]];

            p2.smallShipAvailable = true;
            p2.mediumShipAvailable = true;
            p2.largeShipAvailable = true;
            p2.CreationUpgradeAvailable = true;
            p2.IncomeUpgradeAvailable = true;
            p2.HealthUpgradeAvailable = true;
            p2.alive = true;
            p2.controller = null;
            p2.position = new Vector2(2300, 1400);
            p2.controller = Items.enemy;

            // AIon is switched on here with mode "LevelThree", after AI.Initialize.
            AI.Initialize();
            AI.AImode = "LevelThree";
            AI.AIon = true;

            // The camera starts at (-300,-450) for this level.
            Items.Camera = new Vector2(-300, -450);
        }

        /// <summary>
        /// Only timed text and the win and loss checks: capturing Planets[8] wins, and losing
        /// Planets[2] loses.
        /// </summary>
        public void LevelThreeUpdate(GameTime gameTime)
        {
            if (levelTimer == 1500)
            {
                TextBoxDraw("Economy", "This is a key victory in the battle agains the Arachnids. This one battle may swing the tide of the entire war in our favor.");
            }

            if (levelTimer == 4000)
            {
                TextBoxDraw("Enemy", "You are nothing more than a thorn in my side. If you do not cease now I will end you.");
            }
            // The tip is shown from frame 1 until frame 1000, when it is hidden and cleared.
            if (levelTimer == 1)
            {
                tipOn = true;
                tip = "    DESTROY THE ENEMY'S MAIN PLANET";
            }
            else if (levelTimer == 1000)
            {
                tipOn = false;
                tip = null;
            }

            // Victory is tested before defeat; if both held in one frame, the later assignment
            // would leave DEFEAT!.
            if (Items.objList[Items.Planets[8]].controller == Items.player)
            {
                gameOver = true;
                gameOverText = "VICTORY!";
                if (!gameEnd)
                {
                    cue = Items.soundBank.GetCue("victory");
                    cue.Play();
                    gameEnd = true;
                }
            }
            if (Items.objList[Items.Planets[2]].controller == Items.enemy)
            {
                gameOver = true;
                gameOverText = "DEFEAT!";
                if (!gameEnd)
                {
                    cue = Items.soundBank.GetCue("defeat");
                    cue.Play();
                    gameEnd = true;
                }
            }

            if (gameOver)
            {
                if (Cursor.leftClicked)
                {
                    if (gameOverText == "VICTORY!" && blankColor.A == 0)
                    {
                        StartDarken();
                    }
                    if (gameOverText == "DEFEAT!" && blankColor.A == 0)
                    {
                        StartDarken();
                    }
                }
            }
            // A VICTORY! leads to LevelFourInitialize; a DEFEAT! replays Level Three.
            if (gameOverText == "VICTORY!" && blankColor.A >= 254)
            {
                LevelFourInitialize();
            }
            else if (gameOverText == "DEFEAT!" && blankColor.A >= 254)
            {
                LevelThreeInitialize();
            }
        }

        /// <summary>
        /// A survival level: the player holds Planets[0] at (1500,1000) with 5000 money and every
        /// build option. All 20 AttackRectangle boxes become 1000x1000 so that LevelFourUpdate can
        /// centre them on enemy fleets.
        /// </summary>
        public void LevelFourInitialize()
        {
            for (int k = 0; k < textIsDone.Length; k++)
            {
                textIsDone[k] = false;
            }
            for (int k = 0; k < action.Length; k++)
            {
                action[k] = false;
            }

            levelTimer = 0;
            Items.ResetItems();
            level = Level.Four;
            gameOver = false;
            tipOn = false;
            tip = null;
            Items.money = 5000;
            Items.enemyMoney = 1000;
            Items.incomeTimer = 0;
            // seconds and minutes are cleared here; the clock starts counting at levelTimer 750.
            seconds = 0;
            minutes = 0;

            // Resizing every box here means a restart after defeat starts with the same 1000x1000
            // detection range.
            for (int k = 0; k < AttackRectangle.Length; k++)
            {
                AttackRectangle[k] = new Rectangle(0, 0, 1000, 1000);
            }

            gameEnd = false;
            gameOverText = null;

            // Planets[0] is the only planet set up here and the one every enemy wave is sent to.
            Planet p8 = (Planet)Items.objList[Items.Planets[0]];

            p8.smallShipAvailable = true;
            p8.mediumShipAvailable = true;
            p8.largeShipAvailable = true;
            p8.CreationUpgradeAvailable = true;
            p8.IncomeUpgradeAvailable = true;
            p8.HealthUpgradeAvailable = true;
            p8.alive = true;
            p8.position = new Vector2(1500, 1000);
            p8.controller = Items.player;

            // AIon stays false, so the waves in LevelFourUpdate are the only enemy activity set up
            // here.
            AI.AImode = "None";
            AI.AIon = false;

            // The camera start (-850,-600) is fixed for this level.
            Items.Camera = new Vector2(-850, -600);
            showPurchase = true;
            pastTrialPeriod = true;
        }

        /// <summary>
        /// Three enemy waves spawn at frames 1000, 4700 and 9500 and are moved to Planets[0] 100,
        /// 300 and 600 frames later. Any fleet whose 1000x1000 box reaches the planet is ordered to
        /// attack it. Holding the planet until the clock reaches three minutes wins; losing it
        /// loses.
        /// </summary>
        public void LevelFourUpdate(GameTime gameTime)
        {
            if (levelTimer == 500)
            {
                TextBoxDraw("Economy", "One of our spies has found some very interesting data from the Arachnid's home base. They were in hot pursuit of the spy when he arrived on this planet.");
            }
            if (levelTimer == 505)
            {
                TextBoxDraw("Military", "We can not hold this planet against a force like that. We must defend it for as long as possible to give us time to decode the data.");
            }
            // The lines at 10100 to 10115 appear as the third wave receives its move order at
            // 10100.
            if (levelTimer == 10100)
            {
                TextBoxDraw("Industry", "Decoding completed. It looks like the Arachnids have been working on some kind of new technology that uses nanoships to destroy other ships and conquer planets.");
            }
            if (levelTimer == 10105)
            {
                TextBoxDraw("Enemy", "You are too late. Our advanced nanofighters have already been put into production. There is nothing you can do to stop us now.");
            }
            if (levelTimer == 10110)
            {
                TextBoxDraw("Enemy", "Prepare for death!");
            }
            if (levelTimer == 10115)
            {
                TextBoxDraw("Military", "We have to hold the planet long enough for a planet-wide evacuation.");
            }

            // Whenever the buffer runs out, it is set to 1000 and every live enemy fleet is moved
            // toward Planets[0] again. MoveCommand clears attacking, so the box check below can
            // issue a fresh attack once a fleet is in range.
            if (attackBuffer <= 0)
            {
                attackBuffer = 1000;
                for (int k = 0; k < Items.enemyFleet.Length; k++)
                {
                    if (Items.enemyFleet[k].alive)
                    {
                        MoveCommand(Items.enemyFleet[k], Items.objList[Items.Planets[0]].position);
                    }
                }
            }
            // enemyFleet is indexed by AttackRectangle's index, so enemyFleet must have at least
            // 20 entries. A fleet not already attacking is sent at the planet once its centre is
            // within 500 pixels of the planet's collision box on both axes.
            for (int k = 0; k < AttackRectangle.Length; k++)
            {
                if (Items.enemyFleet[k].alive && !Items.enemyFleet[k].attacking)
                {
                    AttackRectangle[k].X = (int)Items.enemyFleet[k].location.X - AttackRectangle[k].Width / 2;
                    AttackRectangle[k].Y = (int)Items.enemyFleet[k].location.Y - AttackRectangle[k].Height / 2;

                    if (Items.objList[Items.Planets[0]].collisionBox.Intersects(AttackRectangle[k]))
                    {
                        AttackCommand(Items.enemyFleet[k], Items.objList[Items.Planets[0]]);
                    }
                }
            }

            // The defend tip appears at frame 1; from frame 750 the clock below overwrites it on
            // every frame.
            if (levelTimer == 1)
            {
                tipOn = true;
                tip = "CREATE SHIPS TO DEFEND THE ALL OUT INVASION";
            }

            // From frame 750 the clock advances one tick per updated frame, and 60 ticks make a
            // second, so at 60 updates per second it follows real time with frozen frames left
            // out.
            if (levelTimer >= 750)
            {
                miliseconds++;
                if (miliseconds >= 60)
                {
                    miliseconds = 0;
                    seconds++;
                }
                if (seconds >= 60)
                {
                    seconds = 0;
                    minutes++;
                }
                // Shows the time left from 2:59. With minutes 1 and seconds 55 it reads 1:04; the
                // zero is added because 59 - 55 is below 10.
                if (59 - seconds < 10)
                {
                    tip = "SURVIVE: " + (2 - minutes) + ":0" + (59 - seconds);
                }
                else
                {
                    tip = "SURVIVE: " + (2 - minutes) + ":" + (59 - seconds);
                }
            }

            // First wave: four groups spawned at four points and gathered into enemyFleet[0] to
            // [3], using ship slots 0 to 18.
            if (levelTimer == 1000)
            {
                CreateShip(Items.enemy, "medium", new Vector2(-1500, 0), Items.enemyShips[0]);

                CreateShip(Items.enemy, "small", new Vector2(-1500, 0), Items.enemyShips[1]);
                CreateShip(Items.enemy, "small", new Vector2(-1500, 0), Items.enemyShips[2]);
                CreateShip(Items.enemy, "small", new Vector2(-1500, 0), Items.enemyShips[3]);

                CreateShip(Items.enemy, "small", new Vector2(3500, 2000), Items.enemyShips[4]);
                CreateShip(Items.enemy, "small", new Vector2(3500, 2000), Items.enemyShips[5]);
                CreateShip(Items.enemy, "small", new Vector2(3500, 2000), Items.enemyShips[6]);
                CreateShip(Items.enemy, "small", new Vector2(3500, 2000), Items.enemyShips[7]);
                CreateShip(Items.enemy, "small", new Vector2(3500, 2000), Items.enemyShips[8]);
                CreateShip(Items.enemy, "small", new Vector2(3500, 2000), Items.enemyShips[9]);

                CreateShip(Items.enemy, "large", new Vector2(0, 4500), Items.enemyShips[10]);
                CreateShip(Items.enemy, "medium", new Vector2(0, 4500), Items.enemyShips[11]);
                CreateShip(Items.enemy, "small", new Vector2(0, 4500), Items.enemyShips[12]);
                CreateShip(Items.enemy, "small", new Vector2(0, 4500), Items.enemyShips[13]);
                CreateShip(Items.enemy, "small", new Vector2(0, 4500), Items.enemyShips[14]);
                CreateShip(Items.enemy, "small", new Vector2(0, 4500), Items.enemyShips[15]);

                CreateShip(Items.enemy, "small", new Vector2(2000, 2500), Items.enemyShips[16]);
                CreateShip(Items.enemy, "small", new Vector2(2000, 2500), Items.enemyShips[17]);
                CreateShip(Items.enemy, "small", new Vector2(2000, 2500), Items.enemyShips[18]);

                AddToFleet(Items.enemyShips[0], Items.enemyFleet[0]);

                AddToFleet(Items.enemyShips[1], Items.enemyFleet[0]);
                AddToFleet(Items.enemyShips[2], Items.enemyFleet[0]);
                AddToFleet(Items.enemyShips[3], Items.enemyFleet[0]);

                AddToFleet(Items.enemyShips[4], Items.enemyFleet[1]);
                AddToFleet(Items.enemyShips[5], Items.enemyFleet[1]);
                AddToFleet(Items.enemyShips[6], Items.enemyFleet[1]);
                AddToFleet(Items.enemyShips[7], Items.enemyFleet[1]);
                AddToFleet(Items.enemyShips[8], Items.enemyFleet[1]);
                AddToFleet(Items.enemyShips[9], Items.enemyFleet[1]);

                AddToFleet(Items.enemyShips[10], Items.enemyFleet[2]);
                AddToFleet(Items.enemyShips[11], Items.enemyFleet[2]);
                AddToFleet(Items.enemyShips[12], Items.enemyFleet[2]);
                AddToFleet(Items.enemyShips[13], Items.enemyFleet[2]);
                AddToFleet(Items.enemyShips[14], Items.enemyFleet[2]);
                AddToFleet(Items.enemyShips[15], Items.enemyFleet[2]);

                AddToFleet(Items.enemyShips[16], Items.enemyFleet[3]);
                AddToFleet(Items.enemyShips[17], Items.enemyFleet[3]);
                AddToFleet(Items.enemyShips[18], Items.enemyFleet[3]);
            }

            // Move orders give the first wave's fleets a target 100 frames after they spawn, once
            // the ships have had time to gather.
            if (levelTimer == 1100)
            {
                MoveCommand(Items.enemyFleet[0], Items.objList[Items.Planets[0]].position);
                MoveCommand(Items.enemyFleet[1], Items.objList[Items.Planets[0]].position);
                MoveCommand(Items.enemyFleet[2], Items.objList[Items.Planets[0]].position);
                MoveCommand(Items.enemyFleet[3], Items.objList[Items.Planets[0]].position);
            }

            // Second wave, reusing enemyFleet[0] to [3] with ship slots 19 and up.
            if (levelTimer == 4700)
            {
                CreateShip(Items.enemy, "medium", new Vector2(3000, 0), Items.enemyShips[19]);
                CreateShip(Items.enemy, "medium", new Vector2(3000, 0), Items.enemyShips[20]);
                CreateShip(Items.enemy, "medium", new Vector2(3000, 0), Items.enemyShips[21]);

                CreateShip(Items.enemy, "small", new Vector2(-1000, 1000), Items.enemyShips[22]);
                CreateShip(Items.enemy, "small", new Vector2(-1000, 1000), Items.enemyShips[23]);
                CreateShip(Items.enemy, "small", new Vector2(-1000, 1000), Items.enemyShips[24]);
                CreateShip(Items.enemy, "small", new Vector2(-1000, 1000), Items.enemyShips[25]);

                CreateShip(Items.enemy, "large", new Vector2(5000, 4500), Items.enemyShips[26]);
                CreateShip(Items.enemy, "medium", new Vector2(5000, 4500), Items.enemyShips[27]);
                CreateShip(Items.enemy, "small", new Vector2(5000, 4500), Items.enemyShips[28]);
                CreateShip(Items.enemy, "small", new Vector2(5000, 4500), Items.enemyShips[29]);

                CreateShip(Items.enemy, "medium", new Vector2(-3000, 2200), Items.enemyShips[30]);
                CreateShip(Items.enemy, "small", new Vector2(-3000, 2200), Items.enemyShips[31]);
                CreateShip(Items.enemy, "small", new Vector2(-3000, 2200), Items.enemyShips[32]);
                CreateShip(Items.enemy, "small", new Vector2(-3000, 2200), Items.enemyShips[33]);
                CreateShip(Items.enemy, "small", new Vector2(-3000, 2200), Items.enemyShips[34]);

                AddToFleet(Items.enemyShips[19], Items.enemyFleet[0]);
                AddToFleet(Items.enemyShips[20], Items.enemyFleet[0]);
                AddToFleet(Items.enemyShips[21], Items.enemyFleet[0]);

                AddToFleet(Items.enemyShips[22], Items.enemyFleet[1]);
                AddToFleet(Items.enemyShips[23], Items.enemyFleet[1]);
                AddToFleet(Items.enemyShips[24], Items.enemyFleet[1]);
                AddToFleet(Items.enemyShips[25], Items.enemyFleet[1]);

                AddToFleet(Items.enemyShips[26], Items.enemyFleet[2]);
                AddToFleet(Items.enemyShips[27], Items.enemyFleet[2]);
                AddToFleet(Items.enemyShips[28], Items.enemyFleet[2]);
                AddToFleet(Items.enemyShips[29], Items.enemyFleet[2]);

                AddToFleet(Items.enemyShips[30], Items.enemyFleet[3]);
                AddToFleet(Items.enemyShips[31], Items.enemyFleet[3]);
                AddToFleet(Items.enemyShips[32], Items.enemyFleet[3]);
                AddToFleet(Items.enemyShips[34], Items.enemyFleet[3]);
            }

            if (levelTimer == 5000)
            {
                MoveCommand(Items.enemyFleet[0], Items.objList[Items.Planets[0]].position);
                MoveCommand(Items.enemyFleet[1], Items.objList[Items.Planets[0]].position);
                MoveCommand(Items.enemyFleet[2], Items.objList[Items.Planets[0]].position);
                MoveCommand(Items.enemyFleet[3], Items.objList[Items.Planets[0]].position);
            }

            // Third wave, reusing ship slots from the first wave; CreateShip resets a slot in
            // place whether or not that ship is still alive.
            if (levelTimer == 9500)
            {
                CreateShip(Items.enemy, "large", new Vector2(0, 0), Items.enemyShips[0]);
                CreateShip(Items.enemy, "medium", new Vector2(0, 0), Items.enemyShips[1]);
                CreateShip(Items.enemy, "medium", new Vector2(0, 0), Items.enemyShips[2]);

                CreateShip(Items.enemy, "large", new Vector2(3000, 0), Items.enemyShips[3]);
                CreateShip(Items.enemy, "medium", new Vector2(3000, 0), Items.enemyShips[5]);
                CreateShip(Items.enemy, "medium", new Vector2(3000, 0), Items.enemyShips[6]);
                CreateShip(Items.enemy, "medium", new Vector2(3000, 0), Items.enemyShips[7]);
                CreateShip(Items.enemy, "small", new Vector2(3000, 0), Items.enemyShips[8]);
                CreateShip(Items.enemy, "small", new Vector2(3000, 0), Items.enemyShips[9]);

                CreateShip(Items.enemy, "large", new Vector2(3000, 2000), Items.enemyShips[10]);
                CreateShip(Items.enemy, "medium", new Vector2(3000, 2000), Items.enemyShips[11]);
                CreateShip(Items.enemy, "small", new Vector2(3000, 2000), Items.enemyShips[12]);
                CreateShip(Items.enemy, "small", new Vector2(3000, 2000), Items.enemyShips[13]);

                CreateShip(Items.enemy, "medium", new Vector2(0, 2000), Items.enemyShips[14]);
                CreateShip(Items.enemy, "large", new Vector2(0, 2000), Items.enemyShips[15]);
                CreateShip(Items.enemy, "small", new Vector2(0, 2000), Items.enemyShips[16]);
                CreateShip(Items.enemy, "small", new Vector2(0, 2000), Items.enemyShips[17]);
                CreateShip(Items.enemy, "small", new Vector2(0, 2000), Items.enemyShips[18]);

                AddToFleet(Items.enemyShips[0], Items.enemyFleet[0]);
                AddToFleet(Items.enemyShips[1], Items.enemyFleet[0]);
                AddToFleet(Items.enemyShips[2], Items.enemyFleet[0]);

                AddToFleet(Items.enemyShips[3], Items.enemyFleet[1]);
                AddToFleet(Items.enemyShips[5], Items.enemyFleet[1]);
                AddToFleet(Items.enemyShips[6], Items.enemyFleet[1]);
                AddToFleet(Items.enemyShips[7], Items.enemyFleet[1]);
                AddToFleet(Items.enemyShips[8], Items.enemyFleet[1]);
                AddToFleet(Items.enemyShips[9], Items.enemyFleet[1]);

                AddToFleet(Items.enemyShips[10], Items.enemyFleet[2]);
                AddToFleet(Items.enemyShips[11], Items.enemyFleet[2]);
                AddToFleet(Items.enemyShips[12], Items.enemyFleet[2]);
                AddToFleet(Items.enemyShips[13], Items.enemyFleet[2]);

                AddToFleet(Items.enemyShips[14], Items.enemyFleet[3]);
                AddToFleet(Items.enemyShips[15], Items.enemyFleet[3]);
                AddToFleet(Items.enemyShips[16], Items.enemyFleet[3]);
                AddToFleet(Items.enemyShips[17], Items.enemyFleet[3]);
                AddToFleet(Items.enemyShips[18], Items.enemyFleet[3]);
            }

            if (levelTimer == 10100)
            {
                MoveCommand(Items.enemyFleet[0], Items.objList[Items.Planets[0]].position);
                MoveCommand(Items.enemyFleet[1], Items.objList[Items.Planets[0]].position);
                MoveCommand(Items.enemyFleet[2], Items.objList[Items.Planets[0]].position);
                MoveCommand(Items.enemyFleet[3], Items.objList[Items.Planets[0]].position);
            }
            // Victory needs minutes to reach 3 while the player still owns the planet: levelTimer
            // 750 plus 10800 frames, which is 11550.
            if (minutes >= 3 && Items.objList[Items.Planets[0]].controller == Items.player)
            {
                gameOver = true;
                gameOverText = "VICTORY!";
                if (!gameEnd)
                {
                    cue = Items.soundBank.GetCue("victory");
                    cue.Play();
                    gameEnd = true;
                }
                tipOn = false;
            }
            else if (Items.objList[Items.Planets[0]].controller == Items.enemy && gameOverText != "VICTORY!")
            {
                gameOver = true;
                gameOverText = "DEFEAT!";
                if (!gameEnd)
                {
                    cue = Items.soundBank.GetCue("defeat");
                    cue.Play();
                    gameEnd = true;
                }
                tipOn = false;
            }
            if (gameOver)
            {
                if (Cursor.leftClicked)
                {
                    if (gameOverText == "VICTORY!" && blankColor.A == 0)
                    {
                        StartDarken();
                    }
                    if (gameOverText == "DEFEAT!" && blankColor.A == 0)
                    {
                        StartDarken();
                    }
                }
            }
            // A VICTORY! leads to LevelFiveInitialize; a DEFEAT! replays Level Four.
            if (gameOverText == "VICTORY!" && blankColor.A >= 254)
            {
                LevelFiveInitialize();
            }
            else if (gameOverText == "DEFEAT!" && blankColor.A >= 254)
            {
                LevelFourInitialize();
            }
        }

        /// <summary>
        /// Eight planets: the player owns Planets[2], the enemy owns Planets[6], Items.alien owns
        /// Planets[10], and five start neutral. The music switches to song2, and attackBuffer is
        /// set to 3000, the wait before the first alien1 ship.
        /// </summary>
        public void LevelFiveInitialize()
        {
            for (int k = 0; k < textIsDone.Length; k++)
            {
                textIsDone[k] = false;
            }
            for (int k = 0; k < action.Length; k++)
            {
                action[k] = false;
            }

            levelTimer = 0;
            Items.ResetItems();
            level = Level.Five;
            gameOver = false;
            tipOn = false;
            tip = null;
            Items.money = 2000;
            Items.enemyMoney = 1000;
            Items.incomeTimer = 0;
            seconds = 0;
            minutes = 0;
            gameEnd = false;
            gameOverText = null;

            // Planets[2] at (500,400) is the player's home; its loss is the defeat condition.
            Planet p1 = (Planet)Items.objList[Items.Planets[2]];

            p1.smallShipAvailable = true;
            p1.mediumShipAvailable = true;
            p1.largeShipAvailable = true;
            p1.CreationUpgradeAvailable = true;
            p1.IncomeUpgradeAvailable = true;
            p1.HealthUpgradeAvailable = true;
            p1.alive = true;
            p1.position = new Vector2(500, 400);
            p1.controller = Items.player;

            // Planets[3], [5], [7], [9] and [1] below start neutral, spread from (1000,400) to
            // (1700,700) and down to (1300,1400).
            Planet p2 = (Planet)Items.objList[Items.Planets[3]];

            p2.smallShipAvailable = true;
            p2.mediumShipAvailable = true;
            p2.largeShipAvailable = true;
            p2.CreationUpgradeAvailable = true;
            p2.IncomeUpgradeAvailable = true;
            p2.HealthUpgradeAvailable = true;
            p2.alive = true;
            p2.controller = null;
            p2.position = new Vector2(1000, 400);

            Planet p3 = (Planet)Items.objList[Items.Planets[5]];

            p3.smallShipAvailable = true;
            p3.mediumShipAvailable = true;
            p3.largeShipAvailable = true;
            p3.CreationUpgradeAvailable = true;
            p3.IncomeUpgradeAvailable = true;
            p3.HealthUpgradeAvailable = true;
            p3.alive = true;
            p3.controller = null;
            p3.position = new Vector2(700, 900);

            Planet p4 = (Planet)Items.objList[Items.Planets[7]];

            p4.smallShipAvailable = true;
            p4.mediumShipAvailable = true;
            p4.largeShipAvailable = true;
            p4.CreationUpgradeAvailable = true;
            p4.IncomeUpgradeAvailable = true;
            p4.HealthUpgradeAvailable = true;
            p4.alive = true;
            p4.controller = null;
            p4.position = new Vector2(1300, 850);

            Planet p5 = (Planet)Items.objList[Items.Planets[9]];

            p5.smallShipAvailable = true;
            p5.mediumShipAvailable = true;
            p5.largeShipAvailable = true;
            p5.CreationUpgradeAvailable = true;
            p5.IncomeUpgradeAvailable = true;
            p5.HealthUpgradeAvailable = true;
            p5.alive = true;
            p5.controller = null;
            p5.position = new Vector2(1700, 700);

            Planet p6 = (Planet)Items.objList[Items.Planets[1]];

            p6.smallShipAvailable = true;
            p6.mediumShipAvailable = true;
            p6.largeShipAvailable = true;
            p6.CreationUpgradeAvailable = true;
            p6.IncomeUpgradeAvailable = true;
            p6.HealthUpgradeAvailable = true;
            p6.alive = true;
            p6.controller = null;
            p6.position = new Vector2(1300, 1400);

            // Planets[6] at (2100,1100) is the enemy's base; owning it is half of the victory
            // condition.
            Planet p7 = (Planet)Items.objList[Items.Planets[6]];

            p7.smallShipAvailable = true;
            p7.mediumShipAvailable = true;
            p7.largeShipAvailable = true;
            p7.CreationUpgradeAvailable = true;
            p7.IncomeUpgradeAvailable = true;
            p7.HealthUpgradeAvailable = true;
            p7.alive = true;
            p7.controller = Items.enemy;
            p7.position = new Vector2(2100, 1100);

            // Planets[10] at (2100,1600) belongs to Items.alien; owning it is the other half of
            // victory, and while Items.alien holds it, it spawns alien1 ships.
            Planet p8 = (Planet)Items.objList[Items.Planets[10]];

            p8.smallShipAvailable = true;
            p8.mediumShipAvailable = true;
            p8.largeShipAvailable = true;
            p8.CreationUpgradeAvailable = true;
            p8.IncomeUpgradeAvailable = true;
            p8.HealthUpgradeAvailable = true;
            p8.alive = true;
            p8.controller = Items.alien;
            p8.position = new Vector2(2100, 1600);

            // AIon is switched on with mode "LevelFive" after AI.Initialize.
            AI.Initialize();
            AI.AImode = "LevelFive";
            AI.AIon = true;

            Items.Camera = new Vector2(0, 0);
            // The level's music is swapped by stopping the current cue immediately and starting
            // song2 on the shared Items.music.
            if (Items.music != null)
            {
                Items.music.Stop(AudioStopOptions.Immediate);
            }
            Items.music = Items.soundBank.GetCue("song2");
            Items.music.Play();

            attackBuffer = 3000;
        }

        /// <summary>
        /// Capturing both Planets[6] and Planets[10] wins, and losing Planets[2] loses. While
        /// Items.alien holds Planets[10], an alien1 ship spawns every 2000 frames and, 100 frames
        /// later, attacks the player's ship or fleet with the most health.
        /// </summary>
        public void LevelFiveUpdate(GameTime gameTime)
        {
            if (levelTimer == 500)
            {
                TextBoxDraw("Industry", "The Arachnids are using the enslaved Chalcid to produce nanofighters. If we take their production facilities, we can temporarily cease nanofighter attacks in this system.");
            }
            // Fires once, the first time Planets[10]'s health differs from its maximum, and
            // textIsDone[0] keeps it from repeating.
            if (((Planet)Items.objList[Items.Planets[10]]).health != ((Planet)Items.objList[Items.Planets[10]]).maxHealth && !textIsDone[0])
            {
                TextBoxDraw("Enemy", "You trifling baffoons. This planet is a mere pawn in my arsenal of destruction. You may take it if you wish.");
                textIsDone[0] = true;
            }
            // The tip stays visible from frame 1 until frame 1000.
            if (levelTimer == 1)
            {
                tipOn = true;
                tip = "DESTROY THE ENEMY'S MAIN BASE  " + "\n" +
                    " AS WELL AS THEIR ALLY'S PLANET";
            }
            if (levelTimer == 1000)
            {
                tipOn = false;
            }

            if (Items.objList[Items.Planets[6]].controller == Items.player && Items.objList[Items.Planets[10]].controller == Items.player)
            {
                gameOver = true;
                gameOverText = "VICTORY!";
                if (!gameEnd)
                {
                    cue = Items.soundBank.GetCue("victory");
                    cue.Play();
                    gameEnd = true;
                }
            }

            if (Items.objList[Items.Planets[2]].controller == Items.enemy)
            {
                gameOver = true;
                gameOverText = "DEFEAT!";
                if (!gameEnd)
                {
                    cue = Items.soundBank.GetCue("defeat");
                    cue.Play();
                    gameEnd = true;
                }
            }

            // When the buffer runs out while Items.alien holds Planets[10], an alien1 ship is
            // created 100 pixels above it in slot enemyShips[74] if that ship is dead and put into
            // enemyFleet[74], and the buffer is reset to 2000.
            if (attackBuffer <= 0 && Items.objList[Items.Planets[10]].controller == Items.alien)
            {
                Planet p12 = (Planet)Items.objList[Items.Planets[10]];
                if (!Items.enemyShips[74].alive)
                {
                    CreateShip(Items.alien, "alien1", new Vector2(p12.position.X, p12.position.Y - 100), Items.enemyShips[74]);
                }
                if (!Items.enemyFleet[74].alive)
                {
                    AddToFleet(Items.enemyShips[74], Items.enemyFleet[74]);
                }
                attackBuffer = 2000;
            }
            // 100 frames after each spawn, the alien fleet is sent at the player's strongest ship
            // or fleet. A dummy Ship and Fleet at (-1000,-1000) start the search, and each loop
            // keeps any player ship or fleet with more health than the current pick.
            if (attackBuffer == 1900)
            {
                Fleet f = new Fleet(new Vector2(-1000, -1000), "select");
                Ship s = new Ship(new Vector2(-1000, -1000), "select");
                for (int k = 0; k < Items.myShips.Length; k++)
                {
                    Ship s1 = Items.myShips[k];
                    if (s1.health > s.health)
                    {
                        s = s1;
                    }
                }
                for (int k = 0; k < Items.playerFleet.Length; k++)
                {
                    Fleet f1 = Items.playerFleet[k];
                    if (f1.health > f.health)
                    {
                        f = f1;
                    }
                }

                // A pick whose X is still -1000 means that search found nothing. If either search
                // found something, the one with more health is attacked, and on equal health the
                // fleet is chosen.
                if (s.position.X != -1000 || f.position.X != -1000)
                {
                    if (f.health < s.health)
                    {
                        AttackCommand(Items.enemyFleet[74], s);
                    }
                    else if (f.health >= s.health)
                    {
                        AttackCommand(Items.enemyFleet[74], f);
                    }
                }
            }
            if (gameOver)
            {
                if (Cursor.leftClicked)
                {
                    if (gameOverText == "VICTORY!" && blankColor.A == 0)
                    {
                        StartDarken();
                    }
                    if (gameOverText == "DEFEAT!" && blankColor.A == 0)
                    {
                        StartDarken();
                    }
                }
            }
            // A VICTORY! leads to LevelSixInitialize; a DEFEAT! replays Level Five.
            if (gameOverText == "VICTORY!" && blankColor.A >= 254)
            {
                LevelSixInitialize();
            }
            else if (gameOverText == "DEFEAT!" && blankColor.A >= 254)
            {
                LevelFiveInitialize();
            }
        }

        /// <summary>
        /// The player starts with Planets[8] and Planets[4]; the enemy holds Planets[6], [2] and
        /// [5]; Items.alien holds Planets[0]; Planets[9] and [3] start neutral. AIon stays false
        /// until LevelSixUpdate switches it on at frame 1000.
        /// </summary>
        public void LevelSixInitialize()
        {
            for (int k = 0; k < textIsDone.Length; k++)
            {
                textIsDone[k] = false;
            }
            for (int k = 0; k < action.Length; k++)
            {
                action[k] = false;
            }

            levelTimer = 0;
            Items.ResetItems();
            level = Level.Six;
            gameOver = false;
            tipOn = false;
            tip = null;
            Items.money = 2000;
            Items.enemyMoney = 1000;
            Items.incomeTimer = 0;
            seconds = 0;
            minutes = 0;
            gameEnd = false;
            gameOverText = null;

            // Planets[8] at (600,300) is one of the player's two starting planets.
            Planet p1 = (Planet)Items.objList[Items.Planets[8]];

            p1.smallShipAvailable = true;
            p1.mediumShipAvailable = true;
            p1.largeShipAvailable = true;
            p1.CreationUpgradeAvailable = true;
            p1.IncomeUpgradeAvailable = true;
            p1.HealthUpgradeAvailable = true;
            p1.alive = true;
            p1.position = new Vector2(600, 300);
            p1.controller = Items.player;

            // Planets[4] at (1400,800) is the planet that must not fall; its capture by the enemy
            // is the defeat condition.
            Planet p2 = (Planet)Items.objList[Items.Planets[4]];

            p2.smallShipAvailable = true;
            p2.mediumShipAvailable = true;
            p2.largeShipAvailable = true;
            p2.CreationUpgradeAvailable = true;
            p2.IncomeUpgradeAvailable = true;
            p2.HealthUpgradeAvailable = true;
            p2.alive = true;
            p2.controller = Items.player;
            p2.position = new Vector2(1400, 800);

            Planet p5 = (Planet)Items.objList[Items.Planets[9]];

            p5.smallShipAvailable = true;
            p5.mediumShipAvailable = true;
            p5.largeShipAvailable = true;
            p5.CreationUpgradeAvailable = true;
            p5.IncomeUpgradeAvailable = true;
            p5.HealthUpgradeAvailable = true;
            p5.alive = true;
            p5.controller = null;
            p5.position = new Vector2(800, 900);

            // Planets[0] at (2400,1400) belongs to Items.alien and is where alien1 ships spawn in
            // this level.
            Planet p8 = (Planet)Items.objList[Items.Planets[0]];

            p8.smallShipAvailable = true;
            p8.mediumShipAvailable = true;
            p8.largeShipAvailable = true;
            p8.CreationUpgradeAvailable = true;
            p8.IncomeUpgradeAvailable = true;
            p8.HealthUpgradeAvailable = true;
            p8.alive = true;
            p8.controller = Items.alien;
            p8.position = new Vector2(2400, 1400);

            Planet p3 = (Planet)Items.objList[Items.Planets[6]];

            p3.smallShipAvailable = true;
            p3.mediumShipAvailable = true;
            p3.largeShipAvailable = true;
            p3.CreationUpgradeAvailable = true;
            p3.IncomeUpgradeAvailable = true;
            p3.HealthUpgradeAvailable = true;
            p3.alive = true;
            p3.controller = Items.enemy;
            p3.position = new Vector2(1500, 1500);

            Planet p4 = (Planet)Items.objList[Items.Planets[2]];

            p4.smallShipAvailable = true;
            p4.mediumShipAvailable = true;
            p4.largeShipAvailable = true;
            p4.CreationUpgradeAvailable = true;
            p4.IncomeUpgradeAvailable = true;
            p4.HealthUpgradeAvailable = true;
            p4.alive = true;
            p4.controller = Items.enemy;
            p4.position = new Vector2(1900, 1000);

            Planet p6 = (Planet)Items.objList[Items.Planets[5]];

            p6.smallShipAvailable = true;
            p6.mediumShipAvailable = true;
            p6.largeShipAvailable = true;
            p6.CreationUpgradeAvailable = true;
            p6.IncomeUpgradeAvailable = true;
            p6.HealthUpgradeAvailable = true;
            p6.alive = true;
            p6.controller = Items.enemy;
            p6.position = new Vector2(2000, 500);

            Planet p7 = (Planet)Items.objList[Items.Planets[3]];

            p7.smallShipAvailable = true;
            p7.mediumShipAvailable = true;
            p7.largeShipAvailable = true;
            p7.CreationUpgradeAvailable = true;
            p7.IncomeUpgradeAvailable = true;
            p7.HealthUpgradeAvailable = true;
            p7.alive = true;
            p7.controller = null;
            p7.position = new Vector2(1300, 300);

            // The first alien1 ship comes when this 3000-frame buffer runs out.
            attackBuffer = 3000;
            AI.Initialize();
            AI.AIon = false;

            Items.Camera = new Vector2(0, 0);
        }

        /// <summary>
        /// The enemy starts income upgrades on its three planets at frame 1000 and switches AI on.
        /// The player wins by holding Planets[4] until frame 13000 or by owning all eight planets,
        /// and loses if the enemy takes Planets[4]. Items.alien's Planets[0] spawns alien1 ships on
        /// a 2000-frame cycle.
        /// </summary>
        public void LevelSixUpdate(GameTime gameTime)
        {
            if (levelTimer == 500)
            {
                TextBoxDraw("Economy", "A patrol has discovered evidence of an Arachnid invasion force within the Silo system, including a nanoship production facility.");
            }
            if (levelTimer == 1500)
            {
                TextBoxDraw("Military", "It appears the Arachnids are attempting a blitzkrieg on Silo. You must prevent this at all costs.");
            }
            if (levelTimer == 1)
            {
                tipOn = true;
                tip = "DO NOT LET THEM CONQUER SILO!!";
            }
            // At frame 1000 the enemy pays 300 for each of its three planets, and each one starts
            // an income upgrade with creationTimer reset to 0 and a limit of 1000.
            if (levelTimer == 1000)
            {
                Planet p1 = (Planet)Items.objList[Items.Planets[5]];

                Items.enemyMoney -= 300;
                p1.creationTimer = 0;
                p1.creationTimerMax = 1000;
                p1.upgrading = true;
                p1.upgrade = Planet.PlanetUpgrade.income;

                Planet p2 = (Planet)Items.objList[Items.Planets[6]];

                Items.enemyMoney -= 300;
                p2.creationTimer = 0;
                p2.creationTimerMax = 1000;
                p2.upgrading = true;
                p2.upgrade = Planet.PlanetUpgrade.income;

                Planet p3 = (Planet)Items.objList[Items.Planets[2]];

                Items.enemyMoney -= 300;
                p3.creationTimer = 0;
                p3.creationTimerMax = 1000;
                p3.upgrading = true;
                p3.upgrade = Planet.PlanetUpgrade.income;

                AI.AImode = "LevelSix";
                AI.AIon = true;
            }
            if (levelTimer == 1000)
            {
                tipOn = false;
            }

            // Victory comes either by reaching levelTimer 13000 without the enemy owning
            // Planets[4], or by owning all eight planets. Defeat is checked only in the else
            // branch, so on frame 13000 a planet still held wins.
            if ((levelTimer >= 13000 && Items.objList[Items.Planets[4]].controller != Items.enemy) ||
                (Items.objList[Items.Planets[8]].controller == Items.player && Items.objList[Items.Planets[4]].controller == Items.player &&
                Items.objList[Items.Planets[9]].controller == Items.player && Items.objList[Items.Planets[0]].controller == Items.player &&
                Items.objList[Items.Planets[6]].controller == Items.player && Items.objList[Items.Planets[2]].controller == Items.player &&
                Items.objList[Items.Planets[5]].controller == Items.player && Items.objList[Items.Planets[3]].controller == Items.player))
            {
                gameOver = true;
                gameOverText = "VICTORY!";
                if (!gameEnd)
                {
                    cue = Items.soundBank.GetCue("victory");
                    cue.Play();
                    gameEnd = true;
                }
            }
            else
            {
                if (Items.objList[Items.Planets[4]].controller == Items.enemy)
                {
                    gameOver = true;
                    gameOverText = "DEFEAT!";
                    if (!gameEnd)
                    {
                        cue = Items.soundBank.GetCue("defeat");
                        cue.Play();
                        gameEnd = true;
                    }
                }
            }

            // Same spawn cycle as Level Five, but from Planets[0] and only while Items.alien owns
            // it.
            if (Items.objList[Items.Planets[0]].controller == Items.alien)
            {
                if (attackBuffer <= 0)
                {
                    Planet p12 = (Planet)Items.objList[Items.Planets[0]];
                    if (!Items.enemyShips[74].alive)
                    {
                        CreateShip(Items.alien, "alien1", new Vector2(p12.position.X, p12.position.Y - 100), Items.enemyShips[74]);
                    }
                    if (!Items.enemyFleet[74].alive)
                    {
                        AddToFleet(Items.enemyShips[74], Items.enemyFleet[74]);
                    }
                    attackBuffer = 2000;
                }
            }
            // 1900 falls 100 frames after the reset to 2000, so the strongest-target attack
            // follows each spawn as in Level Five.
            if (attackBuffer == 1900)
            {
                Fleet f = new Fleet(new Vector2(-1000, -1000), "select");
                Ship s = new Ship(new Vector2(-1000, -1000), "select");
                for (int k = 0; k < Items.myShips.Length; k++)
                {
                    Ship s1 = Items.myShips[k];
                    if (s1.health > s.health)
                    {
                        s = s1;
                    }
                }
                for (int k = 0; k < Items.playerFleet.Length; k++)
                {
                    Fleet f1 = Items.playerFleet[k];
                    if (f1.health > f.health)
                    {
                        f = f1;
                    }
                }

                if (s.position.X != -1000 || f.position.X != -1000)
                {
                    if (f.health < s.health)
                    {
                        AttackCommand(Items.enemyFleet[74], s);
                    }
                    else if (f.health >= s.health)
                    {
                        AttackCommand(Items.enemyFleet[74], f);
                    }
                }
            }

            if (gameOver)
            {
                if (Cursor.leftClicked)
                {
                    if (gameOverText == "VICTORY!" && blankColor.A == 0)
                    {
                        StartDarken();
                    }
                    if (gameOverText == "DEFEAT!" && blankColor.A == 0)
                    {
                        StartDarken();
                    }
                }
            }
            // A VICTORY! leads to LevelSevenInitialize; a DEFEAT! replays Level Six.
            if (gameOverText == "VICTORY!" && blankColor.A >= 254)
            {
                LevelSevenInitialize();
            }
            else if (gameOverText == "DEFEAT!" && blankColor.A >= 254)
            {
                LevelSixInitialize();
            }
        }

        /// <summary>
        /// The player owns Planets[8]; the enemy owns [7], [5] and [6]; Items.alien owns [10];
        /// Planets[9] starts neutral. attackBuffer 4000 delays the first alien spawn.
        /// </summary>
        public void LevelSevenInitialize()
        {
            for (int k = 0; k < textIsDone.Length; k++)
            {
                textIsDone[k] = false;
            }
            for (int k = 0; k < action.Length; k++)
            {
                action[k] = false;
            }

            levelTimer = 0;
            Items.ResetItems();
            level = Level.Seven;
            gameOver = false;
            tipOn = false;
            tip = null;
            Items.money = 2000;
            Items.enemyMoney = 1000;
            Items.incomeTimer = 0;
            seconds = 0;
            minutes = 0;
            gameEnd = false;
            gameOverText = null;

            // Planets[8] at (700,500) is the player's home; its loss is the defeat condition.
            Planet p1 = (Planet)Items.objList[Items.Planets[8]];

            p1.smallShipAvailable = true;
            p1.mediumShipAvailable = true;
            p1.largeShipAvailable = true;
            p1.CreationUpgradeAvailable = true;
            p1.IncomeUpgradeAvailable = true;
            p1.HealthUpgradeAvailable = true;
            p1.alive = true;
            p1.position = new Vector2(700, 500);
            p1.controller = Items.player;

            Planet p2 = (Planet)Items.objList[Items.Planets[7]];

            p2.smallShipAvailable = true;
            p2.mediumShipAvailable = true;
            p2.largeShipAvailable = true;
            p2.CreationUpgradeAvailable = true;
            p2.IncomeUpgradeAvailable = true;
            p2.HealthUpgradeAvailable = true;
            p2.alive = true;
            p2.controller = Items.enemy;
            p2.position = new Vector2(1700, 400);

            Planet p5 = (Planet)Items.objList[Items.Planets[9]];

            p5.smallShipAvailable = true;
            p5.mediumShipAvailable = true;
            p5.largeShipAvailable = true;
            p5.CreationUpgradeAvailable = true;
            p5.IncomeUpgradeAvailable = true;
            p5.HealthUpgradeAvailable = true;
            p5.alive = true;
            p5.controller = null;
            p5.position = new Vector2(1400, 1000);

            Planet p6 = (Planet)Items.objList[Items.Planets[5]];

            p6.smallShipAvailable = true;
            p6.mediumShipAvailable = true;
            p6.largeShipAvailable = true;
            p6.CreationUpgradeAvailable = true;
            p6.IncomeUpgradeAvailable = true;
            p6.HealthUpgradeAvailable = true;
            p6.alive = true;
            p6.controller = Items.enemy;
            p6.position = new Vector2(2200, 1100);

            Planet p7 = (Planet)Items.objList[Items.Planets[6]];

            p7.smallShipAvailable = true;
            p7.mediumShipAvailable = true;
            p7.largeShipAvailable = true;
            p7.CreationUpgradeAvailable = true;
            p7.IncomeUpgradeAvailable = true;
            p7.HealthUpgradeAvailable = true;
            p7.alive = true;
            p7.controller = Items.enemy;
            p7.position = new Vector2(900, 1500);

            // Planets[10] at (1900,1600) belongs to Items.alien; while it does, both alien1 and
            // alien2 ships spawn from it.
            Planet p8 = (Planet)Items.objList[Items.Planets[10]];

            p8.smallShipAvailable = true;
            p8.mediumShipAvailable = true;
            p8.largeShipAvailable = true;
            p8.CreationUpgradeAvailable = true;
            p8.IncomeUpgradeAvailable = true;
            p8.HealthUpgradeAvailable = true;
            p8.alive = true;
            p8.controller = Items.alien;
            p8.position = new Vector2(1900, 1600);

            attackBuffer = 4000;
            AI.Initialize();
            AI.AImode = "LevelSeven";
            AI.AIon = true;

            Items.Camera = new Vector2(0, 0);
        }

        /// <summary>
        /// Winning requires owning all six planets, and losing Planets[8] loses. While Items.alien
        /// holds Planets[10], an alien1 ship spawns on every 3000-frame cycle and attacks the
        /// strongest player target 100 frames later, and an alien2 ship spawns when the buffer
        /// reads 1500.
        /// </summary>
        public void LevelSevenUpdate(GameTime gameTime)
        {
            if (levelTimer == 500)
            {
                TextBoxDraw("Industry", "Reports are flooding in that the Arachnids are now using their nanoships to cripple our forces planet-side.");
            }
            if (levelTimer == 505)
            {
                TextBoxDraw("Economy", "We don't have the ability to fight that kind of power.");
            }
            if (levelTimer == 510)
            {
                TextBoxDraw("Military", "Our only hope is to retake the whole system in an organized attack to limit any pockets of resistance.");
            }
            if (levelTimer == 1)
            {
                tipOn = true;
                tip = "CONQUER ALL THE PLANETS";
            }
            if (levelTimer == 1000)
            {
                tipOn = false;
            }

            if (Items.objList[Items.Planets[8]].controller == Items.player && Items.objList[Items.Planets[7]].controller == Items.player &&
                Items.objList[Items.Planets[9]].controller == Items.player && Items.objList[Items.Planets[5]].controller == Items.player &&
                Items.objList[Items.Planets[6]].controller == Items.player && Items.objList[Items.Planets[10]].controller == Items.player)
            {
                gameOver = true;
                gameOverText = "VICTORY!";
                if (!gameEnd)
                {
                    cue = Items.soundBank.GetCue("victory");
                    cue.Play();
                    gameEnd = true;
                }
            }
            else
            {
                if (Items.objList[Items.Planets[8]].controller == Items.enemy)
                {
                    gameOver = true;
                    gameOverText = "DEFEAT!";
                    if (!gameEnd)
                    {
                        cue = Items.soundBank.GetCue("defeat");
                        cue.Play();
                        gameEnd = true;
                    }
                }
            }

            // The alien1 cycle is reset to 3000 here, so the 2900 and 1500 checks below fall 100
            // and 1500 frames after each spawn.
            if (Items.objList[Items.Planets[10]].controller == Items.alien)
            {
                if (attackBuffer <= 0)
                {
                    Planet p12 = (Planet)Items.objList[Items.Planets[10]];
                    if (!Items.enemyShips[74].alive)
                    {
                        CreateShip(Items.alien, "alien1", new Vector2(p12.position.X, p12.position.Y - 100), Items.enemyShips[74]);
                    }
                    if (!Items.enemyFleet[74].alive)
                    {
                        AddToFleet(Items.enemyShips[74], Items.enemyFleet[74]);
                    }
                    attackBuffer = 3000;
                }
            }
            if (attackBuffer == 2900)
            {
                Fleet f = new Fleet(new Vector2(-1000, -1000), "select");
                Ship s = new Ship(new Vector2(-1000, -1000), "select");
                for (int k = 0; k < Items.myShips.Length; k++)
                {
                    Ship s1 = Items.myShips[k];
                    if (s1.health > s.health)
                    {
                        s = s1;
                    }
                }
                for (int k = 0; k < Items.playerFleet.Length; k++)
                {
                    Fleet f1 = Items.playerFleet[k];
                    if (f1.health > f.health)
                    {
                        f = f1;
                    }
                }

                if (s.position.X != -1000 || f.position.X != -1000)
                {
                    if (f.health < s.health)
                    {
                        AttackCommand(Items.enemyFleet[74], s);
                    }
                    else if (f.health >= s.health)
                    {
                        AttackCommand(Items.enemyFleet[74], f);
                    }
                }
            }
            if (Items.objList[Items.Planets[10]].controller == Items.alien)
            {
                // When the buffer reads 1500, an alien2 ship is created in slot 73 and joined to
                // fleet 73 if either is dead; the enemy's line plays only the first time.
                if (attackBuffer == 1500)
                {
                    if (!textIsDone[0])
                    {
                        TextBoxDraw("Enemy", "Behold the true power of nanoship technology.");
                        textIsDone[0] = true;
                    }
                    Planet p13 = (Planet)Items.objList[Items.Planets[10]];
                    if (!Items.enemyShips[73].alive)
                    {
                        CreateShip(Items.alien, "alien2", new Vector2(p13.position.X, p13.position.Y - 100), Items.enemyShips[73]);
                    }
                    if (!Items.enemyFleet[73].alive)
                    {
                        AddToFleet(Items.enemyShips[73], Items.enemyFleet[73]);
                    }

                }
            }
            // On every frame the alien2 fleet picks a target. Each planet owned by neither
            // Items.alien nor Items.enemy and not poisoned overwrites target, so the last
            // qualifying planet in the order [7], [9], [5], [6] is chosen.
            if (Items.enemyFleet[73].alive)
            {
                Obj target = Items.enemyFleet[73];
                Planet p4 = (Planet)Items.objList[Items.Planets[7]];
                if (p4.controller != Items.alien && p4.controller != Items.enemy && !p4.poisoned)
                {
                    target = p4;
                }
                Planet p5 = (Planet)Items.objList[Items.Planets[9]];
                if (p5.controller != Items.alien && p5.controller != Items.enemy && !p5.poisoned)
                {
                    target = p5;
                }
                Planet p6 = (Planet)Items.objList[Items.Planets[5]];
                if (p6.controller != Items.alien && p6.controller != Items.enemy && !p6.poisoned)
                {
                    target = p6;
                }
                Planet p7 = (Planet)Items.objList[Items.Planets[6]];
                if (p7.controller != Items.alien && p7.controller != Items.enemy && !p7.poisoned)
                {
                    target = p7;
                }

                // target still pointing at the fleet itself means no planet qualified. The fleet
                // then stops where it is: its destination and each slotted ship's destination
                // become their current positions, and attacks are switched off.
                if (target != Items.enemyFleet[73])
                {
                    AttackCommand(Items.enemyFleet[73], target);
                }
                else
                {
                    Items.enemyFleet[73].destination = Items.enemyFleet[73].position;
                    for (int k = 0; k < Items.enemyFleet[73].Slot.Length; k++)
                    {
                        if (Items.enemyFleet[73].Slot[k] != null)
                        {
                            Items.enemyFleet[73].Slot[k].attackOn = false;
                            Items.enemyFleet[73].Slot[k].destination = Items.enemyFleet[73].Slot[k].position;
                        }
                    }
                }
            }
            if (gameOver)
            {
                if (Cursor.leftClicked)
                {
                    if (gameOverText == "VICTORY!" && blankColor.A == 0)
                    {
                        StartDarken();
                    }
                    if (gameOverText == "DEFEAT!" && blankColor.A == 0)
                    {
                        StartDarken();
                    }
                }
            }
            // A VICTORY! leads to LevelEightInitialize; a DEFEAT! replays Level Seven.
            if (gameOverText == "VICTORY!" && blankColor.A >= 254)
            {
                LevelEightInitialize();
            }
            else if (gameOverText == "DEFEAT!" && blankColor.A >= 254)
            {
                LevelSevenInitialize();
            }
        }

        /// <summary>
        /// Eleven planets: the player owns Planets[0], the enemy owns Planets[10], and all others
        /// start neutral. Items.enemyBonus is zeroed here, and AIon is on with mode "None".
        /// </summary>
        public void LevelEightInitialize()
        {
            for (int k = 0; k < textIsDone.Length; k++)
            {
                textIsDone[k] = false;
            }
            for (int k = 0; k < action.Length; k++)
            {
                action[k] = false;
            }

            levelTimer = 0;
            Items.ResetItems();
            level = Level.Eight;
            gameOver = false;
            tipOn = false;
            tip = null;
            Items.money = 2000;
            Items.enemyMoney = 1000;
            Items.incomeTimer = 0;
            seconds = 0;
            minutes = 0;
            Items.enemyBonus = 0;
            gameEnd = false;
            gameOverText = null;

            // Planets[0] at (300,300) is the player's home; its capture by the enemy is the defeat
            // condition.
            Planet p1 = (Planet)Items.objList[Items.Planets[0]];

            p1.smallShipAvailable = true;
            p1.mediumShipAvailable = true;
            p1.largeShipAvailable = true;
            p1.CreationUpgradeAvailable = true;
            p1.IncomeUpgradeAvailable = true;
            p1.HealthUpgradeAvailable = true;
            p1.alive = true;
            p1.position = new Vector2(300, 300);
            p1.controller = Items.player;

            Planet p2 = (Planet)Items.objList[Items.Planets[1]];

            p2.smallShipAvailable = true;
            p2.mediumShipAvailable = true;
            p2.largeShipAvailable = true;
            p2.CreationUpgradeAvailable = true;
            p2.IncomeUpgradeAvailable = true;
            p2.HealthUpgradeAvailable = true;
            p2.alive = true;
            p2.controller = null;
            p2.position = new Vector2(200, 700);

            Planet p3 = (Planet)Items.objList[Items.Planets[2]];

            p3.smallShipAvailable = true;
            p3.mediumShipAvailable = true;
            p3.largeShipAvailable = true;
            p3.CreationUpgradeAvailable = true;
            p3.IncomeUpgradeAvailable = true;
            p3.HealthUpgradeAvailable = true;
            p3.alive = true;
            p3.controller = null;
            p3.position = new Vector2(1700, 400);

            Planet p4 = (Planet)Items.objList[Items.Planets[3]];

            p4.smallShipAvailable = true;
            p4.mediumShipAvailable = true;
            p4.largeShipAvailable = true;
            p4.CreationUpgradeAvailable = true;
            p4.IncomeUpgradeAvailable = true;
            p4.HealthUpgradeAvailable = true;
            p4.alive = true;
            p4.controller = null;
            p4.position = new Vector2(2400, 650);

            Planet p5 = (Planet)Items.objList[Items.Planets[4]];

            p5.smallShipAvailable = true;
            p5.mediumShipAvailable = true;
            p5.largeShipAvailable = true;
            p5.CreationUpgradeAvailable = true;
            p5.IncomeUpgradeAvailable = true;
            p5.HealthUpgradeAvailable = true;
            p5.alive = true;
            p5.controller = null;
            p5.position = new Vector2(700, 500);

            Planet p6 = (Planet)Items.objList[Items.Planets[5]];

            p6.smallShipAvailable = true;
            p6.mediumShipAvailable = true;
            p6.largeShipAvailable = true;
            p6.CreationUpgradeAvailable = true;
            p6.IncomeUpgradeAvailable = true;
            p6.HealthUpgradeAvailable = true;
            p6.alive = true;
            p6.controller = null;
            p6.position = new Vector2(1500, 1000);

            Planet p7 = (Planet)Items.objList[Items.Planets[6]];

            p7.smallShipAvailable = true;
            p7.mediumShipAvailable = true;
            p7.largeShipAvailable = true;
            p7.CreationUpgradeAvailable = true;
            p7.IncomeUpgradeAvailable = true;
            p7.HealthUpgradeAvailable = true;
            p7.alive = true;
            p7.controller = null;
            p7.position = new Vector2(600, 1350);

            Planet p8 = (Planet)Items.objList[Items.Planets[7]];

            p8.smallShipAvailable = true;
            p8.mediumShipAvailable = true;
            p8.largeShipAvailable = true;
            p8.CreationUpgradeAvailable = true;
            p8.IncomeUpgradeAvailable = true;
            p8.HealthUpgradeAvailable = true;
            p8.alive = true;
            p8.controller = null;
            p8.position = new Vector2(2300, 1500);

            Planet p9 = (Planet)Items.objList[Items.Planets[8]];

            p9.smallShipAvailable = true;
            p9.mediumShipAvailable = true;
            p9.largeShipAvailable = true;
            p9.CreationUpgradeAvailable = true;
            p9.IncomeUpgradeAvailable = true;
            p9.HealthUpgradeAvailable = true;
            p9.alive = true;
            p9.controller = null;
            p9.position = new Vector2(1300, 1600);

            Planet p10 = (Planet)Items.objList[Items.Planets[9]];

            p10.smallShipAvailable = true;
            p10.mediumShipAvailable = true;
            p10.largeShipAvailable = true;
            p10.CreationUpgradeAvailable = true;
            p10.IncomeUpgradeAvailable = true;
            p10.HealthUpgradeAvailable = true;
            p10.alive = true;
            p10.controller = null;
            p10.position = new Vector2(2800, 1300);

            // Planets[10] at (2700,1700) is the enemy's base; capturing it wins, and while the
            // enemy owns it, it spawns the alien ships.
            Planet p11 = (Planet)Items.objList[Items.Planets[10]];

            p11.smallShipAvailable = true;
            p11.mediumShipAvailable = true;
            p11.largeShipAvailable = true;
            p11.CreationUpgradeAvailable = true;
            p11.IncomeUpgradeAvailable = true;
            p11.HealthUpgradeAvailable = true;
            p11.alive = true;
            p11.controller = Items.enemy;
            p11.position = new Vector2(2700, 1700);

            // The first alien1 ship comes when this 5000-frame buffer runs out.
            attackBuffer = 5000;
            AI.Initialize();
            AI.AImode = "None";
            AI.AIon = true;

            Items.Camera = new Vector2(0, 0);
        }

        /// <summary>
        /// Capturing Planets[10] wins, and losing Planets[0] loses. The alien ships here are
        /// created for Items.enemy, and only while the enemy owns Planets[10]. With a 4000 reset,
        /// the strongest-target attack comes at 2900 (1100 frames after a spawn) and the alien2
        /// spawn at 1500 (2500 frames after).
        /// </summary>
        public void LevelEightUpdate(GameTime gameTime)
        {
            if (levelTimer == 500)
            {
                TextBoxDraw("Military", "This system contains Chalcid's main production facility. It has been overrun by the evil Arachnid Empire. We must liberate the Chalcids to limit nanofighter production. ");
            }
            if (levelTimer == 5000)
            {
                TextBoxDraw("Industry", "If we manage to win this fight we may be able to use the nanofighters to our own advantage.");
            }
            if (levelTimer == 5005)
            {
                TextBoxDraw("Enemy", "Do not get too comfortable. My best fighters are still in play. My armada is still vastly superior to your weak brigade.");
            }

            // Victory is checked first, and defeat only in the else branch, so capturing
            // Planets[10] settles the outcome even if Planets[0] falls in the same frame.
            if (Items.objList[Items.Planets[10]].controller == Items.player)
            {
                gameOver = true;
                gameOverText = "VICTORY!";
                if (!gameEnd)
                {
                    cue = Items.soundBank.GetCue("victory");
                    cue.Play();
                    gameEnd = true;
                }
            }
            else
            {
                if (Items.objList[Items.Planets[0]].controller == Items.enemy)
                {
                    gameOver = true;
                    gameOverText = "DEFEAT!";
                    if (!gameEnd)
                    {
                        cue = Items.soundBank.GetCue("defeat");
                        cue.Play();
                        gameEnd = true;
                    }
                }
            }

            if (Items.objList[Items.Planets[10]].controller == Items.enemy)
            {
                if (attackBuffer <= 0)
                {
                    Planet p12 = (Planet)Items.objList[Items.Planets[10]];
                    if (!Items.enemyShips[74].alive)
                    {
                        CreateShip(Items.enemy, "alien1", new Vector2(p12.position.X, p12.position.Y - 100), Items.enemyShips[74]);
                    }
                    if (!Items.enemyFleet[74].alive)
                    {
                        AddToFleet(Items.enemyShips[74], Items.enemyFleet[74]);
                    }
                    attackBuffer = 4000;
                }
            }
            if (attackBuffer == 2900)
            {
                Fleet f = new Fleet(new Vector2(-1000, -1000), "select");
                Ship s = new Ship(new Vector2(-1000, -1000), "select");
                for (int k = 0; k < Items.myShips.Length; k++)
                {
                    Ship s1 = Items.myShips[k];
                    if (s1.health > s.health)
                    {
                        s = s1;
                    }
                }
                for (int k = 0; k < Items.playerFleet.Length; k++)
                {
                    Fleet f1 = Items.playerFleet[k];
                    if (f1.health > f.health)
                    {
                        f = f1;
                    }
                }

                if (s.position.X != -1000 || f.position.X != -1000)
                {
                    if (f.health < s.health)
                    {
                        AttackCommand(Items.enemyFleet[74], s);
                    }
                    else if (f.health >= s.health)
                    {
                        AttackCommand(Items.enemyFleet[74], f);
                    }
                }
            }
            if (Items.objList[Items.Planets[10]].controller == Items.enemy)
            {
                if (attackBuffer == 1500)
                {
                    Planet p13 = (Planet)Items.objList[Items.Planets[10]];
                    if (!Items.enemyShips[73].alive)
                    {
                        CreateShip(Items.enemy, "alien2", new Vector2(p13.position.X, p13.position.Y - 100), Items.enemyShips[73]);
                    }
                    if (!Items.enemyFleet[73].alive)
                    {
                        AddToFleet(Items.enemyShips[73], Items.enemyFleet[73]);
                    }

                }
            }
            // Same target choice as Level Seven, over Planets[6], [8], [5], [3], [7] and [9]; the
            // last qualifying one in that order is chosen.
            if (Items.enemyFleet[73].alive)
            {
                Obj target = Items.enemyFleet[73];
                Planet p4 = (Planet)Items.objList[Items.Planets[6]];
                if (p4.controller != Items.alien && p4.controller != Items.enemy && !p4.poisoned)
                {
                    target = p4;
                }
                Planet p5 = (Planet)Items.objList[Items.Planets[8]];
                if (p5.controller != Items.alien && p5.controller != Items.enemy && !p5.poisoned)
                {
                    target = p5;
                }
                Planet p6 = (Planet)Items.objList[Items.Planets[5]];
                if (p6.controller != Items.alien && p6.controller != Items.enemy && !p6.poisoned)
                {
                    target = p6;
                }

                Planet p8 = (Planet)Items.objList[Items.Planets[3]];
                if (p8.controller != Items.alien && p8.controller != Items.enemy && !p8.poisoned)
                {
                    target = p8;
                }
                Planet p9 = (Planet)Items.objList[Items.Planets[7]];
                if (p9.controller != Items.alien && p9.controller != Items.enemy && !p9.poisoned)
                {
                    target = p9;
                }
                Planet p10 = (Planet)Items.objList[Items.Planets[9]];
                if (p10.controller != Items.alien && p10.controller != Items.enemy && !p10.poisoned)
                {
                    target = p10;
                }


                if (target != Items.enemyFleet[73])
                {
                    AttackCommand(Items.enemyFleet[73], target);
                }
                else
                {
                    Items.enemyFleet[73].destination = Items.enemyFleet[73].position;
                    for (int k = 0; k < Items.enemyFleet[73].Slot.Length; k++)
                    {
                        if (Items.enemyFleet[73].Slot[k] != null)
                        {
                            Items.enemyFleet[73].Slot[k].attackOn = false;
                            Items.enemyFleet[73].Slot[k].destination = Items.enemyFleet[73].Slot[k].position;
                        }
                    }
                }
            }
            if (gameOver)
            {
                if (Cursor.leftClicked)
                {
                    if (gameOverText == "VICTORY!" && blankColor.A == 0)
                    {
                        StartDarken();
                    }
                    if (gameOverText == "DEFEAT!" && blankColor.A == 0)
                    {
                        StartDarken();
                    }
                }
            }
            // A VICTORY! leads to LevelNineInitialize; a DEFEAT! replays Level Eight.
            if (gameOverText == "VICTORY!" && blankColor.A >= 254)
            {
                LevelNineInitialize();
            }
            else if (gameOverText == "DEFEAT!" && blankColor.A >= 254)
            {
                LevelEightInitialize();
            }
        }

        /// <summary>
        /// Survival again: the player holds Planets[0] at (1400,900) with 5500 money and can also
        /// build alien1 and alien2 ships. The enemy's Planets[10] sits at (1500,-500) with
        /// minimapOn switched off, and six other planets start neutral.
        /// </summary>
        public void LevelNineInitialize()
        {
            for (int k = 0; k < textIsDone.Length; k++)
            {
                textIsDone[k] = false;
            }
            for (int k = 0; k < action.Length; k++)
            {
                action[k] = false;
            }

            levelTimer = 0;
            Items.ResetItems();
            level = Level.Nine;
            gameOver = false;
            tipOn = false;
            tip = null;
            Items.money = 5500;
            Items.enemyMoney = 2000;
            Items.incomeTimer = 0;
            seconds = 0;
            minutes = 0;

            // As in Level Four, every box is reset to 1000x1000 so that the range check is the
            // same on each attempt.
            for (int k = 0; k < AttackRectangle.Length; k++)
            {
                AttackRectangle[k] = new Rectangle(0, 0, 1000, 1000);
            }

            gameEnd = false;
            gameOverText = null;

            Planet p1 = (Planet)Items.objList[Items.Planets[0]];

            p1.smallShipAvailable = true;
            p1.mediumShipAvailable = true;
            p1.largeShipAvailable = true;
            p1.alien1ShipAvailable = true;
            p1.alien2ShipAvailable = true;
            p1.CreationUpgradeAvailable = true;
            p1.IncomeUpgradeAvailable = true;
            p1.HealthUpgradeAvailable = true;
            p1.alive = true;
            p1.position = new Vector2(1400, 900);
            p1.controller = Items.player;

            Planet p2 = (Planet)Items.objList[Items.Planets[1]];

            p2.smallShipAvailable = true;
            p2.mediumShipAvailable = true;
            p2.largeShipAvailable = true;
            p2.alien1ShipAvailable = true;
            p2.alien2ShipAvailable = true;
            p2.CreationUpgradeAvailable = true;
            p2.IncomeUpgradeAvailable = true;
            p2.HealthUpgradeAvailable = true;
            p2.alive = true;
            p2.position = new Vector2(1000, 400);
            p2.controller = null;

            Planet p4 = (Planet)Items.objList[Items.Planets[3]];

            p4.smallShipAvailable = true;
            p4.mediumShipAvailable = true;
            p4.largeShipAvailable = true;
            p4.alien1ShipAvailable = true;
            p4.alien2ShipAvailable = true;
            p4.CreationUpgradeAvailable = true;
            p4.IncomeUpgradeAvailable = true;
            p4.HealthUpgradeAvailable = true;
            p4.alive = true;
            p4.position = new Vector2(400, 1000);
            p4.controller = null;

            Planet p7 = (Planet)Items.objList[Items.Planets[2]];

            p7.smallShipAvailable = true;
            p7.mediumShipAvailable = true;
            p7.largeShipAvailable = true;
            p7.alien1ShipAvailable = true;
            p7.alien2ShipAvailable = true;
            p7.CreationUpgradeAvailable = true;
            p7.IncomeUpgradeAvailable = true;
            p7.HealthUpgradeAvailable = true;
            p7.alive = true;
            p7.position = new Vector2(2100, 500);
            p7.controller = null;

            Planet p5 = (Planet)Items.objList[Items.Planets[6]];

            p5.smallShipAvailable = true;
            p5.mediumShipAvailable = true;
            p5.largeShipAvailable = true;
            p5.alien1ShipAvailable = true;
            p5.alien2ShipAvailable = true;
            p5.CreationUpgradeAvailable = true;
            p5.IncomeUpgradeAvailable = true;
            p5.HealthUpgradeAvailable = true;
            p5.alive = true;
            p5.position = new Vector2(2400, 1500);
            p5.controller = null;

            Planet p3 = (Planet)Items.objList[Items.Planets[4]];

            p3.smallShipAvailable = true;
            p3.mediumShipAvailable = true;
            p3.largeShipAvailable = true;
            p3.alien1ShipAvailable = true;
            p3.alien2ShipAvailable = true;
            p3.CreationUpgradeAvailable = true;
            p3.IncomeUpgradeAvailable = true;
            p3.HealthUpgradeAvailable = true;
            p3.alive = true;
            p3.position = new Vector2(800, 1400);
            p3.controller = null;

            Planet p8 = (Planet)Items.objList[Items.Planets[5]];

            p8.smallShipAvailable = true;
            p8.mediumShipAvailable = true;
            p8.largeShipAvailable = true;
            p8.alien1ShipAvailable = true;
            p8.alien2ShipAvailable = true;
            p8.CreationUpgradeAvailable = true;
            p8.IncomeUpgradeAvailable = true;
            p8.HealthUpgradeAvailable = true;
            p8.alive = true;
            p8.position = new Vector2(1800, 1300);
            p8.controller = null;

            // Planets[10] is the only enemy planet, and the alien2 ships of this level spawn from
            // it while the enemy owns it.
            Planet p6 = (Planet)Items.objList[Items.Planets[10]];

            p6.smallShipAvailable = true;
            p6.mediumShipAvailable = true;
            p6.largeShipAvailable = true;
            p6.alien1ShipAvailable = true;
            p6.alien2ShipAvailable = true;
            p6.CreationUpgradeAvailable = true;
            p6.IncomeUpgradeAvailable = true;
            p6.HealthUpgradeAvailable = true;
            p6.alive = true;
            p6.position = new Vector2(1500, -500);
            p6.controller = Items.enemy;
            p6.minimapOn = false;

            // attackBuffer 5000 is both the delay before the first general move order and the
            // countdown to the alien2 spawn at 1500.
            attackBuffer = 5000;
            AI.Initialize();
            AI.AIon = false;

            // The camera start (-645,-480) is fixed for this level.
            Items.Camera = new Vector2(-645, -480);
        }

        /// <summary>
        /// Works like Level Four: waves spawn at 1750, 5500 and 8000 and are moved to Planets[0]
        /// 100, 250 and 100 frames later, the boxes trigger attacks, and the clock starts at frame
        /// 1500. Holding the planet for three minutes on the clock wins. An alien2 fleet from
        /// Planets[10] also goes after player or neutral planets.
        /// </summary>
        public void LevelNineUpdate(GameTime gameTime)
        {
            if (levelTimer == 500)
            {
                TextBoxDraw("Economy", "We have taken control of the Chalcid's main production facility. We now have access to all of the nanofighters. We must protect this planet to keep this facility out of the Arachnid's hands.");
            }
            if (levelTimer == 505)
            {
                TextBoxDraw("Ally", "Thank you for saving us from the Arachnid's tyranny. We will do what we can to aid you in battle.");
            }
            if (levelTimer == 510)
            {
                TextBoxDraw("Enemy", "That planet is mine. I will take it back if its the last thing I do.");
            }

            // Whenever the buffer runs out it is set to 1000 and every live enemy fleet is moved
            // toward Planets[0], which also clears their attacking flag for the range check below.
            if (attackBuffer <= 0)
            {
                attackBuffer = 1000;
                for (int k = 0; k < Items.enemyFleet.Length; k++)
                {
                    if (Items.enemyFleet[k].alive)
                    {
                        MoveCommand(Items.enemyFleet[k], Items.objList[Items.Planets[0]].position);
                    }
                }
            }
            // Same range check as Level Four: a fleet not already attacking is sent at Planets[0]
            // once its 1000x1000 box overlaps the planet's collision box.
            for (int k = 0; k < AttackRectangle.Length; k++)
            {
                if (Items.enemyFleet[k].alive && !Items.enemyFleet[k].attacking)
                {
                    AttackRectangle[k].X = (int)Items.enemyFleet[k].location.X - AttackRectangle[k].Width / 2;
                    AttackRectangle[k].Y = (int)Items.enemyFleet[k].location.Y - AttackRectangle[k].Height / 2;

                    if (Items.objList[Items.Planets[0]].collisionBox.Intersects(AttackRectangle[k]))
                    {
                        AttackCommand(Items.enemyFleet[k], Items.objList[Items.Planets[0]]);
                    }
                }
            }

            if (levelTimer == 1)
            {
                tipOn = true;
                tip = "CREATE SHIPS TO DEFEND THE ALL OUT INVASION";
            }

            // Here the clock starts at 1500, so three minutes end at levelTimer 1500 + 10800 =
            // 12300.
            if (levelTimer >= 1500)
            {
                miliseconds++;
                if (miliseconds >= 60)
                {
                    miliseconds = 0;
                    seconds++;
                }
                if (seconds >= 60)
                {
                    seconds = 0;
                    minutes++;
                }
                if (59 - seconds < 10)
                {
                    tip = "SURVIVE: " + (2 - minutes) + ":0" + (59 - seconds);
                }
                else
                {
                    tip = "SURVIVE: " + (2 - minutes) + ":" + (59 - seconds);
                }
            }

            // First wave: four groups at (-1000,0), (3500,2000), (0,3300) and (2000,2500),
            // gathered into enemyFleet[0] to [3].
            if (levelTimer == 1750)
            {
                CreateShip(Items.enemy, "medium", new Vector2(-1000, 0), Items.enemyShips[0]);

                CreateShip(Items.enemy, "small", new Vector2(-1000, 0), Items.enemyShips[1]);
                CreateShip(Items.enemy, "small", new Vector2(-1000, 0), Items.enemyShips[2]);
                CreateShip(Items.enemy, "small", new Vector2(-1000, 0), Items.enemyShips[3]);

                CreateShip(Items.enemy, "small", new Vector2(3500, 2000), Items.enemyShips[4]);
                CreateShip(Items.enemy, "small", new Vector2(3500, 2000), Items.enemyShips[5]);
                CreateShip(Items.enemy, "small", new Vector2(3500, 2000), Items.enemyShips[6]);
                CreateShip(Items.enemy, "small", new Vector2(3500, 2000), Items.enemyShips[7]);
                CreateShip(Items.enemy, "small", new Vector2(3500, 2000), Items.enemyShips[8]);
                CreateShip(Items.enemy, "small", new Vector2(3500, 2000), Items.enemyShips[9]);

                CreateShip(Items.enemy, "large", new Vector2(0, 3300), Items.enemyShips[10]);
                CreateShip(Items.enemy, "medium", new Vector2(0, 3300), Items.enemyShips[11]);
                CreateShip(Items.enemy, "small", new Vector2(0, 3300), Items.enemyShips[12]);
                CreateShip(Items.enemy, "small", new Vector2(0, 3300), Items.enemyShips[13]);
                CreateShip(Items.enemy, "small", new Vector2(0, 3300), Items.enemyShips[14]);
                CreateShip(Items.enemy, "small", new Vector2(0, 3300), Items.enemyShips[15]);

                CreateShip(Items.enemy, "small", new Vector2(2000, 2500), Items.enemyShips[16]);
                CreateShip(Items.enemy, "small", new Vector2(2000, 2500), Items.enemyShips[17]);
                CreateShip(Items.enemy, "small", new Vector2(2000, 2500), Items.enemyShips[18]);

                AddToFleet(Items.enemyShips[0], Items.enemyFleet[0]);

                AddToFleet(Items.enemyShips[1], Items.enemyFleet[0]);
                AddToFleet(Items.enemyShips[2], Items.enemyFleet[0]);
                AddToFleet(Items.enemyShips[3], Items.enemyFleet[0]);

                AddToFleet(Items.enemyShips[4], Items.enemyFleet[1]);
                AddToFleet(Items.enemyShips[5], Items.enemyFleet[1]);
                AddToFleet(Items.enemyShips[6], Items.enemyFleet[1]);
                AddToFleet(Items.enemyShips[7], Items.enemyFleet[1]);
                AddToFleet(Items.enemyShips[8], Items.enemyFleet[1]);
                AddToFleet(Items.enemyShips[9], Items.enemyFleet[1]);

                AddToFleet(Items.enemyShips[10], Items.enemyFleet[2]);
                AddToFleet(Items.enemyShips[11], Items.enemyFleet[2]);
                AddToFleet(Items.enemyShips[12], Items.enemyFleet[2]);
                AddToFleet(Items.enemyShips[13], Items.enemyFleet[2]);
                AddToFleet(Items.enemyShips[14], Items.enemyFleet[2]);
                AddToFleet(Items.enemyShips[15], Items.enemyFleet[2]);

                AddToFleet(Items.enemyShips[16], Items.enemyFleet[3]);
                AddToFleet(Items.enemyShips[17], Items.enemyFleet[3]);
                AddToFleet(Items.enemyShips[18], Items.enemyFleet[3]);
            }

            if (levelTimer == 1850)
            {
                MoveCommand(Items.enemyFleet[0], Items.objList[Items.Planets[0]].position);
                MoveCommand(Items.enemyFleet[1], Items.objList[Items.Planets[0]].position);
                MoveCommand(Items.enemyFleet[2], Items.objList[Items.Planets[0]].position);
                MoveCommand(Items.enemyFleet[3], Items.objList[Items.Planets[0]].position);
            }

            // Second wave, again split over enemyFleet[0] to [3], reusing ship slots from the
            // first wave.
            if (levelTimer == 5500)
            {
                CreateShip(Items.enemy, "medium", new Vector2(4500, 0), Items.enemyShips[0]);
                CreateShip(Items.enemy, "medium", new Vector2(4500, 0), Items.enemyShips[1]);
                CreateShip(Items.enemy, "medium", new Vector2(4500, 0), Items.enemyShips[2]);

                CreateShip(Items.enemy, "small", new Vector2(-4000, 1000), Items.enemyShips[3]);
                CreateShip(Items.enemy, "small", new Vector2(-4000, 1000), Items.enemyShips[4]);
                CreateShip(Items.enemy, "small", new Vector2(-4000, 1000), Items.enemyShips[5]);
                CreateShip(Items.enemy, "small", new Vector2(-4000, 1000), Items.enemyShips[6]);

                CreateShip(Items.enemy, "large", new Vector2(3000, 4500), Items.enemyShips[10]);
                CreateShip(Items.enemy, "medium", new Vector2(3000, 4500), Items.enemyShips[11]);
                CreateShip(Items.enemy, "small", new Vector2(3000, 4500), Items.enemyShips[12]);
                CreateShip(Items.enemy, "small", new Vector2(3000, 4500), Items.enemyShips[13]);

                CreateShip(Items.enemy, "medium", new Vector2(0, 3300), Items.enemyShips[14]);
                CreateShip(Items.enemy, "small", new Vector2(0, 3300), Items.enemyShips[15]);
                CreateShip(Items.enemy, "small", new Vector2(0, 3300), Items.enemyShips[16]);
                CreateShip(Items.enemy, "small", new Vector2(0, 3300), Items.enemyShips[17]);
                CreateShip(Items.enemy, "small", new Vector2(0, 3300), Items.enemyShips[18]);

                AddToFleet(Items.enemyShips[0], Items.enemyFleet[0]);

                AddToFleet(Items.enemyShips[1], Items.enemyFleet[0]);
                AddToFleet(Items.enemyShips[2], Items.enemyFleet[0]);
                AddToFleet(Items.enemyShips[3], Items.enemyFleet[1]);

                AddToFleet(Items.enemyShips[4], Items.enemyFleet[1]);
                AddToFleet(Items.enemyShips[5], Items.enemyFleet[1]);
                AddToFleet(Items.enemyShips[6], Items.enemyFleet[1]);

                AddToFleet(Items.enemyShips[10], Items.enemyFleet[2]);
                AddToFleet(Items.enemyShips[11], Items.enemyFleet[2]);
                AddToFleet(Items.enemyShips[12], Items.enemyFleet[2]);
                AddToFleet(Items.enemyShips[13], Items.enemyFleet[2]);

                AddToFleet(Items.enemyShips[14], Items.enemyFleet[3]);
                AddToFleet(Items.enemyShips[15], Items.enemyFleet[3]);
                AddToFleet(Items.enemyShips[16], Items.enemyFleet[3]);
                AddToFleet(Items.enemyShips[17], Items.enemyFleet[3]);
                AddToFleet(Items.enemyShips[18], Items.enemyFleet[3]);
            }

            if (levelTimer == 5750)
            {
                MoveCommand(Items.enemyFleet[0], Items.objList[Items.Planets[0]].position);
                MoveCommand(Items.enemyFleet[1], Items.objList[Items.Planets[0]].position);
                MoveCommand(Items.enemyFleet[2], Items.objList[Items.Planets[0]].position);
                MoveCommand(Items.enemyFleet[3], Items.objList[Items.Planets[0]].position);
            }

            // Third wave: three groups for enemyFleet[0] to [2]; the move order at 8100 also
            // re-targets enemyFleet[3] if it still has ships.
            if (levelTimer == 8000)
            {
                CreateShip(Items.enemy, "medium", new Vector2(0, 0), Items.enemyShips[1]);
                CreateShip(Items.enemy, "medium", new Vector2(0, 0), Items.enemyShips[2]);

                CreateShip(Items.enemy, "medium", new Vector2(3000, 0), Items.enemyShips[7]);
                CreateShip(Items.enemy, "small", new Vector2(3000, 0), Items.enemyShips[8]);
                CreateShip(Items.enemy, "small", new Vector2(3000, 0), Items.enemyShips[9]);

                CreateShip(Items.enemy, "large", new Vector2(3000, 2000), Items.enemyShips[10]);
                CreateShip(Items.enemy, "medium", new Vector2(3000, 2000), Items.enemyShips[11]);
                CreateShip(Items.enemy, "small", new Vector2(3000, 2000), Items.enemyShips[12]);
                CreateShip(Items.enemy, "small", new Vector2(3000, 2000), Items.enemyShips[13]);

                AddToFleet(Items.enemyShips[1], Items.enemyFleet[0]);
                AddToFleet(Items.enemyShips[2], Items.enemyFleet[0]);

                AddToFleet(Items.enemyShips[7], Items.enemyFleet[1]);
                AddToFleet(Items.enemyShips[8], Items.enemyFleet[1]);
                AddToFleet(Items.enemyShips[9], Items.enemyFleet[1]);

                AddToFleet(Items.enemyShips[10], Items.enemyFleet[2]);
                AddToFleet(Items.enemyShips[11], Items.enemyFleet[2]);
                AddToFleet(Items.enemyShips[12], Items.enemyFleet[2]);
                AddToFleet(Items.enemyShips[13], Items.enemyFleet[2]);
            }

            if (levelTimer == 8100)
            {
                MoveCommand(Items.enemyFleet[0], Items.objList[Items.Planets[0]].position);
                MoveCommand(Items.enemyFleet[1], Items.objList[Items.Planets[0]].position);
                MoveCommand(Items.enemyFleet[2], Items.objList[Items.Planets[0]].position);
                MoveCommand(Items.enemyFleet[3], Items.objList[Items.Planets[0]].position);
            }


            // Victory needs minutes to reach 3 while Planets[0] is still the player's.
            if (minutes >= 3 && Items.objList[Items.Planets[0]].controller == Items.player)
            {
                gameOver = true;
                gameOverText = "VICTORY!";
                if (!gameEnd)
                {
                    cue = Items.soundBank.GetCue("victory");
                    cue.Play();
                    gameEnd = true;
                }
                tipOn = false;
            }
            else if (Items.objList[Items.Planets[0]].controller == Items.enemy)
            {
                gameOver = true;
                gameOverText = "DEFEAT!";
                if (!gameEnd)
                {
                    cue = Items.soundBank.GetCue("defeat");
                    cue.Play();
                    gameEnd = true;
                }
                tipOn = false;
            }

            if (Items.objList[Items.Planets[10]].controller == Items.enemy)
            {
                // attackBuffer starts at 5000, and the move cycle above reloads it to 1000, so the
                // value 1500 is reached on the way down from 5000.
                if (attackBuffer == 1500)
                {
                    Planet p12 = (Planet)Items.objList[Items.Planets[10]];
                    if (!Items.enemyShips[73].alive)
                    {
                        CreateShip(Items.enemy, "alien2", new Vector2(p12.position.X, p12.position.Y - 100), Items.enemyShips[73]);
                    }
                    if (!Items.enemyFleet[73].alive)
                    {
                        AddToFleet(Items.enemyShips[73], Items.enemyFleet[73]);
                    }
                }
            }
            // Same target choice as Level Seven, over Planets[5], [6], [4], [3], [2] and [1]; the
            // last qualifying one in that order is chosen.
            if (Items.enemyFleet[73].alive)
            {
                Obj target = Items.enemyFleet[73];
                Planet p4 = (Planet)Items.objList[Items.Planets[5]];
                if (p4.controller != Items.alien && p4.controller != Items.enemy && !p4.poisoned)
                {
                    target = p4;
                }
                Planet p5 = (Planet)Items.objList[Items.Planets[6]];
                if (p5.controller != Items.alien && p5.controller != Items.enemy && !p5.poisoned)
                {
                    target = p5;
                }
                Planet p6 = (Planet)Items.objList[Items.Planets[4]];
                if (p6.controller != Items.alien && p6.controller != Items.enemy && !p6.poisoned)
                {
                    target = p6;
                }

                Planet p8 = (Planet)Items.objList[Items.Planets[3]];
                if (p8.controller != Items.alien && p8.controller != Items.enemy && !p8.poisoned)
                {
                    target = p8;
                }
                Planet p9 = (Planet)Items.objList[Items.Planets[2]];
                if (p9.controller != Items.alien && p9.controller != Items.enemy && !p9.poisoned)
                {
                    target = p9;
                }
                Planet p10 = (Planet)Items.objList[Items.Planets[1]];
                if (p10.controller != Items.alien && p10.controller != Items.enemy && !p10.poisoned)
                {
                    target = p10;
                }


                if (target != Items.enemyFleet[73])
                {
                    AttackCommand(Items.enemyFleet[73], target);
                }
                else
                {
                    Items.enemyFleet[73].destination = Items.enemyFleet[73].position;
                    for (int k = 0; k < Items.enemyFleet[73].Slot.Length; k++)
                    {
                        if (Items.enemyFleet[73].Slot[k] != null)
                        {
                            Items.enemyFleet[73].Slot[k].attackOn = false;
                            Items.enemyFleet[73].Slot[k].destination = Items.enemyFleet[73].Slot[k].position;
                        }
                    }
                }
            }

            if (gameOver)
            {
                if (Cursor.leftClicked)
                {
                    if (gameOverText == "VICTORY!" && blankColor.A == 0)
                    {
                        StartDarken();
                    }
                    if (gameOverText == "DEFEAT!" && blankColor.A == 0)
                    {
                        StartDarken();
                    }
                }
            }
            // A VICTORY! leads to LevelTenInitialize; a DEFEAT! replays Level Nine.
            if (gameOverText == "VICTORY!" && blankColor.A >= 254)
            {
                LevelTenInitialize();
            }
            else if (gameOverText == "DEFEAT!" && blankColor.A >= 254)
            {
                LevelNineInitialize();
            }
        }

        /// <summary>
        /// Same planet layout as Level Eight, with alien1 and alien2 ships buildable everywhere:
        /// the player owns Planets[0], the enemy owns Planets[10], and both sides start with 2000
        /// money.
        /// </summary>
        public void LevelTenInitialize()
        {
            for (int k = 0; k < textIsDone.Length; k++)
            {
                textIsDone[k] = false;
            }
            for (int k = 0; k < action.Length; k++)
            {
                action[k] = false;
            }

            levelTimer = 0;
            Items.ResetItems();
            level = Level.Ten;
            gameOver = false;
            tipOn = false;
            tip = null;
            Items.money = 2000;
            Items.enemyMoney = 2000;
            Items.enemyBonus = 0;
            Items.incomeTimer = 0;
            seconds = 0;
            minutes = 0;
            gameEnd = false;
            gameOverText = null;

            Planet p1 = (Planet)Items.objList[Items.Planets[0]];

            p1.smallShipAvailable = true;
            p1.mediumShipAvailable = true;
            p1.largeShipAvailable = true;
            p1.CreationUpgradeAvailable = true;
            p1.IncomeUpgradeAvailable = true;
            p1.HealthUpgradeAvailable = true;
            p1.alien1ShipAvailable = true;
            p1.alien2ShipAvailable = true;
            p1.alive = true;
            p1.position = new Vector2(300, 300);
            p1.controller = Items.player;

            Planet p2 = (Planet)Items.objList[Items.Planets[1]];

            p2.smallShipAvailable = true;
            p2.mediumShipAvailable = true;
            p2.largeShipAvailable = true;
            p2.CreationUpgradeAvailable = true;
            p2.IncomeUpgradeAvailable = true;
            p2.HealthUpgradeAvailable = true;
            p2.alien1ShipAvailable = true;
            p2.alien2ShipAvailable = true;
            p2.alive = true;
            p2.controller = null;
            p2.position = new Vector2(200, 700);

            Planet p3 = (Planet)Items.objList[Items.Planets[2]];

            p3.smallShipAvailable = true;
            p3.mediumShipAvailable = true;
            p3.largeShipAvailable = true;
            p3.CreationUpgradeAvailable = true;
            p3.IncomeUpgradeAvailable = true;
            p3.HealthUpgradeAvailable = true;
            p3.alien1ShipAvailable = true;
            p3.alien2ShipAvailable = true;
            p3.alive = true;
            p3.controller = null;
            p3.position = new Vector2(1700, 400);

            Planet p4 = (Planet)Items.objList[Items.Planets[3]];

            p4.smallShipAvailable = true;
            p4.mediumShipAvailable = true;
            p4.largeShipAvailable = true;
            p4.CreationUpgradeAvailable = true;
            p4.IncomeUpgradeAvailable = true;
            p4.HealthUpgradeAvailable = true;
            p4.alien1ShipAvailable = true;
            p4.alien2ShipAvailable = true;
            p4.alive = true;
            p4.controller = null;
            p4.position = new Vector2(2400, 650);

            Planet p5 = (Planet)Items.objList[Items.Planets[4]];

            p5.smallShipAvailable = true;
            p5.mediumShipAvailable = true;
            p5.largeShipAvailable = true;
            p5.CreationUpgradeAvailable = true;
            p5.IncomeUpgradeAvailable = true;
            p5.HealthUpgradeAvailable = true;
            p5.alien1ShipAvailable = true;
            p5.alien2ShipAvailable = true;
            p5.alive = true;
            p5.controller = null;
            p5.position = new Vector2(700, 500);

            Planet p6 = (Planet)Items.objList[Items.Planets[5]];

            p6.smallShipAvailable = true;
            p6.mediumShipAvailable = true;
            p6.largeShipAvailable = true;
            p6.CreationUpgradeAvailable = true;
            p6.IncomeUpgradeAvailable = true;
            p6.HealthUpgradeAvailable = true;
            p6.alien1ShipAvailable = true;
            p6.alien2ShipAvailable = true;
            p6.alive = true;
            p6.controller = null;
            p6.position = new Vector2(1500, 1000);

            Planet p7 = (Planet)Items.objList[Items.Planets[6]];

            p7.smallShipAvailable = true;
            p7.mediumShipAvailable = true;
            p7.largeShipAvailable = true;
            p7.CreationUpgradeAvailable = true;
            p7.IncomeUpgradeAvailable = true;
            p7.HealthUpgradeAvailable = true;
            p7.alien1ShipAvailable = true;
            p7.alien2ShipAvailable = true;
            p7.alive = true;
            p7.controller = null;
            p7.position = new Vector2(600, 1350);

            Planet p8 = (Planet)Items.objList[Items.Planets[7]];

            p8.smallShipAvailable = true;
            p8.mediumShipAvailable = true;
            p8.largeShipAvailable = true;
            p8.CreationUpgradeAvailable = true;
            p8.IncomeUpgradeAvailable = true;
            p8.HealthUpgradeAvailable = true;
            p8.alien1ShipAvailable = true;
            p8.alien2ShipAvailable = true;
            p8.alive = true;
            p8.controller = null;
            p8.position = new Vector2(2300, 1500);

            Planet p9 = (Planet)Items.objList[Items.Planets[8]];

            p9.smallShipAvailable = true;
            p9.mediumShipAvailable = true;
            p9.largeShipAvailable = true;
            p9.CreationUpgradeAvailable = true;
            p9.IncomeUpgradeAvailable = true;
            p9.HealthUpgradeAvailable = true;
            p9.alien1ShipAvailable = true;
            p9.alien2ShipAvailable = true;
            p9.alive = true;
            p9.controller = null;
            p9.position = new Vector2(1300, 1600);

            Planet p10 = (Planet)Items.objList[Items.Planets[9]];

            p10.smallShipAvailable = true;
            p10.mediumShipAvailable = true;
            p10.largeShipAvailable = true;
            p10.CreationUpgradeAvailable = true;
            p10.IncomeUpgradeAvailable = true;
            p10.HealthUpgradeAvailable = true;
            p10.alien1ShipAvailable = true;
            p10.alien2ShipAvailable = true;
            p10.alive = true;
            p10.controller = null;
            p10.position = new Vector2(2800, 1300);

            // Planets[10] at (2700,1700) is the enemy's base; capturing it ends the campaign, and
            // while the enemy owns it, alien ships spawn from it.
            Planet p11 = (Planet)Items.objList[Items.Planets[10]];

            p11.smallShipAvailable = true;
            p11.mediumShipAvailable = true;
            p11.largeShipAvailable = true;
            p11.CreationUpgradeAvailable = true;
            p11.IncomeUpgradeAvailable = true;
            p11.HealthUpgradeAvailable = true;
            p11.alien1ShipAvailable = true;
            p11.alien2ShipAvailable = true;
            p11.alive = true;
            p11.controller = Items.enemy;
            p11.position = new Vector2(2700, 1700);

            // The first alien1 ship comes when this 3500-frame buffer runs out.
            attackBuffer = 3500;
            AI.Initialize();
            AI.AImode = "None";
            AI.AIon = true;

            Items.Camera = new Vector2(0, 0);
        }

        /// <summary>
        /// Final level: taking Planets[10] shows CONGRATULATIONS!, and a click then sets
        /// campaignEnd. A click after DEFEAT! restarts this level at once, without the fade. Alien1
        /// and alien2 ships spawn and pick targets as in Level Eight, with a 3000-frame cycle.
        /// </summary>
        public void LevelTenUpdate(GameTime gameTime)
        {
            if (levelTimer == 500)
            {
                TextBoxDraw("Military", "This is it. The Arachnid's home planet is in this system. If we can take it from them we will dethrone the Arachnid Emperor and finally restore justice to the galaxy.");
            }
            if (levelTimer == 505)
            {
                TextBoxDraw("Ally", "Our nanofighters will assist you in this battle. Together we can end the Arachnid's reign of terror.");
            }
            if (levelTimer == 510)
            {
                TextBoxDraw("Enemy", "Do not expect me to go down without a fight. You will rue the day you challenged the mighty Arachnid Empire.");
            }

            if (Items.objList[Items.Planets[10]].controller == Items.player)
            {
                gameOver = true;
                gameOverText = "CONGRATULATIONS!";
                if (!gameEnd)
                {
                    cue = Items.soundBank.GetCue("victory");
                    cue.Play();
                    gameEnd = true;
                }
            }
            else
            {
                if (Items.objList[Items.Planets[0]].controller == Items.enemy)
                {
                    gameOver = true;
                    gameOverText = "DEFEAT!";
                    if (!gameEnd)
                    {
                        cue = Items.soundBank.GetCue("defeat");
                        cue.Play();
                        gameEnd = true;
                    }
                }
            }

            // Unlike the other levels, a click here acts directly and does not check or start the
            // fade.
            if (gameOver)
            {
                if (Cursor.leftClicked)
                {
                    if (gameOverText == "CONGRATULATIONS!")
                    {
                        campaignEnd = true;
                    }
                    if (gameOverText == "DEFEAT!")
                    {
                        LevelTenInitialize();
                    }
                }
            }

            // With a 3000 reset, the strongest-target attack at 2900 follows 100 frames after a
            // spawn, and the alien2 spawn at 1500 follows 1500 frames after.
            if (Items.objList[Items.Planets[10]].controller == Items.enemy)
            {
                if (attackBuffer <= 0)
                {
                    Planet p12 = (Planet)Items.objList[Items.Planets[10]];
                    if (!Items.enemyShips[74].alive)
                    {
                        CreateShip(Items.enemy, "alien1", new Vector2(p12.position.X, p12.position.Y - 100), Items.enemyShips[74]);
                    }
                    if (!Items.enemyFleet[74].alive)
                    {
                        AddToFleet(Items.enemyShips[74], Items.enemyFleet[74]);
                    }
                    attackBuffer = 3000;
                }
            }
            if (attackBuffer == 2900)
            {
                Fleet f = new Fleet(new Vector2(-1000, -1000), "select");
                Ship s = new Ship(new Vector2(-1000, -1000), "select");
                for (int k = 0; k < Items.myShips.Length; k++)
                {
                    Ship s1 = Items.myShips[k];
                    if (s1.health > s.health)
                    {
                        s = s1;
                    }
                }
                for (int k = 0; k < Items.playerFleet.Length; k++)
                {
                    Fleet f1 = Items.playerFleet[k];
                    if (f1.health > f.health)
                    {
                        f = f1;
                    }
                }

                if (s.position.X != -1000 || f.position.X != -1000)
                {
                    if (f.health < s.health)
                    {
                        AttackCommand(Items.enemyFleet[74], s);
                    }
                    else if (f.health >= s.health)
                    {
                        AttackCommand(Items.enemyFleet[74], f);
                    }
                }
            }
            if (Items.objList[Items.Planets[10]].controller == Items.enemy)
            {
                if (attackBuffer == 1500)
                {
                    Planet p12 = (Planet)Items.objList[Items.Planets[10]];
                    if (!Items.enemyShips[73].alive)
                    {
                        CreateShip(Items.enemy, "alien2", new Vector2(p12.position.X, p12.position.Y - 100), Items.enemyShips[73]);
                    }
                    if (!Items.enemyFleet[73].alive)
                    {
                        AddToFleet(Items.enemyShips[73], Items.enemyFleet[73]);
                    }
                }
            }
            // Same target choice as Level Eight, over Planets[6], [8], [5], [3], [7] and [9].
            if (Items.enemyFleet[73].alive)
            {
                Obj target = Items.enemyFleet[73];
                Planet p4 = (Planet)Items.objList[Items.Planets[6]];
                if (p4.controller != Items.alien && p4.controller != Items.enemy && !p4.poisoned)
                {
                    target = p4;
                }
                Planet p5 = (Planet)Items.objList[Items.Planets[8]];
                if (p5.controller != Items.alien && p5.controller != Items.enemy && !p5.poisoned)
                {
                    target = p5;
                }
                Planet p6 = (Planet)Items.objList[Items.Planets[5]];
                if (p6.controller != Items.alien && p6.controller != Items.enemy && !p6.poisoned)
                {
                    target = p6;
                }

                Planet p8 = (Planet)Items.objList[Items.Planets[3]];
                if (p8.controller != Items.alien && p8.controller != Items.enemy && !p8.poisoned)
                {
                    target = p8;
                }
                Planet p9 = (Planet)Items.objList[Items.Planets[7]];
                if (p9.controller != Items.alien && p9.controller != Items.enemy && !p9.poisoned)
                {
                    target = p9;
                }
                Planet p10 = (Planet)Items.objList[Items.Planets[9]];
                if (p10.controller != Items.alien && p10.controller != Items.enemy && !p10.poisoned)
                {
                    target = p10;
                }


                if (target != Items.enemyFleet[73])
                {
                    AttackCommand(Items.enemyFleet[73], target);
                }
                else
                {
                    Items.enemyFleet[73].destination = Items.enemyFleet[73].position;
                    for (int k = 0; k < Items.enemyFleet[73].Slot.Length; k++)
                    {
                        if (Items.enemyFleet[73].Slot[k] != null)
                        {
                            Items.enemyFleet[73].Slot[k].attackOn = false;
                            Items.enemyFleet[73].Slot[k].destination = Items.enemyFleet[73].Slot[k].position;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Reuses a pooled Ship in place. It clears the ship's movement, attack and selection
        /// state, gives it to newPlayer at newPosition with no movement, then loads the stats for
        /// the type. An unknown type keeps the previous type's stats but still refills health to
        /// that maxHealth.
        /// </summary>
        public void CreateShip(Player newPlayer, string type, Vector2 newPosition, Ship ship)
        {
            Ship s = ship;

            s.alive = true;
            s.attackOn = false;
            s.AddToFleetOn = false;
            s.moveToTargetOn = false;
            s.controller = newPlayer;
            s.position = newPosition;
            // destination equals position, so the ship stays put until a fleet join or a command
            // moves it.
            s.destination = newPosition;
            // The ship's laser is marked alive again, since the slot may have been used by a
            // destroyed ship.
            s.laser.alive = true;
            s.selected = false;
            s.speed = 0;
            s.rotation = 0;
            s.inFleetOn = false;

            // Stat table: small 25x15 frame, 50 health, 3 damage, speed 2; medium 75x25, 125, 7,
            // 1.5; large 130x50, 250, 200, 1 with a 250-frame attack interval; alien1 40x35, 75,
            // 10, 3; alien2 105x65, 150, 10, 1.
            if (type == "small")
            {
                s.type = "small";

                s.frameWidth = 25;
                s.frameHeight = 15;
                s.frameRow = 0;
                s.maxHealth = 50;
                s.damage = 3;
                s.rotationSpeed = 2;

                s.defaultSpeed = 2;
                // Only small ships start at rotation 3 instead of the 0 set above.
                s.rotation = 3;
                s.attackTimerInterval = 25;
            }
            if (type == "medium")
            {
                s.type = "medium";

                s.frameWidth = 75;
                s.frameHeight = 25;
                s.frameRow = 20;
                s.maxHealth = 125;
                s.damage = 7;
                s.defaultSpeed = 1.5f;
                s.rotationSpeed = 2;

                s.attackTimerInterval = 25;
            }
            if (type == "large")
            {
                s.type = "large";

                s.frameWidth = 130;
                s.frameHeight = 50;
                s.frameRow = 50;
                s.maxHealth = 250;
                s.damage = 200;
                s.defaultSpeed = 1;
                s.rotationSpeed = 1;

                s.attackTimerInterval = 250;
            }
            if (type == "alien1")
            {
                s.type = "alien1";

                s.frameWidth = 40;
                s.frameHeight = 35;
                s.frameRow = 110;
                s.maxHealth = 75;
                s.damage = 10;
                s.defaultSpeed = 3;
                s.rotationSpeed = 2;

                s.attackTimerInterval = 75;
            }
            if (type == "alien2")
            {
                s.type = "alien2";

                s.frameWidth = 105;
                s.frameHeight = 65;
                s.frameRow = 150;
                s.maxHealth = 150;
                s.damage = 10;
                s.defaultSpeed = 1;
                s.rotationSpeed = 1;

                s.attackTimerInterval = 200;
            }
            // Health is filled last so that it matches the maxHealth just chosen.
            s.health = s.maxHealth;
        }

        /// <summary>
        /// Returns the first dead ship in the enemy's or the player's pool. It returns null when
        /// that pool has no dead ship, or when the player is neither Items.player nor Items.enemy.
        /// </summary>
        public Ship UnusedShip(Player player)
        {
            if (player == Items.enemy)
            {
                for (int k = 0; k < Items.enemyShips.Length; k++)
                {
                    if (!Items.enemyShips[k].alive)
                    {
                        return Items.enemyShips[k];
                    }
                }
            }

            if (player == Items.player)
            {
                for (int k = 0; k < Items.myShips.Length; k++)
                {
                    if (!Items.myShips[k].alive)
                    {
                        return Items.myShips[k];
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// A null fleet is ignored; the target object is passed to the fleet as given.
        /// </summary>
        public void AttackCommand(Fleet f, Obj o)
        {
            if (f != null)
            {
                f.FleetAttackCommand(o);
            }
        }

        /// <summary>
        /// attacking is cleared before the move, so the range checks in Levels Four and Nine treat
        /// the fleet as free again and can give it a new attack.
        /// </summary>
        public void MoveCommand(Fleet f, Vector2 destination)
        {
            if (f != null)
            {
                f.attacking = false;
                f.FleetMoveCommand(destination);
            }
        }

        /// <summary>
        /// An empty fleet is first moved to the joining ship's position, so the first ship fixes
        /// where the fleet gathers; each ship is then sent to join it. Neither argument is checked
        /// for null.
        /// </summary>
        public void AddToFleet(Ship s, Fleet f)
        {
            if (f.shipsInFleet == 0)
            {
                f.position = s.position;
            }
            s.AddToFleetOn = true;
            s.moveToTargetOn = true;
            s.attackOn = false;
            s.MoveToTarget(f, s.moveToTargetOn);
            s.sendMoveTarget = true;
        }

        /// <summary>
        /// Returns the first live player fleet that overlaps the rectangle, otherwise the first
        /// live player ship, otherwise null; fleets take priority.
        /// </summary>
        public Obj AttackRectangleTrue(Rectangle attackRectangle)
        {
            for (int k = 0; k < Items.playerFleet.Length; k++)
            {
                if (Items.playerFleet[k].alive && Items.playerFleet[k].collisionBox.Intersects(attackRectangle))
                {
                    return Items.playerFleet[k];
                }
            }
            for (int k = 0; k < Items.myShips.Length; k++)
            {
                if (Items.myShips[k].alive && Items.myShips[k].collisionBox.Intersects(attackRectangle))
                {
                    return Items.myShips[k];
                }
            }
            return null;
        }

        /// <summary>
        /// incomeCharge is the number of full hundreds in Items.incomeTimer, capped at 9. A timer
        /// of 350 gives 3, so pips 1 to 3 use cell X 0 and pips 4 to 9 cell X 15. Pip 0 is not
        /// changed here and keeps the source set in LoadContent.
        /// </summary>
        public void UpdateIncome()
        {
            incomeCharge = 0;
            if (Items.incomeTimer >= 100)
            {
                incomeCharge++;
            }
            if (Items.incomeTimer >= 200)
            {
                incomeCharge++;
            }
            if (Items.incomeTimer >= 300)
            {
                incomeCharge++;
            }
            if (Items.incomeTimer >= 400)
            {
                incomeCharge++;
            }
            if (Items.incomeTimer >= 500)
            {
                incomeCharge++;
            }
            if (Items.incomeTimer >= 600)
            {
                incomeCharge++;
            }
            if (Items.incomeTimer >= 700)
            {
                incomeCharge++;
            }
            if (Items.incomeTimer >= 800)
            {
                incomeCharge++;
            }
            if (Items.incomeTimer >= 900)
            {
                incomeCharge++;
            }

            if (incomeCharge >= 1)
            {
                incomeSource[1].X = 0;
            }
            else
            {
                incomeSource[1].X = 15;
            }
            if (incomeCharge >= 2)
            {
                incomeSource[2].X = 0;
            }
            else
            {
                incomeSource[2].X = 15;
            }
            if (incomeCharge >= 3)
            {
                incomeSource[3].X = 0;
            }
            else
            {
                incomeSource[3].X = 15;
            }
            if (incomeCharge >= 4)
            {
                incomeSource[4].X = 0;
            }
            else
            {
                incomeSource[4].X = 15;
            }
            if (incomeCharge >= 5)
            {
                incomeSource[5].X = 0;
            }
            else
            {
                incomeSource[5].X = 15;
            }
            if (incomeCharge >= 6)
            {
                incomeSource[6].X = 0;
            }
            else
            {
                incomeSource[6].X = 15;
            }
            if (incomeCharge >= 7)
            {
                incomeSource[7].X = 0;
            }
            else
            {
                incomeSource[7].X = 15;
            }
            if (incomeCharge >= 8)
            {
                incomeSource[8].X = 0;
            }
            else
            {
                incomeSource[8].X = 15;
            }
            if (incomeCharge >= 9)
            {
                incomeSource[9].X = 0;
            }
            else
            {
                incomeSource[9].X = 15;
            }
        }

        /// <summary>
        /// Shows the controller picture at full white for 200 frames and mutes the music; Update
        /// then fades the picture out and brings the music back.
        /// </summary>
        public void ControllerScreenStart()
        {
            controllerColor = Color.White;
            controllerTimer = 200;
            Items.musicVolume = 0f;
        }

        /// <summary>
        /// Starts the fade by setting alpha to 1, the value Update's fade-in test needs.
        /// Color.White is assigned first so the colour channels are at full value.
        /// </summary>
        public void StartDarken()
        {
            blankColor = Color.White;
            blankColor.A = 1;
        }

        /// <summary>
        /// Opens a dialogue box: resets the typing state, sets 25 ms per character, wraps the text
        /// with ParseText and records the speaker for the portrait. Calling it while a box is
        /// already open replaces that box's text.
        /// </summary>
        public void TextBoxDraw(string who, string newWrite)
        {
            parsedText = null;
            typedText = null;
            typedTextLength = 0;
            delayInMilliseconds = 0;
            isDoneDrawing = false;
            TextBoxOn = true;
            delayInMilliseconds = 25;

            TextBoxText = newWrite;
            parsedText = ParseText(TextBoxText);

            characters = who;
        }

        /// <summary>
        /// Greedy word wrap on single spaces. Words are added to the current line until the
        /// measured line would exceed TextRectangle.Width, and then the line is ended with '\n'.
        /// The test uses Vector2.Length of the measured size, which includes the line height, so
        /// lines break slightly before the text fills the full width.
        /// </summary>
        public string ParseText(string write) // break the long text 
        {
            string temporary = string.Empty;
            string statement = string.Empty;
            string[] split = write.Split(' ');

            foreach (string s in split)
            {
                Vector2 vector = type.MeasureString(temporary + s);

                if (vector.Length() > TextRectangle.Width)
                {
                    // The word that overflowed starts the next line, and each line keeps the
                    // trailing space added after its last word.
                    statement += temporary + '\n';
                    temporary = string.Empty;
                }

                temporary += s + ' ';
            }

            // The last line is appended without a line break; empty input returns a single space.
            return statement + temporary;
        }
    }
}
