// Stand-in for XNA's LocalNetworkGamer: a signed-in gamer in a session. What it sends goes to nobody
// and nothing arrives.
using System;

namespace Microsoft.Xna.Framework.Net
{
    public sealed class LocalNetworkGamer : NetworkGamer
    {
        internal LocalNetworkGamer(string gamertag) : base(gamertag, true)
        {
        }

        /// <summary>Nothing arrives: there is no one else in the session.</summary>
        public bool IsDataAvailable
        {
            get { return false; }
        }

        /// <summary>Sends the packet to nobody and empties the writer.</summary>
        public void SendData(PacketWriter data, SendDataOptions options)
        {
            data.Clear();
        }

        public int ReceiveData(PacketReader data, out NetworkGamer sender)
        {
            throw new InvalidOperationException("No packet is available.");
        }
    }
}
