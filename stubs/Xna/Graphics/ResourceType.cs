// Stand-in for the XNA Framework 3.1 ResourceType (GraphicsAdapter.CheckDeviceFormat's resource kind).
namespace Microsoft.Xna.Framework.Graphics
{
    public enum ResourceType
    {
        DepthStencilBuffer = 1,
        Texture2D = 3,
        Texture3D = 4,
        TextureCube = 5,
        VertexBuffer = 6,
        IndexBuffer = 7,
        RenderTarget = 8,
        Texture3DVolume = 9,
        TextureCubeMap = 10
    }
}
