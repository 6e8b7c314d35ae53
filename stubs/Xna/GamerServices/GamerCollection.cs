// Stand-in for XNA's GamerCollection<T>: a read-only list of gamers.
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Microsoft.Xna.Framework.GamerServices
{
    public class GamerCollection<T> : ReadOnlyCollection<T> where T : Gamer
    {
        internal GamerCollection(IList<T> list) : base(list)
        {
        }
    }
}
