// Stand-in for XNA's NetworkSessionProperties: the search filter of NetworkSession.Find (unused here).
namespace Microsoft.Xna.Framework.Net
{
    public class NetworkSessionProperties
    {
    }
}
