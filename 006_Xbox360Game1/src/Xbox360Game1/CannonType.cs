/*
 * Names six cannon kinds, with None as the default value zero.
 */
using System;

namespace Xbox360Game1
{
    public enum CannonType
    {
        None,
        Shield1,
        Rapid,
        Shield2,
        Power,
        Double
    }
}
