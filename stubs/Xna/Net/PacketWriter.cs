// Stand-in for XNA's PacketWriter: a BinaryWriter over memory that also writes XNA maths types;
// sending a packet empties it.
using System.IO;

namespace Microsoft.Xna.Framework.Net
{
    public class PacketWriter : BinaryWriter
    {
        public PacketWriter() : base(new MemoryStream())
        {
        }

        public void Write(Vector2 value)
        {
            Write(value.X);
            Write(value.Y);
        }

        /// <summary>Empties the packet after it was sent.</summary>
        internal void Clear()
        {
            BaseStream.SetLength(0);
        }
    }
}
