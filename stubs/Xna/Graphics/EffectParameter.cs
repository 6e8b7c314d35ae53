// Stand-in for the XNA Framework 3.1 EffectParameter: keeps the value set; GetValue* returns it.
using System;

namespace Microsoft.Xna.Framework.Graphics
{
    public sealed class EffectParameter
    {
        object value;

        internal EffectParameter(string name)
        {
            Name = name;
            Semantic = "";
        }

        public string Name { get; private set; }
        public string Semantic { get; internal set; }

        /// <summary>The value last set (stand-in only).</summary>
        public object Value { get { return value; } }

        public void SetValue(bool value) { this.value = value; }
        public void SetValue(bool[] value) { this.value = value; }
        public void SetValue(int value) { this.value = value; }
        public void SetValue(int[] value) { this.value = value; }
        public void SetValue(float value) { this.value = value; }
        public void SetValue(float[] value) { this.value = value; }
        public void SetValue(Vector2 value) { this.value = value; }
        public void SetValue(Vector2[] value) { this.value = value; }
        public void SetValue(Vector3 value) { this.value = value; }
        public void SetValue(Vector3[] value) { this.value = value; }
        public void SetValue(Vector4 value) { this.value = value; }
        public void SetValue(Vector4[] value) { this.value = value; }
        public void SetValue(Matrix value) { this.value = value; }
        public void SetValue(Matrix[] value) { this.value = value; }
        public void SetValue(Quaternion value) { this.value = value; }
        public void SetValue(Texture value) { this.value = value; }
        public void SetValue(string value) { this.value = value; }

        /// <summary>
        /// A value of another type, or no value at all, gives the type's default here, where XNA
        /// throws an InvalidCastException when the requested type does not match the parameter.
        /// </summary>
        T Get<T>()
        {
            return value is T ? (T)value : default(T);
        }

        public int GetValueInt32() { return Get<int>(); }
        public float GetValueSingle() { return value is int ? (int)value : Get<float>(); }
        public Vector3 GetValueVector3() { return Get<Vector3>(); }
        public Matrix GetValueMatrix() { return value is Matrix ? (Matrix)value : Matrix.Identity; }

        public float[] GetValueSingleArray(int count) { return Array<float>(count); }

        T[] Array<T>(int count)
        {
            T[] result = new T[count];
            T[] kept = value as T[];
            if (kept != null) System.Array.Copy(kept, result, Math.Min(count, kept.Length));
            return result;
        }
    }
}
