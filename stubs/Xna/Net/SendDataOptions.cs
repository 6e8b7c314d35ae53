// Stand-in for XNA's SendDataOptions: how a packet would travel (it goes to nobody here).
using System;

namespace Microsoft.Xna.Framework.Net
{
    [Flags]
    public enum SendDataOptions
    {
        Reliable = 1,
        InOrder = 2
    }
}
