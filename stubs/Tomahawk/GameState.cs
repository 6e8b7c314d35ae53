// Stand-in for the Tomahawk engine's Tomahawk.Runtime.Utilities.GameState (see README.md, "The stand-ins (stubs/)"): a state
// with its own content manager, loaded and unloaded by the program, telling its listeners by notification.
using Microsoft.Xna.Framework.Content;

namespace Tomahawk.Runtime.Utilities
{
    public abstract class GameState
    {
        public delegate void GameStateNotification(string Result);
        public event GameStateNotification OnNotification;

        public ContentManager ContentManager { get; private set; }
        public bool Loaded { get; private set; }

        protected abstract void OnLoad();
        protected abstract void OnUnload();
        protected abstract void OnInitialize();
        protected abstract void OnDestroy();

        public void Load()
        {
            ContentManager = new ContentManager(Engine.Instance.Services, Engine.Instance.Content.RootDirectory);
            OnInitialize();
            OnLoad();
            Loaded = true;
            if (OnNotification != null) OnNotification("Loaded");
        }
    }
}
