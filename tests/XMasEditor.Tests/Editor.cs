using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Windows.Forms;
using AnimationControls;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using XMas;
using Point = System.Drawing.Point;

namespace XMasEditor.Tests
{
    /// <summary>
    /// The editor's window as Program.Main makes it (a ContentManager for the constructor), shown,
    /// and driven the way clicks drive it: menu items clicked, mouse and drag events raised on its
    /// controls, modal dialogs answered from a timer of the same thread.
    /// </summary>
    sealed class Editor : IDisposable
    {
        const BindingFlags Any = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance;

        public readonly frmEditorMain Form;

        public Editor()
        {
            Form = new frmEditorMain(new ContentManager(new GameServiceContainer()));
            Form.Show();
            Application.DoEvents();
        }

        /// <summary>Runs a test body on an STA thread of its own, as a WinForms program runs.</summary>
        public static void Run(Action<Editor> body)
        {
            Exception error = null;
            Thread thread = new Thread(() =>
            {
                try
                {
                    using (Editor editor = new Editor())
                        body(editor);
                }
                catch (Exception e)
                {
                    error = e;
                }
            });
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            thread.Join();
            if (error != null)
                ExceptionDispatchInfo.Capture(error).Throw();
        }

        public static string NewFolder()
        {
            string dir = Path.Combine(Path.GetTempPath(), "xmaseditor-tests", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            return dir;
        }

        public static T Get<T>(object target, string field)
        {
            return (T)target.GetType().GetField(field, Any).GetValue(target);
        }

        public static void Set(object target, string field, object value)
        {
            target.GetType().GetField(field, Any).SetValue(target, value);
        }

        /// <summary>Raises a control's event through its protected On... method, as the window system does.</summary>
        public static void Raise(Control control, string onEvent, EventArgs args)
        {
            typeof(Control).GetMethod(onEvent, Any, null, new[] { args.GetType() }, null).Invoke(control, new object[] { args });
            Application.DoEvents();
        }

        public AnimationSystemEditor System { get { return Get<AnimationSystemEditor>(Form, "_AnimationSystem"); } }
        public XMAnimationSystem Graph { get { return System.XMAnimationSystem; } }
        public Panel Canvas { get { return Get<SplitContainer>(Form, "splitContainer1").Panel2; } }
        public PropertyGrid Grid { get { return Get<PropertyGrid>(Form, "propertyGrid1"); } }
        public List<AnimControlData> Selection { get { return Get<List<AnimControlData>>(Form, "_SelectedNodes"); } }
        public List<AnimNodeControl> Boxes { get { return Canvas.Controls.OfType<AnimNodeControl>().ToList(); } }

        public void Click(string itemField)
        {
            Get<ToolStripItem>(Form, itemField).PerformClick();
            Application.DoEvents();
        }

        static IEnumerable<ToolStripMenuItem> Items(ToolStripItemCollection items)
        {
            foreach (ToolStripMenuItem item in items.OfType<ToolStripMenuItem>())
            {
                yield return item;
                foreach (ToolStripMenuItem sub in Items(item.DropDownItems))
                    yield return sub;
            }
        }

        /// <summary>Right-click on the empty canvas: the menu of node types.</summary>
        public ContextMenuStrip RightClickCanvas(int x, int y)
        {
            Raise(Canvas, "OnMouseDown", new MouseEventArgs(MouseButtons.Right, 1, x, y, 0));
            return Get<ContextMenuStrip>(Form, "contextMenuAddNodes");
        }

        /// <summary>Right-click on the canvas at (x, y), then "Add TYPE" in the menu.</summary>
        public AnimControlData Add(string type, int x, int y)
        {
            ContextMenuStrip menu = RightClickCanvas(x, y);
            Items(menu.Items).Single(i => i.Text == "Add " + type).PerformClick();
            menu.Close();
            Application.DoEvents();
            return System.GetAnimDataFromNode(Graph.AnimNodeList.Last());
        }

        public static ToolStripMenuItem Find(ToolStripItemCollection items, string text)
        {
            return Items(items).Single(i => i.Text == text);
        }

        /// <summary>Connector panels (output of each child) and labels of a node box, by child index.</summary>
        public static Control Connector(AnimControlData data, int child)
        {
            return Descendants(data.AnimControl).OfType<Owf.Controls.A1Panel>().Single(p => child.Equals(p.Tag));
        }

        public static Label ChildLabel(AnimControlData data, int child)
        {
            return Descendants(data.AnimControl).OfType<Label>().Single(l => child.Equals(l.Tag));
        }

        static IEnumerable<Control> Descendants(Control control)
        {
            foreach (Control c in control.Controls)
            {
                yield return c;
                foreach (Control d in Descendants(c))
                    yield return d;
            }
        }

        /// <summary>
        /// Drags child's output connector of source onto the input connector of dest: the events
        /// the drag and drop delivers (the connector left, the drop on the input).
        /// </summary>
        public void Link(AnimControlData source, int child, AnimControlData dest)
        {
            Set(source.AnimControl, "_iIndexDrag", child);
            Raise(Connector(source, child), "OnDragLeave", EventArgs.Empty);
            Control input = Get<Control>(dest.AnimControl, "panelConectorInicial");
            Raise(input, "OnDragDrop", new DragEventArgs(new DataObject(child), 0, 0, 0, DragDropEffects.Link, DragDropEffects.Link));
        }

        /// <summary>A click (left or right) on a node box's title.</summary>
        public void ClickTitle(AnimControlData data, MouseButtons button)
        {
            Label title = Get<Label>(data.AnimControl, "labTitle");
            Raise(title, "OnMouseDown", new MouseEventArgs(button, 1, 5, 5, 0));
            Raise(title, "OnMouseUp", new MouseEventArgs(button, 1, 5, 5, 0));
        }

        /// <summary>Answers the next modal dialog the editor shows, from a timer of this thread.</summary>
        public static void WhenDialog(Action<Form> answer)
        {
            System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();
            timer.Interval = 50;
            timer.Tick += (s, e) =>
            {
                Form dialog = Application.OpenForms.Cast<Form>().FirstOrDefault(f => !(f is frmEditorMain) && f.Visible && f.Modal);
                if (dialog == null)
                    return;
                timer.Stop();
                timer.Dispose();
                answer(dialog);
            };
            timer.Start();
        }

        public static Button ButtonOf(Form dialog, string text)
        {
            return Descendants(dialog).OfType<Button>().First(b => b.Text.Replace("&", "") == text);
        }

        /// <summary>Types a path into a file dialog and presses its Open/Save button.</summary>
        public static void AnswerFileDialog(string path)
        {
            WhenDialog(dialog =>
            {
                ComboBox name = Descendants(dialog).OfType<ComboBox>().First(c => c.GetType() == typeof(ComboBox) && c.DropDownStyle == ComboBoxStyle.DropDown);
                name.Text = path;
                ((IButtonControl)dialog.AcceptButton).PerformClick();
            });
        }

        public void Dispose()
        {
            // Closing would ask about unsaved changes: the window is only taken down.
            Set(Form, "_bNeedToAskConfirmation", false);
            Form.Dispose();
            Application.DoEvents();
        }
    }
}
