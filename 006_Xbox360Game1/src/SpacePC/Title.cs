/*
 * Shows the title screen until someone presses start. Update polls the keyboard's Space key and
 * the Start button of all four gamepads. On the first match it sets StartPressed and stores that
 * pad index in Items.controller, which Level later reads for its input. Otherwise a countdown
 * toggles showStart, making the start image blink.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace SpacePC
{
    class Title
    {
        Texture2D BG;
        Texture2D Start;
        bool showStart = false;
        int StartTimer = 0;
        KeyboardState keyboard;
        PlayerIndex controller;
        public bool StartPressed = false;

        public Title()
        {

        }

        public void LoadContent(Microsoft.Xna.Framework.Content.ContentManager Content)
        {
            BG = Content.Load<Texture2D>("ralem");
            Start = Content.Load<Texture2D>("start");
        }

        public void Update(GameTime gameTime)
        {
            keyboard = Keyboard.GetState();

            // Space is tested on the first pass, so pressing it selects PlayerIndex.One.
            for (int i = 0; i < 4; i++)
            {
                if (i == 0)
                    controller = PlayerIndex.One;
                if (i == 1)
                    controller = PlayerIndex.Two;
                if (i == 2)
                    controller = PlayerIndex.Three;
                if (i == 3)
                    controller = PlayerIndex.Four;

                if (keyboard.IsKeyDown(Keys.Space) ||
                    GamePad.GetState(controller).Buttons.Start == ButtonState.Pressed)
                {
                    StartPressed = true;
                    Items.controller = controller;
                    return;
                }
            }

            // StartTimer starts at 0, so the first Update toggles the image on at once. After that
            // it resets to 75, and each toggle takes 76 Updates.
            StartTimer--;

            if (StartTimer < 0)
            {
                StartTimer = 75;

                if (showStart == true)
                    showStart = false;
                else if (showStart == false)
                    showStart = true;
            }
        }

        public void UnloadContent()
        {

        }

        public void Draw(SpriteBatch spriteBatch)
        {
            // The start image is centred horizontally on x 640, with its top at y 600.
            if (showStart == true)
                spriteBatch.Draw(Start,
                                new Rectangle(640 - Start.Width / 2,
                                              600,
                                              Start.Width,
                                              Start.Height),
                                Color.White);
            spriteBatch.Draw(BG,
                             new Rectangle(0, 0, BG.Width, BG.Height),
                             Color.White);
        }
    }
}
