// Stand-in for XNA's AvailableNetworkSession: a session found by NetworkSession.Find (none are found here).
namespace Microsoft.Xna.Framework.Net
{
    public sealed class AvailableNetworkSession
    {
        public string HostGamertag { get; private set; }
    }
}
