/*
 * Editor entry point. It puts a graphics device service into a service container so the editor's
 * ContentManager can load models. It then runs the main form while a WinForms timer drives every
 * frame. The device is created on the first tick after the preview panel has a window handle. Each
 * later tick advances the animation system by the real time measured with a Stopwatch. It then
 * draws the skinned model into the panel and refreshes the node panel.
 */
using System;
using System.Diagnostics;
using System.Windows.Forms;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace XMasEditor
{
    // El dispositivo grafico de la vista previa, para el ContentManager del editor
    class GraphicsDeviceService : IGraphicsDeviceService
    {
        /// <summary>
        /// Stays null until CreateDevice runs; OnTick uses null to mean that no device exists yet.
        /// </summary>
        private GraphicsDevice _GraphicsDevice;

        public GraphicsDevice GraphicsDevice
        {
            get { return _GraphicsDevice; }
        }

        /// <summary>
        /// Only DeviceCreated is raised, at the end of CreateDevice. The other three events are
        /// members that IGraphicsDeviceService requires.
        /// </summary>
        public event EventHandler DeviceCreated;
        public event EventHandler DeviceDisposing;
        public event EventHandler DeviceReset;
        public event EventHandler DeviceResetting;

        public void CreateDevice(IntPtr windowHandle, int iWidth, int iHeight)
        {
            PresentationParameters vParameters = new PresentationParameters();
            // A back buffer needs a size of at least 1. A collapsed panel of 0 by 300 therefore
            // gets a 1 by 300 buffer.
            vParameters.BackBufferWidth = Math.Max(iWidth, 1);
            vParameters.BackBufferHeight = Math.Max(iHeight, 1);
            vParameters.BackBufferFormat = SurfaceFormat.Color;
            // A depth buffer lets the 3D preview hide the faces that lie behind others.
            vParameters.EnableAutoDepthStencil = true;
            vParameters.AutoDepthStencilFormat = DepthFormat.Depth24;
            vParameters.DeviceWindowHandle = windowHandle;
            _GraphicsDevice = new GraphicsDevice(GraphicsAdapter.DefaultAdapter, DeviceType.Hardware, windowHandle, vParameters);
            // Raised only after _GraphicsDevice is set, so handlers can already read the device.
            if (DeviceCreated != null)
            {
                DeviceCreated(this, EventArgs.Empty);
            }
        }
    }

    static class Program
    {
        private static frmEditorMain _Editor;
        private static GraphicsDeviceService _DeviceService;
        private static Stopwatch _Clock;
        private static TimeSpan _LastTime;

        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            GameServiceContainer vServices = new GameServiceContainer();
            _DeviceService = new GraphicsDeviceService();
            vServices.AddService(typeof(IGraphicsDeviceService), _DeviceService);
            // The ContentManager finds the device through the IGraphicsDeviceService registered in
            // vServices.
            ContentManager vContent = new ContentManager(vServices, "Content");

            _Editor = new frmEditorMain(vContent);
            _Clock = Stopwatch.StartNew();
            // Ticks that leave early do not move _LastTime forward. The first real update
            // therefore covers all the time since the Stopwatch started.
            _LastTime = TimeSpan.Zero;

            // cada tick: anima, dibuja la vista previa y el panel. Un timer y no Application.Idle:
            // bajo Mono el repintado del panel en Idle vuelve a lanzar Idle y no deja pasar la entrada
            Timer vTimer = new Timer();
            // A tick every 33 milliseconds, which is about 30 frames per second.
            vTimer.Interval = 33;
            vTimer.Tick += OnTick;
            vTimer.Start();
            Application.Run(_Editor);
            // Runs once the main form has closed and Application.Run returns.
            vTimer.Stop();
        }

        private static void OnTick(object sender, EventArgs e)
        {
            if (_DeviceService.GraphicsDevice == null)
            {
                // el panel de la vista previa aun no tiene ventana
                if (_Editor.PanelHandle == IntPtr.Zero)
                {
                    return;
                }
                // The panel's current size becomes the back buffer size.
                Control vPanel = Control.FromHandle(_Editor.PanelHandle);
                _DeviceService.CreateDevice(_Editor.PanelHandle, vPanel.Width, vPanel.Height);
            }

            TimeSpan vNow = _Clock.Elapsed;
            // Passes the time since the last update. For example, Elapsed at 1.000 s and _LastTime
            // at 0.967 s advance the animation by 33 ms.
            _Editor.UpdateAnimationSystem(vNow - _LastTime, true, Matrix.Identity);
            _LastTime = vNow;

            // Drawn after the update, so the preview shows the pose computed on this tick.
            DrawPreview(_DeviceService.GraphicsDevice);
            _Editor.RefreshPanel();
        }

        private static void DrawPreview(GraphicsDevice vDevice)
        {
            vDevice.Clear(Color.CornflowerBlue);

            Model vModel = _Editor.CurrentModel;
            // un modelo sin datos de esqueleto (importacion fallida) no se anima
            if (vModel != null && vModel.Tag is XMas.CSkeletonData)
            {
                Matrix[] vSkin = _Editor.GetAnimationSkinTransforms();
                Matrix vWorld = _Editor.GetModelWorldTransform();
                Matrix[] vBones = new Matrix[vSkin.Length];
                for (int i = 0; i < vSkin.Length; i++)
                {
                    // Each bone's skin matrix is followed by the model's world transform, and the
                    // result goes to the shader's Bones array.
                    vBones[i] = vSkin[i] * vWorld;
                }

                // Frames the camera from the largest mesh radius, with a lower limit of 1. For a
                // radius of 2, the camera sits at (0, 2, 6), looks at the origin and sees up to a
                // distance of 20.
                float fRadius = 1.0f;
                foreach (ModelMesh vMesh in vModel.Meshes)
                {
                    fRadius = Math.Max(fRadius, vMesh.BoundingSphere.Radius);
                }
                Matrix vView = Matrix.CreateLookAt(new Vector3(0, fRadius, fRadius * 3), Vector3.Zero, Vector3.Up);
                Matrix vProjection = Matrix.CreatePerspectiveFieldOfView(MathHelper.PiOver4, _Editor.GetAspectratio(), 0.1f, fRadius * 10);

                foreach (ModelMesh vMesh in vModel.Meshes)
                {
                    foreach (Effect vEffect in vMesh.Effects)
                    {
                        // Every effect of the model must expose Bones, View and Projection
                        // parameters.
                        vEffect.Parameters["Bones"].SetValue(vBones);
                        vEffect.Parameters["View"].SetValue(vView);
                        vEffect.Parameters["Projection"].SetValue(vProjection);
                    }
                    vMesh.Draw();
                }
            }

            // Presents into the preview panel's window instead of the window the device was
            // created with.
            vDevice.Present(null, null, _Editor.PanelHandle);
        }
    }
}
