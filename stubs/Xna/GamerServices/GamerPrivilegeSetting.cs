// Stand-in for XNA's GamerPrivilegeSetting.
namespace Microsoft.Xna.Framework.GamerServices
{
    public enum GamerPrivilegeSetting
    {
        Blocked
    }
}
