/*
 * A fixed-size tool window with no control box or taskbar entry, centred on its parent, that shows
 * a wait message while a model is imported.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace XMasEditor
{
    // Ventana que se muestra mientras se importa un modelo
    public partial class frmWait : Form
    {
        private Label labMessage;

        public frmWait()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            this.labMessage = new Label();
            this.labMessage.Dock = DockStyle.Fill;
            this.labMessage.TextAlign = ContentAlignment.MiddleCenter;
            this.labMessage.Text = "Importing model, please wait...";
            this.ClientSize = new Size(260, 70);
            this.Controls.Add(this.labMessage);
            this.FormBorderStyle = FormBorderStyle.FixedToolWindow;
            this.ControlBox = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Name = "frmWait";
            this.Text = "Please wait";
        }
    }
}
