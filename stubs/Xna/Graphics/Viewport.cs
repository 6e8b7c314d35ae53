// Stand-in for the XNA Framework 3.1 Viewport, with Project/Unproject done for real.
namespace Microsoft.Xna.Framework.Graphics
{
    public struct Viewport
    {
        public int X { get; set; }
        public int Y { get; set; }
        public int Width { get; set; }
        public int Height { get; set; }
        public float MinDepth { get; set; }
        public float MaxDepth { get; set; }

        public float AspectRatio
        {
            get { return Width == 0 || Height == 0 ? 0f : (float)Width / Height; }
        }

        public Rectangle TitleSafeArea
        {
            get { return new Rectangle(X, Y, Width, Height); }
        }

        public Vector3 Project(Vector3 source, Matrix projection, Matrix view, Matrix world)
        {
            Matrix m = Matrix.Multiply(Matrix.Multiply(world, view), projection);
            Vector3 v = Vector3.Transform(source, m);
            float w = source.X * m.M14 + source.Y * m.M24 + source.Z * m.M34 + m.M44;
            if (w != 0f && w != 1f) v /= w;
            return new Vector3((v.X + 1f) * 0.5f * Width + X, (1f - v.Y) * 0.5f * Height + Y, v.Z * (MaxDepth - MinDepth) + MinDepth);
        }

        public Vector3 Unproject(Vector3 source, Matrix projection, Matrix view, Matrix world)
        {
            Matrix m = Matrix.Invert(Matrix.Multiply(Matrix.Multiply(world, view), projection));
            float depth = MaxDepth - MinDepth;
            Vector3 s = new Vector3(
                (source.X - X) / Width * 2f - 1f,
                1f - (source.Y - Y) / Height * 2f,
                depth == 0f ? source.Z : (source.Z - MinDepth) / depth);
            Vector3 v = Vector3.Transform(s, m);
            float w = s.X * m.M14 + s.Y * m.M24 + s.Z * m.M34 + m.M44;
            if (w != 0f && w != 1f) v /= w;
            return v;
        }

        public override string ToString()
        {
            return "{X:" + X + " Y:" + Y + " Width:" + Width + " Height:" + Height + " MinDepth:" + MinDepth + " MaxDepth:" + MaxDepth + "}";
        }
    }
}
