// Stand-in for the XNA Framework 3.1 QueryUsages (GraphicsAdapter.CheckDeviceFormat's usage query).
using System;

namespace Microsoft.Xna.Framework.Graphics
{
    [Flags]
    public enum QueryUsages
    {
        None = 0
    }
}
