// Part of the XNA Framework stand-in (see README.md, "The stand-ins (stubs/)"): Microsoft.Xna.Framework.Graphics.Color
// (3.1 form, packed A R G B from the high byte down; a few 4.0 members that SpacePC calls stand beside).
using System;
using System.Globalization;

namespace Microsoft.Xna.Framework.Graphics
{
    [Serializable]
    public struct Color : IEquatable<Color>
    {
        private uint packedValue;

        public Color(byte r, byte g, byte b) : this(r, g, b, (byte)255) { }

        public Color(byte r, byte g, byte b, byte a)
        {
            packedValue = ((uint)a << 24) | ((uint)r << 16) | ((uint)g << 8) | b;
        }

        public Color(float r, float g, float b, float a) : this(ToByte(r), ToByte(g), ToByte(b), ToByte(a)) { }
        public Color(Vector3 vector) : this(ToByte(vector.X), ToByte(vector.Y), ToByte(vector.Z), (byte)255) { }
        public Color(Color rgb, byte a) : this(rgb.R, rgb.G, rgb.B, a) { }
        public Color(Color rgb, float a) : this(rgb.R, rgb.G, rgb.B, ToByte(a)) { }

        private static byte ToByte(float value)
        {
            if (value <= 0f || float.IsNaN(value)) return 0;
            if (value >= 1f) return 255;
            return (byte)(value * 255f + 0.5f);
        }

        public byte R
        {
            get { return (byte)(packedValue >> 16); }
            set { packedValue = (packedValue & 0xFF00FFFFu) | ((uint)value << 16); }
        }

        public byte G
        {
            get { return (byte)(packedValue >> 8); }
            set { packedValue = (packedValue & 0xFFFF00FFu) | ((uint)value << 8); }
        }

        public byte B
        {
            get { return (byte)packedValue; }
            set { packedValue = (packedValue & 0xFFFFFF00u) | value; }
        }

        public byte A
        {
            get { return (byte)(packedValue >> 24); }
            set { packedValue = (packedValue & 0x00FFFFFFu) | ((uint)value << 24); }
        }

        public Vector3 ToVector3() { return new Vector3(R / 255f, G / 255f, B / 255f); }
        public Vector4 ToVector4() { return new Vector4(R / 255f, G / 255f, B / 255f, A / 255f); }

        /// <summary>4.0 form: every channel (alpha included) scaled.</summary>
        public static Color Multiply(Color value, float scale)
        {
            return new Color((byte)MathHelper.Clamp(value.R * scale + 0.5f, 0f, 255f),
                             (byte)MathHelper.Clamp(value.G * scale + 0.5f, 0f, 255f),
                             (byte)MathHelper.Clamp(value.B * scale + 0.5f, 0f, 255f),
                             (byte)MathHelper.Clamp(value.A * scale + 0.5f, 0f, 255f));
        }

        public static Color operator *(Color value, float scale) { return Multiply(value, scale); }
        public static Color operator *(float scale, Color value) { return Multiply(value, scale); }

        public static bool operator ==(Color a, Color b) { return a.packedValue == b.packedValue; }
        public static bool operator !=(Color a, Color b) { return a.packedValue != b.packedValue; }
        public bool Equals(Color other) { return packedValue == other.packedValue; }
        public override bool Equals(object obj) { return obj is Color && ((Color)obj).packedValue == packedValue; }
        public override int GetHashCode() { return packedValue.GetHashCode(); }

        public override string ToString()
        {
            return string.Format(CultureInfo.CurrentCulture, "{{R:{0} G:{1} B:{2} A:{3}}}", R, G, B, A);
        }

        /// <summary>
        /// Only these named colors exist here, while XNA defines the whole set of web color names
        /// as static properties.
        /// </summary>
        public static Color TransparentBlack { get { return new Color(0, 0, 0, 0); } }
        public static Color TransparentWhite { get { return new Color(255, 255, 255, 0); } }
        public static Color Beige { get { return new Color(245, 245, 220, 255); } }
        public static Color Black { get { return new Color(0, 0, 0, 255); } }
        public static Color Blue { get { return new Color(0, 0, 255, 255); } }
        public static Color Brown { get { return new Color(165, 42, 42, 255); } }
        public static Color Chocolate { get { return new Color(210, 105, 30, 255); } }
        public static Color CornflowerBlue { get { return new Color(100, 149, 237, 255); } }
        public static Color DarkGray { get { return new Color(169, 169, 169, 255); } }
        public static Color DarkGreen { get { return new Color(0, 100, 0, 255); } }
        public static Color DarkOrange { get { return new Color(255, 140, 0, 255); } }
        public static Color DarkOrchid { get { return new Color(153, 50, 204, 255); } }
        public static Color DarkSeaGreen { get { return new Color(143, 188, 139, 255); } }
        public static Color DarkSlateGray { get { return new Color(47, 79, 79, 255); } }
        public static Color Gold { get { return new Color(255, 215, 0, 255); } }
        public static Color Gray { get { return new Color(128, 128, 128, 255); } }
        public static Color Green { get { return new Color(0, 128, 0, 255); } }
        public static Color HotPink { get { return new Color(255, 105, 180, 255); } }
        public static Color LightBlue { get { return new Color(173, 216, 230, 255); } }
        public static Color LightGreen { get { return new Color(144, 238, 144, 255); } }
        public static Color Lime { get { return new Color(0, 255, 0, 255); } }
        public static Color Maroon { get { return new Color(128, 0, 0, 255); } }
        public static Color MediumBlue { get { return new Color(0, 0, 205, 255); } }
        public static Color Navy { get { return new Color(0, 0, 128, 255); } }
        public static Color Orange { get { return new Color(255, 165, 0, 255); } }
        public static Color Purple { get { return new Color(128, 0, 128, 255); } }
        public static Color Red { get { return new Color(255, 0, 0, 255); } }
        public static Color Sienna { get { return new Color(160, 82, 45, 255); } }
        public static Color Silver { get { return new Color(192, 192, 192, 255); } }
        public static Color SteelBlue { get { return new Color(70, 130, 180, 255); } }
        public static Color Teal { get { return new Color(0, 128, 128, 255); } }
        public static Color Violet { get { return new Color(238, 130, 238, 255); } }
        public static Color White { get { return new Color(255, 255, 255, 255); } }
        public static Color WhiteSmoke { get { return new Color(245, 245, 245, 255); } }
        public static Color Yellow { get { return new Color(255, 255, 0, 255); } }
    }
}
