// Stand-in for XNA 3.1's AvatarDescription: an avatar's look; there is no avatar service here, so a
// random description is a plain value with no body data.
namespace Microsoft.Xna.Framework.GamerServices
{
    public class AvatarDescription
    {
        private AvatarDescription()
        {
        }

        public static AvatarDescription CreateRandom()
        {
            return new AvatarDescription();
        }
    }
}
