// Stand-in for XNA 3.1's AvatarDescription: an avatar's look; there is no avatar service here, so a
// random description is a plain value with no body data.
using System;

namespace Microsoft.Xna.Framework.GamerServices
{
    public class AvatarDescription
    {
        private static readonly Random random = new Random(0);

        private AvatarDescription(byte[] description)
        {
            Description = description;
        }

        /// <summary>The description's bytes (random here; nothing reads them).</summary>
        public byte[] Description { get; private set; }

        public bool IsValid
        {
            get { return true; }
        }

        public static AvatarDescription CreateRandom()
        {
            byte[] bytes = new byte[1021];
            lock (random)
                random.NextBytes(bytes);
            return new AvatarDescription(bytes);
        }
    }
}
