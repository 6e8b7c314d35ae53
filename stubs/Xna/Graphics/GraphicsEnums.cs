// Stand-in for the XNA Framework 3.1 graphics enumerations (formats, usages, render states) its callers name.
using System;

namespace Microsoft.Xna.Framework.Graphics
{
    /// <summary>
    /// Each enumeration here holds only a few members, with the values as written. XNA's
    /// SurfaceFormat, for one, has many more formats.
    /// </summary>
    public enum SurfaceFormat
    {
        Color = 1,
        Bgr32 = 2,
        Rg32 = 7,
        Single = 22
    }

    public enum DepthFormat
    {
        Depth24Stencil8 = 48,
        Depth24 = 51
    }

    public enum MultiSampleType
    {
        None = 0,
        FourSamples = 4
    }

    public enum PresentInterval
    {
        One = 1,
        Immediate = -2147483648
    }

    public enum SwapEffect
    {
        Discard = 1
    }

    public enum DeviceType
    {
        Hardware = 1
    }

    [Flags]
    public enum ClearOptions
    {
        Target = 1,
        DepthBuffer = 2
    }

    public enum PrimitiveType
    {
        PointList = 1,
        LineStrip = 3,
        TriangleList = 4,
        TriangleStrip = 5
    }

    [Flags]
    public enum TextureUsage
    {
        None = 0
    }

    [Flags]
    public enum BufferUsage
    {
        None = 0,
        WriteOnly = 8,
        Points = 64
    }

    [Flags]
    public enum SetDataOptions
    {
        None = 0,
        NoOverwrite = 4096
    }

    public enum IndexElementSize
    {
        SixteenBits = 0,
        ThirtyTwoBits = 1
    }

    public enum Blend
    {
        Zero = 1,
        One = 2,
        SourceAlpha = 5,
        InverseSourceAlpha = 6
    }

    public enum BlendFunction
    {
        Add = 1
    }

    public enum CompareFunction
    {
        LessEqual = 4,
        Greater = 5,
        Always = 8
    }

    public enum CullMode
    {
        None = 1,
        CullCounterClockwiseFace = 3
    }

    public enum FillMode
    {
        Solid = 3
    }

    public enum TextureAddressMode
    {
        Wrap = 1
    }

    public enum TextureFilter
    {
        Linear = 2,
        Anisotropic = 3
    }

    public enum VertexElementFormat
    {
        Single = 0,
        Vector2 = 1,
        Vector3 = 2,
        Vector4 = 3,
        Color = 4
    }

    public enum VertexElementMethod
    {
        Default = 0
    }

    public enum VertexElementUsage
    {
        Position = 0,
        BlendWeight = 1,
        BlendIndices = 2,
        Normal = 3,
        PointSize = 4,
        TextureCoordinate = 5,
        Tangent = 6,
        Binormal = 7,
        TessellateFactor = 8,
        Color = 10,
        Fog = 11,
        Depth = 12,
        Sample = 13
    }
}
