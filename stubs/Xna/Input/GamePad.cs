// Stand-in for the XNA Framework 3.1 GamePad: reads the scripted input device (ScriptedInput); vibration is kept only.
namespace Microsoft.Xna.Framework.Input
{
    public static class GamePad
    {
        public static GamePadState GetState(PlayerIndex playerIndex)
        {
            return ScriptedInput.GetGamePad(playerIndex);
        }

        public static bool SetVibration(PlayerIndex playerIndex, float leftMotor, float rightMotor)
        {
            return ScriptedInput.GetGamePad(playerIndex).IsConnected;
        }
    }
}
