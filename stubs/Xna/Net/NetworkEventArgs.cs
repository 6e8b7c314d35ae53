// Stand-in for XNA's session event arguments: GamerJoinedEventArgs, GamerLeftEventArgs and
// NetworkSessionEndedEventArgs.
using System;

namespace Microsoft.Xna.Framework.Net
{
    public class GamerJoinedEventArgs : EventArgs
    {
        public NetworkGamer Gamer { get; private set; }
    }

    public class GamerLeftEventArgs : EventArgs
    {
    }

    public class NetworkSessionEndedEventArgs : EventArgs
    {
        public NetworkSessionEndReason EndReason { get; private set; }
    }
}
