// Stand-in for the XNA Framework 3.1 KeyboardState: the set of keys held down.
using System.Collections.Generic;

namespace Microsoft.Xna.Framework.Input
{
    public struct KeyboardState
    {
        ulong k0, k1, k2, k3;

        public KeyboardState(params Keys[] keys)
        {
            k0 = k1 = k2 = k3 = 0;
            if (keys != null)
                foreach (Keys k in keys) Set(k);
        }

        internal void Set(Keys key)
        {
            int i = (int)key & 255;
            ulong bit = 1UL << (i & 63);
            switch (i >> 6)
            {
                case 0: k0 |= bit; break;
                case 1: k1 |= bit; break;
                case 2: k2 |= bit; break;
                default: k3 |= bit; break;
            }
        }

        public bool IsKeyDown(Keys key)
        {
            int i = (int)key & 255;
            ulong bit = 1UL << (i & 63);
            switch (i >> 6)
            {
                case 0: return (k0 & bit) != 0;
                case 1: return (k1 & bit) != 0;
                case 2: return (k2 & bit) != 0;
                default: return (k3 & bit) != 0;
            }
        }

        public bool IsKeyUp(Keys key)
        {
            return !IsKeyDown(key);
        }

        public Keys[] GetPressedKeys()
        {
            List<Keys> list = new List<Keys>();
            for (int i = 1; i < 256; i++)
                if (IsKeyDown((Keys)i)) list.Add((Keys)i);
            return list.ToArray();
        }

        public static bool operator ==(KeyboardState a, KeyboardState b)
        {
            return a.k0 == b.k0 && a.k1 == b.k1 && a.k2 == b.k2 && a.k3 == b.k3;
        }

        public static bool operator !=(KeyboardState a, KeyboardState b)
        {
            return !(a == b);
        }

        public override bool Equals(object obj)
        {
            return obj is KeyboardState && this == (KeyboardState)obj;
        }

        public override int GetHashCode()
        {
            return (k0 ^ k1 ^ k2 ^ k3).GetHashCode();
        }
    }
}
