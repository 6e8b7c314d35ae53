/*
 * Runs a five-button menu from a gamepad. Update moves a selected index with the left stick,
 * skipping entries that are unavailable in the current mode, and raises Pressed on the A button.
 * Draw tints the highlighted entry. The trial flag decides which entries are skipped and how they
 * are drawn, and UpdateMenuTrail must be called after trial changes so the button positions match.
 * LoadContent must run before Draw, since it loads both textures and lays out the buttons.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using Microsoft.Xna.Framework.Net;
using Microsoft.Xna.Framework.Storage;
namespace SpacePC
{
    class Menu
    {
        /// <summary>
        /// When true, entries 2 and 3 are skipped and greyed out; when false, entry 1 is skipped
        /// and not drawn.
        /// </summary>
        public bool trial = false;
        /// <summary>
        /// Index of the highlighted button, kept in 0..4 by the wrap-around at the end of Update.
        /// </summary>
        public int selected = 0;
        public Texture2D name;
        Rectangle nameRectangle;
        public Rectangle nameSource;
        Texture2D buttons;
        Rectangle[] buttonRectangle = new Rectangle[5];
        Vector2[] buttonPosition = new Vector2[5];
        KeyboardState keyboard = new KeyboardState();
        PlayerIndex controller;
        /// <summary>
        /// Set when A is pressed; nothing in this class sets it back to false.
        /// </summary>
        public bool Pressed = false;
        public bool KeyUp = false;
        public Cue cue;
        /// <summary>
        /// Countdown in updates that blocks stick and A input while above zero, so a held stick
        /// moves the highlight once per 10 updates.
        /// </summary>
        public int selectedTimer;

        public Menu()
        {
        }

        public void LoadContent(ContentManager Content)
        {
            buttons = Content.Load<Texture2D>("buttons");
            name = Content.Load<Texture2D>("SpaceName");

            nameRectangle = new Rectangle(400,200, name.Width, name.Height);
            nameSource = new Rectangle(0, 0, name.Width, name.Height);

            for (int i = 0; i < buttonRectangle.Length; i++)
            {
                // Each button image is a 240x50 strip of the buttons texture, stacked vertically,
                // so button 2 is read from y=100. Buttons are laid out 55 pixels apart from y=200,
                // e.g. button 2 at (100, 310).
                buttonRectangle[i] = new Rectangle(0, i * 50, 240, 50);
                buttonPosition[i] = new Vector2(100, 200 + i * 55);
            }
        }

        public void Update(GameTime gameTime)
        {
            GamePadState gamePad = GamePad.GetState(Items.controller);
            if (selectedTimer > 0)
            {
                selectedTimer--;
            }
            // A negative stick Y (pushed down) moves to the next entry. In trial mode, moving down
            // from 1 lands on 2, which is bumped to 4; outside trial, moving down from 0 lands on
            // 1 and is bumped to 2.
            if (gamePad.ThumbSticks.Left.Y < -.01f && selectedTimer <= 0)
            {
                selected++;
                if (trial)
                {
                    if (selected == 2 || selected == 3)
                    {
                        selected = 4;
                    }
                }
                else
                {
                    if (selected == 1)
                    {
                        selected = 2;
                    }
                }
                selectedTimer = 10;
                cue = Items.soundBank.GetCue("menu");
                cue.Play();
            }
            // Moving up mirrors the skips: in trial mode, from 4 the index goes to 3 and is sent
            // back to 1; outside trial, from 2 it goes to 1 and on to 0. The down branch has just
            // set the timer, so only one direction can act per update.
            if (gamePad.ThumbSticks.Left.Y > .01f && selectedTimer <= 0)
            {
                selected--;
                if (trial)
                {
                    if (selected == 2 || selected == 3)
                    {
                        selected = 1;
                    }
                }
                else
                {
                    if (selected == 1)
                    {
                        selected = 0;
                    }
                }
                selectedTimer = 10;
                cue = Items.soundBank.GetCue("menu");
                cue.Play();
            }
            // A does not restart selectedTimer, so while A is held and the timer is zero, Pressed
            // is set and the select cue is played on every update; a press on entry 3 is silent.
            if (GamePad.GetState(Items.controller).Buttons.A == ButtonState.Pressed && selectedTimer <= 0)
            {

               
                    Pressed = true;
                    if(selected != 3)
                    {
                        cue = Items.soundBank.GetCue("Select");
                        cue.Play();
                    }

            }
           
            // Wrap-around runs after the skip checks: moving up from 0 gives -1 and becomes 4, and
            // moving down from 4 gives 5 and becomes 0.
            if (selected < 0)
            {
                selected = buttonPosition.Length - 1;
            }
            if (selected > buttonPosition.Length - 1)
            {
                selected = 0;
            }
        }

        public void UnloadContent()
        {
            
        }

        public void Draw(SpriteBatch spriteBatch)
        {
            spriteBatch.Draw(name, nameRectangle, nameSource, Color.Yellow, 0, Vector2.Zero, SpriteEffects.None, 1f);
            for (int i = 0; i < buttonRectangle.Length; i++)
            {
                Color color;
                if (trial == false)
                {
                    color = Color.White;
                    if (selected == i)
                    {
                        color = Color.Red;
                    }
                    else
                    {
                        color = Color.White;
                    }
                    // Outside trial, button 1 is never drawn; UpdateMenuTrail moves the later
                    // buttons up to fill its slot.
                    if (i != 1)
                    {
                        spriteBatch.Draw(buttons, buttonPosition[i], buttonRectangle[i], color, 0, new Vector2(0, 0), 1f, SpriteEffects.None, 1f);
                    }
                }
                else
                {
                    color = Color.White;
                    if (selected == i)
                    {
                        color = Color.Red;
                    }
                    else
                    {
                        // In trial mode every button is drawn, and the skipped entries 2 and 3 are
                        // gray unless highlighted.
                        if (i == 2 || i == 3)
                        {
                            color = Color.Gray;
                        }
                        else
                        {
                            color = Color.White;
                        }
                    }
                    spriteBatch.Draw(buttons, buttonPosition[i], buttonRectangle[i], color, 0, new Vector2(0, 0), 1f, SpriteEffects.None, 1f);
                }
            }
        }

        /// <summary>
        /// Rebuilds the default layout, then outside trial shifts buttons 1 to 4 up by one 55-pixel
        /// step, so button 2 moves from y=310 to y=255, directly under button 0. Calling it again
        /// gives the same result, because the layout is rebuilt first.
        /// </summary>
        public void UpdateMenuTrail()
        {
            for(int i = 0; i < buttonRectangle.Length; i++)
            {
                buttonRectangle[i] = new Rectangle(0, i * 50, 240, 50);
                buttonPosition[i] = new Vector2(100, 200 + i * 55);
            }
            if (trial == false)
            {
                for (int i = 1; i < buttonRectangle.Length; i++)
                {
                    buttonPosition[i].Y -= 55;
                }
            }
        }
    }
}
