// Stand-in for the XNA Framework 3.1 ResourceType (GraphicsAdapter.CheckDeviceFormat's resource kind).
namespace Microsoft.Xna.Framework.Graphics
{
    public enum ResourceType
    {
        RenderTarget = 8
    }
}
