// Part of the XNA Framework stand-in (see README.md, "The stand-ins (stubs/)"): Microsoft.Xna.Framework.MathHelper.
using System;

namespace Microsoft.Xna.Framework
{
    /// <summary>
    /// Fewer members than XNA's MathHelper: E, Log10E, Log2E, Min, Max, Distance, WrapAngle,
    /// SmoothStep, Hermite and Barycentric are absent, so code calling them will not build against
    /// this stub.
    /// </summary>
    public static class MathHelper
    {
        public const float Pi = (float)Math.PI;
        public const float PiOver2 = (float)(Math.PI / 2.0);
        public const float PiOver4 = (float)(Math.PI / 4.0);
        public const float TwoPi = (float)(Math.PI * 2.0);

        public static float ToRadians(float degrees) { return (float)(degrees * (Math.PI / 180.0)); }
        public static float ToDegrees(float radians) { return (float)(radians * (180.0 / Math.PI)); }

        public static float Clamp(float value, float min, float max)
        {
            value = value > max ? max : value;
            return value < min ? min : value;
        }

        public static float Lerp(float value1, float value2, float amount) { return value1 + (value2 - value1) * amount; }

        public static float CatmullRom(float value1, float value2, float value3, float value4, float amount)
        {
            double t = amount, t2 = t * t, t3 = t2 * t;
            return (float)(0.5 * (2.0 * value2 + (value3 - value1) * t
                + (2.0 * value1 - 5.0 * value2 + 4.0 * value3 - value4) * t2
                + (3.0 * value2 - value1 - 3.0 * value3 + value4) * t3));
        }
    }
}
