/*
 * Shows the settings window modally on the calling thread, runs its message loop until it closes,
 * then returns the recorded choices.
 */
using System.Windows.Forms;

namespace GUISelector {
    public static class DeviceSelector {
        public static EuphoriaGraphicsInfo ShowDialog(Microsoft.Xna.Framework.GraphicsDeviceInformation info) {
            Application.EnableVisualStyles();
            EuphoriaController con = new EuphoriaController(new EuphoriaForm(), info);
            Application.Run(con.Form);
            return con.EuphoriaInfo;
        }

        static void Main(string[] args) { }
    }
}
