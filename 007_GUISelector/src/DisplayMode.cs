/*
 * Holds one screen resolution copied from an XNA display mode, so the resolution list can show and
 * return it.
 */
namespace GUISelector {
    public class DisplayMode {
        public int ScreenWidth { get; set; }
        public int ScreenHeight { get; set; }
        public int RefreshRate { get; set; }
        public float AspectRatio { get; set; }

        public DisplayMode(int screenWidth, int screenHeight, int refreshRate, float aspectRatio) {
            ScreenWidth = screenWidth;
            ScreenHeight = screenHeight;
            RefreshRate = refreshRate;
            AspectRatio = aspectRatio;
        }

        public override string ToString()
        {
            // Text shown for this entry in the resolution list, e.g. 800, 600, 60 and 1.333f give
            // "800 x 600 @ (60 Hz) AR: 1.3", with the ratio rounded to one decimal.
            return string.Format("{0} x {1} @ ({2} Hz) AR: {3:0.#}", ScreenWidth, ScreenHeight, RefreshRate, AspectRatio);
        }
    }
}
