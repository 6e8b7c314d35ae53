// Stand-in for XNA's NetworkSessionJoinError.
namespace Microsoft.Xna.Framework.Net
{
    public enum NetworkSessionJoinError
    {
        SessionNotFound
    }
}
