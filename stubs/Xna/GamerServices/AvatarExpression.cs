// Stand-in for XNA 3.1's AvatarExpression: the face an avatar animation gives (no face data here).
namespace Microsoft.Xna.Framework.GamerServices
{
    public struct AvatarExpression
    {
    }
}
