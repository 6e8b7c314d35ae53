using System;
using System.IO;
using System.Diagnostics;
using Microsoft.Xna.Framework.Content.Pipeline;
using Microsoft.Xna.Framework.Content.Pipeline.Graphics;
using Microsoft.Xna.Framework.Content.Pipeline.Processors;
using Microsoft.Xna.Framework.Graphics;

namespace EffectProcessor
{
    /// <summary>
    /// MyEffectProcessor invokes the standard Windows FXC command-line
    /// effect compiler, instead of using the built-in XNA Effect Processor.
    /// </summary>
    [ContentProcessor(DisplayName = "FXC Effect Processor")]
    public class MyEffectProcessor : Microsoft.Xna.Framework.Content.Pipeline.Processors.EffectProcessor
    {
        public override CompiledEffect Process(
            EffectContent input,
            ContentProcessorContext context)
        {
            // This isn't very pretty, but it does end up producing exactly the
            // same results as would running fxc.exe manually from the command
            // line:

            // Write the effect source to a temp file.
            string source = Path.GetTempFileName();
            using (FileStream fileStream = new FileStream(source, FileMode.Create,
                                                          FileAccess.Write))
            {
                StreamWriter writer = new StreamWriter(fileStream);
                writer.Write(input.EffectCode);
                // Closing the writer flushes its buffered text into the temp file before fxc reads
                // it, and also closes the underlying stream.
                writer.Close();
            }

            // Get a temporary name for fxc to write its output.
            string destination = Path.GetTempFileName();

            // Invoke fxc.exe
            string processorDirectory =
                typeof(MyEffectProcessor).Assembly.Location;
            processorDirectory = Path.GetDirectoryName(processorDirectory);
            Process process = new Process();
            process.StartInfo.UseShellExecute = false;
            process.StartInfo.RedirectStandardError = true;
            // fxc.exe must sit in the same directory as this processor's assembly.
            process.StartInfo.FileName = Path.Combine(processorDirectory,
                                                      "fxc.exe");
            // Both paths are quoted so temp paths containing spaces stay single arguments. The
            // build fails on a nonzero exit code or if the log mentions "error" anywhere, even
            // with exit code 0.
            process.StartInfo.Arguments = "/T fx_2_0 /Fo \"" + destination +
                                          "\" \"" + source + "\"";
            process.Start();
            // Standard error is read to the end before WaitForExit, so the compiler cannot block
            // on a full error pipe while this waits for it to exit.
            string errorLog = process.StandardError.ReadToEnd();

            // Block, because we need this file to make sure the compiler call
            // succeeded and to read the resulting compiled code.
            process.WaitForExit();

            // Check the return value and the error log.
            if (process.ExitCode != 0 ||
                (errorLog.Length > 0 && errorLog.Contains("error")))
                throw new InvalidContentException(errorLog);

            // Read the compiled effect.
            FileStream outFileStream = new FileStream(destination,
                FileMode.Open, FileAccess.Read);
            // The compiler's messages, which may hold warnings even on success, travel with the
            // bytecode.
            CompiledEffect result = new CompiledEffect(ReadFully(outFileStream),
                                                       errorLog);
            outFileStream.Close();

            return result;
        }

        private static byte[] ReadFully(Stream stream)
        {
            // The buffer is only the chunk size; output of any length is collected.
            byte[] buffer = new byte[16000];
            using (MemoryStream ms = new MemoryStream())
            {
                while (true)
                {
                    int read = stream.Read(buffer, 0, buffer.Length);
                    // Read returns zero only at end of stream.
                    if (read <= 0)
                        return ms.ToArray();
                    ms.Write(buffer, 0, read);
                }
            }
        }
    }
}
