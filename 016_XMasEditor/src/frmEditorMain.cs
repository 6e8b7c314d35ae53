/*
 * A Windows Forms editor for an animation node graph. It hosts an AnimationSystemEditor that draws
 * into the right-hand panel of the outer splitter, and it keeps all mouse-interaction state in
 * private fields: link dragging, canvas panning, box selection and context-menu targets. Every
 * node control reported through OnCreateGraphicalControl is wired to handlers here, so clicks,
 * moves and connection drags on nodes come back to this form, which updates the selection and
 * calls into the editor. The add-node context menu is built by reflection from the assembly
 * holding AnimationNode and from DLLs in Content/Nodes. A dirty flag makes New, Open and closing
 * the form ask for confirmation first.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using System.Reflection;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;

using AnimationControls;
using XMas;
using Point = System.Drawing.Point;
using Rectangle = System.Drawing.Rectangle;
using Color = System.Drawing.Color;

namespace XMasEditor
{
    public partial class frmEditorMain : Form
    {
        /// <summary>
        /// Source of a link being dragged: the node, its output item index (-1 when none) and its
        /// control. A non-null _DragControlAnimNodeSource is what marks a link drag as in progress;
        /// onPaintPanel draws the curve only then.
        /// </summary>
        private AnimationNode _DragAnimNodeSource;
        private int _iDragAnimItemSource;
        private AnimNodeControl _DragControlAnimNodeSource;
        /// <summary>
        /// Ends of the dragged link curve, in Panel2 client coordinates. _DragBeginPoint is also
        /// the fixed corner of a Ctrl+drag selection box.
        /// </summary>
        private Point _DragBeginPoint;
        private Point _DragEndPoint;

        /// <summary>
        /// Panel position where the add-node menu was opened; addAnimNodeToolStripMenuItem_Click
        /// places the new node there.
        /// </summary>
        private Point _MenuPoint;
        /// <summary>
        /// Last mouse position seen on the panel. It is used to compute pan deltas and serves as
        /// the moving corner of the selection box.
        /// </summary>
        private Point _MovePanelPoint;
        /// <summary>
        /// Node (and child index, -1 when none) targeted by the open context menu. While
        /// _MenuAnimDataSource is set, a right click on empty panel does not open the add-node
        /// menu.
        /// </summary>
        private AnimControlData _MenuAnimDataSource;
        private int _iMenuNodeItemSource;

        private AnimationSystemEditor _AnimationSystem;

        /// <summary>
        /// Set when any menu or dialog closes, so the next panel mouse move is not taken as a pan;
        /// its delta from the stale _MovePanelPoint could be large.
        /// </summary>
        private bool _DisableNextPanelMove;
        /// <summary>
        /// Set by node drags so that the caption click ending a drag does not toggle selection.
        /// </summary>
        private bool _bWasMovingNode;
        /// <summary>
        /// Dirty flag: true after any graph edit; cleared by New, Open and Save.
        /// </summary>
        private bool _bNeedToAskConfirmation;
        private bool _bBoxSelecting = false;

        /// <summary>
        /// Currently selected nodes, shown with yellow captions; the property grid shows the one
        /// most recently added.
        /// </summary>
        private List<AnimControlData> _SelectedNodes;

        //Metodos Heredados
        public frmEditorMain(ContentManager ContentManager)
        {
            // Must run first, because Panel2, the property grid and the menus used below are
            // created here.
            InitializeComponent();

            _AnimationSystem = new AnimationSystemEditor(splitContainer1.Panel2, ContentManager);

            this._SelectedNodes = new List<AnimControlData>();

            this._iDragAnimItemSource = -1;
            this._DragControlAnimNodeSource = null;
            this._DragAnimNodeSource = null;

            // Subscribing before any graph exists means every control the editor creates later
            // gets this form's handlers.
            this._AnimationSystem.OnCreateGraphicalControl += OnCreateGraphicalControl;

            this._MenuAnimDataSource = null;
            this._iMenuNodeItemSource = -1;

            this._MovePanelPoint = new Point();

            // The wheel zooms whether it is turned over the form or over the property grid.
            this.MouseWheel += OnMouseWheelMove;
            this.propertyGrid1.MouseWheel += OnMouseWheelMove;

            // Needs _AnimationSystem to exist, since the menu rebuild clears and refills its
            // assembly list.
            RecreateAnimCreationContextMenu();
        }

        //Diversos Metodos Publicos
        public float GetAspectratio()
        {
            // Width over height of the top-left panel; with the designer sizes, 245 by 208, this
            // is about 1.18. A zero height gives infinity or NaN rather than an exception, because
            // this is float division.
            return (float)splitContainer3.Panel1.Width / (float)splitContainer3.Panel1.Height;
        }
        /// <summary>
        /// Returns IntPtr.Zero until the panel's window exists, instead of reading Handle, which
        /// would force the handle to be created.
        /// </summary>
        public IntPtr PanelHandle { get { if (!splitContainer3.Panel1.IsHandleCreated) { return IntPtr.Zero; } return splitContainer3.Panel1.Handle; } }
        public void RefreshPanel()
        {
            splitContainer1.Panel2.Refresh();
        }
        /// <summary>
        /// Hidden from property grids.
        /// </summary>
        [Browsable(false)]
        public Model CurrentModel
        {
            get { return _AnimationSystem.CurrentModel; }
        }
        /// <summary>
        /// Advances the underlying animation system by elapsedTime.
        /// </summary>
        public void UpdateAnimationSystem(TimeSpan elapsedTime, bool bRelativeToCurrentTime, Matrix matrixRootTransform)
        {
            _AnimationSystem.XMAnimationSystem.Update(elapsedTime);
        }

        /// <summary>
        /// Skinning matrices of the underlying animation system, for the host renderer.
        /// </summary>
        public Matrix[] GetAnimationSkinTransforms()
        {
            return _AnimationSystem.XMAnimationSystem.GetSkinTransforms();
        }
        public Matrix GetModelWorldTransform()
        {
            return _AnimationSystem.XMAnimationSystem.SkiningData.worldModelTransform;
        }

        //Funciones que controlan la interface

        //Dibuja el panel
        private void onPaintPanel(object sender, PaintEventArgs e)
        {
            // The link preview is drawn from the source connector to the latest drag point, under
            // the connections drawn next.
            if (this._DragControlAnimNodeSource != null)
            {
                _AnimationSystem.DrawCurve(e.Graphics, _DragBeginPoint, _DragEndPoint, Color.Black);
            }
            if (_AnimationSystem != null)
            {
                _AnimationSystem.DrawAllConections(e.Graphics);
                _AnimationSystem.DrawAnimationsTime ();
            }
            if (_bBoxSelecting)
            {
                // Normalised through GetCorrectRectangle, so dragging up or left still gives a
                // rectangle with positive size.
                e.Graphics.DrawRectangle (Pens.Black, GetCorrectRectangle (_DragBeginPoint, _MovePanelPoint));
            }
        }


        //Para mover el panel
        private void onPanelMouseMove(object sender, MouseEventArgs e)
        {
            // If link-drag state is still set when the panel sees a plain mouse move, that state
            // is discarded and no pan happens.
            if (_DragControlAnimNodeSource != null)
            {
                _iDragAnimItemSource = -1;
                _DragAnimNodeSource = null;
                _DragControlAnimNodeSource = null;
            }
            else if (!_bBoxSelecting)
            {
                // Left button held pans all controls by the movement since the last event; for
                // example, going from (100,50) to (110,45) pans by (10,-5).
                if (e.Button == MouseButtons.Left && !_DisableNextPanelMove)
                {
                    Point Delta = new Point(e.X - _MovePanelPoint.X, e.Y - _MovePanelPoint.Y);
                    _AnimationSystem.TranslateControls(Delta);
                }
                // The suppression only lasts for one move event.
                _DisableNextPanelMove = false;
            }
            // Updated on every move, including during box selection, where it is the moving
            // corner.
            _MovePanelPoint = e.Location;
        }

        //Para lo de arrastrar un link
        private void onDragOver(object sender, DragEventArgs e)
        {
            // Only acts during a link drag. The drag position comes in screen coordinates and is
            // converted to Panel2 coordinates, then Refresh redraws the curve. Node controls route
            // their DragOver here too.
            if (_DragControlAnimNodeSource != null)
            {
                _DragEndPoint = splitContainer1.Panel2.PointToClient(new Point(e.X, e.Y));
                splitContainer1.Panel2.Refresh();
            }
        }
        //Para salir
        private void exitToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.Close();
        }
        //Para que no se mueva el panel
        private void onContexMenuClosed(object sender, ToolStripDropDownClosedEventArgs e)
        {
            // Shared by the add-node menu and the node menu.
            _DisableNextPanelMove = true;
        }

        //Se esta cerrando
        private void onFormClosing(object sender, FormClosingEventArgs e)
        {
            // The form stays open if there are unsaved changes and the user answers No.
            if (!AskForConfirmation())
            {
                e.Cancel = true;
            }
        }

        private void OnMouseWheelMove(object sender, MouseEventArgs e)
        {
            // Negative delta zooms out, positive zooms in, and zero does nothing.
            if (e.Delta < 0)
                _AnimationSystem.ScaleControls(false);
            else if (e.Delta > 0)
                _AnimationSystem.ScaleControls(true);
        }

        /// <summary>
        /// Resets the selection and all cached sources before New or Open replaces the graph, so no
        /// field keeps pointing at nodes from the old graph.
        /// </summary>
        private void ClearCachedNode()
        {
            propertyGrid1.SelectedObject = null;

            this._SelectedNodes.Clear();
            this._DragAnimNodeSource = null;
            this._DragControlAnimNodeSource = null;
            this._MenuAnimDataSource = null;
        }

        /// <summary>
        /// Restores black captions, and clears the property grid only if it shows one of the
        /// deselected nodes.
        /// </summary>
        private void ClearSelectedNodes()
        {
            foreach (AnimControlData AnimData in this._SelectedNodes)
            {
                AnimData.AnimControl.CaptionColor = Color.Black;
                if (propertyGrid1.SelectedObject == AnimData.AnimNode)
                {
                    propertyGrid1.SelectedObject = null;
                }
            }

            this._SelectedNodes.Clear();
        }
        /// <summary>
        /// Builds a rectangle from any two opposite corners. For example, p1=(50,40) and p2=(20,70)
        /// give start (20,40) and size (30,30).
        /// </summary>
        private Rectangle GetCorrectRectangle(Point p1, Point p2)
        {
            Point StartPoint = new Point(p1.X, p1.Y);
            int iSizeX = p2.X - p1.X;
            int iSizeY = p2.Y - p1.Y;
            if (iSizeX < 0)
            {
                StartPoint.X = p2.X;
                iSizeX = -iSizeX;
            }
            if (iSizeY < 0)
            {
                StartPoint.Y = p2.Y;
                iSizeY = -iSizeY;
            }

            return new Rectangle(StartPoint, new Size(iSizeX, iSizeY));
        }

        /// <summary>
        /// Returns true when nothing has changed or the user picks Yes. No is the default button,
        /// so pressing Enter keeps the changes.
        /// </summary>
        private bool AskForConfirmation()
        {
            bool bRet = !_bNeedToAskConfirmation;

            if (!bRet)//If there are changes, then ask for confirmation.
            {
                DialogResult Ret = MessageBox.Show("All changes will be lost. Are you sure?", "Confirmation", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2);
                bRet = (Ret == DialogResult.Yes);
            }


            return bRet;
        }


        //Recreamos el menu contextual----------------

        private void RecreateAnimCreationContextMenu()
        {

            // Rebuilt from scratch on each call.
            contextMenuAddNodes.Items.Clear();

            ToolStripMenuItem NodesWithOutCategory = new ToolStripMenuItem("NoCategory");
            List<ToolStripMenuItem> NodesWithCategory = new List<ToolStripMenuItem>();

            // Cleared so the editor's assembly list matches exactly the assemblies scanned below.
            _AnimationSystem.m_AssemblyList.Clear();

            //Agregamos los nodos native
            Assembly Asm = Assembly.GetAssembly(typeof(AnimationNode));
            // Built-in node types come from the assembly that defines AnimationNode.
            AddAssemblyToList(Asm, NodesWithOutCategory, NodesWithCategory);

            //Agregamos los nodos custom
            string path = Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), "Content/Nodes");
            // Custom node DLLs are read from Content/Nodes next to the executable.
            // Directory.GetFiles throws if that folder does not exist.
            foreach (string tmpPath in Directory.GetFiles(path, "*.dll"))
            {
                String fullfilepath = Path.GetFullPath(tmpPath);
                // A DLL that fails to load is logged to the console and skipped.
                try
                {
                    Asm = Assembly.LoadFile(fullfilepath);
                }
                catch (Exception e)
                {
                    Asm = null;
                    Console.WriteLine("Error " + e.Message + " loading asembly " + fullfilepath);
                }

                if (Asm != null)
                {
                    AddAssemblyToList(Asm, NodesWithOutCategory, NodesWithCategory);
                }
            }


            //Ordenamos los nodos por orden alfabetico

            NodesWithCategory.Sort((ToolStripMenuItem x, ToolStripMenuItem y) => { return x.Text.CompareTo(y.Text); });
            //Add the categorie nodes first
            foreach (ToolStripMenuItem item in NodesWithCategory)
            {
                // Category submenus appear sorted by caption using culture-aware string
                // comparison; items inside a category keep discovery order.
                contextMenuAddNodes.Items.Add(item);
            }
            //And the uncategorized nodes last
            ToolStripItem[] ItemsWithOutCategory = new ToolStripItem[NodesWithOutCategory.DropDownItems.Count];
            // Copied to an array first, because adding a ToolStripItem to another collection
            // removes it from its current owner, which would change DropDownItems while it is
            // being iterated.
            NodesWithOutCategory.DropDownItems.CopyTo(ItemsWithOutCategory, 0);
            foreach (ToolStripItem item in ItemsWithOutCategory)
            {
                // Uncategorised items sit at top level after the categories; the "NoCategory"
                // holder itself is never shown.
                contextMenuAddNodes.Items.Add(item);
            }
        }

        /// <summary>
        /// Adds one menu item for each concrete AnimationNode subclass in asm, filed under that
        /// type's CategoryName (an empty name means uncategorised). It then records asm in the
        /// editor's assembly list, even when asm has no node types.
        /// </summary>
        private void AddAssemblyToList(Assembly asm, ToolStripMenuItem NodesWithOutCategory, List<ToolStripMenuItem> NodesWithCategory)
        {
            Type[] types = asm.GetTypes();

            foreach (Type type in types)
            {
                if (type.IsClass && !type.IsAbstract && type.IsSubclassOf(typeof(XMas.AnimationNode)))
                {
                    ToolStripMenuItem CategorieNode = null;
                    // A temporary instance, made with the type's parameterless constructor, is the
                    // only way here to read CategoryName; it is then discarded.
                    AnimationNode pAuxNode = (AnimationNode)asm.CreateInstance(type.FullName);
                    if (pAuxNode.CategoryName.Length == 0)
                    {
                        CategorieNode = NodesWithOutCategory;
                    }
                    else
                    {
                        //Check if the category menu is already created
                        foreach (ToolStripMenuItem item in NodesWithCategory)
                        {
                            // Matched by caption, so equal category names from different
                            // assemblies share one submenu.
                            if (item.Text == pAuxNode.CategoryName)
                            {
                                CategorieNode = item;
                                break;
                            }
                        }
                        //create the category menu and add it to the list
                        if (CategorieNode == null)
                        {
                            CategorieNode = new ToolStripMenuItem(pAuxNode.CategoryName);
                            NodesWithCategory.Add(CategorieNode);
                        }
                    }

                    // The caption is "Add " plus the short type name; a type named Walk gives "Add
                    // Walk". The Tag keeps the full name for AddNode.
                    ToolStripMenuItem pItem = new ToolStripMenuItem("Add " + type.Name);
                    pItem.Tag = type.FullName;
                    pItem.Click += new EventHandler(this.addAnimNodeToolStripMenuItem_Click);
                    CategorieNode.DropDownItems.Add(pItem);
                }
            }

            _AnimationSystem.m_AssemblyList.Add(asm);
        }

        //Cuando cambiamos el valor de un item
        //Cuando cambiamos un dato, reconstruyo el nodo
        private void onChangeValue(object s, PropertyValueChangedEventArgs e)
        {
            // After a property edit, the control of the node shown in the grid is rebuilt so it
            // matches the edited data. Nothing happens when no data is found for that node.
            AnimControlData Data = _AnimationSystem.GetAnimDataFromNode((AnimationNode)propertyGrid1.SelectedObject);
            if (Data != null)
            {
                _AnimationSystem.RecreateControl(Data);
            }
        }

        //Extensions que me define si un nodo fue selecionado
        private void onClickAnimNode(AnimNodeControl pSourceNode)
        {
            // Selection events are replayed as a left click at (0,0), so they follow the same
            // toggle rules as a caption click, including the _bWasMovingNode check.
            OnAnimNodeClickCaption(pSourceNode, new MouseEventArgs(MouseButtons.Left, 1, 0, 0, 0));
        }

        //Extansion que me define que un nodo de muevo
        private void OnAnimNodeMove(AnimNodeControl pDestNode, Point pDelta)
        {
            {
                // If the dragged node is part of the selection, the whole selection moves by the
                // same delta; otherwise only the dragged node moves.
                AnimControlData DestData = _AnimationSystem.GetAnimDataFromControl(pDestNode);
                if (this._SelectedNodes.Contains(DestData))
                {
                    foreach (AnimControlData AnimData in this._SelectedNodes)
                    {
                        Point CurrPoint = AnimData.AnimControl.Location;
                        // New location is old plus delta; for example, (100,80) plus (5,-3) gives
                        // (105,77).
                        Point NewPoint = new Point(CurrPoint.X + pDelta.X, AnimData.AnimControl.Location.Y + pDelta.Y);
                        AnimData.AnimControl.Location = NewPoint;
                        AnimData.AnimControl.BringToFront();
                    }
                    // Tells OnAnimNodeClickCaption to ignore the click that ends this drag.
                    this._bWasMovingNode = true;
                    splitContainer1.Panel2.Refresh();
                    _bNeedToAskConfirmation = true;
                }
                else//Only move the current selected node
                {
                    Point CurrPoint = DestData.AnimControl.Location;
                    Point NewPoint = new Point(CurrPoint.X + pDelta.X, DestData.AnimControl.Location.Y + pDelta.Y);
                    DestData.AnimControl.Location = NewPoint;
                    DestData.AnimControl.BringToFront();
                    this._bWasMovingNode = true;
                    splitContainer1.Panel2.Refresh();
                    _bNeedToAskConfirmation = true;
                }
            }
        }

        //Extenion para crear un nuevo link
        private void OnBeginCreateConection(AnimNodeControl pSourceNode, int iIdx)
        {
            // The curve starts at the connector and has zero length until onDragOver reports a
            // position.
            this._DragBeginPoint = pSourceNode.GetConectionIdxPosition(iIdx);
            _DragEndPoint = _DragBeginPoint;

            AnimControlData SourceData = _AnimationSystem.GetAnimDataFromControl(pSourceNode);
            // Drag state is recorded only for a valid output index; otherwise it is left as it
            // was.
            if (SourceData != null && SourceData.AnimNode != null && iIdx >= 0 && iIdx < SourceData.AnimNode.ItemList.Count)
            {
                this._iDragAnimItemSource = iIdx;
                this._DragAnimNodeSource = SourceData.AnimNode;
                this._DragControlAnimNodeSource = pSourceNode;
            }
        }
        //Extenion para acabar link
        private void OnEndCreateConection(AnimNodeControl pDestNode)
        {
            AnimControlData DestData = _AnimationSystem.GetAnimDataFromControl(pDestNode);
            // Links only when a source is pending and the target is a different control, so no
            // node is linked to itself by this path.
            if (DestData != null && DestData.AnimNode != null && _iDragAnimItemSource != -1 &&
                _DragControlAnimNodeSource != null && pDestNode != null && _DragControlAnimNodeSource != pDestNode)
            {
                _AnimationSystem.XMAnimationSystem.LinkTwoNodes(_DragAnimNodeSource, _iDragAnimItemSource, DestData.AnimNode);
                _bNeedToAskConfirmation = true;
            }

            // The drag state is reset whether or not a link was made.
            _iDragAnimItemSource = -1;
            this._DragControlAnimNodeSource = null;
            _DragAnimNodeSource = null;
        }

        //Extenion para borrar link
        private void OnDelteOutComing(AnimNodeControl pSourceNode, int iIdxChild)
        {
            AnimControlData SourceData = _AnimationSystem.GetAnimDataFromControl(pSourceNode);
            if (SourceData != null && SourceData.AnimNode != null)
            {
                // Removes the outgoing connection of a single child index.
                SourceData.AnimNode.DestroyOutcomeNodeConnection(iIdxChild);
                _bNeedToAskConfirmation = true;
            }
        }

        //Extenion para borrar todos los links
        private void OnDelteInComing(AnimNodeControl pSourceNode)
        {
            AnimControlData SourceData = _AnimationSystem.GetAnimDataFromControl(pSourceNode);
            if (SourceData != null && SourceData.AnimNode != null)
            {
                // Removes every incoming connection of the node.
                SourceData.AnimNode.DestroyIncomeNodeConnections();
                _bNeedToAskConfirmation = true;
            }
        }
        private void OnItemNodeMouseDown(AnimNodeControl pSourceControl, int iIdxChild, Point ControlPosition)
        {
            AnimControlData SourceData = _AnimationSystem.GetAnimDataFromControl(pSourceControl);
            // The child menu opens only for nodes whose child list may change and for a valid
            // index; the target is stored for the menu item handlers.
            if (SourceData != null && SourceData.AnimNode != null && !SourceData.AnimNode.FixedChildren && iIdxChild >= 0 && iIdxChild < SourceData.AnimNode.ItemList.Count)
            {
                this._MenuAnimDataSource = SourceData;
                this._iMenuNodeItemSource = iIdxChild;
                contextMenuItemNodes.Show(splitContainer1.Panel2, ControlPosition);
            }

        }
        /// <summary>
        /// A left click toggles selection, and a right click opens the node menu. The click that
        /// finishes a node drag only clears _bWasMovingNode.
        /// </summary>
        private void OnAnimNodeClickCaption(AnimNodeControl pSourceControl, MouseEventArgs e)
        {
            if (_bWasMovingNode)
            {
                _bWasMovingNode = false;
            }
            else
            {
                AnimControlData SourceData = _AnimationSystem.GetAnimDataFromControl(pSourceControl);
                if (SourceData != null && SourceData.AnimNode != null)
                {
                    if (e.Button == MouseButtons.Left)
                    {
                        // Without Ctrl the selection is cleared first, so a plain click on a
                        // selected node leaves it as the only selection, not deselected.
                        if ((Control.ModifierKeys & Keys.Control) != Keys.Control)
                        {
                            ClearSelectedNodes();
                        }
                        if (this._SelectedNodes.Contains(SourceData))
                        {
                            this._SelectedNodes.Remove(SourceData);
                            SourceData.AnimControl.CaptionColor = Color.Black;
                            if (propertyGrid1.SelectedObject == SourceData.AnimNode)
                            {
                                propertyGrid1.SelectedObject = null;
                            }
                        }
                        else
                        {
                            SourceData.AnimControl.CaptionColor = Color.Yellow;
                            this._SelectedNodes.Add(SourceData);
                            // The property grid follows the most recently selected node.
                            propertyGrid1.SelectedObject = SourceData.AnimNode;
                            propertyGrid1.Refresh();
                            SourceData.AnimControl.BringToFront();
                        }
                    }
                    else if (e.Button == MouseButtons.Right)
                    {
                        _MenuAnimDataSource = SourceData;
                        // e.Location is relative to the control, so the control's Location is
                        // added to get panel coordinates; for example, a control at (200,100)
                        // clicked at (15,8) gives (215,108).
                        Point pMenuPoint = new Point(pSourceControl.Location.X + e.Location.X, pSourceControl.Location.Y + e.Location.Y);
                        contextMenuNode.Show(splitContainer1.Panel2, pMenuPoint);
                    }
                }
            }
        }

        //Funciones que controlan la animacion -----------------------
        //Cuando se crea un nuevo control de animacion grafico.
        private void OnCreateGraphicalControl(AnimControlData AnimData)
        {
            // All node control events are routed to this form's handlers.
            AnimData.AnimControl.OnAnimNodeSelected += new AnimNodeControl.ControlActionDelegate(onClickAnimNode);
            AnimData.AnimControl.OnAnimNodeMoves += new AnimNodeControl.ControlActionDelegateMove(OnAnimNodeMove);
            AnimData.AnimControl.OnBeginCreateConection += new AnimNodeControl.ChildActionDelegate(OnBeginCreateConection);
            AnimData.AnimControl.OnEndCreateConection += new AnimNodeControl.ControlActionDelegate(OnEndCreateConection);
            AnimData.AnimControl.OnDelteInComing += new AnimNodeControl.ControlActionDelegate(OnDelteInComing);
            AnimData.AnimControl.OnDelteOutComing += new AnimNodeControl.ChildActionDelegate(OnDelteOutComing);
            AnimData.AnimControl.OnItemNodeMouseDown += new AnimNodeControl.ChildActionMouseDelegate (OnItemNodeMouseDown);
            AnimData.AnimControl.DragOver += new DragEventHandler(onDragOver);
            AnimData.AnimControl.OnClickCaption += new AnimNodeControl.ControlActionMouseDelegate (OnAnimNodeClickCaption);

            // Each reported control marks the graph as changed.
            _bNeedToAskConfirmation = true;
        }

        //Cuando le doy click en un espacio vacio
        private void onClickOnPanel(object sender, MouseEventArgs e)
        {
            ////Si es click Derecho lo creo
            if (e.Button == MouseButtons.Right)
            {
                //Si no es momento de borrar un item
                if (this._MenuAnimDataSource == null)
                {
                    // The click point is remembered as the place for the new node.
                    this._MenuPoint = new Point(e.X, e.Y);
                    contextMenuAddNodes.Show(splitContainer1.Panel2, this._MenuPoint);
                }

            }
            //Limpio la selecion
            else if (e.Button == MouseButtons.Left)
            {
                // Ctrl plus left click, with no link drag pending, starts a selection box; a plain
                // left click clears the selection and the menu target.
                if ((Control.ModifierKeys & Keys.Control) == Keys.Control && this._DragControlAnimNodeSource == null)
                {
                    this._DragBeginPoint = new Point(e.X, e.Y);
                    this._bBoxSelecting = true;
                }
                else
                {
                    ClearSelectedNodes();
                    this._MenuAnimDataSource = null;
                }
            }

        }
        private void onReleaseOnPanel(object sender, MouseEventArgs e)
        {
            if (_bBoxSelecting)
            {
                // The box runs from the press point to the last mouse position, and
                // SelectControlsInRectangle is given _SelectedNodes to fill.
                _AnimationSystem.SelectControlsInRectangle(GetCorrectRectangle(_DragBeginPoint, _MovePanelPoint), this._SelectedNodes);
                this._bBoxSelecting = false;
            }
        }

        private void addAnimNodeToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The Tag holds the full type name set in AddAssemblyToList.
            ToolStripMenuItem SourceItem = (ToolStripMenuItem)sender;

            // The new node is placed where the add-node menu was opened.
            AnimControlData NewAnimItem = _AnimationSystem.AddNode(this._MenuPoint, (string)SourceItem.Tag, true);

            if (NewAnimItem != null)
            {
                NewAnimItem.AnimControl.BringToFront();
            }

            return;
        }
        private void addNodeToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (this._MenuAnimDataSource != null && this._MenuAnimDataSource.AnimNode != null)
            {
                // The new child is named from the current count; with 3 children it becomes
                // "Element 3". The control is then rebuilt to show it.
                this._MenuAnimDataSource.AnimNode.AddChild("Element " + this._MenuAnimDataSource.AnimNode.ItemList.Count, 0.0f);
                this._AnimationSystem.RecreateControl(this._MenuAnimDataSource);
            }

            // The menu target is cleared and the graph marked changed even when nothing was added.
            this._MenuAnimDataSource = null;
            this._iMenuNodeItemSource = -1;
            _bNeedToAskConfirmation = true;
        }
        private void delteChildToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (this._MenuAnimDataSource != null && this._MenuAnimDataSource.AnimNode != null)
            {
                // Uses the child index checked when OnItemNodeMouseDown opened this menu.
                this._MenuAnimDataSource.AnimNode.RemoveChild(this._iMenuNodeItemSource);
                this._AnimationSystem.RecreateControl(this._MenuAnimDataSource);
            }

            this._iMenuNodeItemSource = -1;
            this._MenuAnimDataSource = null;
            _bNeedToAskConfirmation = true;
        }

        private void renameChildToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (this._MenuAnimDataSource != null && this._MenuAnimDataSource.AnimNode != null && this._iMenuNodeItemSource >= 0 && this._iMenuNodeItemSource < this._MenuAnimDataSource.AnimNode.ItemList.Count)
            {
                // frmInput edits the item in a modal dialog; the control is rebuilt afterwards
                // whatever the dialog returned.
                AnimationNodeItem pItem = this._MenuAnimDataSource.AnimNode.ItemList[this._iMenuNodeItemSource];
                frmInput pInput = new frmInput(pItem);
                pInput.ShowDialog(splitContainer1.Panel2);
                this._AnimationSystem.RecreateControl(this._MenuAnimDataSource);
            }

            this._iMenuNodeItemSource = -1;
            this._MenuAnimDataSource = null;
            _bNeedToAskConfirmation = true;
        }


        //Funcion para los menus contextuales--
        private void contextMenuStrip2_Closed(object sender, ToolStripDropDownClosedEventArgs e)
        {
            // If an item was clicked, the targets are left for that item's handler, which clears
            // them itself.
            if (e.CloseReason != ToolStripDropDownCloseReason.ItemClicked)
            {
                this._iMenuNodeItemSource = -1;
                this._MenuAnimDataSource = null;
            }
            _DisableNextPanelMove = true;
        }
        private void onDeleteNode(object sender, EventArgs e)
        {
            // An unselected menu target is deleted on its own. If the target is part of the
            // selection, or there is no target, the whole selection is deleted instead.
            if (_MenuAnimDataSource != null && !_SelectedNodes.Contains(_MenuAnimDataSource))
            {
                if (propertyGrid1.SelectedObject != null && propertyGrid1.SelectedObject == _MenuAnimDataSource.AnimNode)
                {
                    propertyGrid1.SelectedObject = null;
                }

                _AnimationSystem.DeleteNode(_MenuAnimDataSource);
                _bNeedToAskConfirmation = true;
            }
            else//Deleting multiple nodes
            {
                foreach (AnimControlData AnimData in this._SelectedNodes)
                {
                    if (propertyGrid1.SelectedObject != null && propertyGrid1.SelectedObject == AnimData.AnimNode)
                    {
                        propertyGrid1.SelectedObject = null;
                    }
                    // Clears the menu target when it is among the deleted nodes.
                    if (this._MenuAnimDataSource == AnimData)
                    {
                        this._MenuAnimDataSource = null;
                    }
                    
                    _AnimationSystem.DeleteNode(AnimData);
                    _bNeedToAskConfirmation = true;
                }
                this._SelectedNodes.Clear();
            }
        }
        private void cloneNodeToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The current captions are reset, CloneNodes works on the list, and whatever the list
            // holds afterwards is painted yellow as the selection.
            foreach (AnimControlData AnimData in this._SelectedNodes)
            {
                AnimData.AnimControl.CaptionColor = Color.Black;
            }
            this._AnimationSystem.CloneNodes (this._SelectedNodes);
            foreach (AnimControlData AnimData in this._SelectedNodes)
            {
                AnimData.AnimControl.CaptionColor = Color.Yellow;
            }
            _MenuAnimDataSource = null;
        }
        private void cloneBranchToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (_MenuAnimDataSource != null)
            {
                foreach (AnimControlData AnimData in this._SelectedNodes)
                {
                    AnimData.AnimControl.CaptionColor = Color.Black;
                }
                this._SelectedNodes.Clear();
                // CloneBranch fills the emptied list, and those nodes become the new selection.
                _AnimationSystem.CloneBranch(_MenuAnimDataSource, this._SelectedNodes);
                foreach (AnimControlData AnimData in this._SelectedNodes)
                {
                    AnimData.AnimControl.CaptionColor = Color.Yellow;
                }
                _MenuAnimDataSource = null;

            }
        }

        private void deleteBranchToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (_MenuAnimDataSource != null)
            {
                foreach (AnimControlData AnimData in this._SelectedNodes)
                {
                    AnimData.AnimControl.CaptionColor = Color.Black;
                }
                this._SelectedNodes.Clear();

                // The grid is cleared unconditionally, since the branch may contain the node it
                // shows.
                propertyGrid1.SelectedObject = null;
                _AnimationSystem.DeleteBranch(_MenuAnimDataSource);
                _MenuAnimDataSource = null;
                _bNeedToAskConfirmation = true;
            }
        }


        //Funciones para el menu del File
        private void newToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if(AskForConfirmation())
            {
                // Cached nodes are dropped before the graph is replaced.
                ClearCachedNode();

                _AnimationSystem.NewFile();

                // Cleared after NewFile returns, so anything flagged during NewFile itself is
                // discarded.
                _bNeedToAskConfirmation = false;
            }
        }

        private void saveToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // A relative path, resolved against the current working directory.
            saveFileDialog1.InitialDirectory = @".\Content";
            saveFileDialog1.FileName = "AnimGraph.xmas";
            saveFileDialog1.Filter = "XMas files (*.xmas)|*.xmas";
            if (saveFileDialog1.ShowDialog() == DialogResult.OK)
            {
                _AnimationSystem.SaveToFile(saveFileDialog1.FileName);
                // The graph is clean only if the user confirmed the save.
                _bNeedToAskConfirmation = false;
            }

        }
        private void abrirToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (AskForConfirmation())
            {
                openFileDialog1.InitialDirectory = @".\Content";
                openFileDialog1.Filter = "XMas files (*.xmas)|*.xmas";
                // Cleared because the designer left the placeholder "openFileDialog1" in this
                // field.
                openFileDialog1.FileName = "";
                if (openFileDialog1.ShowDialog() == DialogResult.OK)
                {
                    ClearCachedNode();

                    _AnimationSystem.LoadFromFile(openFileDialog1.FileName);

                    _bNeedToAskConfirmation = false;
                }

                // Suppresses the panel pan after the dialog, whether or not a file was opened.
                _DisableNextPanelMove = true;
            }
        }

        //Para cargar un item 
        private void importNewModelToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The shared open dialog is reconfigured here; FilterIndex is 1-based, so 1 selects
            // "All Supported".
            openFileDialog1.InitialDirectory = @".\Content";
            openFileDialog1.Filter = "All Supported|*.csf;*.xnb;*.fbx|Cal3D files (*.csf)|*.csf|FBX files (*.fbx)|*.fbx|Compiled (*.xnb)|*.xnb"; ;
            openFileDialog1.FilterIndex = 1;
            openFileDialog1.FileName = "";
            if (openFileDialog1.ShowDialog() == DialogResult.OK)
            {
                // Importing a model does not change the dirty flag here.
                _AnimationSystem.ImportModel(openFileDialog1.FileName);
            }
        }

        private void aboutToolStripMenuItem_Click(object sender, EventArgs e)
        {
            AboutBox pAux = new AboutBox();
            pAux.ShowDialog(this);
        }

        //Despues de dar click en un MenuButton
        private void onMainMenuClosed(object sender, EventArgs e)
        {
            // Shared by the File, Model and Help menus.
            _DisableNextPanelMove = true;
        }

        //Para el boton de escala menos
        private void toolStripButtonScaleMinus_Click(object sender, EventArgs e)
        {
            // Same zoom step as turning the mouse wheel down.
            _AnimationSystem.ScaleControls(false);
        }
        private void toolStripButtonScalePlus_Click(object sender, EventArgs e)
        {
            // Same zoom step as turning the mouse wheel up.
            _AnimationSystem.ScaleControls(true);
        }
        private void toolStripButtonReset_Click(object sender, EventArgs e)
        {
            _AnimationSystem.ResetView();
        }
    }
}
