/*
 * Hosts the shooter gameplay as a screen: it creates the GameManager and registers it as a game
 * component, then each frame pauses or resumes it depending on whether another screen covers this
 * one or has focus. The input pass opens a PauseScreen with the title and control help on the
 * first run and whenever pause is requested, and opens the inventory on I. Unloading removes both
 * the GameManager and its console component from the game's components.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using ModShooter.ScreenSystem;
using ModShooter.GameSystem;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using ModShooter.GameSystem.Entities;


namespace ModShooter.GameScreens {
    public class ModShooterScreen : GameScreen {
        public GameManager GameManager;
        public override void Initialize() {
            // Registering the manager as a game component is what makes it update and draw with
            // the game; Update and HandleInput use it, so Initialize has to run before them.
            GameManager = new GameManager(this);
            ScreenManager.Game.Components.Add(GameManager);


            base.Initialize();
        }

        public override void Update(Microsoft.Xna.Framework.GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen) {

            // Gameplay runs only when this screen is uncovered and focused, and music is paused
            // then; while another screen is on top, the game is paused and music resumes at volume
            // 0.15.
            if (!coveredByOtherScreen && !otherScreenHasFocus) {
                GameManager.Unpause();
                MediaPlayer.Pause();
            }
            else {
                GameManager.Pause();
                MediaPlayer.Resume();
                MediaPlayer.Volume = 0.15f;
            }

            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);
        }
        public override void UnloadContent() {
            ScreenManager.Game.Components.Remove(GameManager);
            ScreenManager.Game.Components.Remove(GameManager.Console.Console);
            base.UnloadContent();
        }
        public override void HandleInput(InputState input) {
            // The first input pass shows the PauseScreen as an intro with the goal and the control
            // list; clearing FirstRun keeps it from showing again.
            if (FirstRun) {
                ScreenManager.AddScreen(new PauseScreen(GetTitle(), GetDetails(), this));

                FirstRun = false;
            }

            if (input.PauseGame) {
                ScreenManager.AddScreen(new PauseScreen(GetTitle(), GetDetails(), this));

            }
            // The keyboard is read whether or not a pad is connected; the pad has no actions.
            HandleGamePadInput(input);
            HandleKeyboardInput(input);
            base.HandleInput(input);
        }

        private void HandleGamePadInput(InputState input) {
        }
        private void HandleKeyboardInput(InputState input) {
            if (input.CurrentKeyboardState.IsKeyDown(Keys.I) && GameManager.Console.Console.State == XnaConsole.ConsoleState.Closed) {
                ScreenManager.AddScreen(new InventoryScreen(GameManager.SceneManager.Player));
            }
        }
        public static string GetTitle() {
            return "Modular Shooter";
        }
        public static string GetDetails() {
            // Each AppendLine ends its text with a newline; the empty one leaves a blank line
            // between the goal text and the controls.
            StringBuilder detailsBuilder = new StringBuilder();
            detailsBuilder.AppendLine("The goal is to reach the exit zones while protecting");
            detailsBuilder.AppendLine("yourself from harm.  Pick up weapons parts and");
            detailsBuilder.AppendLine("combine them to form different weapons.");
            detailsBuilder.AppendLine("");
            detailsBuilder.AppendLine("Controls:");
            detailsBuilder.AppendLine("I - Open up inventory menu");
            detailsBuilder.AppendLine("WASD - Move forward, left, back, or right");
            detailsBuilder.AppendLine("Left Click - Fire");
            detailsBuilder.AppendLine("R - Reload");
            detailsBuilder.AppendLine("Shift - Run");
            detailsBuilder.AppendLine("Ctrl - Crouch");
            detailsBuilder.AppendLine("Spacebar - Jump");
            return detailsBuilder.ToString();

        }

    }
}
