namespace GUISelector {
    /// <summary>
    /// Carries the dialog's result: whether OK closed it, full screen or windowed, and the chosen
    /// width and height.
    /// </summary>
    public struct EuphoriaGraphicsInfo {
        public bool OK;
        public bool FullScreen;
        public int ScreenWidth;
        public int ScreenHeight;

        public override string ToString()
        {
            return string.Format("Pressed:{0} Width/Height:{1}x{2} FullScreen:{3}", OK ? "OK" : "Cancel", ScreenWidth, ScreenHeight, FullScreen);
        }
    }
}
