// Stand-in for the XNA Framework 3.1 Keyboard: reads the scripted input device (ScriptedInput).
namespace Microsoft.Xna.Framework.Input
{
    public static class Keyboard
    {
        public static KeyboardState GetState()
        {
            return ScriptedInput.KeyboardState;
        }

        public static KeyboardState GetState(PlayerIndex playerIndex)
        {
            return ScriptedInput.KeyboardState;
        }
    }
}
