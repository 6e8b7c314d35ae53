/*
 * Fixed About dialog that shows a product line and the running assembly's version number. Its
 * single button closes the dialog with OK on both Enter and Escape.
 */
using System;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;

namespace XMasEditor
{
    partial class AboutBox : Form
    {
        private Label labelProduct;
        private Label labelVersion;
        private Button okButton;

        public AboutBox()
        {
            InitializeComponent();
            this.Text = "About XMas Editor";
            this.labelProduct.Text = "XNA Multiplatform Animation System Editor";
            this.labelVersion.Text = "Version " + Assembly.GetExecutingAssembly().GetName().Version;
        }

        private void InitializeComponent()
        {
            this.labelProduct = new Label();
            this.labelVersion = new Label();
            this.okButton = new Button();
            this.labelProduct.Location = new Point(12, 12);
            this.labelProduct.Size = new Size(296, 20);
            this.labelProduct.Name = "labelProduct";
            this.labelVersion.Location = new Point(12, 36);
            this.labelVersion.Size = new Size(296, 20);
            this.labelVersion.Name = "labelVersion";
            this.okButton.Location = new Point(233, 66);
            this.okButton.Size = new Size(75, 23);
            this.okButton.Text = "&OK";
            this.okButton.Name = "okButton";
            this.okButton.DialogResult = DialogResult.OK;
            this.AcceptButton = this.okButton;
            this.CancelButton = this.okButton;
            this.ClientSize = new Size(320, 101);
            this.Controls.Add(this.labelProduct);
            this.Controls.Add(this.labelVersion);
            this.Controls.Add(this.okButton);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Name = "AboutBox";
        }
    }
}
