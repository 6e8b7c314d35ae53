// Stand-in for the XNA Framework 3.1 GraphicsAdapter: one adapter, modes 640x480, 800x600, 1024x768, 1280x720, 1280x1024.
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Microsoft.Xna.Framework.Graphics
{
    public sealed class GraphicsAdapter
    {
        static readonly GraphicsAdapter defaultAdapter = new GraphicsAdapter();

        readonly DisplayModeCollection modes;

        GraphicsAdapter()
        {
            List<DisplayMode> list = new List<DisplayMode>();
            int[,] sizes = { { 640, 480 }, { 800, 600 }, { 1024, 768 }, { 1280, 720 }, { 1280, 1024 } };
            for (int i = 0; i < sizes.GetLength(0); i++)
                list.Add(new DisplayMode(sizes[i, 0], sizes[i, 1], 60, SurfaceFormat.Color));
            modes = new DisplayModeCollection(list);
        }

        public static GraphicsAdapter DefaultAdapter { get { return defaultAdapter; } }

        public DisplayModeCollection SupportedDisplayModes { get { return modes; } }
        /// <summary>
        /// The current mode is always the last one listed, 1280x1024 at 60 Hz in Color format. XNA
        /// reports the mode the desktop is actually using.
        /// </summary>
        public DisplayMode CurrentDisplayMode { get { return modes.Last; } }
        public string Description { get { return "XNA stand-in adapter"; } }

        // Every format and multisample type is taken, as nothing is rasterized.
        public bool CheckDeviceFormat(DeviceType deviceType, SurfaceFormat adapterFormat, TextureUsage usage, QueryUsages queryUsages, ResourceType resourceType, SurfaceFormat checkFormat)
        {
            return true;
        }

        public bool CheckDeviceMultiSampleType(DeviceType deviceType, SurfaceFormat surfaceFormat, bool isFullScreen, MultiSampleType sampleType)
        {
            return true;
        }
    }

    public class DisplayModeCollection : IEnumerable<DisplayMode>
    {
        readonly List<DisplayMode> modes;

        internal DisplayModeCollection(List<DisplayMode> modes)
        {
            this.modes = modes;
        }

        internal DisplayMode Last { get { return modes[modes.Count - 1]; } }

        public IEnumerator<DisplayMode> GetEnumerator()
        {
            return modes.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return modes.GetEnumerator();
        }
    }
}
