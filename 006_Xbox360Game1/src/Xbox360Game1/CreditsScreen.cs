/*
 * Scrolls a credits list up the screen and waits for the player to leave it. Each entry in Team
 * climbs one pixel per Update until it reaches its own stop height. Entries that pass above the
 * top are dropped. The last two entries stop on screen and are never dropped, so when only they
 * remain the screen marks itself finished. Only after that do Back or B reset the ball and star
 * managers and reload the menu screens. Draw fades the background and text with the screen's
 * transition alpha.
 */
#region Using Statements
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Net;
using Microsoft.Xna.Framework.Storage;
using MultipleLoopingSong;
#endregion

namespace Xbox360Game1
{
    /// <summary>
    /// Entries start at Y 720 or lower, which on a 720-high screen is just below the bottom edge,
    /// and scroll into view from there.
    /// </summary>
    class CreditsScreen : GameScreen
    {
        #region Fields
        SpriteBatch spriteBatch;


        ContentManager Content;
        SpriteFont fon;

        

        /// <summary>
        /// Set once only the two closing entries remain; it gates both the Exit prompt in Draw and
        /// the exit input in HandleInput.
        /// </summary>
        bool finished;


        Texture2D backgd;
         /// <summary>
         /// One line of credit text with its own scroll position and a lowest Y at which it stops
         /// climbing.
         /// </summary>
         class names
        {
            string text;
            Vector2 position;
            /// <summary>
            /// Stop height for the climb. The default of -50 lies above the -24 off-screen line, so
            /// default entries always get removed; a larger value parks the entry on screen for
            /// good.
            /// </summary>
            int minY;
            public names(string name, Vector2 pos)
            {
                text = name;
                position = pos;
                minY = -50;
            }
            public names(string name, Vector2 pos, int min)
                : this(name, pos)
            {
                minY = min;
            }
            /// <summary>
            /// Called once per screen Update, so the scroll speed is one pixel per frame rather
            /// than per second.
            /// </summary>
            public void update()
            {
                if (position.Y > minY)
                    position.Y -= 1;
            }
            public void Draw(SpriteBatch draw, SpriteFont font, byte fade)
            {
                // Halving the measured width centres the text on position.X. Zeroing Y keeps
                // position.Y as the top edge of the text.
                Vector2 off = font.MeasureString(text) / 2;
                off.Y = 0;
                draw.DrawString(font, text, position - off, new Color(0xFF, 0xFF, 0xFF, fade));
            }
            public bool offScreen
            {
                get
                {
                    // An entry is dropped a little past the top, once it is more than 24 pixels
                    // above it. For example, the first entry starts at 720 and is removed after
                    // 745 updates, at Y -25.
                    return position.Y < -24;
                }
            }
        }
        List<names> Team = new List<names>();
        #endregion

        #region Initialization


        /// <summary>
        /// Constructor.
        /// </summary>
        public CreditsScreen()
        {
            TransitionOnTime = TimeSpan.FromSeconds(1.5);
            TransitionOffTime = TimeSpan.FromSeconds(0.5);
            // Running Y cursor for the layout. Lines in a block are 35 apart, blocks 150 apart,
            // and a 360 gap comes before the closing lines.
            int pos = 720;
            Team.Add(new names("Sam Rivers:",new Vector2(640,pos)));pos+=35;
            Team.Add(new names("Lead Programmer, Game Design",new Vector2(640,pos)));pos+=35;
            Team.Add(new names("GamerTag: GAMER ONE",new Vector2(640,pos)));pos+=150;
            Team.Add(new names("Alex Rivers:",new Vector2(640,pos)));pos+=35;
            Team.Add(new names("3D Modeling, Texturing, Graphic Design",new Vector2(640,pos)));pos+=35;
            Team.Add(new names("GamerTag: player22",new Vector2(640,pos)));pos+=150;
            Team.Add(new names("Jordan Lane:",new Vector2(640,pos)));pos+=35;
            Team.Add(new names("Programming",new Vector2(640,pos)));pos+=150;
            Team.Add(new names("Casey Stone:",new Vector2(640,pos)));pos+=35;
            Team.Add(new names("Texturing, Graphic Design",new Vector2(640,pos)));pos+=35;
            Team.Add(new names("GamerTag: PLAYER5",new Vector2(640,pos)));pos+=150;
            Team.Add(new names("Music created and provided by:",new Vector2(640,pos)));pos+=35;
            Team.Add(new names("Drew Stone",new Vector2(640,pos)));pos+=35;
            Team.Add(new names("http://music.example",new Vector2(640,pos)));pos+=360;
            // This entry starts at Y 1995 by the sums above and stops at 350. The next one starts
            // 240 lower, at 2235, and stops at 590, so both closing lines stay on screen with the
            // 240 gap between them.
            Team.Add(new names("Thank You For Playing", new Vector2(640, pos),350));pos+=240;
            Team.Add(new names("Visit www.studio.example For More", new Vector2(640, pos), 590));
            

        }


        /// <summary>
        /// Load graphics content for the level.
        /// </summary>
        public override void LoadContent()
        {
            // Create a new content manager to load content used just by this level.
            Content = new ContentManager(ScreenManager.Game.Services);
            Content.RootDirectory = "Content";

            fon = Content.Load<SpriteFont>("Fonts/menufont");
            backgd = Content.Load<Texture2D>("Images/MenuTextures/RHLogo");
            spriteBatch = new SpriteBatch(ScreenManager.GraphicsDevice);


        }

        #endregion
        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            // Only the last off-screen index found in a pass is removed, so at most one entry
            // leaves per frame. Removal waits until after the foreach because changing Team inside
            // the loop would invalidate the enumerator.
            int remove = -1;
            foreach (names name in Team)
            {
                name.update();
                if (name.offScreen) remove = Team.IndexOf(name);
            }
            if (remove >= 0) Team.RemoveAt(remove);
            // A count of 2 means only the two closing entries are left, since they can never go
            // off screen.
            if (Team.Count == 2 && !finished) finished = true;
            
            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);
        }
        #region Handle Input

        public override void HandleInput(InputState input)
        {
            base.HandleInput(input);

            PlayerIndex rein;
            // Both Back and B count as leaving. The second call overwrites rein, which is not used
            // afterwards.
            bool skip = input.IsNewButtonPress(Buttons.Back, ControllingPlayer, out rein) || input.IsNewButtonPress(Buttons.B, ControllingPlayer, out rein);
            // Input is ignored until the scroll has finished.
            if (skip && finished)
            {
                ScreenManager.ActivatePhysics = true;
                ScreenManager.BallManager.Reset();
                ScreenManager.StarManager.Reset();
                // Rebuilds the background, main menu and extras menu screens through the loading
                // screen, after physics is switched back on and the balls and stars are cleared.
                LoadingScreen.Load(ScreenManager, false, ControllingPlayer, new GameScreen[] { new BackgroundScreen(), new MainMenuScreen(), new ExtrasMenuScreen() });
            }
        }


        #endregion

        #region Draw


        public override void Draw(GameTime gameTime)
        {
            GraphicsDevice graph = ScreenManager.GraphicsDevice;
            graph.Clear(ClearOptions.Target,
                                               Color.Black, 0, 0);
            
            // Transition alpha runs from transparent to opaque while the screen fades in. It fades
            // the logo tint and the alpha of every credit line.
            byte fade = TransitionAlpha;
            graph.Clear(Color.Black);

            spriteBatch.Begin();
            // The logo is centred on (640, 360) by using half its size as the origin. Its alpha is
            // fixed at 100, so it stays dim behind the text.
            spriteBatch.Draw(backgd, new Vector2(640, 360), null, new Color(fade, fade, fade, 100), 0, new Vector2(backgd.Width / 2, backgd.Height / 2), 1, SpriteEffects.None, 0);
            foreach (names name in Team)
                name.Draw(spriteBatch, fon, fade);
            if(finished)
            spriteBatch.DrawString(fon, "Exit", new Vector2(180, 615), Color.White);
            spriteBatch.End();
            // The Back glyph is moved next to the "Exit" text drawn above. It only appears once
            // the credits have finished.
            if (finished)
            {
                ScreenManager.Glyphs.SetButtonState(XBOXButtonGlyphs.Back, true);
                ScreenManager.Glyphs.MoveButtonTo(XBOXButtonGlyphs.Back, new Vector2(140, 620));
                ScreenManager.Glyphs.Draw(gameTime);
            }
            base.Draw(gameTime);
        }

        #endregion
    }
}
