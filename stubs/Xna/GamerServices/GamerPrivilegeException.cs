// Stand-in for XNA's GamerPrivilegeException: a gamer lacks the privilege for what was asked.
using System;

namespace Microsoft.Xna.Framework.GamerServices
{
    public class GamerPrivilegeException : Exception
    {
        public GamerPrivilegeException()
        {
        }
    }
}
