using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
namespace threeD4moku
{
    /// <summary>
    /// A screen is a single layer that has update and draw logic, and which
    /// can be combined with other layers to build up a complex menu system.
    /// For instance the main menu, the options menu, the "are you sure you
    /// want to quit" message box, and the main game itself are all implemented
    /// as screens.
    /// </summary>
    public abstract class GameScreen
    {
        bool otherScreenHasFocus;
        ScreenState screenState = ScreenState.Active;
      
       public ScreenState ScreenState
        {
            get { return screenState; }
            protected set { screenState = value; }
        }

      
        /// <summary>
        /// True only when no other screen holds focus and this screen is not hidden. Either
        /// condition alone makes it false.
        /// </summary>
        public bool IsActive
        {
            get { return !otherScreenHasFocus &&
                         (screenState == ScreenState.Active); }
        }

      
        ScreenManager screenManager;


        public ScreenManager ScreenManager
        {
            get { return screenManager; }
            internal set { screenManager = value; }
        }

      
        public virtual void LoadContent() { }

      
        public virtual void UnloadContent() { }

       /// <summary>
       /// Derived screens must call this base version, or the focus flag and the Hidden/Active
       /// state are never refreshed.
       /// </summary>
       public virtual void Update(GameTime gameTime, bool otherScreenHasFocus,
                                               bool coveredByOtherScreen)
        {
            this.otherScreenHasFocus = otherScreenHasFocus;

            if (coveredByOtherScreen)
                screenState = ScreenState.Hidden;
            else
                screenState = ScreenState.Active;
        }

        public virtual void HandleInput(InputState input) { }

       public virtual void Draw(GameTime gameTime) { }

       /// <summary>
       /// ScreenManager must already be set. On a screen that was never added, this throws
       /// NullReferenceException.
       /// </summary>
       public virtual void ExitScreen()
       {
           this.ScreenManager.RemoveScreen(this);
       }
    }
}
