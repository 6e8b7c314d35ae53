namespace AnimationControls
{
    partial class AnimNodeControl
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Panel panelConectorInicial;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// The panel that contains all the child's
        /// </summary>
        private Owf.Controls.A1Panel panelBody;

        /// <summary>
        /// The template label for the child's
        /// </summary>
        private System.Windows.Forms.Label labElement0;

        /// <summary>
        /// The panel that contains the title
        /// </summary>
        private Owf.Controls.A1Panel panelTitle;

        /// <summary>
        /// The label that contains the title
        /// </summary>
        private System.Windows.Forms.Label labTitle;

        /// <summary>
        /// The panel that allow the conections to Output
        /// </summary>
        private Owf.Controls.A1Panel panelConector;

        private System.Windows.Forms.TrackBar trackBar1;

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.panelConectorInicial = new System.Windows.Forms.Panel();
            this.panelTitle = new Owf.Controls.A1Panel();
            this.labTitle = new System.Windows.Forms.Label();
            this.panelBody = new Owf.Controls.A1Panel();
            this.panelConector = new Owf.Controls.A1Panel();
            this.labElement0 = new System.Windows.Forms.Label();
            this.trackBar1 = new System.Windows.Forms.TrackBar();
            this.panelTitle.SuspendLayout();
            this.panelBody.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.trackBar1)).BeginInit();
            this.SuspendLayout();
            // 
            // panelConectorInicial
            // 
            this.panelConectorInicial.AllowDrop = true;
            this.panelConectorInicial.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.panelConectorInicial.BackColor = System.Drawing.Color.Black;
            this.panelConectorInicial.Location = new System.Drawing.Point(0, 46);
            this.panelConectorInicial.Name = "panelConectorInicial";
            this.panelConectorInicial.Size = new System.Drawing.Size(15, 15);
            this.panelConectorInicial.TabIndex = 5;
            this.panelConectorInicial.Click += new System.EventHandler(this.onClick);
            this.panelConectorInicial.DragDrop += new System.Windows.Forms.DragEventHandler(this.OnDragDrop);
            this.panelConectorInicial.MouseDown += new System.Windows.Forms.MouseEventHandler(this.onDeleteIncoming);
            this.panelConectorInicial.DragEnter += new System.Windows.Forms.DragEventHandler(this.OnDragEnter);
            // 
            // panelTitle
            // 
            this.panelTitle.BorderColor = System.Drawing.Color.Gray;
            this.panelTitle.Controls.Add(this.labTitle);
            this.panelTitle.GradientEndColor = System.Drawing.Color.Teal;
            this.panelTitle.GradientStartColor = System.Drawing.Color.Teal;
            
            this.panelTitle.Image = null;
            this.panelTitle.ImageLocation = new System.Drawing.Point(4, 4);
            this.panelTitle.Location = new System.Drawing.Point(3, 3);
            this.panelTitle.Name = "panelTitle";
            this.panelTitle.RoundCornerRadius = 14;
            this.panelTitle.ShadowOffSet = 0;
            this.panelTitle.Size = new System.Drawing.Size(137, 28);
            this.panelTitle.TabIndex = 2;
            this.panelTitle.MouseMove += new System.Windows.Forms.MouseEventHandler(this.onMouseMove);
            this.panelTitle.MouseDown += new System.Windows.Forms.MouseEventHandler(this.onMouseDown);
            this.panelTitle.MouseUp += new System.Windows.Forms.MouseEventHandler(this.onMouseUp);
            // 
            // labTitle
            // 
            this.labTitle.BackColor = System.Drawing.Color.Transparent;
            this.labTitle.ForeColor = System.Drawing.Color.Black;
            
            this.labTitle.Location = new System.Drawing.Point(13, 6);
            this.labTitle.Name = "labTitle";
            this.labTitle.Size = new System.Drawing.Size(108, 22);
            this.labTitle.TabIndex = 0;
            this.labTitle.Text = "AnimNode";
            this.labTitle.UseCompatibleTextRendering = true;
            this.labTitle.MouseMove += new System.Windows.Forms.MouseEventHandler(this.onMouseMove);
            this.labTitle.MouseDown += new System.Windows.Forms.MouseEventHandler(this.onMouseDown);
            this.labTitle.MouseUp += new System.Windows.Forms.MouseEventHandler(this.onMouseUp);
            // 
            // panelBody
            // 
            this.panelBody.BorderColor = System.Drawing.Color.Gray;
            this.panelBody.Controls.Add(this.panelConector);
            this.panelBody.Controls.Add(this.labElement0);
            this.panelBody.GradientEndColor = System.Drawing.Color.DarkCyan;
            this.panelBody.GradientStartColor = System.Drawing.Color.LightSeaGreen;
            
            this.panelBody.Image = null;
            this.panelBody.ImageLocation = new System.Drawing.Point(4, 4);
            this.panelBody.Location = new System.Drawing.Point(3, 28);
            this.panelBody.Name = "panelBody";
            this.panelBody.RoundCornerRadius = 14;
            this.panelBody.Size = new System.Drawing.Size(140, 43);
            this.panelBody.TabIndex = 0;
            this.panelBody.Click += new System.EventHandler(this.onClick);
            // 
            // panelConector
            // 
            this.panelConector.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.panelConector.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.panelConector.BorderColor = System.Drawing.Color.Gray;
            this.panelConector.GradientEndColor = System.Drawing.Color.SteelBlue;
            this.panelConector.GradientStartColor = System.Drawing.Color.LightBlue;
            
            this.panelConector.Image = null;
            this.panelConector.ImageLocation = new System.Drawing.Point(4, 4);
            this.panelConector.Location = new System.Drawing.Point(124, 15);
            this.panelConector.Name = "panelConector";
            this.panelConector.ShadowOffSet = 0;
            this.panelConector.Size = new System.Drawing.Size(15, 15);
            this.panelConector.TabIndex = 2;
            this.panelConector.Visible = false;
            this.panelConector.Click += new System.EventHandler(this.onClick);
            this.panelConector.MouseDown += new System.Windows.Forms.MouseEventHandler(this.onClickDrag);
            this.panelConector.DragLeave += new System.EventHandler(this.onDragLeave);
            // 
            // labElement0
            // 
            this.labElement0.BackColor = System.Drawing.Color.Transparent;
            this.labElement0.Location = new System.Drawing.Point(18, 15);
            this.labElement0.Name = "labElement0";
            this.labElement0.Size = new System.Drawing.Size(88, 17);
            this.labElement0.TabIndex = 0;
            this.labElement0.Text = "Element1";
            this.labElement0.Visible = false;
            this.labElement0.Click += new System.EventHandler(this.onClick);
            this.labElement0.MouseDown += new System.Windows.Forms.MouseEventHandler(this.onItemMouseDown);
            // 
            // trackBar1
            // 
            this.trackBar1.AutoSize = false;
            this.trackBar1.BackColor = System.Drawing.SystemColors.Control;
            this.trackBar1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.trackBar1.LargeChange = 10;
            this.trackBar1.Location = new System.Drawing.Point(0, 70);
            this.trackBar1.Maximum = 100;
            this.trackBar1.Name = "trackBar1";
            this.trackBar1.Size = new System.Drawing.Size(144, 21);
            this.trackBar1.TabIndex = 6;
            this.trackBar1.TickStyle = System.Windows.Forms.TickStyle.None;
            this.trackBar1.ValueChanged += new System.EventHandler(this.onScrollChanged);
            // 
            // AnimNodeControl
            // 
            this.AllowDrop = true;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.trackBar1);
            this.Controls.Add(this.panelConectorInicial);
            this.Controls.Add(this.panelTitle);
            this.Controls.Add(this.panelBody);
            this.Name = "AnimNodeControl";
            this.Size = new System.Drawing.Size(144, 91);
            this.panelTitle.ResumeLayout(false);
            this.panelBody.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.trackBar1)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion
    }
}
