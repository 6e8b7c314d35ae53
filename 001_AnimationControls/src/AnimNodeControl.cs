/*
 * Draws a graph node with a title bar, a body of child rows (each a label and a connector panel),
 * an incoming connector dot and an optional slider, and turns mouse and drag input on those parts
 * into events for the hosting canvas. Rows are made by copying the hidden template label
 * labElement0 and template connector panelConector, and are kept in _sItemList. A row gets neither
 * its final position nor its index Tag until RecalculateElements runs, so callers must call it
 * after AddNewElement. RecalculateElements also resizes the body and control from the baseline
 * sizes captured in the constructor, and recentres the incoming dot.
 */
using System;

using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;

namespace AnimationControls
{
    public partial class AnimNodeControl : UserControl
    {
        /// <summary>
        /// Pairs one row's label with its connector panel; the list index of the pair is the row
        /// index stored in both controls' Tag.
        /// </summary>
        private struct _sItemData
        {
            public Label labelElement;
            public Owf.Controls.A1Panel panelElement;
        }

        /// <summary>
        /// The int parameter carries a row index, except for OnValueChanged, where it carries the
        /// slider value.
        /// </summary>
        public delegate void ControlActionMouseDelegate(AnimNodeControl pSourceControl, MouseEventArgs e);
        public delegate void ControlActionDelegateMove(AnimNodeControl pSourceControl, Point pDelta);
        public delegate void ControlActionDelegate(AnimNodeControl pSourceControl);
        public delegate void ChildActionMouseDelegate(AnimNodeControl pSourceControl, int iIdxChild, Point ControlPosition);
        public delegate void ChildActionDelegate(AnimNodeControl pSourceControl, int iIdxChild);

        /// <summary>
        /// Raised from onDragLeave with _iIndexDrag when a drag leaves a row connector.
        /// </summary>
        public event ChildActionDelegate OnBeginCreateConection;
        public event ChildActionDelegate OnValueChanged;
        /// <summary>
        /// Raised with the row index on Control+left mouse down on a row connector, instead of
        /// starting a drag.
        /// </summary>
        public event ChildActionDelegate OnDelteOutComing;

        public event ChildActionMouseDelegate OnItemNodeMouseDown;

        public event ControlActionDelegate OnEndCreateConection;
        public event ControlActionDelegateMove OnAnimNodeMoves;
        public event ControlActionDelegate OnAnimNodeSelected;
        /// <summary>
        /// Raised on Control+left mouse down on the incoming connector dot.
        /// </summary>
        public event ControlActionDelegate OnDelteInComing;

        public event ControlActionMouseDelegate OnClickCaption;

        /// <summary>
        /// _bMouseDown and _pPrevLoc hold title-drag state; _pPrevLoc is the grab point in the
        /// coordinates of the title panel or label that was pressed.
        /// </summary>
        private bool            _bMouseDown;
        private Point           _pPrevLoc;
        /// <summary>
        /// Baseline body and control sizes captured before any row is added; RecalculateElements
        /// grows from them and ScaleControl rescales them.
        /// </summary>
        private Size            _sPanelSize;
        private Size            _sControlSize;
        /// <summary>
        /// Index of the last row whose connector started a drag, -1 until one does.
        /// </summary>
        private int             _iIndexDrag;
        private bool            _AllowCreateAndDestroyChildrens;

        private List<_sItemData> _sItemList;


        [Category("AnimNodeControl"),
         Description("TitleText")]
        public string TitleText 
        {
            get { return this.labTitle.Text; }
            set { this.labTitle.Text = value; }
        }
        [Category("AnimNodeControl"),
         Description("Allow create and destroy childrens")]
        public bool AllowCreateAndDestroyChildrens
        {
            get { return _AllowCreateAndDestroyChildrens; }
            set { _AllowCreateAndDestroyChildrens = value; }
        }

        [Category("AnimNodeControl"),
         Description("Allow incoming conections")]
        public bool AllowInComingConections
        {
            // Incoming connections are toggled by showing or hiding the incoming dot.
            get { return panelConectorInicial.Visible; }
            set { panelConectorInicial.Visible = value; }
        }

        [Category("AnimNodeControl"),
         Description("Color of panel start")]
        public Color ColorPanelStart
        {
            get { return this.panelBody.GradientStartColor; }
            set { this.panelBody.GradientStartColor = value; }
        }

        [Category("AnimNodeControl"),
         Description("Color of panel end")]
        public Color ColorPanelEnd
        {
            get { return this.panelBody.GradientEndColor; }
            set { this.panelBody.GradientEndColor = value; }
        }

        [Category("AnimNodeControl"),
         Description("Color of title start")]
        public Color ColorTitleStart
        {
            get { return this.panelTitle.GradientStartColor; }
            set { this.panelTitle.GradientStartColor = value; }
        }

        [Category("AnimNodeControl"),
         Description("Color of title end")]
        public Color ColorTitleEnd
        {
            get { return this.panelTitle.GradientEndColor; }
            set { this.panelTitle.GradientEndColor = value; }
        }

        [Category("AnimNodeControl"),
         Description("If we must to show the slider")]
        public bool ShowSlider
        {
            get { return this.trackBar1.Visible; }
            set { this.trackBar1.Visible = value; }
        }

        public int SliderValue
        {
            get { return this.trackBar1.Value; }
            // TrackBar rejects values outside Minimum..Maximum (0..100 from the designer), and a
            // change here raises OnValueChanged through onScrollChanged.
            set { this.trackBar1.Value = value; }
        }

        public Color CaptionColor
        {
            get { return this.labTitle.ForeColor; }
            set { this.labTitle.ForeColor = value; }
        }

        // Calculate the positinon of the conection with the child idx
        public Point GetConectionIdxPosition(int iIdx)
        {
            // Out-of-range indexes yield (0,0). The point is derived from the template connector,
            // not the row's own panel, stepping by connector height plus 5. With designer values,
            // index 2 gives dispY 15 + 20*2 + 7 = 62 and dispX 124 + 7 = 131, then the body offset
            // (3,28) and this control's Location are added, giving parent coordinates.
            Point pRes = new Point(0, 0);
            if (iIdx >= 0 && iIdx < _sItemList.Count)
            {
                int dispY = panelConector.Location.Y + (panelConector.Size.Height + 5) * iIdx + panelConector.Size.Height / 2;
                int dispX = panelConector.Location.X + panelConector.Size.Width / 2;
                pRes = new Point(Location.X + panelBody.Location.X + dispX, Location.Y + panelBody.Location.Y + dispY);
            }
            return pRes;
        }

        // Calculate the posinion of the conection with the parent
        public Point GetInitialConectionPosition()
        {
            // The dot is a direct child of this control, so only Location is added, not the body
            // offset; the result is the dot's centre in parent coordinates.
            int dispW = panelConectorInicial.Location.X + panelConectorInicial.Size.Width / 2;
            int dispH = panelConectorInicial.Location.Y + panelConectorInicial.Size.Height/2;
            Point pRes = new Point(this.Location.X + dispW, this.Location.Y + dispH);
            return pRes;
        }

        // Add a new element
        public void AddNewElement(string Text)
        {
            // Assigning the template's Parent places the label in panelBody at the template's
            // location. Visible is not copied, so the new label shows although the template is
            // hidden.
            Label label = new Label();
            CloneLabel(this.labElement0, label);
            label.Text = Text;

            Owf.Controls.A1Panel panel = new Owf.Controls.A1Panel();
            ClonePanel(this.panelConector, panel);

            _sItemData data = new _sItemData();
            data.labelElement = label;
            data.panelElement = panel;

            // The row has no Tag yet, so connector clicks return early until RecalculateElements
            // numbers it.
            _sItemList.Add(data);
        }

        public void RemoveAllElements()
        {
            // Disposing removes the controls from panelBody, but body size and dot position stay
            // as they were until RecalculateElements is called.
            for (int i = 0; i < _sItemList.Count; i++)
            {
                _sItemList[i].labelElement.Dispose();
                _sItemList[i].panelElement.Dispose();
            }
            _sItemList.Clear();
        }

        public void RemoveElement(int iIdx)
        {
            // Invalid indexes are ignored; after removal, RecalculateElements renumbers the Tags,
            // so later rows shift down by one.
            if (iIdx < 0 || iIdx >= _sItemList.Count) return;

            _sItemList[iIdx].labelElement.Dispose();
            _sItemList[iIdx].panelElement.Dispose();
            _sItemList.RemoveAt(iIdx);
            RecalculateElements();
        }

        public void SetElementColor(int iIdx, Color newColor)
        {
            if (iIdx < 0 || iIdx >= _sItemList.Count) return;
            // Only the label text colour changes; the connector panel keeps its gradient.
            if (_sItemList[iIdx].labelElement != null)
            {
                _sItemList[iIdx].labelElement.ForeColor = newColor;
            }
        }        

        // Add item at runtime
        private void CloneLabel(Label labSrc, Label labDest)
        {
            labDest.BackColor = labSrc.BackColor;            
            labDest.Parent = labSrc.Parent;            
            labDest.Location = labSrc.Location;            
            labDest.Size = labSrc.Size;
            labDest.AutoSize = labSrc.AutoSize;
            labDest.Text = labSrc.Text;
            labDest.Font = labSrc.Font;
            // Clones get the same handlers the designer wires on the template label.
            labDest.Click += new EventHandler(onClick);
            labDest.MouseDown += new MouseEventHandler(onItemMouseDown);
        }

        // Add item at runtime
        private void ClonePanel(Owf.Controls.A1Panel panSrc, Owf.Controls.A1Panel panDest)
        {
            panDest.BackColor = panSrc.BackColor;
            panDest.Parent = panSrc.Parent;
            panDest.Location = panSrc.Location;
            panDest.Size = panSrc.Size;
            panDest.ShadowOffSet = panSrc.ShadowOffSet;
            panDest.GradientEndColor = panSrc.GradientEndColor;
            panDest.GradientStartColor = panSrc.GradientStartColor;
            // Cloned connectors accept drops even though the template does not set AllowDrop.
            panDest.AllowDrop = true;
            panDest.MouseDown += new MouseEventHandler(onClickDrag);
            panDest.Click += new EventHandler(onClick);
            panDest.DragLeave += new EventHandler(onDragLeave);
        }

        // Calculate the positions of the elements, with this we rebuild the new UI
        public void RecalculateElements()
        {
            // Row pitch is label height plus 5, 22 with the designer's 17-pixel label; rows start
            // at the template label and template connector positions.
            int dispY = labElement0.Size.Height + 5;
            Point pPos = new Point(labElement0.Location.X, labElement0.Location.Y);
            Point pPosPanelConector = new Point(panelConector.Location.X, panelConector.Location.Y);

            for (int i = 0; i < _sItemList.Count; ++i)
            {
                _sItemList[i].labelElement.Location = pPos;
                _sItemList[i].panelElement.Location = pPosPanelConector;

                // Tags are how the mouse handlers map a sender back to its row index.
                _sItemList[i].labelElement.Tag 	= i;
                _sItemList[i].panelElement.Tag 	= i;

                pPos.Y += dispY;
                pPosPanelConector.Y += dispY;
            }

            // Calculate the new size
            int aditionalY = (_sItemList.Count - 1) * (labElement0.Size.Height + 5);
            // With the designer pitch of 22, one row adds 11 and three rows add 2*22 + 11 = 55; an
            // empty list gives -22 + 11 = -11, shrinking below the baseline.
            aditionalY += (labElement0.Size.Height + 5) / 2;
            // Resetting to the baselines before adding keeps repeated calls from accumulating
            // height.
            panelBody.Size = new Size(panelBody.Size.Width, _sPanelSize.Height);
            Size = new Size(Size.Width, _sControlSize.Height);
            panelBody.Size = panelBody.Size + new Size(0, aditionalY);
            Size = Size + new Size(0, aditionalY);

            // Calculate the position of the initial dot
            int num = _sItemList.Count;            
            // With no rows the dot is centred on the body, raised by 2 pixels.
            if (num == 0)
            {
                panelConectorInicial.Location = new Point(panelConectorInicial.Location.X, panelBody.Location.Y + panelBody.Size.Height / 2 - panelConectorInicial.Size.Height / 2 - 2);
            }
            else if (num == 1)
            {
                // With one row the dot aligns with the top of that row's label.
                panelConectorInicial.Location = new Point(panelConectorInicial.Location.X, panelBody.Location.Y + _sItemList[0].labelElement.Location.Y);
            }
            else
            {
                // For 3 rows: iMiddle 1, par 2, iMiddle becomes 0, par != num, so row 1 (the
                // middle one) is used. For 4 rows: iMiddle 2, par 4, iMiddle becomes 1, so the dot
                // sits halfway between the tops of rows 1 and 2.
                int iMiddle = num / 2;
                int par = iMiddle * 2;
                iMiddle--;
                if (par != num)
                {
                    panelConectorInicial.Location = new Point(	panelConectorInicial.Location.X,
                                                                panelBody.Location.Y + _sItemList[iMiddle + 1].labelElement.Location.Y );
                }
                else
                {
                    int newY = 	panelBody.Location.Y + 
                                _sItemList[iMiddle].labelElement.Location.Y	+ 
								(_sItemList[iMiddle + 1].labelElement.Location.Y - _sItemList[iMiddle].labelElement.Location.Y) / 2;
                    panelConectorInicial.Location = new Point(panelConectorInicial.Location.X, newY);
                }
            }

            this.trackBar1.Refresh();
            this.Refresh();            
        }

        protected override void ScaleControl(SizeF factor, BoundsSpecified specified)
        {
            base.ScaleControl(factor, specified);
            // The font size follows the vertical scale factor; one Font instance is shared by the
            // title, the template and every row label.
            Font fNewFont = new Font(this.labTitle.Font.FontFamily, this.labTitle.Font.Size * factor.Height);
            this.labTitle.Font = fNewFont;
            this.labElement0.Font = fNewFont;
            
            // Guards calls made before the constructor creates the list.
            if (_sItemList != null)
            {
                foreach (var it in _sItemList)
                {
                    it.labelElement.Font = fNewFont;
                    // Row connectors are pinned to the right edge of the scaled body and raised
                    // above the labels.
                    it.panelElement.Location = new Point(this.panelBody.Size.Width - it.panelElement.Size.Width, it.panelElement.Location.Y);
                    it.panelElement.BringToFront();
                }
            }

            // Baselines are scaled so later RecalculateElements calls grow from scaled sizes; the
            // int casts truncate.
            _sPanelSize.Height = (int)(_sPanelSize.Height * factor.Height);
            _sPanelSize.Width = (int)(_sPanelSize.Width * factor.Width);
            _sControlSize.Height = (int)(_sControlSize.Height * factor.Height);
            _sControlSize.Width = (int)(_sControlSize.Width * factor.Width);
        }

        private void onMouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                _bMouseDown = true;
                _pPrevLoc = new Point(e.X, e.Y);
            }
        }

        private void onMouseMove(object sender, MouseEventArgs e)
        {
            if (_bMouseDown)
            {
                // Both points use sender coordinates, so only their difference matters: Location
                // (100,50), grab (10,5), cursor (14,8) gives delta (4,3) and newLoc (104,53).
                // Because the control follows the cursor, the grab point stays valid on later
                // moves.
                Point newLoc = this.Parent.PointToClient(this.PointToScreen(new Point(e.X - _pPrevLoc.X, e.Y - _pPrevLoc.Y)));
                Point pDelta = new Point(e.X - _pPrevLoc.X, e.Y - _pPrevLoc.Y);
                // A subscriber receives only the delta and must move the control itself; without
                // one the control relocates directly.
                if (OnAnimNodeMoves != null)
                {
                    OnAnimNodeMoves(this, pDelta);
                }
                else
                {
                    this.Location = newLoc;
                    this.Refresh();
                }
            }
        }

        private void onMouseUp(object sender, MouseEventArgs e)
        {
            if (_bMouseDown)
            {
                _bMouseDown = false;
            }
            // Raised on every mouse up over the title, for any button and whether or not a drag
            // happened.
            if (OnClickCaption != null)
            {
                OnClickCaption(this, e);
            }
        }

        private void onDragLeave(object sender, EventArgs e)
        {
            // Only connector panels hook DragLeave, so this reports which row began an outgoing
            // connection.
            if (OnBeginCreateConection != null)
            {
                OnBeginCreateConection(this, _iIndexDrag);
            }
        }

        private void onClickDrag(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                Owf.Controls.A1Panel pan = (Owf.Controls.A1Panel)sender;
                // The template connector and not yet numbered clones have no Tag and are ignored.
                if (pan.Tag == null) return;

                int iIdx = Convert.ToInt32(pan.Tag.ToString());

                // Holding Control turns the press into a delete of that row's outgoing connection.
                if ((Control.ModifierKeys & Keys.Control) == Keys.Control)
                {
                    if (OnDelteOutComing != null)
                    {
                        OnDelteOutComing(this, iIdx);
                    }
                    return;
                }

                _iIndexDrag = iIdx;
                // The row index is sent as a boxed Int32, which OnDragEnter on the target node
                // checks for; DoDragDrop returns when the drag ends.
                _sItemList[iIdx].panelElement.DoDragDrop(iIdx, DragDropEffects.Link);
            }
            else
            {
                // Other buttons on a connector are handled like presses on a row label.
                this.onItemMouseDown(sender, e);
            }
        }

        private void OnDragEnter(object sender, DragEventArgs e)
        {
            // Payloads other than an int leave Effect at None, so the drop is refused.
            if (e.Data.GetDataPresent(typeof(System.Int32)))
                e.Effect = DragDropEffects.Link;
        }

        private void OnDragDrop(object sender, DragEventArgs e)
        {
            // The index is not read here; a subscriber pairs this with the index from
            // OnBeginCreateConection.
            if (OnEndCreateConection != null)
            {
                OnEndCreateConection(this);
            }
        }

        private void onClick(object sender, EventArgs e)
        {
            if (OnAnimNodeSelected != null)
            {
                OnAnimNodeSelected(this);
            }
        }

        private void onDeleteIncoming(object sender, MouseEventArgs e)
        {
            // Both Control and the left button are required; other presses on the dot do nothing
            // here.
            if ((Control.ModifierKeys & Keys.Control) == Keys.Control)
            {
                if(e.Button == MouseButtons.Left)
                {
                    if (OnDelteInComing != null)
                    {
                        OnDelteInComing(this);
                    }
                }
            }
        }

        private void onItemMouseDown(object sender, MouseEventArgs e)
        {
            // Right-click reports the cursor in parent coordinates: this Location plus body offset
            // plus the row control's location plus the cursor.
            if (e.Button == MouseButtons.Right && OnItemNodeMouseDown != null)
            {
                Control ctl = (Control)sender;
                if (ctl != null)
                {
                    int iIdx = Convert.ToInt32(ctl.Tag.ToString());
                    Point position = new Point(this.Location.X + panelBody.Location.X + ctl.Location.X + e.X,
                                                this.Location.Y + panelBody.Location.Y + ctl.Location.Y + e.Y);

                    OnItemNodeMouseDown(this, iIdx, position);
                }
            }
            else
            {
                // Other presses raise this control's own MouseDown with coordinates relative to
                // the pressed row control.
                base.OnMouseDown(e);
            }
        }

        public AnimNodeControl()
        {
            // Order matters: baselines are captured before any row exists, then the default row is
            // added and laid out so it gets index 0 and a Tag.
            InitializeComponent();
            _bMouseDown = false;
            _sItemList = new List<_sItemData>();
            _sPanelSize = panelBody.Size;
            _sControlSize = this.Size;
            _iIndexDrag = -1;
            AddNewElement("Element0");
            RecalculateElements();
        }

        private void onScrollChanged(object sender, EventArgs e)
        {
            if (OnValueChanged != null)
            {
                // The slider value travels in the row-index slot of the delegate.
                OnValueChanged(this, trackBar1.Value);
            }
        }
    }
}
