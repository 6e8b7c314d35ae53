// Stand-in for XNA's MediaState: what the media player is doing.
namespace Microsoft.Xna.Framework.Media
{
    public enum MediaState
    {
        Stopped,
        Playing,
        Paused
    }
}
