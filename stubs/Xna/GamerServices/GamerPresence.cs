// Stand-in for XNA's GamerPresence: the presence mode set by the game is kept (no one sees it).
namespace Microsoft.Xna.Framework.GamerServices
{
    public sealed class GamerPresence
    {
        internal GamerPresence()
        {
        }

        public GamerPresenceMode PresenceMode { get; set; }
    }
}
