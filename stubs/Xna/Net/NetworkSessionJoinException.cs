// Stand-in for XNA's NetworkSessionJoinException: joining a session failed.
using System;

namespace Microsoft.Xna.Framework.Net
{
    public class NetworkSessionJoinException : Exception
    {
        public NetworkSessionJoinException(string message, NetworkSessionJoinError joinError) : base(message)
        {
            JoinError = joinError;
        }

        public NetworkSessionJoinError JoinError { get; private set; }
    }
}
