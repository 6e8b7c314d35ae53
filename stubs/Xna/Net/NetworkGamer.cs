// Stand-in for XNA's NetworkGamer: a gamer in a network session.
using Microsoft.Xna.Framework.GamerServices;

namespace Microsoft.Xna.Framework.Net
{
    public class NetworkGamer : Gamer
    {
        internal NetworkGamer(string gamertag, bool isLocal) : base(gamertag)
        {
            IsLocal = isLocal;
        }

        public bool IsLocal { get; private set; }
    }
}
