// Stand-in for the XNA Framework 3.1 SpriteFont: fixed-width glyphs, 10 px a character and 20 px a line.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Text;

namespace Microsoft.Xna.Framework.Graphics
{
    public sealed class SpriteFont
    {
        public const int GlyphWidth = 10;

        static readonly ReadOnlyCollection<char> printable = MakeCharacters();

        internal SpriteFont()
        {
            LineSpacing = 20;
            Spacing = 0f;
            Characters = printable;
            DefaultCharacter = '?';
        }

        static ReadOnlyCollection<char> MakeCharacters()
        {
            List<char> list = new List<char>();
            for (char c = ' '; c <= '~'; c++) list.Add(c);
            return new ReadOnlyCollection<char>(list);
        }

        /// <summary>The asset name the font was loaded under (stand-in only).</summary>
        public string Name { get; internal set; }
        public int LineSpacing { get; set; }
        public float Spacing { get; set; }
        public ReadOnlyCollection<char> Characters { get; private set; }
        public char? DefaultCharacter { get; set; }

        /// <summary>
        /// Every character counts 10 px whatever its glyph, unlike XNA's per-glyph widths and
        /// kerning. For example, "ab\ncde" has a longest line of 3, so it is 30 wide, and 2 lines,
        /// so 40 high.
        /// </summary>
        public Vector2 MeasureString(string text)
        {
            if (text == null) throw new ArgumentNullException("text");
            int longest = 0, lines = 1, length = 0;
            foreach (char c in text)
            {
                if (c == '\r') continue;
                if (c == '\n')
                {
                    lines++;
                    length = 0;
                    continue;
                }
                length++;
                if (length > longest) longest = length;
            }
            if (text.Length == 0) return Vector2.Zero;
            float width = longest * GlyphWidth + (longest > 1 ? (longest - 1) * Spacing : 0f);
            return new Vector2(width, lines * LineSpacing);
        }
    }
}
