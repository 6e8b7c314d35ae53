/*
 * Captures the back buffer into a texture on the calling thread and writes it as a PNG on a new
 * thread. Files go into a "screenshots" folder next to the assembly, which the constructor creates
 * if it is missing. Files are named by local time, and clashes get " (1)", " (2)" and so on.
 */
using Microsoft.Xna.Framework.Graphics;
using System.Threading;
using System;
using System.IO;
 
namespace Engine.Util
{
    public class Screenshot
    {
        private string _screenshotPath;

        public Screenshot()
        {
            _screenshotPath = typeof(Screenshot).Assembly.Location;

            // Uses the directory that holds this assembly's file, not the current working
            // directory.
            _screenshotPath = Path.Combine(Path.GetDirectoryName(_screenshotPath), "screenshots");

            if(!Directory.Exists(_screenshotPath))
                Directory.CreateDirectory(_screenshotPath);
        }

        public void TakeScreenshot(GraphicsDevice device)
        {
            Int32 w = device.PresentationParameters.BackBufferWidth;
            Int32 h = device.PresentationParameters.BackBufferHeight;
            // Bgr32 at the back-buffer size with one mip level, so the resolve copies the whole
            // frame.
            ResolveTexture2D rt = new ResolveTexture2D(device, w, h, 1, SurfaceFormat.Bgr32);

            // The resolve happens on the calling thread; only the PNG save runs on the new thread.
            device.ResolveBackBuffer(rt);

            Thread thread = new Thread(() => SaveScreenshot(rt));
            thread.Start();
        }

        private void SaveScreenshot(ResolveTexture2D rt)
        {
            if (!rt.IsDisposed)
            {
                String name = DateTime.Now.ToString("yyyyMMdd_HHmmss");
                String baseName = name;

                Int32 i = 1;
                // If name.png exists, name (1).png is tried, then name (2).png, until a free name
                // is found.
                while (File.Exists(Path.Combine(_screenshotPath, name + ".png")))
                {
                    name = baseName + " (" + i + ")";
                    i++;
                }
                string fileName = Path.Combine(_screenshotPath, name + ".png");
                rt.Save(fileName, ImageFileFormat.Png);
                // The texture was created for this one save, so it is disposed once the file is
                // written.
                rt.Dispose();
            }
        }
    }
}
