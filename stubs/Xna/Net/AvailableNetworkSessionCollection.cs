// Stand-in for XNA's AvailableNetworkSessionCollection: the sessions a search found.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Microsoft.Xna.Framework.Net
{
    public sealed class AvailableNetworkSessionCollection : ReadOnlyCollection<AvailableNetworkSession>, IDisposable
    {
        internal AvailableNetworkSessionCollection(IList<AvailableNetworkSession> sessions) : base(sessions)
        {
        }

        /// <summary>
        /// Does nothing in this stub, unlike XNA, where disposing releases the collection.
        /// </summary>
        public void Dispose()
        {
        }
    }
}
