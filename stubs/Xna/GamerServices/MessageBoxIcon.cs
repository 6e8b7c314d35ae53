// Stand-in for XNA's MessageBoxIcon: the icon of a Guide message box.
namespace Microsoft.Xna.Framework.GamerServices
{
    public enum MessageBoxIcon
    {
        Warning
    }
}
