/*
 * Defines a game state whose load step passes the state's own ContentManager to the engine's
 * resource manager to load pending resources; unload, initialize and destroy do nothing.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Tomahawk.Runtime;
using Tomahawk.Runtime.Utilities;

namespace Initialization.GameStates
{
    class BasicGameState : GameState
    {
        protected override void OnLoad()
        {
            Engine.Instance.ResourceManager.LoadPendantResources(ContentManager);
        }

        protected override void OnUnload()
        {
        }

        protected override void OnInitialize()
        {
        }

        protected override void OnDestroy()
        {

        }
    }
}
