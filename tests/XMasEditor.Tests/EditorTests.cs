/*
 * Tests that drive the editor window through the Editor helper and check both the graph objects
 * (AnimNodeList, ItemList, ParentNodes, StartNode) and the node boxes on the canvas. Each test
 * body runs inside Editor.Run, adds nodes by right-clicking the canvas at given points and joins
 * them with Link before asserting. A modal dialog is answered by arming WhenDialog or
 * AnswerFileDialog before the click that opens it, because that click does not return until the
 * dialog closes. Files are written to fresh temporary folders, and the plug-in test copies this
 * assembly, with PluginNode_Pass in it, into the editor's Content/Nodes folder.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using AnimationControls;
using Microsoft.Xna.Framework;
using XMas;
using Xunit;
using Point = System.Drawing.Point;
using Rectangle = System.Drawing.Rectangle;

namespace XMasEditor.Tests
{
    /// <summary>
    /// A node type of a plug-in assembly; the test copies this assembly into Content/Nodes.
    /// </summary>
    public class PluginNode_Pass : AnimationNode
    {
        /// <summary>
        /// Calls base.Initialize first, then sets the name, the one child and the category. The
        /// name "Pass" becomes the box title, while the canvas menu lists the type as "Add
        /// PluginNode_Pass".
        /// </summary>
        protected override void Initialize(Guid ID)
        {
            base.Initialize(ID);
            _strName = "Pass";
            // One child named "Out" with weight 1.0, so the box has a single output connector.
            AddChild("Out", 1.0f);
            // This category puts the type in its own "Plug-in Nodes" submenu of the canvas menu,
            // as CanvasMenuGroupsNodeTypesIncludingPlugins asserts.
            _CategoryName = "Plug-in Nodes";
        }

        /// <summary>
        /// Empty overrides: the node only has to load and appear in the editor, not animate
        /// anything.
        /// </summary>
        public override void HandleSliderMove(int iNewValue) { }
        public override void UpdateWeights(double DeltaSeconds) { }
        public override void PostUpdateWeights(TimeSpan elapsedTime) { }
    }

    /// <summary>
    /// Tests in one xUnit collection run one after another, so two editor windows never run at once
    /// and only one test at a time touches the shared Content/Nodes folder.
    /// </summary>
    [Collection("Editor")]
    public class EditorTests
    {
        // Job 1: the editor opens with an empty graph; the start node comes from its menu, once.
        [Fact]
        public void OpensWithAnEmptyGraphAndItsStartNode()
        {
            // Editor.Run runs the body on its own STA thread and rethrows any exception on the
            // test thread, so a failed Assert inside still fails the test.
            Editor.Run(ed =>
            {
                Assert.Equal("XNA Multiplatform Animation System Editor", ed.Form.Text);
                Assert.Empty(ed.Graph.AnimNodeList);
                Assert.Empty(ed.Boxes);

                // The box goes where the right-click was, (20, 30), as the Location assertion
                // below checks.
                AnimControlData start = ed.Add("AnimNode_Start", 20, 30);
                // A second start node is refused: after this there is still exactly one box, and
                // StartNode is still the first one.
                ed.Add("AnimNode_Start", 200, 30);

                Assert.Same(start.AnimNode, ed.Graph.StartNode);
                AnimNodeControl box = Assert.Single(ed.Boxes);
                Assert.Equal("Start", box.TitleText);
                Assert.Equal(new Point(20, 30), box.Location);
                // The box's Tag holds the node's ID, which ties each control to its node.
                Assert.Equal(start.AnimNode.ID, box.Tag);
            });
        }

        // Job 2: File: Save, New, Open, and Exit asking about unsaved changes.
        [Fact]
        public void FileMenuSavesNewsOpensAndAsksBeforeExit()
        {
            // The path is computed outside Run so the same file serves both the save and the
            // reopen.
            string file = Path.Combine(Editor.NewFolder(), "Graph.xmas");
            Editor.Run(ed =>
            {
                AnimControlData start = ed.Add("AnimNode_Start", 10, 10);
                AnimControlData clip = ed.Add("AnimNode_Animation", 250, 10);
                // Links Start's child 0 to the clip node, giving the saved file a link to restore.
                ed.Link(start, 0, clip);

                // Armed before the click: the timer fires inside the file dialog's modal loop,
                // types the path and presses the accept button.
                Editor.AnswerFileDialog(file);
                ed.Click("saveToolStripMenuItem");
                Assert.True(File.Exists(file));

                ed.Click("newToolStripMenuItem");
                Assert.Empty(ed.Graph.AnimNodeList);
                Assert.Empty(ed.Boxes);

                Editor.AnswerFileDialog(file);
                // Reopens the file just saved into the empty graph; the dialog timer armed on the
                // line before supplies the path.
                ed.Click("abrirToolStripMenuItem");
                Assert.Equal(2, ed.Boxes.Count);
                // Start's first child leads to a node named "Animation", so the link survived the
                // save and the reopen.
                Assert.Equal("Animation", ed.Graph.StartNode.ItemList[0].AnimNodeDestination.Name);

                // an unsaved change: Exit asks, No keeps the window, Yes closes it
                ed.Add("AnimNode_BlendList", 10, 200);
                string asked = null;
                // asked records the caption of the dialog that Exit shows; pressing No must leave
                // the window open.
                Editor.WhenDialog(d => { asked = d.Text; Editor.ButtonOf(d, "No").PerformClick(); });
                ed.Click("exitToolStripMenuItem");
                Assert.Equal("Confirmation", asked);
                Assert.False(ed.Form.IsDisposed);
                Editor.WhenDialog(d => Editor.ButtonOf(d, "Yes").PerformClick());
                ed.Click("exitToolStripMenuItem");
                // Yes ends the window; either disposal or hiding is accepted as closed.
                Assert.True(ed.Form.IsDisposed || !ed.Form.Visible);
            });
        }

        // Job 3: right-click on the canvas offers "Add <type>" grouped by category, plug-ins included.
        [Fact]
        public void CanvasMenuGroupsNodeTypesIncludingPlugins()
        {
            // The editor searches this folder under the test's base directory for plug-in node
            // assemblies.
            string nodes = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Content", "Nodes");
            string plugin = Path.Combine(nodes, "EditorTestNodes.dll");
            // Overwrites any earlier copy; the finally below deletes it so later tests see no
            // plug-in types.
            File.Copy(typeof(PluginNode_Pass).Assembly.Location, plugin, true);
            try
            {
                Editor.Run(ed =>
                {
                    ContextMenuStrip menu = ed.RightClickCanvas(40, 50);
                    Assert.True(menu.Visible);
                    // Top-level items are the categories plus "Start"; the expected list pins
                    // their alphabetical order.
                    Assert.Equal(new[] { "Animation Nodes", "Control Nodes", "Plug-in Nodes", "Start" },
                        menu.Items.Cast<ToolStripItem>().Select(i => i.Text));
                    // Items[1] is "Control Nodes"; its four node types are listed alphabetically,
                    // each as "Add " plus the type name.
                    Assert.Equal(new[] { "Add AnimNode_BlendList", "Add AnimNode_CrossFade", "Add AnimNode_Random", "Add AnimNode_RangeCrossFade" },
                        ((ToolStripMenuItem)menu.Items[1]).DropDownItems.Cast<ToolStripItem>().Select(i => i.Text));
                    menu.Close();

                    // Add finds the item by its exact text, here "Add PluginNode_Pass", so the
                    // menu uses the type name and not the node's display name.
                    AnimControlData pass = ed.Add("PluginNode_Pass", 40, 50);
                    Assert.Equal("XMasEditor.Tests.PluginNode_Pass", pass.AnimNode.GetType().FullName);
                    Assert.Equal("Pass", pass.AnimControl.TitleText);
                });
            }
            finally
            {
                File.Delete(plugin);
            }
        }

        // Job 4: a link dragged from an output to an input; Ctrl+click on the output removes it.
        [Fact]
        public void LinksAreMadeByDragAndRemovedByCtrlClick()
        {
            Editor.Run(ed =>
            {
                AnimControlData blend = ed.Add("AnimNode_BlendList", 10, 10);
                AnimControlData clip = ed.Add("AnimNode_Animation", 250, 10);

                // Link raises the drag-leave on blend's child 0 connector and the drop on clip's
                // input panel.
                ed.Link(blend, 0, clip);
                Assert.Same(clip.AnimNode, blend.AnimNode.ItemList[0].AnimNodeDestination);
                // A link is stored on both ends: the destination on the parent's item and the
                // parent in the child's ParentNodes.
                Assert.Contains(blend.AnimNode, clip.AnimNode.ParentNodes);

                // Ctrl+left on the connector raises OnDelteOutComing (the control reads Ctrl itself)
                AnimNodeControl.ChildActionDelegate deleteOut = Editor.Get<AnimNodeControl.ChildActionDelegate>(blend.AnimControl, "OnDelteOutComing");
                // Invokes the handler the form attached, with child index 0; after it, both ends
                // of the link are cleared.
                deleteOut(blend.AnimControl, 0);
                Assert.Null(blend.AnimNode.ItemList[0].AnimNodeDestination);
                Assert.Empty(clip.AnimNode.ParentNodes);
            });
        }

        // Job 5: select by click and by box, drag the selection, clone it, delete a branch.
        [Fact]
        public void SelectionIsDraggedClonedAndABranchDeleted()
        {
            Editor.Run(ed =>
            {
                AnimControlData blend = ed.Add("AnimNode_BlendList", 10, 10);
                AnimControlData clip = ed.Add("AnimNode_Animation", 250, 10);
                AnimControlData other = ed.Add("AnimNode_Animation", 250, 300);
                // Only blend and clip are linked; other stays apart, so later steps can show which
                // boxes move and which are deleted.
                ed.Link(blend, 0, clip);

                // A plain left click replaces the selection with clip alone, shows its node in the
                // property grid and colors its caption yellow.
                ed.ClickTitle(clip, MouseButtons.Left);
                Assert.Same(clip, Assert.Single(ed.Selection));
                Assert.Same(clip.AnimNode, ed.Grid.SelectedObject);
                Assert.Equal(System.Drawing.Color.Yellow, clip.AnimControl.CaptionColor);

                // Ctrl+drag on the canvas selects the boxes the rectangle touches
                ed.System.SelectControlsInRectangle(new Rectangle(0, 0, 200, 100), ed.Selection);
                // The rectangle spans x 0 to 200 and y 0 to 100, so it touches blend at (10, 10)
                // but not clip at x 250 or other at y 300. The result is 2 because the rectangle
                // adds blend to the existing selection, which already holds clip.
                Assert.Equal(2, ed.Selection.Count);

                // dragging a selected title moves the whole selection
                Label title = Editor.Get<Label>(blend.AnimControl, "labTitle");
                // Pressing at (5, 5) and releasing at (35, 45) is a drag of (30, 40).
                Editor.Raise(title, "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, 5, 5, 0));
                Editor.Raise(title, "OnMouseMove", new MouseEventArgs(MouseButtons.Left, 0, 35, 45, 0));
                Editor.Raise(title, "OnMouseUp", new MouseEventArgs(MouseButtons.Left, 1, 35, 45, 0));
                // Blend (10, 10) plus (30, 40) gives (40, 50), and clip (250, 10) gives (280, 50);
                // other was not selected and stays put.
                Assert.Equal(new Point(40, 50), blend.AnimControl.Location);
                Assert.Equal(new Point(280, 50), clip.AnimControl.Location);
                Assert.Equal(new Point(250, 300), other.AnimControl.Location);

                ed.Click("cloneNodeToolStripMenuItem");
                // Two selected nodes cloned: three originals plus two copies gives five.
                Assert.Equal(5, ed.Graph.AnimNodeList.Count);
                // the copies, 10 px down and right of the originals, become the selection
                Assert.Equal(new[] { new Point(290, 60), new Point(50, 60) }, ed.Selection.Select(d => d.AnimControl.Location));
                Assert.DoesNotContain(blend, ed.Selection);

                // right-click on the original blend's title, then "Delete Branch": an unsaved change
                Editor.Set(ed.Form, "_bNeedToAskConfirmation", false);
                // A right-click on the title chooses the node that the node context menu, and so
                // Delete Branch, acts on.
                ed.ClickTitle(blend, MouseButtons.Right);
                ed.Click("deleteBranchToolStripMenuItem");
                // The flag was cleared just before, so its being true shows that the delete itself
                // set it.
                Assert.True(Editor.Get<bool>(ed.Form, "_bNeedToAskConfirmation"));
                // Deleting blend's branch also removes clip, its linked child, leaving other and
                // the two copies: 5 minus 2 is 3.
                Assert.Equal(3, ed.Graph.AnimNodeList.Count);
                Assert.DoesNotContain(blend.AnimNode, ed.Graph.AnimNodeList);
                Assert.DoesNotContain(clip.AnimNode, ed.Graph.AnimNodeList);
                // The removed node's box is disposed, not just hidden, so only three boxes remain
                // on the canvas.
                Assert.True(blend.AnimControl.IsDisposed);
                Assert.Equal(3, ed.Boxes.Count);
            });
        }

        // Job 6: a node's children: right-click a child for Add Child, Rename Child (frmInput), Remove Child.
        [Fact]
        public void ChildrenAreAddedRenamedAndRemoved()
        {
            Editor.Run(ed =>
            {
                AnimControlData blend = ed.Add("AnimNode_BlendList", 10, 10);
                ContextMenuStrip childMenu = Editor.Get<ContextMenuStrip>(ed.Form, "contextMenuItemNodes");

                // A right-click on a child label picks that child, here index 0, for the child
                // menu.
                Editor.Raise(Editor.ChildLabel(blend, 0), "OnMouseDown", new MouseEventArgs(MouseButtons.Right, 1, 3, 3, 0));
                Assert.True(childMenu.Visible);
                ed.Click("addNodeToolStripMenuItem");
                // Add Child appends a child named after its index, "Element 1" after "Element 0",
                // and the box gets a label for it.
                Assert.Equal(new[] { "Element 0", "Element 1" }, blend.AnimNode.ItemList.Select(i => i.Text));
                Assert.Equal("Element 1", Editor.ChildLabel(blend, 1).Text);

                Editor.Raise(Editor.ChildLabel(blend, 1), "OnMouseDown", new MouseEventArgs(MouseButtons.Right, 1, 3, 3, 0));
                // Armed before the rename click: the input form is modal, so its text box is
                // filled and OK pressed from the timer.
                Editor.WhenDialog(d =>
                {
                    Assert.IsType<frmInput>(d);
                    d.Controls.OfType<TextBox>().Single().Text = "Run";
                    Editor.ButtonOf(d, "OK").PerformClick();
                });
                ed.Click("renameChildToolStripMenuItem");
                Assert.Equal("Run", blend.AnimNode.ItemList[1].Text);
                Assert.Equal("Run", Editor.ChildLabel(blend, 1).Text);

                // Child 0 is picked for removal here, not the renamed child 1.
                Editor.Raise(Editor.ChildLabel(blend, 0), "OnMouseDown", new MouseEventArgs(MouseButtons.Right, 1, 3, 3, 0));
                ed.Click("delteChildToolStripMenuItem");
                Assert.Equal(new[] { "Run" }, blend.AnimNode.ItemList.Select(i => i.Text));
                // After removing child 0, "Run" moves to index 0, and the label Tags are
                // renumbered to match.
                Assert.Equal("Run", Editor.ChildLabel(blend, 0).Text);
            });
        }

        // Job 7: pan with the left button on the canvas, zoom with the wheel, Reset View, Scale - and +.
        [Fact]
        public void ViewPansZoomsScalesAndResets()
        {
            Editor.Run(ed =>
            {
                AnimControlData start = ed.Add("AnimNode_Start", 100, 100);
                // The first move, with no button down, records (300, 300) as the point the pan is
                // measured from.
                Editor.Raise(ed.Canvas, "OnMouseMove", new MouseEventArgs(MouseButtons.None, 0, 300, 300, 0));
                Editor.Raise(ed.Canvas, "OnMouseMove", new MouseEventArgs(MouseButtons.Left, 0, 340, 330, 0));
                // The left-button move to (340, 330) is a pan of (40, 30), so the box moves from
                // (100, 100) to (140, 130).
                Assert.Equal(new Point(140, 130), start.AnimControl.Location);

                System.Drawing.Size size = start.AnimControl.Size;
                // One wheel notch (delta 120) raises ScaleFactor from 0 to 1 and makes the box
                // wider.
                Editor.Raise(ed.Form, "OnMouseWheel", new MouseEventArgs(MouseButtons.None, 0, 0, 0, 120));
                Assert.Equal(1, ed.Graph.ScaleFactor);
                Assert.True(start.AnimControl.Width > size.Width);
                ed.Click("toolStripButtonScaleMinus");
                ed.Click("toolStripButtonScaleMinus");
                // Two steps down from 1 go through 0 to -1, which makes the box smaller than at
                // scale 0.
                Assert.Equal(-1, ed.Graph.ScaleFactor);
                Assert.True(start.AnimControl.Width < size.Width);
                ed.Click("toolStripButtonScalePlus");
                Assert.Equal(0, ed.Graph.ScaleFactor);

                ed.Click("toolStripButtonReset");
                // Reset View moves the box to (3, 3) however it was panned before.
                Assert.Equal(new Point(3, 3), start.AnimControl.Location);
            });
        }

        // Rule: a box added or opened while zoomed takes the zoom of the boxes already there.
        [Fact]
        public void BoxesAddedOrOpenedWhileZoomedTakeTheZoom()
        {
            string file = Path.Combine(Editor.NewFolder(), "Zoomed.xmas");
            Editor.Run(ed =>
            {
                AnimControlData first = ed.Add("AnimNode_CrossFade", 10, 10);
                ed.Click("toolStripButtonScaleMinus");
                ed.Click("toolStripButtonScaleMinus");
                // The size of the first box after it was scaled down two steps.
                System.Drawing.Size size = first.AnimControl.Size;
                AnimControlData added = ed.Add("AnimNode_CrossFade", 200, 10);
                // A box added while zoomed gets the zoomed size, not the size of scale 0.
                Assert.Equal(size, added.AnimControl.Size);

                ed.System.SaveToFile(file);
                // Reloading rebuilds every box, and both keep the zoomed size.
                ed.System.LoadFromFile(file);
                Assert.Equal(new[] { size, size }, ed.Boxes.Select(b => b.Size));
            });
        }

        // Job 8: Model, Import New Model: a Cal3D .csf builds through the ContentBuilder stand-in and
        // loads; its clips reach the animation nodes; slider and property grid drive the skin transforms.
        [Fact]
        public void ImportedCal3DModelAnimatesTheGraph()
        {
            // Writes the two-bone hero.csf with its mesh, its animation, a texture and an effect,
            // and returns the .csf path.
            string csf = XMas.Tests.TestData.WriteCal3DModel(Editor.NewFolder());
            Editor.Run(ed =>
            {
                AnimControlData start = ed.Add("AnimNode_Start", 10, 10);
                AnimControlData blend = ed.Add("AnimNode_BlendList", 200, 10);
                // A second child with weight 0; RecreateControl rebuilds the box so it gets a
                // connector for child 1.
                blend.AnimNode.AddChild("Walk", 0f);
                ed.System.RecreateControl(blend);
                ed.Link(start, 0, blend);

                Editor.AnswerFileDialog(csf);
                ed.Click("importNewModelToolStripMenuItem");
                Assert.NotNull(ed.Form.CurrentModel);
                CSkeletonData skeleton = Assert.IsType<CSkeletonData>(ed.Form.CurrentModel.Tag);
                // The graph records the imported model's path.
                Assert.Equal(csf, ed.Graph.ModelPath);
                // a clip node added after the import gets the model's clips too
                AnimControlData clip = ed.Add("AnimNode_Animation", 400, 10);
                ed.Link(blend, 1, clip);
                // The new clip node gets the same skeleton object as the model's Tag.
                Assert.Same(skeleton, ((AnimNode_Animation)clip.AnimNode).SkeletonData);

                // the property grid names the clip
                ed.ClickTitle(clip, MouseButtons.Left);
                GridItem root = ed.Grid.SelectedGridItem;
                while (root.Parent != null) root = root.Parent;
                // Walks from the selected item up to the root, through the categories to their
                // items, and picks the single one labelled "AnimationName".
                GridItem name = root.GridItems.Cast<GridItem>().SelectMany(c => c.GridItems.Cast<GridItem>()).Single(g => g.Label == "AnimationName");
                Assert.True(name.Select());
                name.PropertyDescriptor.SetValue(clip.AnimNode, "walk");
                // SetValue on the descriptor raises no grid event, so the protected
                // OnPropertyValueChanged is invoked to run the PropertyValueChanged handlers as
                // after an edit typed into the grid.
                typeof(PropertyGrid).GetMethod("OnPropertyValueChanged", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                    .Invoke(ed.Grid, new object[] { new PropertyValueChangedEventArgs(name, "") });
                Assert.Same(skeleton.list_animations["walk"], ((AnimNode_Animation)clip.AnimNode).AnimationClip);

                // the blend's slider picks the child that gets the weight; the preview's skin
                // transforms follow the clip once it has weight
                ed.Form.UpdateAnimationSystem(TimeSpan.FromSeconds(0.25), true, Matrix.Identity);
                Matrix[] skin = ed.Form.GetAnimationSkinTransforms();
                Assert.Equal(2, skin.Length);
                Matrix before = skin[1];
                // Slider 100 with four updates of 0.125 s plays 0.5 s, past walk.caf's first key
                // (keys every 0.25 s over 1 s).
                blend.AnimControl.SliderValue = 100;
                for (int i = 0; i < 4; i++)
                    ed.Form.UpdateAnimationSystem(TimeSpan.FromSeconds(0.125), true, Matrix.Identity);
                Assert.True(((AnimNode_Animation)clip.AnimNode).CurrentKeyframe > 0);
                // skin was fetched before the updates, so this assertion expects the same array to
                // be refilled in place.
                Assert.NotEqual(before, skin[1]);
                Assert.Equal(skeleton.worldModelTransform, ed.Form.GetModelWorldTransform());
            });
        }

        // Rule: a model that fails to build shows the ContentBuilder's error and loads nothing
        // (FBX needs the Autodesk FBX SDK, which the pipeline stand-in says it lacks).
        [Fact]
        public void AModelThatFailsToBuildShowsTheBuildError()
        {
            string fbx = Path.Combine(Editor.NewFolder(), "hero.fbx");
            // Only the .fbx extension matters here: it selects the importer whose build fails.
            File.WriteAllText(fbx, "; FBX 6.1.0 project file");
            Editor.Run(ed =>
            {
                string shown = null;
                Editor.WhenDialog(d =>
                {
                    // Mono's message box draws its text itself and keeps it in msgbox_text
                    shown = d.Text + ": " + Editor.Get<string>(d, "msgbox_text");
                    Editor.ButtonOf(d, "OK").PerformClick();
                });
                ed.System.ImportModel(fbx);
                // shown is the caption, ": " and the message, so this checks that the dialog's
                // caption is "Error".
                Assert.StartsWith("Error: ", shown);
                Assert.Contains("FBX SDK", shown);
                Assert.Null(ed.Form.CurrentModel);
                // After the failed build, neither a model nor skinning data is set.
                Assert.Null(ed.Graph.SkiningData);
            });
        }

        // Job 9: Help, About.
        [Fact]
        public void HelpAboutShowsTheAboutBox()
        {
            Editor.Run(ed =>
            {
                string shown = null;
                Editor.WhenDialog(d =>
                {
                    Assert.Equal("AboutBox", d.GetType().Name);
                    // Joins the dialog's label texts with "|"; the first is the title and the
                    // second starts with "Version ".
                    shown = string.Join("|", d.Controls.OfType<Label>().Select(l => l.Text));
                    Editor.ButtonOf(d, "OK").PerformClick();
                });
                ed.Click("aboutToolStripMenuItem");
                Assert.StartsWith("XNA Multiplatform Animation System Editor|Version ", shown);
            });
        }

        // Rule: a link that would close a cycle is refused.
        [Fact]
        public void ALinkClosingACycleIsRefused()
        {
            Editor.Run(ed =>
            {
                AnimControlData a = ed.Add("AnimNode_BlendList", 10, 10);
                AnimControlData b = ed.Add("AnimNode_BlendList", 200, 10);
                ed.Link(a, 0, b);
                // The first link, a to b, is accepted; this one, b back to a, would close a cycle.
                ed.Link(b, 0, a);
                Assert.Same(b.AnimNode, a.AnimNode.ItemList[0].AnimNodeDestination);
                Assert.Null(b.AnimNode.ItemList[0].AnimNodeDestination);
                // The refused link leaves no trace on either end: no destination on b, no parent
                // on a.
                Assert.Empty(a.AnimNode.ParentNodes);
            });
        }

        // Rule: Clone Branch copies a node and everything below it, links, child names and values
        // included, and selects the copies.
        [Fact]
        public void CloneBranchCopiesTheSubgraph()
        {
            Editor.Run(ed =>
            {
                AnimControlData blend = ed.Add("AnimNode_BlendList", 10, 10);
                // Two children on the blend, so the copy must keep both names; RecreateControl
                // adds the box's second connector.
                blend.AnimNode.AddChild("Run", 0f);
                ed.System.RecreateControl(blend);
                AnimControlData walk = ed.Add("AnimNode_Animation", 250, 10);
                AnimControlData run = ed.Add("AnimNode_Animation", 250, 150);
                ((AnimNode_Animation)run.AnimNode).AnimationName = "run";
                ed.Link(blend, 0, walk);
                ed.Link(blend, 1, run);
                blend.AnimControl.SliderValue = 100;

                ed.ClickTitle(blend, MouseButtons.Right);
                ed.Click("cloneBranchToolStripMenuItem");

                // Three originals and three copies: the blend, walk and run.
                Assert.Equal(6, ed.Graph.AnimNodeList.Count);
                Assert.Equal(3, ed.Selection.Count);
                AnimationNode copy = ed.Selection[0].AnimNode;
                Assert.NotSame(blend.AnimNode, copy);
                Assert.Equal(new[] { "Element 0", "Run" }, copy.ItemList.Select(i => i.Text));
                // The slider value 100 set on the original carries over to the copy.
                Assert.Equal(100, ed.Selection[0].AnimControl.SliderValue);
                AnimationNode copyRun = copy.ItemList[1].AnimNodeDestination;
                Assert.NotSame(run.AnimNode, copyRun);
                Assert.Equal("run", ((AnimNode_Animation)copyRun).AnimationName);
                // The copied run node's single parent is the copied blend, so the links point
                // within the copy.
                Assert.Same(copy, copyRun.ParentNodes.Single());
                // The copy sits 10 px right and down from the original at (10, 10).
                Assert.Equal(new Point(20, 20), ed.Selection[0].AnimControl.Location);
            });
        }

        // Rule: a graph saved and opened again is the same (nodes, names, positions, children, links, sliders).
        [Fact]
        public void AGraphSavedAndOpenedAgainIsTheSame()
        {
            string dir = Editor.NewFolder();
            string first = Path.Combine(dir, "a.xmas"), second = Path.Combine(dir, "b.xmas");
            Editor.Run(ed =>
            {
                AnimControlData start = ed.Add("AnimNode_Start", 10, 10);
                AnimControlData fade = ed.Add("AnimNode_CrossFade", 200, 40);
                AnimControlData clip = ed.Add("AnimNode_Animation", 400, 70);
                ed.Link(start, 0, fade);
                ed.Link(fade, 1, clip);
                fade.AnimNode.Name = "Fade";
                fade.AnimControl.SliderValue = 52;
                ed.System.SaveToFile(first);

                ed.System.LoadFromFile(first);
                Assert.Equal(3, ed.Boxes.Count);
                AnimationNode loaded = ed.Graph.StartNode.ItemList[0].AnimNodeDestination;
                Assert.Equal("Fade", loaded.Name);
                // IDs survive the round trip for the node and for its child linked through child
                // 1.
                Assert.Equal(fade.AnimNode.ID, loaded.ID);
                Assert.Equal(clip.AnimNode.ID, loaded.ItemList[1].AnimNodeDestination.ID);
                Assert.Equal(new Point(200, 40), ed.System.GetAnimDataFromNode(loaded).AnimControl.Location);
                Assert.Equal(52, ed.System.GetAnimDataFromNode(loaded).AnimControl.SliderValue);

                // Saved again after loading, into a second file.
                ed.System.SaveToFile(second);
            });
            // Compared after Run returns, once both files are written: equal text means loading
            // and saving again lose nothing.
            Assert.Equal(File.ReadAllText(first), File.ReadAllText(second));
        }
    }
}
