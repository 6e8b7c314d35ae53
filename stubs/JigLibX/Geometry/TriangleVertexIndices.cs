// Part of the JigLibX stand-in (stubs/JigLibX): the three vertex indices of a mesh triangle, as JigLibX.Geometry.TriangleVertexIndices.
namespace JigLibX.Geometry
{
    public struct TriangleVertexIndices
    {
        public int I0;
        public int I1;
        public int I2;
    }
}
