/*
 * Dialog that edits the text of a node's child link. OK writes the text box into the item
 * directly, and Cancel leaves the item unchanged.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using XMas;

namespace XMasEditor
{
    // Pide el nuevo nombre de un hijo de un nodo
    public partial class frmInput : Form
    {
        private AnimationNodeItem _Item;
        private TextBox textBoxName;
        private Button buttonOk;
        private Button buttonCancel;

        public frmInput(AnimationNodeItem Item)
        {
            _Item = Item;
            InitializeComponent();
            textBoxName.Text = _Item.Text;
        }

        private void InitializeComponent()
        {
            this.textBoxName = new TextBox();
            this.buttonOk = new Button();
            this.buttonCancel = new Button();
            this.textBoxName.Location = new Point(12, 12);
            this.textBoxName.Size = new Size(236, 20);
            this.textBoxName.Name = "textBoxName";
            this.buttonOk.Location = new Point(92, 42);
            this.buttonOk.Size = new Size(75, 23);
            this.buttonOk.Text = "OK";
            this.buttonOk.Name = "buttonOk";
            this.buttonOk.DialogResult = DialogResult.OK;
            this.buttonOk.Click += new EventHandler(this.onOkClick);
            this.buttonCancel.Location = new Point(173, 42);
            this.buttonCancel.Size = new Size(75, 23);
            this.buttonCancel.Text = "Cancel";
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.DialogResult = DialogResult.Cancel;
            this.AcceptButton = this.buttonOk;
            this.CancelButton = this.buttonCancel;
            this.ClientSize = new Size(260, 77);
            this.Controls.Add(this.textBoxName);
            this.Controls.Add(this.buttonOk);
            this.Controls.Add(this.buttonCancel);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Name = "frmInput";
            this.Text = "Rename Child";
        }

        /// <summary>
        /// Enter also gets here, because buttonOk is the AcceptButton and pressing it raises Click.
        /// </summary>
        private void onOkClick(object sender, EventArgs e)
        {
            _Item.Text = textBoxName.Text;
        }
    }
}
