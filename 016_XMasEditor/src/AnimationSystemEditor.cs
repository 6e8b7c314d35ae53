/*
 * Keeps an animation graph (XMAnimationSystem) and a set of on-screen node controls in step,
 * pairing each AnimationNode with its AnimNodeControl in a map keyed by the node's Guid. New nodes
 * are created by type name from the registered assemblies, added to the system, and then handed to
 * AddAnimControl. Loading replaces the whole system, disposes the old controls, re-imports or
 * re-attaches the skinned model, and rebuilds one control per node at its saved editor position.
 * Saving goes the other way and writes each control's location back into the node before
 * serializing. m_AssemblyList must be filled before AddNode or either load method can resolve node
 * types.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using AnimationControls;
using XMas;

using System.Xml.Serialization;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;

using System.Reflection;
using System.Xml;

using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;

using WinFormsContentLoading;
using Point = System.Drawing.Point;
using Rectangle = System.Drawing.Rectangle;
using Color = System.Drawing.Color;


namespace XMasEditor
{
    public partial class AnimationSystemEditor
    {
        //This is our custom delegate declaration.
        public delegate void ControlDataDelegate(AnimControlData AnimData);
        
        //Declare our Delegate
        //This is just like declaring a variable of a particular type.
        //The reason we made a custom delegate type earlier is because Events are of the specific delegate type.
        ControlDataDelegate _CreateControlHandler;

        //This is our Event.
        //This is also just like declaring a variable of a particular type
        //but this time the type we are declaring is our delegate and we're also using the event keyword to make it a special
        //event variable.
        public event ControlDataDelegate OnCreateGraphicalControl
        {
            // Marked Synchronized, so add and remove calls on the same editor run one at a time
            // instead of racing on the shared delegate field.
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add
            {
                _CreateControlHandler += value;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove
            {
                _CreateControlHandler -= value;
            }
        }     
     

        /// <summary>
        /// Keyed by AnimationNode.ID. GetAnimDataFromNode looks entries up directly, and
        /// GetAnimDataFromControl reaches the same key through the control's Tag, so every
        /// control's Tag must hold its node's Guid.
        /// </summary>
        Dictionary<Guid, AnimControlData> _AnimControlMap;
        /// <summary>
        /// Receives every Refresh after controls move, scale or change value so that connection
        /// curves are repainted. It also owns the wait form during imports and becomes the parent
        /// of cloned controls.
        /// </summary>
        Control _controlParent;
        XMAnimationSystem _XMAnimationSystem;

        /// <summary>
        /// Searched in order by AddNode, and passed to XMAnimationSystem.SetAssemblyList and
        /// XMasBinder so that deserialized node types can be resolved.
        /// </summary>
        public List<Assembly> m_AssemblyList;
        
        /// <summary>
        /// Supplied by the caller and unloaded at the start of every import, which disposes
        /// whatever model it held before.
        /// </summary>
        ContentManager _ContentManager;
        ContentBuilder _ContentBuilder;
        Model _CurrentModel;
        /// <summary>
        /// Path of the last model whose import produced a Model, or empty when there is none.
        /// LoadFromFile compares it with the saved path to skip a redundant re-import.
        /// </summary>
        string _sModelPath;
        

        public AnimationSystemEditor(Control ParentControl, ContentManager ContentManager)
        {
            _AnimControlMap = new Dictionary<Guid, AnimControlData>();
            _controlParent = ParentControl;
            _XMAnimationSystem = new XMAnimationSystem();
            m_AssemblyList = new List<Assembly>();
            _ContentBuilder = new ContentBuilder();
            _ContentManager = ContentManager;
            _sModelPath = "";
            _CurrentModel = null;
        }

        public XMAnimationSystem XMAnimationSystem
        {
            get
            {
                return _XMAnimationSystem;
            }
        }
        
        public Model CurrentModel
        {
            get
            {
                return _CurrentModel;
            }
        }        

        /// <summary>
        /// Each step of ScaleFactor multiplies sizes by 10/9 going up or by 0.9 going down, raised
        /// to the number of steps. From 0 to 1 this gives about 1.111, and from 0 to -1 it gives
        /// 0.9. Because 0.9 × 10/9 = 1, stepping down and then back up restores the original size.
        /// Equal scales give Pow(0.9, 0) = 1.
        /// </summary>
        private SizeF CalcScale(int ipreviusScale, int iNewScale)
        {
            float vTemp = iNewScale - ipreviusScale;
            float fRate = 0.9f;

            if (vTemp > 0)
            {
                fRate = 10f / 9f;
            }
            // Incremento (ipreviusScale - iNewScale) logaritmicamente
            vTemp = (float)Math.Pow(fRate, Math.Abs(vTemp));

            SizeF vTempFactor = new SizeF(vTemp, vTemp);

            return vTempFactor;
        }

        /// <summary>
        /// Disposes the controls and empties the map, but leaves the nodes in _XMAnimationSystem
        /// alone. Callers replace the system right afterwards.
        /// </summary>
        private void ClearAllControls()
        {
            if (_AnimControlMap != null)
            {
                foreach (KeyValuePair<Guid, AnimControlData> AnimData in _AnimControlMap)
                {
                    if (AnimData.Value.AnimControl != null)
                    {
                        AnimData.Value.AnimControl.Dispose();
                    }
                }
                _AnimControlMap.Clear();
            }
        }

        /// <summary>
        /// Creates one parented control per node at its stored EditorX/EditorY. Entries already in
        /// the map are dropped without being disposed, which is why both load methods call
        /// ClearAllControls before reaching this.
        /// </summary>
        private void RecreateMap()
        {
            _AnimControlMap.Clear();
            
            foreach (AnimationNode AnimNode in _XMAnimationSystem.AnimNodeList)
            {
                Point vPosition = new Point(AnimNode.EditorX, AnimNode.EditorY);
                AddAnimControl(vPosition, AnimNode, true);
            }
            if (_controlParent != null)
            {
                _controlParent.Refresh();
            }
        }

        /// <summary>
        /// Deletes in post-order: every connected child branch is removed before the node that
        /// points to it. A destination with no map entry yields null, and the guard above skips it.
        /// </summary>
        private void DeleteBranchRecursive(AnimControlData AnimData)
        {
            if (AnimData != null && AnimData.AnimNode != null)
            {
                foreach (AnimationNodeItem vItem in AnimData.AnimNode.ItemList)
                {
                    if (vItem.AnimNodeDestination != null)
                    {
                        AnimControlData ChildData = GetAnimDataFromNode(vItem.AnimNodeDestination);
                        DeleteBranchRecursive(ChildData);
                    }
                }
                DeleteNode(AnimData);
            }
        }

        /// <summary>
        /// Creates a node of the same runtime type, copies its writable properties, matches its
        /// item texts and slider value, and hooks it to parentClone at slot iIdxParent. When
        /// bCreateChilds is set, it recurses into every connected child. Each clone is appended to
        /// selectedList. Branch clones are created without a parent (bSetParent is !bCreateChilds),
        /// and CloneBranch parents them all at the end.
        /// </summary>
        private void CloneBranchRecursive(AnimControlData AnimData,
            AnimationNode parentClone, int iIdxParent, List<AnimControlData> selectedList, bool bCreateChilds)
        {
            if (AnimData == null || AnimData.AnimNode == null)
            {
                return;
            }

            // Offsets the clone 10 pixels right and down, so an original at (100,40) gets a copy
            // at (110,50).
            Point vDesp = new Point(AnimData.AnimControl.Location.X + 10, AnimData.AnimControl.Location.Y + 10);
            AnimControlData vNewData = AddNode(vDesp, AnimData.AnimNode.GetType().FullName, !bCreateChilds);
            if (vNewData != null && vNewData.AnimNode != null)
            {
                // es el ultimo en la lista
                selectedList.Add(vNewData);
                // Raises the clone above the original it overlaps.
                vNewData.AnimControl.BringToFront();
                
                CloneProperties(AnimData.AnimNode, vNewData.AnimNode);

                if (parentClone != null)
                {
                    // Connects the clone into its parent's clone at the same item index the
                    // original used, so the cloned tree mirrors the original slot layout.
                    vNewData.AnimNode.CreateNodeConnection(parentClone, iIdxParent);
                }
                for (int iItem = 0; iItem < AnimData.AnimNode.ItemList.Count; iItem++)
                {
                    AnimationNodeItem vItem = AnimData.AnimNode.ItemList[iItem];
                    // The new node may already own default items. Existing slots are renamed, and
                    // a missing slot is appended with weight 0. For example, if the original has 3
                    // items and the fresh node has 2, items 0 and 1 are renamed and item 2 is
                    // added.
                    if (vNewData.AnimNode.ItemList.Count == iItem)
                    {
                        vNewData.AnimNode.AddChild(vItem.Text, 0.0f);
                    }
                    else
                    {
                        vNewData.AnimNode.ItemList[iItem].Text = vItem.Text;
                    }
                    // With bCreateChilds false, only this node is copied and its slots stay
                    // unconnected.
                    if (vItem.AnimNodeDestination != null && bCreateChilds)
                    {
                            AnimControlData ChildData = GetAnimDataFromNode(vItem.AnimNodeDestination);
                            CloneBranchRecursive(ChildData, vNewData.AnimNode, iItem, selectedList, true);
                    }
                }

                vNewData.AnimControl.SliderValue = AnimData.AnimControl.SliderValue; // esto incluye al HandleSliderMove
                vNewData.AnimNode.HandleSliderMove(AnimData.AnimControl.SliderValue);
                // Rebuilds the title and elements because the item texts and properties changed
                // after the control was created.
                RecreateControl(vNewData);
            }
        }

        /// <summary>
        /// Assigns every writable public property of the source to the destination through
        /// reflection. Nodes of different runtime types are left untouched.
        /// </summary>
        private void CloneProperties(AnimationNode srcNode, AnimationNode destNode)
        {
            if (srcNode.GetType() != destNode.GetType())
            {
                return;
            }
            PropertyInfo[] vProperties = srcNode.GetType().GetProperties();
            for (int iProp = 0; iProp < vProperties.Length; iProp++)
            {
                if (vProperties[iProp].CanWrite)
                {
                    vProperties[iProp].SetValue(destNode, vProperties[iProp].GetValue(srcNode,null), null);
                }
            }
        }

        /// <summary>
        /// Unloads current content and registers the file with an importer/processor pair chosen by
        /// extension (.CSF or .FBX, case-insensitive). Any other extension registers nothing. It
        /// then builds and, on an empty result message, loads the asset named "Model". On failure
        /// the message is shown and _CurrentModel stays null.
        /// </summary>
        private void ImportSourceModel(string strPath)
        {
            frmWait vWait = new frmWait();
            vWait.Show(_controlParent);
            _controlParent.Refresh();

            vWait.Refresh();
            vWait.BringToFront();
            _controlParent.Cursor = Cursors.WaitCursor;
            // Cleared before Unload so that a failed build leaves no reference to disposed
            // content.
            _CurrentModel = null;

            _ContentManager.Unload();
            _XMAnimationSystem.ModelPath = "";
            _ContentBuilder.Clear();

            string ext = Path.GetExtension(strPath).ToUpper();
            if (ext == ".CSF")
            {
                _ContentBuilder.Add(strPath, "Model", "CCald3DImporter", "CCald3DProcess");
            }
            else if (ext == ".FBX")
            {
                _ContentBuilder.Add(strPath, "Model", "FbxImporter", "SkinnedModelProcessor");
            }
            string vPathwayExe = System.IO.Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location);
            // The SkinnedModel files are copied from the executable's Content folder into the
            // build directory before Build runs. Overwrite is true so that repeated imports
            // replace them.
            System.IO.File.Copy(Path.Combine(vPathwayExe, "Content/SkinnedModel.xnb"), Path.Combine(_ContentBuilder.BuildDirectory, "SkinnedModel.xnb"), true);
            System.IO.File.Copy(Path.Combine(vPathwayExe, "Content/SkinnedModel.fx"), Path.Combine(_ContentBuilder.BuildDirectory, "SkinnedModel.fx"), true);
            
            string message = _ContentBuilder.Build();
            _controlParent.Refresh();

            if (string.IsNullOrEmpty(message))
            {
                // The asset name "Model" must match the name passed to _ContentBuilder.Add above.
                _ContentManager.RootDirectory = _ContentBuilder.OutputDirectory;
                _CurrentModel = _ContentManager.Load<Model>("Model");
            }
            else
            {
                _controlParent.Cursor = Cursors.Default;
                MessageBox.Show(message, "Error");
            }
            _controlParent.Cursor = Cursors.Default;
            vWait.Close();
            vWait.Dispose();
        }

        /// <summary>
        /// Points the ContentManager at the file's folder and loads it by file name without
        /// extension, so "C:\a\hero.xnb" loads asset "hero" from "C:\a". A copy of SkinnedModel.xnb
        /// is placed beside it for the load and deleted afterwards whether or not the load
        /// succeeded. Only exceptions from Load are caught.
        /// </summary>
        private void ImportCompiledModel(string strPath)
        {
            _ContentManager.Unload();            
            _ContentManager.RootDirectory = System.IO.Path.GetDirectoryName(strPath);
            string vContentFile = System.IO.Path.GetFileNameWithoutExtension(strPath);
            string vPathwayExe = System.IO.Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location);
            System.IO.File.Copy(Path.Combine(vPathwayExe, "Content/SkinnedModel.xnb"), Path.Combine(_ContentManager.RootDirectory, "SkinnedModel.xnb"), true);
            try
            {
                _CurrentModel = _ContentManager.Load<Model>(vContentFile);
            }
            catch (Exception e)
            {
                _CurrentModel = null;
                MessageBox.Show(e.Message + "\r\n" + e.InnerException, "Load fails");
            }
            System.IO.File.Delete(Path.Combine(_ContentManager.RootDirectory, "SkinnedModel.xnb"));
        }

        // Scrollea todos los controles
        public void TranslateControls(Point vDeltaMove)
        {
            // Shifts every control by the same delta; negative values move controls left or up.
            Point vNewPos;
            foreach (KeyValuePair<Guid, AnimControlData> AnimData in _AnimControlMap)
            {
                if (AnimData.Value.AnimControl != null)
                {
                    vNewPos = new Point(AnimData.Value.AnimControl.Location.X + vDeltaMove.X, AnimData.Value.AnimControl.Location.Y + vDeltaMove.Y);
                    AnimData.Value.AnimControl.Location = vNewPos;
                }
            }
            // lo hacemos para borrar todas las lineas que no quedaron pintadas
            _controlParent.Refresh();
        }

        // Marca de un color especifico a todos los controles que tocan el rectangulo de seleccion
        public void SelectControlsInRectangle(Rectangle selecRectangle, List<AnimControlData> selectedList)
        {
            // Any overlap with the rectangle selects a control, and entries already in the list
            // are skipped so none is added twice. The list is only appended to, never cleared
            // here.
            Rectangle vRectControl;
            foreach (KeyValuePair<Guid, AnimControlData> AnimData in _AnimControlMap)
            {
                if (AnimData.Value.AnimControl != null)
                {
                    vRectControl =  new Rectangle(AnimData.Value.AnimControl.Location, AnimData.Value.AnimControl.Size);
                    // si intersecta con el rectangulo y no esta ya en la lista
                    if (selecRectangle.IntersectsWith(vRectControl) && !selectedList.Contains(AnimData.Value))
                    {
                        AnimData.Value.AnimControl.CaptionColor = Color.Yellow;
                        selectedList.Add(AnimData.Value);
                    }
                 }
            }
            // lo hacemos para borrar todas las lineas que no quedaron pintadas
            _controlParent.Refresh();
        }

        /// <summary>
        /// ScaleFactor is held between -5 and 3. At either bound the request changes nothing and no
        /// refresh happens. For example, pressing up at 3 leaves it at 3. Control.Scale(SizeF)
        /// scales both location and size.
        /// </summary>
        public void ScaleControls(bool ToUp)
        {
            int iNewScale = _XMAnimationSystem.ScaleFactor;
            if (ToUp && _XMAnimationSystem.ScaleFactor < 3)
            {
                iNewScale++;
            }
             else if (!ToUp && _XMAnimationSystem.ScaleFactor > -5)
            {
                iNewScale--;
            }
            if (iNewScale != _XMAnimationSystem.ScaleFactor)
            {
                SizeF vTempFactor = CalcScale(_XMAnimationSystem.ScaleFactor, iNewScale);
                // hacemos scale up
                foreach (KeyValuePair<Guid, AnimControlData> AnimData in _AnimControlMap)
                {
                    if (AnimData.Value.AnimControl != null)
                    {
                        AnimData.Value.AnimControl.Scale(vTempFactor);
                    }
                }
             
                // Stored only after scaling so that the next CalcScale measures the step from the
                // scale the controls actually have.
                _XMAnimationSystem.ScaleFactor = iNewScale;
                _controlParent.Refresh();
            }
        }

        /// <summary>
        /// Translates the whole graph so the start node, or the first node when no start is set,
        /// lands at (3,3). A start control at (250,90) gives a delta of (-247,-87).
        /// </summary>
        public void ResetView()
        {
            AnimationNode vStartNode = _XMAnimationSystem.StartNode;
            if (vStartNode == null && _XMAnimationSystem.AnimNodeList.Count > 0)
            {
                vStartNode = _XMAnimationSystem.AnimNodeList[0];
            }
            if (vStartNode != null)
            {
                AnimControlData vData = GetAnimDataFromNode(vStartNode);
                if (vData != null && vData.AnimControl != null)
                {
                    Point vTransformPoint = new Point(3 - vData.AnimControl.Location.X, 3 - vData.AnimControl.Location.Y);
                    TranslateControls(vTransformPoint);
                }
            }
        }

        /// <summary>
        /// Rebuilds the elements in ItemList order. DrawAllConections depends on this, because it
        /// addresses elements by item index through SetElementColor and GetConectionIdxPosition.
        /// </summary>
        public void RecreateControl(AnimControlData AnimData)
        {
            AnimData.AnimControl.TitleText = AnimData.AnimNode.Name;
            AnimData.AnimControl.RemoveAllElements();
            for (int iItem = 0; iItem < AnimData.AnimNode.ItemList.Count; iItem++)
            {
                AnimData.AnimControl.AddNewElement(AnimData.AnimNode.ItemList[iItem].Text);
            }
            AnimData.AnimControl.RecalculateElements();
        }

        public void DeleteBranch(AnimControlData AnimData)
        {
            DeleteBranchRecursive(AnimData);
        }

        /// <summary>
        /// The root clone has no parent node and uses slot 0. Every entry in selectedList is
        /// parented afterwards, including any entries that were already in the list before the
        /// call.
        /// </summary>
        public void CloneBranch(AnimControlData AnimData, List<AnimControlData> selectedList)
        {
            CloneBranchRecursive(AnimData, null, 0, selectedList, true);
            // hemos moficado la coleccion, ponemos como controles hijos a todos ahora
            foreach (AnimControlData vData in selectedList)
            {
                vData.AnimControl.Parent = _controlParent;
                vData.AnimControl.BringToFront();
            }
        }

        /// <summary>
        /// Replaces the selection with copies of the selected nodes. Each node is cloned on its
        /// own, without children or connections, and each clone is parented as it is created.
        /// </summary>
        public void CloneNodes(List<AnimControlData> selectedList)
        {
            List<AnimControlData> vTempList = new List<AnimControlData>(selectedList);
            selectedList.Clear();
            foreach (AnimControlData vData in vTempList)
            {
                CloneBranchRecursive(vData, null, 0, selectedList, false);
            }
            vTempList.Clear();
        }

        public AnimControlData GetAnimDataFromControl(AnimNodeControl pAnimControl)
        {
            // The cast throws if Tag is not a Guid. A Guid that is not in the map returns null.
            Guid vGuid = (Guid)pAnimControl.Tag;
            AnimControlData vAnimControlData = null;
            if (_AnimControlMap.ContainsKey(vGuid))
            {
                vAnimControlData = _AnimControlMap[vGuid];
            }
            return vAnimControlData;
        }

        public AnimControlData GetAnimDataFromNode(AnimationNode AnimNode)
        {
            AnimControlData vAnimControlData = null;
            if (_AnimControlMap.ContainsKey(AnimNode.ID))
            {
                vAnimControlData = _AnimControlMap[AnimNode.ID];
            }
            return vAnimControlData;
        }

        /// <summary>
        /// The first assembly that knows the type name (matched case-insensitively) creates the
        /// node. If the system refuses the node, or no assembly knows the type, null is returned
        /// and no control is made.
        /// </summary>
        public AnimControlData AddNode(Point initialPosition, string AnimNodeType, bool bSetParent)
        {
            AnimControlData vNewData = null;

            // search all types definitions, the first one found its created
            foreach (Assembly vAssembly in m_AssemblyList)
            {
                Type vtype = vAssembly.GetType(AnimNodeType, false, true);
                if (vtype != null)
                {
                    AnimationNode vNewNode = (AnimationNode)vAssembly.CreateInstance(AnimNodeType);
                    if (!_XMAnimationSystem.AddNode(vNewNode))
                    {
                        break;
                    }
                    vNewData = AddAnimControl(initialPosition, vNewNode, bSetParent);
                    break;
                }
            }
            return vNewData;
        }

        public bool DeleteNode(AnimControlData data)
        {
            bool bReturn = true;

            Guid vGuid = data.AnimNode.ID;
            if (data.AnimNode != null)
            {
                // The control is disposed and its entry removed only when the system agrees to
                // delete the node.
                bReturn = _XMAnimationSystem.DeleteNode(data.AnimNode);
            }
            if (bReturn && data.AnimControl != null)
            {
                data.AnimControl.Dispose();
               
                bReturn = _AnimControlMap.Remove(vGuid); // la borramos de la collecion
            }
            return bReturn;
        }

        /// <summary>
        /// Only AnimNode_Animation nodes are updated; their slider is set from GetEditorValue.
        /// </summary>
        public void DrawAnimationsTime()
        {
            foreach (AnimControlData vData in _AnimControlMap.Values)
            {
                if (vData.AnimNode is AnimNode_Animation)
                {
                    vData.AnimControl.SliderValue = vData.AnimNode.GetEditorValue(); 
                }
            }
        }

        /// <summary>
        /// Colours each item by its accumulated weight: 0 gives black, 0.5 gives (127,127,0) and 1
        /// gives yellow. Weights are expected to stay in 0..1, since FromArgb rejects components
        /// outside 0..255. A curve is drawn only when the destination node has a control.
        /// </summary>
        public void DrawAllConections(Graphics graph)
        {
            Point vDesp = new Point(0, 0);
            Point vDestino = new Point(0, 0);

            foreach (AnimControlData vData in _AnimControlMap.Values)
            {
                for (int iItem = 0; iItem < vData.AnimNode.ItemList.Count; iItem++)
                {
                    AnimationNodeItem vItem = vData.AnimNode.ItemList[iItem];
                    int iColor = (int)(255f * vItem.AcumWeigth);
                    Color vColor = Color.FromArgb(iColor, iColor, 0);
                    vData.AnimControl.SetElementColor(iItem, vColor);
                    if (vItem != null && vItem.AnimNodeDestination != null)
                    {
                        AnimControlData vData2 = GetAnimDataFromNode(vItem.AnimNodeDestination);
                        if (vData2 != null)
                        {
                            vDesp = vData.AnimControl.GetConectionIdxPosition(iItem);
                            vDestino = vData2.AnimControl.GetInitialConectionPosition();
                            DrawCurve(graph, vDesp, vDestino, vColor);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Draws a three-point curve whose middle point is the segment midpoint pushed 10 pixels
        /// along the perpendicular. For a start at (0,0) and an end at (100,0), the middle point is
        /// (50,-10). The perpendicular is flipped when the start lies below the end, so the bulge
        /// side depends on vertical order.
        /// </summary>
        public void DrawCurve(Graphics graph, Point vStart, Point vEnd, Color color)
        {
            Pen vPen = new Pen(color, 1.5f);
            if (vStart != vEnd)
            {
                Vector2 vDirPtos = new Vector2();
                Vector2 vStart2 = new Vector2((float)vStart.X, (float)vStart.Y);

                vDirPtos = new Vector2((float)vEnd.X, (float)vEnd.Y) - vStart2;
                float vLength = vDirPtos.Length();
                vDirPtos.Normalize();
                Vector2 vPerpend = new Vector2(vDirPtos.Y, -vDirPtos.X);

                if (vStart.Y > vEnd.Y)
                {
                    vPerpend *= -1f;
                }
                
                Vector2 vMidPoint = vStart2 + vDirPtos * vLength / 2;
                vMidPoint += vPerpend * 10;

                Point vMiddle = new Point((int)vMidPoint.X, (int)vMidPoint.Y);

                Point[] points = { vStart, vMiddle, vEnd };
                graph.DrawCurve(vPen, points);
            }
            else
            {
                // Identical points take this branch, because normalizing a zero-length direction
                // above would not give a usable vector.
                Point[] points = { vStart, vEnd };
                graph.DrawCurve(vPen, points);
            }
        }

        private void ControlChangeValue(AnimNodeControl pSourceNode, int iNewValue)
        {
            // Passes the slider value to the node, then repaints the parent so the changed weights
            // show in the connection colours.
            AnimControlData vData = GetAnimDataFromControl(pSourceNode);
            if (vData != null && vData.AnimNode != null)
            {
                vData.AnimNode.HandleSliderMove(iNewValue);
                if (pSourceNode.Parent != null)
                {
                    pSourceNode.Parent.Refresh();
                }
            }
        }
      
        // ha cambiado la cantidad de elementos en la coleccion
        private void HandleControlPropertiesChanges(AnimationNode AnimNode)
        {
            // Rebuilds the control so its elements match the node's current items. Nodes without a
            // map entry are ignored.
            AnimControlData vData = GetAnimDataFromNode(AnimNode);
            if (vData != null && vData.AnimNode != null)
            {
                RecreateControl(vData);
            }
        }

        /// <summary>
        /// Chooses a compiled (.xnb, case-insensitive) or source import and then requires skeleton
        /// data in the model's Tag, throwing InvalidOperationException if it is missing. When the
        /// import yields no model, SkiningData is cleared but ModelPath is still set to strPath.
        /// </summary>
        public void ImportModel(string strPath)
        {
            string vExt = System.IO.Path.GetExtension(strPath);
            // importa el modelo y lo procesa
            if (vExt.ToUpper() == ".XNB")
            {
                ImportCompiledModel(strPath);
            }
            else
            {
                ImportSourceModel(strPath);
            }

            CSkeletonData vSkinningData=null;

            // Reset first so that a failed import leaves no stale path, and a later LoadFromFile
            // will try the import again.
            _sModelPath = "";
            if (_CurrentModel != null)
            {
                _sModelPath = strPath;
                // Look up our custom skinning information.
                vSkinningData = _CurrentModel.Tag as CSkeletonData;

                if (vSkinningData == null)
                    throw new InvalidOperationException
                        ("This model does not contain a SkinningData tag.");
            }
            _XMAnimationSystem.SkiningData = vSkinningData;
            _XMAnimationSystem.ModelPath = strPath;

        }
        
        /// <summary>
        /// Discards the graph but keeps the loaded model, re-attaching its skeleton data and path
        /// to the fresh system.
        /// </summary>
        public void NewFile()
        {
            ClearAllControls();
            _XMAnimationSystem = new XMAnimationSystem();
            if (_CurrentModel != null)
            {
                            // Look up our custom skinning information.
                CSkeletonData vSkinningData = _CurrentModel.Tag as CSkeletonData;

                if (vSkinningData == null)
                    throw new InvalidOperationException
                        ("This model does not contain a SkinningData tag.");

                _XMAnimationSystem.SkiningData = vSkinningData;
                _XMAnimationSystem.ModelPath = _sModelPath;
            }
        }

        /// <summary>
        /// Reads the XML graph, re-imports the saved model only if it differs from the loaded one
        /// or nothing is loaded, attaches the skeleton data, and rebuilds the controls. Errors
        /// inside the try are reported in a message box instead of being thrown. A missing file
        /// does nothing.
        /// </summary>
        public void LoadFromFile(string FileName)
        {
            if (File.Exists(FileName))
            {
                Stream TestFileStream = File.OpenRead(FileName);
                if (TestFileStream != null)
                {
                    ClearAllControls();
                    
                    XmlSerializer deserializer = new XmlSerializer(typeof(XMAnimationSystem));
                    try
                    {
                        // clase dummy para asignar los tipos de assembly
                        XMAnimationSystem.SetAssemblyList(m_AssemblyList);
                        XmlReaderSettings vSettings = new XmlReaderSettings();
                        // DTDs are rejected and the resolver is null, so the reader fetches no
                        // external resources while parsing.
                        vSettings.DtdProcessing = DtdProcessing.Prohibit;
                        vSettings.XmlResolver = null;
                        vSettings.IgnoreWhitespace = true;
                        XmlReader vReader = XmlReader.Create(TestFileStream, vSettings);
                        _XMAnimationSystem = (XMAnimationSystem)deserializer.Deserialize(vReader);
                        
                        // un grafo guardado sin modelo no importa ninguno
                        if (!string.IsNullOrEmpty(_XMAnimationSystem.ModelPath) && (_sModelPath != _XMAnimationSystem.ModelPath || _CurrentModel == null))
                        {
                            ImportModel(_XMAnimationSystem.ModelPath);
                        }
                        if (_CurrentModel != null)
                        {
                            // Look up our custom skinning information.
                            CSkeletonData vSkinningData = _CurrentModel.Tag as CSkeletonData;

                            if (vSkinningData == null)
                                throw new InvalidOperationException("This model does not contain a SkinningData tag.");

                            _XMAnimationSystem.SkiningData = vSkinningData;
                       }
                        RecreateMap();
                    }
                    catch (Exception ev)
                    {
                        MessageBox.Show(ev.Message + "\r\n" + ev.InnerException, "Load fails");
                    }
                    TestFileStream.Close();
                }
            }
        }

        /// <summary>
        /// Copies each control's location into its node's EditorX/EditorY so that RecreateMap can
        /// restore the layout on load. File.Create overwrites an existing file.
        /// </summary>
        public void SaveToFile(string FileName)
        {
            Stream XmlStream = File.Create(FileName);
            if (XmlStream != null)
            {
                // guardamos las posiciones de los controles
                foreach (KeyValuePair<Guid, AnimControlData> AnimData in _AnimControlMap)
                {
                    if (AnimData.Value.AnimControl != null && AnimData.Value.AnimNode != null)
                    {
                        AnimData.Value.AnimNode.EditorX = AnimData.Value.AnimControl.Location.X;
                        AnimData.Value.AnimNode.EditorY = AnimData.Value.AnimControl.Location.Y;
                    }
                }

                XmlSerializer serializer = new XmlSerializer(typeof(XMAnimationSystem));
                serializer.Serialize(XmlStream, _XMAnimationSystem);
                XmlStream.Close();
            }
        }

        /// <summary>
        /// Binary counterpart of SaveToFile, with the same position sync before writing.
        /// </summary>
        public void SaveToFileBinary(string FileName)
        {
            Stream XmlStream = File.Create(FileName);
            if (XmlStream != null)
            {
                // guardamos las posiciones de los controles
                foreach (KeyValuePair<Guid, AnimControlData> AnimData in _AnimControlMap)
                {
                    if (AnimData.Value.AnimControl != null && AnimData.Value.AnimNode != null)
                    {
                        AnimData.Value.AnimNode.EditorX = AnimData.Value.AnimControl.Location.X;
                        AnimData.Value.AnimNode.EditorY = AnimData.Value.AnimControl.Location.Y;
                    }
                }

                IFormatter vSerializer = new BinaryFormatter();
                vSerializer.Serialize(XmlStream, _XMAnimationSystem);
                XmlStream.Close();
            }
        }

        /// <summary>
        /// Uses the caller's model instead of _CurrentModel and never re-imports. Types are
        /// resolved through an XMasBinder given m_AssemblyList. The failure message shows only the
        /// outer exception text.
        /// </summary>
        public void LoadFromFileBinary(string FileName, Model currentModel)
        {
            if (File.Exists(FileName))
            {
                Stream MyStream = File.OpenRead(FileName);
                if (MyStream != null)
                {
                    ClearAllControls();
                    IFormatter vSerializer = new BinaryFormatter();
                    vSerializer.Binder = new XMasBinder(m_AssemblyList);
                    try
                    {
                        _XMAnimationSystem = (XMAnimationSystem)vSerializer.Deserialize(MyStream);

                        if (currentModel != null)
                        {
                                        // Look up our custom skinning information.
                            CSkeletonData vSkinningData = currentModel.Tag as CSkeletonData;

                            if (vSkinningData == null)
                                throw new InvalidOperationException("This model does not contain a SkinningData tag.");

                            _XMAnimationSystem.SkiningData = vSkinningData;
                        }
                        RecreateMap();
                    }
                    catch (Exception e)
                    {
                        MessageBox.Show(e.Message, "Load fails");
                    }
                    MyStream.Close();
                }
            }
        }
    }
}
