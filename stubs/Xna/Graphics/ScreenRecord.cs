// Part of the XNA Framework stand-in (see README.md, "The stand-ins (stubs/)"): the renderer's text record of what each frame draws.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace Microsoft.Xna.Framework.Graphics
{
    /// <summary>
    /// Each frame records, in draw order, <c>tex NAME (x,y)</c>, <c>text "..." (x,y)</c>, <c>model NAME</c>,
    /// <c>sound NAME</c> and <c>music NAME</c>. A frame whose record differs from the previous frame's is written as one
    /// line, <c>[frame N] item | item</c>, to the file named by XNA_SCREEN, or to standard output.
    /// </summary>
    public static class ScreenRecord
    {
        static List<string> current = new List<string>();
        static List<string> frame = new List<string>();
        static readonly List<string> lines = new List<string>();
        static string previous = "";
        static StreamWriter writer;

        /// <summary>The items of the last frame run.</summary>
        public static List<string> Frame { get { return frame; } }

        /// <summary>Every line written, as in the XNA_SCREEN file.</summary>
        public static List<string> Lines { get { return lines; } }

        /// <summary>Forgets the record: the frame being drawn, the last frame and the lines.</summary>
        public static void Clear()
        {
            current = new List<string>();
            frame = new List<string>();
            lines.Clear();
            previous = "";
        }

        /// <summary>Adds an item to the frame being run (the audio stand-in records "sound NAME" / "music NAME" here).</summary>
        public static void Add(string item)
        {
            current.Add(item);
        }

        internal static void Texture(Texture2D texture, float x, float y)
        {
            string name = texture == null ? "null" : !string.IsNullOrEmpty(texture.Name) ? texture.Name : "<" + texture.Width + "x" + texture.Height + ">";
            Add("tex " + name.Replace('\\', '/') + " " + Position(x, y));
        }

        internal static void Text(string text, float x, float y)
        {
            Add("text \"" + (text ?? "").Replace("\r", "").Replace("\n", "\\n") + "\" " + Position(x, y));
        }

        static string Position(float x, float y)
        {
            return "(" + (int)Math.Round(x, MidpointRounding.AwayFromZero) + "," + (int)Math.Round(y, MidpointRounding.AwayFromZero) + ")";
        }

        /// <summary>Ends the frame: it becomes Frame, and is written when it differs from the previous one.</summary>
        internal static void EndFrame(long frameNumber)
        {
            frame = current;
            current = new List<string>();
            string joined = string.Join(" | ", frame.ToArray());
            if (joined == previous) return;
            previous = joined;
            string line = "[frame " + frameNumber + "] " + joined;
            lines.Add(line);
            string path = Environment.GetEnvironmentVariable("XNA_SCREEN");
            if (string.IsNullOrEmpty(path))
            {
                Console.WriteLine(line);
                return;
            }
            if (writer == null)
            {
                writer = new StreamWriter(path, false, new UTF8Encoding(false));
                writer.AutoFlush = true;
            }
            writer.WriteLine(line);
        }
    }
}
