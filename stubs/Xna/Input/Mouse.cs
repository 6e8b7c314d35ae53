// Stand-in for the XNA Framework 3.1 Mouse: reads the scripted input device (ScriptedInput).
using System;

namespace Microsoft.Xna.Framework.Input
{
    public static class Mouse
    {
        public static MouseState GetState()
        {
            return ScriptedInput.MouseState;
        }

        /// <summary>Moves the scripted mouse; it stays there until the script or the game moves it again.</summary>
        public static void SetPosition(int x, int y)
        {
            ScriptedInput.SetMousePosition(x, y);
        }
    }
}
