/*
 * Keeps the scoreboard for a four-player match and draws its HUD. The constructor fixes each
 * player's screen anchors. LoadContent must run before Draw. Update runs every frame: it counts
 * down before play, places players as their energy reaches zero, starts sudden death and, once one
 * player remains, animates the winner frame and its stars. Draw renders energy meters, names, item
 * icons and the overlay for the current phase from that same state. NextGame turns the finished
 * round into cumulative points, save data and awards, then clears the per-round state so Update
 * starts the next countdown.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;
using JigLibX.Geometry;
using JigLibX.Collision;
using JigLibX.Math;
using JigLibX.Physics;

namespace Xbox360Game1
{
    public class GameStats
    {
        Texture2D gauge, meter, winnerframe, blast, startingframe, sdtex;
        Texture2D[] items;
        Effect meterEffect;
        SoundEffect bang;
        /// <summary>
        /// lastPlace is the place given to the next player eliminated; it starts at 4 and drops by
        /// one per elimination, and a Place entry of 5 marks a player not yet placed.
        /// </summary>
        int boardtype, lastPlace = 4;
        AIDifficulty difficulty;

        /// <summary>
        /// One StatDisplay per player index, holding that player's corner anchors.
        /// </summary>
        StatDisplay[] displays;

        /// <summary>
        /// Per-player arrays indexed like Players: Points accumulates across games, Place holds
        /// this round's place (0 or 1 for the winner, 2 to 4 for the eliminated), Rank stores
        /// player 0's place per game, and colorCounter sums ball color counts taken when a winner
        /// is set. Only colorCounter is allocated here; the others are created in the constructor.
        /// </summary>
        int[] Points, Place, Rank, colorCounter = new int[4];
        Player Winner;
        public bool WinnerSet
        {
            get;
            private set;
        }
        public Player WinningPlayer
        {
            get { return Winner; }
            // Assigning the winner also raises WinnerSet and adds the ball manager's four
            // per-index color counts into colorCounter.
            private set 
            {
                Winner = value;
                WinnerSet = true;
                for (int i = 0; i < 4; i++)
                    colorCounter[i] += sm.BallManager.GetColorCounter()[i];
            }
        }
        public int[] Scores
        {
            get { return Points; }
        }
        public int[] Places
        {
            get { return Place; }
        }
        public int[] Ranks
        {
            get { return Rank; }
        }

        /// <summary>
        /// WinnerScore starts as the winner's remaining energy and is spent 20 per star;
        /// GamesPlayed indexes Rank and selects the board-medal game when it reaches 3.
        /// </summary>
        int GamesPlayed, WinnerScore;

        public Player[] Players
        {
            get;
            set;
        }

        public bool ReadyToExit
        {
            get;
            set;
        }
        public bool GameStarted
        {
            get;
            set;
        }
        ScreenManager sm;
        bool suddendeath, allowSD;
        /// <summary>
        /// sdsize is the draw scale of the sudden-death banner; sdrate is its growth step, which
        /// itself rises each update, so the banner grows faster and faster.
        /// </summary>
        float sdsize, sdrate;
        /// <summary>
        /// True only while sudden death is allowed, player 1 is computer-controlled, player 0 has
        /// no energy left and sudden death has not started; Draw uses it to show the Sudden Death
        /// prompt.
        /// </summary>
        public bool CanCallSD
        {
            get { return allowSD && !Players[1].PlayerControlled && Players[0].MyEnergy <= 0 && !suddendeath;  }
        }
        public bool AllowSD
        {
            get { return allowSD; }
            set { allowSD = value; }
        }
        public bool SuddenDeath
        {
            get { return suddendeath; }
        }

        /// <summary>
        /// framepos is the top center of the starting and winner frames; at Y 0 the frame is fully
        /// shown, and it slides up toward -600 after the countdown.
        /// </summary>
        Vector2 framepos;
        /// <summary>
        /// colorchange counts down to the next flash of the winner text, blastappear counts up to
        /// the next star at 300 ms, startingtime drives the countdown, and numStars is the star
        /// count shown, at most 5.
        /// </summary>
        float colorchange, blastappear;
        float startingtime;
        Color winnercolors;
        int numStars;

        public GameStats(Player[] players, int bt, AIDifficulty dif, ScreenManager manager)
        {
            Players = players;
            boardtype = bt;
            difficulty = dif;
            sm = manager;

            Points = new int[4];
            Place = new int[4];
            Rank = new int[4];
            displays = new StatDisplay[4];

            for (int i = 0; i < 4; i++)
            {
                Points[i] = 0;
                Place[i] = lastPlace+1;
                displays[i] = new StatDisplay();
            }
            
            // Six item icons; Draw indexes them with itemindex - 1, so item numbers run from 1 to
            // 6.
            items = new Texture2D[6];

            // Index 0 is bottom-left, 1 top-right, 2 top-left and 3 bottom-right; item icons sit
            // above the name in bottom corners and below it in top corners.
            displays[0].namePos = new Vector2(95f, 620f);
            displays[0].gaguePos = displays[0].meterPos = new Vector2(190f, 470f);
            displays[0].itemPos = displays[0].namePos + new Vector2(32f, -60f);

            displays[1].namePos = new Vector2(1188f, 60f);
            displays[1].gaguePos = displays[1].meterPos = new Vector2(1090f, 250f);
            displays[1].itemPos = displays[1].namePos + new Vector2(-96f, 36f);

            displays[2].namePos = new Vector2(95f, 60f);
            displays[2].gaguePos = displays[2].meterPos = new Vector2(190f, 250f);
            displays[2].itemPos = displays[2].namePos + new Vector2(32f, 36f);

            displays[3].namePos = new Vector2(1188f, 620f);
            displays[3].gaguePos = displays[3].meterPos = new Vector2(1090f, 470f);
            displays[3].itemPos = displays[3].namePos + new Vector2(-96f, -60f);

            framepos = new Vector2(640f, 0f);
            colorchange = 0f;
            winnercolors = Color.Gray;
            blastappear = 0f;
            ReadyToExit = false;
            GameStarted = false;

            suddendeath = false;
            sdsize = sdrate = 0f;
        }

        /// <summary>
        /// Draw and the winner stage of Update use these textures, the meter effect and the cannon
        /// sound, so this must run first.
        /// </summary>
        public void LoadContent(ContentManager content)
        {
            gauge = content.Load<Texture2D>("Images/HUDTextures/gauge");
            meter = content.Load<Texture2D>("Images/HUDTextures/MeterFullCircle300");
            sdtex = content.Load<Texture2D>("Images/HUDTextures/suddendeath");
            meterEffect = content.Load<Effect>("Effects/MeterEffect");

            winnerframe = content.Load<Texture2D>("Images/AwardTextures/winnerframe");
            startingframe = content.Load<Texture2D>("Images/AwardTextures/startingframe");
            blast = content.Load<Texture2D>("Images/AwardTextures/largeblast");

            bang = content.Load<SoundEffect>("Audio/Sounds/CANNON_F");

            items[0] = content.Load<Texture2D>("Images/ItemTextures/health");
            items[1] = content.Load<Texture2D>("Images/ItemTextures/explosion");
            items[2] = content.Load<Texture2D>("Images/ItemTextures/colorchange");
            items[3] = content.Load<Texture2D>("Images/ItemTextures/superball");
            items[4] = content.Load<Texture2D>("Images/ItemTextures/triple");
            items[5] = content.Load<Texture2D>("Images/ItemTextures/repel");
        }

        public void Update(GameTime gameTime)
        {
            if (WinnerSet)
            {
                GameStarted = false;
                startingtime = 0f;

                // The winner frame moves down 10 pixels per update until its top reaches 0; the
                // 300 ms star timer only advances after it arrives.
                if (framepos.Y < 0)
                    framepos.Y += 10;
                else if ((blastappear += gameTime.ElapsedGameTime.Milliseconds) > 300f)
                {
                    // One star per full 20 points of the winner's energy, one every 300 ms.
                    // Example: 75 energy gives stars at 75, 55 and 35, leaves 15, and the next
                    // tick sets ReadyToExit. With 120 or more the count stays at 5 and the extra
                    // ticks drain WinnerScore without the sound.
                    if (WinnerScore / 20 > 0)
                    {
                        numStars++;
                        if (numStars > 5)
                            numStars = 5;
                        else
                            bang.Play();
                        WinnerScore -= 20;
                    }
                    else
                    {
                        // Once the stars are out the result screen can be left, and vibration
                        // stops for human players.
                        ReadyToExit = true;
                        for (int i = 0; i < Players.Length; i++)
                        {
                            if (Players[i].PlayerControlled)
                                Players[i].EndVibrate();
                        }
                    }

                    blastappear = 0f;
                }
                // Every 160 ms the winner text alternates between white and the winner's color.
                if ((colorchange -= gameTime.ElapsedGameTime.Milliseconds) < 0)
                {
                    colorchange = 160f;
                    if (winnercolors == Color.White)
                        winnercolors = WinningPlayer.myColor;
                    else
                        winnercolors = Color.White;
                }
            }
            else
            {
                // After 3 seconds the countdown frame slides up 10 pixels per update until it
                // passes -600, where Draw stops showing it.
                if (startingtime > 3000f && framepos.Y >= -600)
                    framepos.Y -= 10;

                if (!GameStarted)
                {
                    // Play begins after 4 seconds; startingtime stops growing then and stays just
                    // over 4000 until a winner resets it to 0.
                    if ((startingtime += gameTime.ElapsedGameTime.Milliseconds) > 4000f)
                        GameStarted = true;
                }
                else
                {
                    // lastplaceplayer ends as the highest index still holding energy, and
                    // stillinplay counts such players.
                    int lastplaceplayer = 5, stillinplay = 0;

                    for (int i = 0; i < 4; i++)
                    {
                        if (Players[i].MyEnergy <= 0)
                        {
                            // A newly eliminated player takes the current lastPlace, so the first
                            // out gets 4, the next 3 and the next 2. During sudden death,
                            // already-placed players gain one item counter per update.
                            if (Place[i] == 5)
                            {
                                Place[i] = lastPlace;
                                lastPlace--;
                            }
                            else if (suddendeath)
                                Players[i].itemcounter += 1;
                        }
                        else if (Players[i].MyEnergy > 0)
                        {
                            lastplaceplayer = i;
                            stillinplay++;
                        }
                    }
                    // Three eliminations bring lastPlace to 1, so the survivor wins, getting place
                    // 0 with 100 or more energy left, otherwise 1. If not, and sudden death is
                    // allowed, it starts by itself once two or fewer players remain, without
                    // CallSD.
                    if (lastPlace == 1)
                    {
                        WinningPlayer = Players[lastplaceplayer];
                        Place[lastplaceplayer] = Players[lastplaceplayer].MyEnergy >= 100 ? lastPlace-1 : lastPlace;
                        WinnerScore = Players[lastplaceplayer].MyEnergy;

                        for (int i = 0; i < Players.Length; i++)
                        {
                            Players[i].EndVibrate();
                        }
                    }
                    else if (allowSD && stillinplay < 3)
                        suddendeath = true;

                    // Growth per update is 0.1 plus a step rising by 0.005: 0.105, then 0.215,
                    // then 0.33; about 71 updates reach 20, where growth stops.
                    if (suddendeath && sdsize < 20f)
                    {
                        sdrate += 0.005f;
                        sdsize += 0.1f + sdrate;
                    }
                }
            }
        }

        public void Draw(GameTime gameTime, SpriteBatch mSpriteBatch, SpriteFont font)
        {
            Vector2 namesize = Vector2.Zero;
            // All four meters are drawn first in red at full value as a backdrop, then each
            // player's energy over it in green. Energy is divided by 100 and clamped to 0..1, so
            // 100 or more fills the meter and zero or less leaves only red.
            float power = MathHelper.Clamp(Players[2].MyEnergy / 100.0f, 0.0f, 1.0f);
            meterEffect.Parameters["meterValue"].SetValue(1);
            meterEffect.Parameters["Color"].SetValue(new Vector3(255f, 0f, 0f));

            // Immediate sorting applies the meter effect as each sprite is drawn; the batch is
            // ended and restarted around each change of meterValue and Color so every meter gets
            // its own values.
            mSpriteBatch.Begin(SpriteBlendMode.AlphaBlend, SpriteSortMode.Immediate, SaveStateMode.SaveState);
            
            meterEffect.Begin();
            meterEffect.CurrentTechnique.Passes[0].Begin();
            // Left-side meters (players 2 and 0) are mirrored horizontally; the (150,150) origin
            // ties that texture point to meterPos.
            mSpriteBatch.Draw(meter, displays[2].meterPos, null, Color.White, 0f, Vector2.One * 150, 1f, SpriteEffects.FlipHorizontally, 1f);
            mSpriteBatch.Draw(meter, displays[0].meterPos, null, Color.White, 0f, Vector2.One * 150, 1f, SpriteEffects.FlipHorizontally, 1f);
            mSpriteBatch.Draw(meter, displays[1].meterPos, null, Color.White, 0f, Vector2.One * 150, 1f, SpriteEffects.None, 1f);
            mSpriteBatch.Draw(meter, displays[3].meterPos, null, Color.White, 0f, Vector2.One * 150, 1f, SpriteEffects.None, 1f);
            meterEffect.CurrentTechnique.Passes[0].End();
            meterEffect.End();

            mSpriteBatch.End();
            meterEffect.Parameters["meterValue"].SetValue(power);
            meterEffect.Parameters["Color"].SetValue(new Vector3(0f, 255f, 0f));
            
            mSpriteBatch.Begin(SpriteBlendMode.AlphaBlend, SpriteSortMode.Immediate, SaveStateMode.SaveState);
            
            meterEffect.Begin();
            meterEffect.CurrentTechnique.Passes[0].Begin();
            mSpriteBatch.Draw(meter, displays[2].meterPos, null, Color.White, 0f, Vector2.One * 150, 1f, SpriteEffects.FlipHorizontally, 1f);
            meterEffect.CurrentTechnique.Passes[0].End();
            meterEffect.End();
            
            mSpriteBatch.End();
            power = MathHelper.Clamp(Players[0].MyEnergy / 100.0f, 0.0f, 1.0f); 
            meterEffect.Parameters["meterValue"].SetValue(power);
            meterEffect.Parameters["Color"].SetValue(new Vector3(0f, 255f, 0f));
            
            mSpriteBatch.Begin(SpriteBlendMode.AlphaBlend, SpriteSortMode.Immediate, SaveStateMode.SaveState);
            
            meterEffect.Begin();
            meterEffect.CurrentTechnique.Passes[0].Begin();
            mSpriteBatch.Draw(meter, displays[0].meterPos, null, Color.White, 0f, Vector2.One * 150, 1f, SpriteEffects.FlipHorizontally, 1f);
            meterEffect.CurrentTechnique.Passes[0].End();
            meterEffect.End();
            
            mSpriteBatch.End();
            power = MathHelper.Clamp(Players[1].MyEnergy / 100.0f, 0.0f, 1.0f); 
            meterEffect.Parameters["meterValue"].SetValue(power);
            meterEffect.Parameters["Color"].SetValue(new Vector3(0f, 255f, 0f));
            
            mSpriteBatch.Begin(SpriteBlendMode.AlphaBlend, SpriteSortMode.Immediate, SaveStateMode.SaveState);
                        
            meterEffect.Begin();
            meterEffect.CurrentTechnique.Passes[0].Begin();
            mSpriteBatch.Draw(meter, displays[1].meterPos, null, Color.White, 0f, Vector2.One * 150, 1f, SpriteEffects.None, 1f);
            meterEffect.CurrentTechnique.Passes[0].End();
            meterEffect.End();
            
            mSpriteBatch.End();
            power = MathHelper.Clamp(Players[3].MyEnergy / 100.0f, 0.0f, 1.0f); 
            meterEffect.Parameters["meterValue"].SetValue(power);
            meterEffect.Parameters["Color"].SetValue(new Vector3(0f, 255f, 0f));            

            mSpriteBatch.Begin(SpriteBlendMode.AlphaBlend, SpriteSortMode.Immediate, SaveStateMode.SaveState);
            
            meterEffect.Begin();
            meterEffect.CurrentTechnique.Passes[0].Begin();
            mSpriteBatch.Draw(meter, displays[3].meterPos, null, Color.White, 0f, Vector2.One * 150, 1f, SpriteEffects.None, 1f);
            meterEffect.CurrentTechnique.Passes[0].End();
            meterEffect.End();

            mSpriteBatch.End();
            
            mSpriteBatch.Begin();
            
            for (int i = 0; i < 4; i++)
            {
                // Gauge frames are drawn over the meters; an item icon shows only while that
                // player's dispTime is above zero.
                mSpriteBatch.Draw(gauge, displays[i].gaguePos, null, Color.White, 0f, Vector2.One * 150f, 1f, SpriteEffects.None, 0f);
                if(Players[i].dispTime > 0f)
                    mSpriteBatch.Draw(items[Players[i].itemindex-1], displays[i].itemPos, Color.White);
            }
            
            // The energy number is centered on the meter by subtracting half its measured size.
            Vector2 numsize = font.MeasureString(Players[2].MyEnergy.ToString()) / 2;
            string name = "";
            // Names over 12 characters become their first 10 plus two dots, so a 13-character name
            // shows as 12 characters.
            if (Players[2].name.Length <= 12)
                name = Players[2].name;
            else
                name = Players[2].name.Substring(0, 10) + "..";

            mSpriteBatch.DrawString(font, Players[2].MyEnergy.ToString(), displays[2].meterPos - numsize, Color.Black);
            mSpriteBatch.DrawString(font, name, displays[2].namePos, Players[2].myColor);

            if (Players[0].name.Length <= 12)
                name = Players[0].name;
            else
                name = Players[0].name.Substring(0, 10) + "..";

            numsize = font.MeasureString(Players[0].MyEnergy.ToString()) / 2;

            mSpriteBatch.DrawString(font, Players[0].MyEnergy.ToString(), displays[0].meterPos - numsize, Color.Black);
            mSpriteBatch.DrawString(font, name, displays[0].namePos, Players[0].myColor);

            if (Players[1].name.Length <= 12)
                name = Players[1].name;
            else
                name = Players[1].name.Substring(0, 10) + "..";

            // Right-side names subtract their measured width, with Y zeroed, so they end at
            // namePos instead of starting there.
            namesize = font.MeasureString(name);
            namesize.Y = 0f;
            numsize = font.MeasureString(Players[1].MyEnergy.ToString()) / 2;

            mSpriteBatch.DrawString(font, Players[1].MyEnergy.ToString(), displays[1].meterPos - numsize, Color.Black);
            mSpriteBatch.DrawString(font, name, displays[1].namePos - namesize, Players[1].myColor);

            if (Players[3].name.Length <= 12)
                name = Players[3].name;
            else
                name = Players[3].name.Substring(0, 10) + "..";

            namesize = font.MeasureString(name);
            namesize.Y = 0f;
            numsize = font.MeasureString(Players[3].MyEnergy.ToString()) / 2;

            mSpriteBatch.DrawString(font, Players[3].MyEnergy.ToString(), displays[3].meterPos - numsize, Color.Black);
            mSpriteBatch.DrawString(font, name, displays[3].namePos - namesize, Players[3].myColor);

            // The overlays exclude each other: the winner frame comes before the countdown, which
            // comes before the sudden-death banner, which comes before the prompt.
            if (WinnerSet)
            {
                // The frame is centered on framepos.X by shifting half the winner frame's width;
                // the name is drawn at double size around its own center.
                int winoffset = winnerframe.Width / 2, offset1 = 190;
                mSpriteBatch.Draw(winnerframe, framepos - new Vector2(winoffset, 0), Color.White);
                mSpriteBatch.DrawString(font, "W    I    N    N    E    R", framepos + new Vector2(offset1 - winoffset, 150), winnercolors, 0f, Vector2.Zero, 2f, SpriteEffects.None, 0f);
                mSpriteBatch.DrawString(font, WinningPlayer.name, framepos + new Vector2(0, 340), Color.Black, 0f, font.MeasureString(WinningPlayer.name) / 2, 2f, SpriteEffects.None, 0f);

                // Stars sit 120 pixels apart starting 288 left of center, tinted in the winner's
                // color.
                for (int i = 0; i < numStars; i++)
                    mSpriteBatch.Draw(blast, framepos + new Vector2(-288 + 120 * i, 450), Winner.myColor);

                // The A glyph is placed next to Continue here and drawn after this batch ends.
                if (ReadyToExit)
                {
                    mSpriteBatch.DrawString(font, "Continue", new Vector2(640, 615), Color.White);
                    sm.Glyphs.SetButtonState(XBOXButtonGlyphs.A, true);
                    sm.Glyphs.MoveButtonTo(XBOXButtonGlyphs.A, new Vector2(600, 630));
                    sm.Glyphs.SetButtonScale(XBOXButtonGlyphs.A, 0.75f);
                }
            }
            else if (framepos.Y > -600f)
            {
                int winoffset = winnerframe.Width / 2, offset1 = 280;
                // Whole seconds left are (5000 - startingtime) / 1000 truncated: 5 at the very
                // start, 4 during the first second, 1 between 3000 and 4000 ms, and 0 while the
                // frame slides away.
                int time = (int)((4000f - (startingtime - 1000f)) / 1000f);
                mSpriteBatch.Draw(startingframe, framepos - new Vector2(winoffset, 0), Color.White);
                mSpriteBatch.DrawString(font, "Starting in " + time, framepos + new Vector2(offset1 - winoffset, 300), Color.Black, 0f, Vector2.Zero, 2f, SpriteEffects.None, 0f);
            }
            else if (suddendeath)
            {
                // Drawn around the screen point (640,360) only at scales up to 20, so it vanishes
                // once sdsize exceeds 20.
                if (sdsize <= 20f)
                    mSpriteBatch.Draw(sdtex, new Vector2(640, 360), null, Color.Red, 0f, new Vector2(128, 128), sdsize, SpriteEffects.None, 0f);
            }
            else if (CanCallSD)
            {
                mSpriteBatch.DrawString(font, "Sudden Death", new Vector2(640, 615), Color.White);
                sm.Glyphs.SetButtonState(XBOXButtonGlyphs.A, true);
                sm.Glyphs.MoveButtonTo(XBOXButtonGlyphs.A, new Vector2(600, 630));
                sm.Glyphs.SetButtonScale(XBOXButtonGlyphs.A, 0.758f);
            }

            mSpriteBatch.End();

            // Glyphs are drawn outside the sprite batch, only while the Continue or Sudden Death
            // prompt is showing.
            if (ReadyToExit || CanCallSD)
                sm.Glyphs.Draw(gameTime);
        }

        /// <summary>
        /// Starts sudden death at once; Update then grows the banner and gives item counters to
        /// players already placed.
        /// </summary>
        public void CallSD()
        {
            suddendeath = true;
        }

        public void NextGame()
        {
            int winner, medal, numStar;
            winner = medal = numStar = 0;
            lastPlace = 4;
            // Players run from 3 down to 0, so when player 0's board medal is computed, all four
            // Points totals already include this game.
            for (int i = 3; i >= 0; i--)
            {
                // Round points are 100 - 20 * place + energy / 5 in integers. Example: place 2
                // with 0 energy gets 60; a place-1 winner with 60 energy gets 80 + 12 = 92; place
                // 0 with 100 energy gets 120, cut by the 20 below to 100.
                Points[i] += 100 - Place[i] * 20 + Players[i].MyEnergy / 5;
                if (Place[i] < 2)
                {
                    winner = 1;
                    // The star count is doubled as a bonus to saved blast points.
                    numStar = numStars * 2;

                    if (Players[i].MyEnergy >= 100)
                    {
                        medal = 1;
                        Points[i] -= 20;
                    }
                }
                // In single-player games player 0's place is stored for this game; Rank has four
                // slots indexed by GamesPlayed.
                if (!Players[1].PlayerControlled)
                    Rank[GamesPlayed] = Place[0];
                // Only human players signed in on their own player index get save data and awards.
                if (Players[i].PlayerControlled && Gamer.SignedInGamers[Players[i].MyPlayerIndex] != null)
                { 
                    sm.Saver.AddPlayer(Players[i].name);
                    sm.Saver.GetSave(Players[i].name).IncreaseWins(1, winner == 1, medal == 1);
                    // Blast points are 12 - 2 * place plus the doubled stars; a place-1 winner
                    // with 3 stars gets 12 - 2 + 6 = 16.
                    sm.Saver.GetSave(Players[i].name).BlastPoints += 12 - Place[i] * 2 + numStar;

                    if (Players[1].PlayerControlled)
                    {
                        sm.AwardsProgress(1, winner, medal, Players[i].name, 0, colorCounter[i], '5');
                        sm.MultiPlayerGames++;
                    }
                    else
                    {
                        sm.SinglePlayerGames++;
                        char boardmedal = '5';
                        // On the fourth single-player game (GamesPlayed 3) the board's medal
                        // string is updated and its character for the difficulty is passed on;
                        // otherwise '5' is passed.
                        if (GamesPlayed == 3)
                        {
                            switch (boardtype)
                            {
                                case 1:
                                    sm.Saver.GetSave(Players[i].name).SquareMedals = NewMedals(sm.Saver.GetSave(Players[i].name).SquareMedals);
                                    boardmedal = sm.Saver.GetSave(Players[i].name).SquareMedals[(int)difficulty];
                                    break;
                                case 2:
                                    sm.Saver.GetSave(Players[i].name).OctoMedals = NewMedals(sm.Saver.GetSave(Players[i].name).OctoMedals);
                                    boardmedal = sm.Saver.GetSave(Players[i].name).OctoMedals[(int)difficulty];
                                    break;
                                case 3:
                                    sm.Saver.GetSave(Players[i].name).CircleMedals = NewMedals(sm.Saver.GetSave(Players[i].name).CircleMedals);
                                    boardmedal = sm.Saver.GetSave(Players[i].name).CircleMedals[(int)difficulty];
                                    break;
                            }
                        }
                        sm.AwardsProgress(1, winner, medal, Players[i].name, Points[i], colorCounter[i], boardmedal);
                        
                    }
                }
                // Back to 5, the unplaced marker, matching lastPlace reset to 4.
                Place[i] = lastPlace + 1;
                winner = 0;
                medal = 0;
                numStar = 0;
                colorCounter[i] = 0;
            }
            sm.Saver.Save();
            sm.SaveAwards();
            GamesPlayed++;
            // The setter raises WinnerSet, so it is cleared right after.
            WinningPlayer = null;
            WinnerSet = false;
            ReadyToExit = false;
            numStars = 0;
            GameStarted = false;

            suddendeath = false;
            sdsize = sdrate = 0f;
        }

        /// <summary>
        /// Screen anchors for one player's corner; meterPos and gaguePos are the same point.
        /// </summary>
        struct StatDisplay
        {
            public Vector2 namePos;
            public Vector2 meterPos;
            public Vector2 gaguePos;
            public Vector2 itemPos;
        }

        string NewMedals(string cm)
        {
            string newPlaceMedal = "5";
            string bcm = cm;

            string newboardmedal = null;
            // Player 0's overall rank: start at 4 and drop one for each other player it ties or
            // beats, so ties go to player 0. Example: scores 300, 250, 300, 100 give rank 1.
            int playerScore = Scores[0], medal = 4;

            for (int i = 1; i < 4; i++)
            {
                if(playerScore >= Scores[i])
                    medal -= 1;
            }
            switch (medal)
            {
                //1st
                case 1:
                    // First place becomes '0' when all four stored Rank entries are below 2,
                    // meaning place 0 or 1 every game, otherwise '1'.
                    int numwins = 0;
                    for (int j = 0; j < 4; j++)
                    {
                        if (Rank[j] < 2)
                            numwins++;
                    }
                    if (numwins == 4)
                        newPlaceMedal = "0";
                    else
                        newPlaceMedal = "1";

                    // Medal characters compare by code, lower being better. A result better than
                    // the stored one earns bonus blast points (10, 6, 4 or 1 by place) and
                    // replaces it; otherwise the stored character is kept.
                    if (newPlaceMedal[0] < bcm[(int)difficulty])
                        sm.Saver.GetSave(Players[0].name).BlastPoints += 10;
                    else
                        newPlaceMedal = bcm.Substring((int)difficulty, 1);

                    break;
                //2nd
                case 2:
                    newPlaceMedal = "2";
                    if (newPlaceMedal[0] < bcm[(int)difficulty])
                        sm.Saver.GetSave(Players[0].name).BlastPoints += 6;
                    else
                        newPlaceMedal = bcm.Substring((int)difficulty, 1);
                    break;
                //3rd
                case 3:
                    newPlaceMedal = "3";
                    if (newPlaceMedal[0] < bcm[(int)difficulty])
                        sm.Saver.GetSave(Players[0].name).BlastPoints += 4;
                    else
                        newPlaceMedal = bcm.Substring((int)difficulty, 1);
                    break;
                //4th
                case 4:
                    newPlaceMedal = "4";
                    if (newPlaceMedal[0] < bcm[(int)difficulty])
                        sm.Saver.GetSave(Players[0].name).BlastPoints += 1;
                    else
                        newPlaceMedal = bcm.Substring((int)difficulty, 1);
                    break;
            }

            switch (difficulty)
            {
                case AIDifficulty.Easy:
                    // The chosen character replaces the first, second or third character for Easy,
                    // Medium or Hard; the Hard branch keeps only the first two characters before
                    // it, and other difficulties return null. Example: "552" on Medium with a new
                    // '2' becomes "522".
                    newboardmedal = newPlaceMedal + bcm.Substring(1);
                    break;
                case AIDifficulty.Medium:
                    newboardmedal = bcm.Substring(0, 1) + newPlaceMedal + bcm.Substring(2);
                    break;
                case AIDifficulty.Hard:
                    newboardmedal = bcm.Substring(0, 2) + newPlaceMedal;
                    break;
            }

            return newboardmedal;
        }
    }
}
