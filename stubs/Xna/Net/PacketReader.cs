// Stand-in for XNA's PacketReader: a BinaryReader over memory that also reads XNA maths types.
using System.IO;

namespace Microsoft.Xna.Framework.Net
{
    public class PacketReader : BinaryReader
    {
        public PacketReader() : base(new MemoryStream())
        {
        }

        public Vector2 ReadVector2()
        {
            float x = ReadSingle();
            float y = ReadSingle();
            return new Vector2(x, y);
        }
    }
}
