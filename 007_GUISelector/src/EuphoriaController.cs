/*
 * Fills the settings form's lists from an XNA adapter, centers the form on the primary screen, and
 * turns the user's choice into a result struct when a button is clicked. The constructor wires the
 * events and loads the resolution list before the form is shown. Either button copies the
 * selection into the result and closes the form, which ends the message loop the caller runs; the
 * result can then be read through EuphoriaInfo.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace GUISelector {
    public class EuphoriaController {
        private readonly GraphicsDeviceInformation _gfxInfo;
        private EuphoriaGraphicsInfo _euphoriaInfo;
        private readonly EuphoriaForm _form;
        private readonly List<DisplayMode> _displayModes;
        /// <summary>
        /// Top-left corner that centers the form, computed as half the screen size minus half the
        /// form size, e.g. a 1920x1080 screen and a 400x300 form give (760, 390).
        /// </summary>
        private float _centerWidth, _centerHeight;

        public EuphoriaController(EuphoriaForm form, GraphicsDeviceInformation graphicInfo) {
            _form = form;
            _gfxInfo = graphicInfo;
            _euphoriaInfo = new EuphoriaGraphicsInfo();
            _displayModes = new List<DisplayMode>();
            System.Drawing.Rectangle rect = Screen.PrimaryScreen.Bounds;
            _centerWidth = rect.Width * 0.5f;
            _centerHeight = rect.Height * 0.5f;
            System.Drawing.Rectangle r = form.Bounds;
            _centerWidth -= r.Width * 0.5f;
            _centerHeight -= r.Height * 0.5f;
            form.SetDesktopLocation((int)_centerWidth, (int)_centerHeight);
            // The adapter, device type and format lists get fixed entries; only the resolution
            // list and the full-screen radio button are read back into the result.
            _form._cbAdapter.DataSource = new List<string> { _gfxInfo.Adapter.Description };
            _form._cbDeviceType.DataSource = new List<string> { "Hardware", "Reference" };
            _form._cbAdapterFormats.DataSource = new List<string> { "X8R8G8B8" };
            AddEventHandlers();
            DoDeviceChange(0);
        }

        private void AddEventHandlers() {
            _form._btnOK.Click += new EventHandler(Button_Click);
            _form._btnCancel.Click += new EventHandler(Button_Click);
            _form._cbAdapter.SelectedIndexChanged += new EventHandler(Adapter_SelectedIndexChanged);
            _form.HandleCreated += new EventHandler(Form_HandleCreated);
        }

        private void Form_HandleCreated(object sender, EventArgs e) {
            // Applies the same centered corner computed in the constructor again once the window
            // handle exists.
            _form.SetDesktopLocation((int)_centerWidth, (int)_centerHeight);
        }

        private void Adapter_SelectedIndexChanged(object sender, EventArgs e) {
            DoDeviceChange(0);
        }

        private void Button_Click(object sender, EventArgs e) {
            CreateDeviceInformation();
            // Both buttons record the selection, but only the OK button sets OK to true; Cancel
            // keeps the false written by CreateDeviceInformation, as does closing the window
            // without either button.
            if (sender.Equals(_form._btnOK))
                _euphoriaInfo.OK = true;
            _form.Close();
        }

        private void CreateDeviceInformation() {
            _euphoriaInfo.OK = false;
            _euphoriaInfo.FullScreen = _form._rbFullscreen.Checked;
            // Falls back to 640x480 when the selected item is not a DisplayMode, e.g. when the
            // resolution list is empty.
            _euphoriaInfo.ScreenWidth = 640;
            _euphoriaInfo.ScreenHeight = 480;
            if (_form._cbResolution.SelectedItem is DisplayMode) {
                DisplayMode m = (DisplayMode)_form._cbResolution.SelectedItem;
                _euphoriaInfo.ScreenWidth = m.ScreenWidth;
                _euphoriaInfo.ScreenHeight = m.ScreenHeight;
            }
        }
        private void DoDeviceChange(int i) {
            // Clearing first keeps repeated calls, such as each adapter change, from adding
            // duplicate modes to the shared list.
            _displayModes.Clear();
            DisplayModeCollection modes = _gfxInfo.Adapter.SupportedDisplayModes;
            foreach (Microsoft.Xna.Framework.Graphics.DisplayMode modo in modes) {
                _displayModes.Add(new DisplayMode(modo.Width, modo.Height, modo.RefreshRate, modo.AspectRatio));
            }
            _form._cbResolution.DataSource = _displayModes;
        }

        public Form Form {
            get { return _form; }
        }

        public EuphoriaGraphicsInfo EuphoriaInfo {
            get { return _euphoriaInfo; }
        }
    }
}
