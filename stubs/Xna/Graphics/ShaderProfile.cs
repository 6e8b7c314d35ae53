// Stand-in for XNA 3.1's ShaderProfile: the shader model a game asks the device for (nothing is compiled or checked here).
namespace Microsoft.Xna.Framework.Graphics
{
    public enum ShaderProfile
    {
        PS_2_0,
        PS_3_0,
        VS_3_0,
    }
}
