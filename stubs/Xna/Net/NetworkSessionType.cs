// Stand-in for XNA's NetworkSessionType.
namespace Microsoft.Xna.Framework.Net
{
    public enum NetworkSessionType
    {
        PlayerMatch
    }
}
