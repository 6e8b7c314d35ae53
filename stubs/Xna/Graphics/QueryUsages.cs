// Stand-in for the XNA Framework 3.1 QueryUsages (GraphicsAdapter.CheckDeviceFormat's usage query).
using System;

namespace Microsoft.Xna.Framework.Graphics
{
    [Flags]
    public enum QueryUsages
    {
        None = 0,
        Filter = 0x20000,
        PostPixelShaderBlending = 0x80000,
        SrgbRead = 0x10000,
        SrgbWrite = 0x40000,
        VertexTexture = 0x100000,
        WrapAndMip = 0x200000
    }
}
