/*
 * Switches between a placement mode and normal play controls; pressing E while the console is
 * closed toggles between them. Update reads mouse and keyboard once per frame and keeps the
 * previous frame's states, which every edge check depends on. In editor mode a click spawns the
 * selected item at the camera target and pushes it along the view direction, and the scroll wheel
 * picks between two items; otherwise the mouse fires the player's weapon and R reloads.
 * DrawSprites shows the mode label and the current selection.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using ModShooter.GameSystem.Cameras;
using Microsoft.Xna.Framework.Input;
using ModShooter.ScreenSystem;
using System.Xml;
using ModShooter.GameSystem;
using ModShooter.GameSystem.SceneNodes;
using Microsoft.Xna.Framework.Audio;

namespace ModShooter.GameSystem.Entities {
    public class LevelEditor : Entity {
        public Boolean Active { get; private set; }
        
        /// <summary>
        /// The last* states hold the previous frame's input and are replaced only at the end of
        /// Update.
        /// </summary>
        private MouseState mState, lastMouseState;
        private KeyboardState kState, lastKeyboardState;
        /// <summary>
        /// Selection index, clamped to 0 or 1 by HandleScrollWheel: 0 places the cat item, 1 the
        /// car.
        /// </summary>
        private int currentObject;
        private Vector2 labelPosition = new Vector2(100,50);
        private Vector2 nowPlacingPosition = new Vector2(100,100);
        private XnaConsole.PythonInterpreter interp;
        private SoundEffect reload;

        public LevelEditor(GameManager gameManager)
            : base(gameManager) {
            // Seeding the last mouse state with the current one keeps a button already held at
            // creation from counting as a new press.
            lastMouseState = Mouse.GetState();
        }
     
        protected override void LoadContent() {
            // Load Sounds
            reload = GameManager.Content.Load<SoundEffect>(@"content\audio\reload");
            
            lastMouseState = Mouse.GetState();
            lastKeyboardState= Keyboard.GetState();
            base.LoadContent();
        }

        public override void Initialize() {
            base.Initialize();
        }
        public override void Update(GameTime gameTime) {
            mState = Mouse.GetState();
            kState = Keyboard.GetState();
            // E typed into the console is text, not the editor toggle.
            if (GameManager.Console.Console.State == XnaConsole.ConsoleState.Closed) {
                HandleToggle();
            }
            if (Active) {
                HandleLeftClick();
                HandleScrollWheel();
            }
            else {
                // Play controls run only while the console is closed and the player is alive.
                if ( GameManager.Console.Console.State == XnaConsole.ConsoleState.Closed && !GameManager.SceneManager.Player.Dead) {
                    // Check for firing the weapon
                    if (mState.LeftButton == ButtonState.Pressed) {
                        // The second argument is true only on the frame the button goes from
                        // released to pressed, so FireWeapon can tell a fresh press from a held
                        // button that keeps calling it.
                        GameManager.SceneManager.Player.FireWeapon(gameTime, lastMouseState.LeftButton == ButtonState.Released);
                    }

                    // Check for reloaing the weapon
                    else if (kState.IsKeyDown(Keys.R) && lastKeyboardState.IsKeyUp(Keys.R)) {
                        // The sound is loaded here if LoadContent has not set it; reload is only
                        // checked while the left button is up, since it is the else branch of
                        // firing.
                        if (reload == null) {
                            reload = GameManager.Content.Load<SoundEffect>(@"content\audio\reload");
                        }
                        reload.Play();
                        GameManager.SceneManager.Player.Reload();
                    }
                }
            }
            // Storing this frame's states last makes the next frame's edge checks compare against
            // them.
            lastMouseState = mState;
            lastKeyboardState = kState;
        }

        private void HandleLeftClick() {
            // Reads the mouse afresh and compares it with the previous frame, so a held button
            // places only one item.
            if (Mouse.GetState().LeftButton == ButtonState.Pressed && lastMouseState.LeftButton == ButtonState.Released) {
                Item newItem = new Item(GameManager);
                XmlDocument itemNode = new XmlDocument();
                // The position element is the camera target written as X,Y,Z text, built from each
                // float's default string form.
                if (currentObject == 0) {
                    itemNode.LoadXml(
                    "<item>"
                    + "<name>Cat</name>"
                    + "<model>Content/Models/Cats</model>"
                    + "<position>" +
                        GameManager.SceneManager.Camera.CameraTarget.X + "," +
                        GameManager.SceneManager.Camera.CameraTarget.Y + "," +
                        GameManager.SceneManager.Camera.CameraTarget.Z +
                     "</position>"
                    + "<scale>1</scale></item>");
                }
                else if (currentObject == 1) {
                    itemNode.LoadXml(
                    "<item>"
                    + "<name>Car</name>"
                    + "<model>Content/Models/Car</model>"
                    + "<position>" +
                        GameManager.SceneManager.Camera.CameraTarget.X + "," +
                        GameManager.SceneManager.Camera.CameraTarget.Y + "," +
                        GameManager.SceneManager.Camera.CameraTarget.Z +
                     "</position>"
                    + "<scale>1</scale></item>");
                }

                newItem.LoadFromXml(itemNode.DocumentElement);

                // The push direction runs from the camera position to its target, scaled to unit
                // length.
                Vector3 direction = GameManager.SceneManager.Camera.CameraTarget -
                    GameManager.SceneManager.Camera.Position;
                direction.Normalize();

                // Only physical nodes are pushed; scaling the force by mass gives every item the
                // same acceleration, so mass 2 gives a force of length 1000 and mass 4 one of
                // 2000.
                if (newItem.SceneNode is PhysicalNode) {
                    ((PhysicalNode)newItem.SceneNode).AddForce(direction * ((PhysicalNode)newItem.SceneNode).Mass * 500);
                }
            }
        }

        private void HandleScrollWheel() {
            // Adds the wheel's drop since the last frame, then clamps to 0..1: a wheel going from
            // 240 to 120 adds 120 and moves 0 to 1, while a rise brings it back to 0.
            currentObject += (lastMouseState.ScrollWheelValue - mState.ScrollWheelValue);
            if (currentObject < 0) {
                currentObject = 0;
            }
            if (currentObject > 1) {
                currentObject = 1;
            }
        }

        private void HandleToggle() {
            // Toggles only on the frame E goes down, so holding E flips Active once.
            if (!lastKeyboardState.IsKeyDown(Keys.E) && kState.IsKeyDown(Keys.E)) {
                Active = !Active;
            }
        }

        public void DrawSprites() {
            // Both labels are drawn in one alpha-blended, deferred batch at fixed screen
            // positions.
            GameManager.ScreenManager.SpriteBatch.Begin(SpriteBlendMode.AlphaBlend, SpriteSortMode.Deferred, SaveStateMode.None);
            GameManager.ScreenManager.SpriteBatch.DrawString(GameManager.ScreenManager.SpriteFonts.GameSpriteFont,
                "Level Editor Mode", labelPosition, Color.Orange);
            GameManager.ScreenManager.SpriteBatch.DrawString(GameManager.ScreenManager.SpriteFonts.GameSpriteFont,
                "Now Placing: " + nowPlacingString(), nowPlacingPosition, Color.Orange);
            GameManager.ScreenManager.SpriteBatch.End();
        }

        private string nowPlacingString() {
            String returnString = "";
            // A value other than 0 or 1 returns the empty string, though the clamp keeps
            // currentObject within them.
            switch (currentObject) {
                case 0:
                    returnString = "Cat Box";
                    break;
                case 1:
                    returnString = "Car";
                    break;
            }
            return returnString;
        }
    }
}
