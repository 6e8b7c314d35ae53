// Stand-in for XNA's SignedInGamerCollection: the signed-in local profiles, by position or by pad.
using System.Collections.Generic;

namespace Microsoft.Xna.Framework.GamerServices
{
    public sealed class SignedInGamerCollection : GamerCollection<SignedInGamer>
    {
        internal SignedInGamerCollection() : base(new List<SignedInGamer>())
        {
        }

        /// <summary>The gamer signed in on that pad, or null when it has none.</summary>
        public SignedInGamer this[PlayerIndex index]
        {
            get
            {
                foreach (SignedInGamer gamer in this)
                {
                    if (gamer.PlayerIndex == index)
                        return gamer;
                }
                return null;
            }
        }

        internal void Add(SignedInGamer gamer)
        {
            Items.Add(gamer);
        }

        internal void Clear()
        {
            Items.Clear();
        }
    }
}
