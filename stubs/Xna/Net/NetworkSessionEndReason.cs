// Stand-in for XNA's NetworkSessionEndReason.
namespace Microsoft.Xna.Framework.Net
{
    public enum NetworkSessionEndReason
    {
    }
}
