// Stand-in for XNA's NetworkSession (the Live session service): Create makes a session holding the
// local signed-in gamers and no one else; Find finds none; Join fails as a join to a vanished session
// does. Data is sent to nobody and none arrives.
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework.GamerServices;

namespace Microsoft.Xna.Framework.Net
{
    public sealed class NetworkSession : IDisposable
    {
        private NetworkSession(NetworkSessionType sessionType, int maxLocalGamers, int maxGamers)
        {
            List<LocalNetworkGamer> local = new List<LocalNetworkGamer>();
            foreach (SignedInGamer gamer in Gamer.SignedInGamers)
            {
                if (local.Count < maxLocalGamers)
                    local.Add(new LocalNetworkGamer(gamer.Gamertag));
            }
            LocalGamers = new GamerCollection<LocalNetworkGamer>(local);
            AllGamers = new GamerCollection<NetworkGamer>(new List<NetworkGamer>(local));
        }

        public GamerCollection<NetworkGamer> AllGamers { get; private set; }

        public GamerCollection<LocalNetworkGamer> LocalGamers { get; private set; }

        /// <summary>No one else joins, leaves or ends the session here, so these are never raised.</summary>
        public event EventHandler<GamerJoinedEventArgs> GamerJoined;

        public event EventHandler<GamerLeftEventArgs> GamerLeft;

        public event EventHandler<NetworkSessionEndedEventArgs> SessionEnded;

        public static NetworkSession Create(NetworkSessionType sessionType, int maxLocalGamers, int maxGamers)
        {
            return new NetworkSession(sessionType, maxLocalGamers, maxGamers);
        }

        /// <summary>No session is ever found here.</summary>
        public static AvailableNetworkSessionCollection Find(NetworkSessionType sessionType, int maxLocalGamers,
            NetworkSessionProperties searchProperties)
        {
            return new AvailableNetworkSessionCollection(new List<AvailableNetworkSession>());
        }

        /// <summary>Fails as a join to a session that has gone away.</summary>
        public static NetworkSession Join(AvailableNetworkSession availableSession)
        {
            throw new NetworkSessionJoinException("The session no longer exists.", NetworkSessionJoinError.SessionNotFound);
        }

        /// <summary>Pumps the session; nothing arrives.</summary>
        public void Update()
        {
        }

        /// <summary>Leaves the session; there is no one to tell.</summary>
        public void Dispose()
        {
        }
    }
}
