// Part of the XNA Framework stand-in (see shared/STANDIN.md): Microsoft.Xna.Framework.MathHelper.
using System;

namespace Microsoft.Xna.Framework
{
    public static class MathHelper
    {
        public const float E = (float)Math.E;
        public const float Log10E = 0.4342945f;
        public const float Log2E = 1.442695f;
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
        public static float Min(float value1, float value2) { return Math.Min(value1, value2); }
        public static float Max(float value1, float value2) { return Math.Max(value1, value2); }
        public static float Distance(float value1, float value2) { return Math.Abs(value1 - value2); }

        public static float Barycentric(float value1, float value2, float value3, float amount1, float amount2)
        {
            return value1 + amount1 * (value2 - value1) + amount2 * (value3 - value1);
        }

        public static float SmoothStep(float value1, float value2, float amount)
        {
            float t = Clamp(amount, 0f, 1f);
            return Lerp(value1, value2, t * t * (3f - 2f * t));
        }

        public static float CatmullRom(float value1, float value2, float value3, float value4, float amount)
        {
            double t = amount, t2 = t * t, t3 = t2 * t;
            return (float)(0.5 * (2.0 * value2 + (value3 - value1) * t
                + (2.0 * value1 - 5.0 * value2 + 4.0 * value3 - value4) * t2
                + (3.0 * value2 - value1 - 3.0 * value3 + value4) * t3));
        }

        public static float Hermite(float value1, float tangent1, float value2, float tangent2, float amount)
        {
            double t = amount, t2 = t * t, t3 = t2 * t;
            return (float)((2 * t3 - 3 * t2 + 1) * value1 + (t3 - 2 * t2 + t) * tangent1
                + (-2 * t3 + 3 * t2) * value2 + (t3 - t2) * tangent2);
        }

        public static float WrapAngle(float angle)
        {
            angle = (float)Math.IEEERemainder(angle, Math.PI * 2.0);
            if (angle <= -Pi) angle += TwoPi;
            else if (angle > Pi) angle -= TwoPi;
            return angle;
        }
    }
}
