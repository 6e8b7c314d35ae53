// Stand-in for fxc.exe, the DirectX effect compiler that EffectProcessor's MyEffectProcessor runs
// beside its assembly: "fxc /T <profile> /Fo <output> <source>". Shaders can't be compiled here:
// it checks the effect file exists, that its braces balance and that it has a technique, and
// writes its bytes as the compiled code. Errors go to standard error with the word "error" and a
// non-zero exit code, as fxc does.
using System;
using System.IO;

namespace Fxc
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            string output = null;
            string source = null;
            for (int i = 0; i < args.Length; i++)
            {
                string arg = args[i];
                if ((arg == "/Fo" || arg == "-Fo") && i + 1 < args.Length)
                    output = args[++i];
                else if ((arg == "/T" || arg == "-T") && i + 1 < args.Length)
                    ++i;
                else if (arg.StartsWith("/Fo") || arg.StartsWith("-Fo"))
                    output = arg.Substring(3);
                else if (IsPath(arg))
                    source = arg;
            }

            if (source == null || output == null)
            {
                Console.Error.WriteLine("fxc: error: usage: fxc /T <profile> /Fo <output file> <effect file>");
                return 1;
            }
            if (!File.Exists(source))
            {
                Console.Error.WriteLine(source + ": error X3501: effect file not found");
                return 1;
            }
            string text = File.ReadAllText(source);
            if (text.Split('{').Length != text.Split('}').Length)
            {
                Console.Error.WriteLine(source + ": error: the braces do not balance");
                return 1;
            }
            if (text.IndexOf("technique", StringComparison.OrdinalIgnoreCase) < 0)
            {
                Console.Error.WriteLine(source + ": error: no technique in the effect");
                return 1;
            }
            File.WriteAllBytes(output, File.ReadAllBytes(source));
            return 0;
        }

        /// <summary>
        /// Options are short words after '/' or '-'; a Unix path starts with '/' too, but has
        /// another '/' in it.
        /// </summary>
        static bool IsPath(string arg)
        {
            if (arg.StartsWith("-"))
                return false;
            return !arg.StartsWith("/") || arg.IndexOf('/', 1) >= 0 || File.Exists(arg);
        }
    }
}
