/*
 * Starts the engine with two hooks: before initialization the "default" camera becomes active, and
 * after initialization a BasicGameState is created, subscribed to and loaded as the root state.
 */
using Tomahawk.Runtime;
using Tomahawk.Runtime.Utilities;
using Initialization.GameStates;

namespace Initialization
{
    static class Program
    {
        /// <summary>
        /// Kept in a static field so the root state and its subscribed handler stay referenced
        /// after Instance_OnAfterInitialize returns.
        /// </summary>
        private static GameState rootGameState;

        static void Main(string[] args)
        {
            // Set up before/after initialization calls. For set-up tasks that require execution / pre-load data.
            Engine.Instance.OnAfterInitialize += new Engine.EngineNotification(Instance_OnAfterInitialize);
            Engine.Instance.OnBeforeInitialize += new Engine.EngineNotification(Instance_OnBeforeInitialize);
            Engine.Instance.Run();
        }

        private static void Instance_OnBeforeInitialize()
        {
            Engine.Instance.CameraManager.SetActiveCamera("default");                       // Set the Default Viewing Camera            
        }

        private static void Instance_OnAfterInitialize()
        {
            rootGameState = new BasicGameState();
            // Subscribed before Load so any notification raised while loading reaches the handler.
            rootGameState.OnNotification += new GameState.GameStateNotification(rootGameState_OnNotification);
            rootGameState.Load();
        }

        static void rootGameState_OnNotification(string Result)
        {
        }
    }
}
