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
        public void SetValue(Quaternion[] value) { this.value = value; }
        public void SetValue(Texture value) { this.value = value; }
        public void SetValue(string value) { this.value = value; }
        public void SetValueTranspose(Matrix value) { this.value = Matrix.Transpose(value); }

        T Get<T>()
        {
            return value is T ? (T)value : default(T);
        }

        public bool GetValueBoolean() { return Get<bool>(); }
        public int GetValueInt32() { return Get<int>(); }
        public float GetValueSingle() { return value is int ? (int)value : Get<float>(); }
        public Vector2 GetValueVector2() { return Get<Vector2>(); }
        public Vector3 GetValueVector3() { return Get<Vector3>(); }
        public Vector4 GetValueVector4() { return Get<Vector4>(); }
        public Matrix GetValueMatrix() { return value is Matrix ? (Matrix)value : Matrix.Identity; }
        public Quaternion GetValueQuaternion() { return Get<Quaternion>(); }
        public string GetValueString() { return value as string; }
        public Texture2D GetValueTexture2D() { return value as Texture2D; }

        public bool[] GetValueBooleanArray(int count) { return Array<bool>(count); }
        public int[] GetValueInt32Array(int count) { return Array<int>(count); }
        public float[] GetValueSingleArray(int count) { return Array<float>(count); }
        public Vector2[] GetValueVector2Array(int count) { return Array<Vector2>(count); }
        public Vector3[] GetValueVector3Array(int count) { return Array<Vector3>(count); }
        public Vector4[] GetValueVector4Array(int count) { return Array<Vector4>(count); }
        public Matrix[] GetValueMatrixArray(int count) { return Array<Matrix>(count); }

        T[] Array<T>(int count)
        {
            T[] result = new T[count];
            T[] kept = value as T[];
            if (kept != null) System.Array.Copy(kept, result, Math.Min(count, kept.Length));
            return result;
        }
    }
}
