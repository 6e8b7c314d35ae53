// Stand-in for XNA's GamerPrivileges: a local profile with no Live account may neither buy content
// nor communicate.
namespace Microsoft.Xna.Framework.GamerServices
{
    public sealed class GamerPrivileges
    {
        internal GamerPrivileges()
        {
        }

        public bool AllowPurchaseContent
        {
            get { return false; }
        }

        public GamerPrivilegeSetting AllowCommunication
        {
            get { return GamerPrivilegeSetting.Blocked; }
        }
    }
}
