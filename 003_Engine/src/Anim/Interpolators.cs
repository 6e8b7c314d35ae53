/*
 * Factory methods that build Interpolator instances for XNA vector, float and quaternion values,
 * pairing each type's blend functions with a parser that reads a key line's components from the
 * token after the time. The vector and float factories set linear mode. Only the public
 * three-argument Vector3 overload sets StartBehaviour and EndBehaviour; the others leave them at
 * their defaults.
 */
using System;
using System.Globalization;
using Microsoft.Xna.Framework;

namespace Engine.Anim
{
    public static class Interpolators
    {
        public static Interpolator<Vector4> CreateVector4Interpolator()
        {
            return new Interpolator<Vector4>(Vector4.Lerp, Vector4.CatmullRom, Vector4FromArray) { Interpolation = Interpolation.Linear };
        }

        public static Interpolator<Vector3> CreateVector3Interpolator()
        {
            // Linear mode, with start and end behaviours left at their default values.
            return CreateVector3Interpolator(Interpolation.Linear);
        }

        /// <summary>
        /// The initializer assigns Interpolation through its setter, which accepts CatmullRom here
        /// because a Catmull-Rom delegate is supplied.
        /// </summary>
        public static Interpolator<Vector3> CreateVector3Interpolator(Interpolation interpolation, Behaviour startBehaviour, Behaviour endBehaviour)
        {
            var interpolator = new Interpolator<Vector3>(Vector3.Lerp, Vector3.CatmullRom, Vector3FromArray)
            {
                Interpolation = interpolation,
                StartBehaviour = startBehaviour, 
                EndBehaviour = endBehaviour
            };
            return interpolator;
        }

        private static Interpolator<Vector3> CreateVector3Interpolator(Interpolation interpolation)
        {
            var interpolator = new Interpolator<Vector3>(Vector3.Lerp, Vector3.CatmullRom, Vector3FromArray)
                               {
                                   Interpolation = interpolation
                               };
            return interpolator;
        }

        public static Interpolator<Vector2> CreateVector2Interpolator()
        {
            return new Interpolator<Vector2>(Vector2.Lerp, Vector2.CatmullRom, Vector2FromArray) { Interpolation = Interpolation.Linear };
        }

        public static Interpolator<float> CreateFloatInterpolator()
        {
            // Linear blend written inline: 2 and 6 at amount 0.25 give 2 + 0.25 × 4 = 3.
            return new Interpolator<float>((value1, value2, amount) => value1 + amount * (value2 - value1), FloatCatmullRom, FloatFromArray) { Interpolation = Interpolation.Linear };
        }

        private static float FloatCatmullRom(float value1, float tangent1, float value2, float tangent2, float amount)
        {
            // Runs the Vector2 spline with Y fixed at zero and keeps only X, giving the
            // one-dimensional Catmull-Rom result.
            return Vector2.CatmullRom(new Vector2(value1, 0), new Vector2(tangent1, 0), new Vector2(value2, 0), new Vector2(tangent2, 0), amount).X;
        }

        public static Interpolator<Quaternion> CreateQuaternionInterpolator()
        {
            // Only a linear delegate is given, so this interpolator cannot be switched to
            // Catmull-Rom mode.
            var interpolator = new Interpolator<Quaternion>((p, q, u) =>
            {
                // q and -q describe the same rotation; flipping q when the dot product is negative
                // makes Slerp take the shorter arc.
                if (Quaternion.Dot(p, q) < 0)
                    q = Quaternion.Negate(q);
                // The blended quaternion is brought back to unit length.
                return Quaternion.Normalize(Quaternion.Slerp(p, q, u));
            }, QuaternionFromArray);
            return interpolator;
        }

        private static float FloatFromArray(string[] u)
        {
            // Index 0 holds the key time, so the value is the second token.
            return Single.Parse(u[1], NumberStyles.Float);
        }

        private static Vector2 Vector2FromArray(string[] u)
        {
            float x = Single.Parse(u[1], NumberStyles.Float);
            float y = Single.Parse(u[2], NumberStyles.Float);
            return new Vector2(x, y);
        }

        private static Vector3 Vector3FromArray(string[] u)
        {
            float x = Single.Parse(u[1], NumberStyles.Float);
            float y = Single.Parse(u[2], NumberStyles.Float);
            float z = Single.Parse(u[3], NumberStyles.Float);
            return new Vector3(x, y, z);
        }

        private static Vector4 Vector4FromArray(string[] u)
        {
            float x = Single.Parse(u[1], NumberStyles.Float);
            float y = Single.Parse(u[2], NumberStyles.Float);
            float z = Single.Parse(u[3], NumberStyles.Float);
            float w = Single.Parse(u[4], NumberStyles.Float);
            return new Vector4(x, y, z, w);
        }

        private static Quaternion QuaternionFromArray(string[] u)
        {
            return new Quaternion();
        }        
    }
}
