// Stand-in for XNA's AudioStopOptions (XACT): how a cue stops.
namespace Microsoft.Xna.Framework.Audio
{
    public enum AudioStopOptions
    {
        Immediate
    }
}
