// Stand-in for the Tomahawk XNA engine's Tomahawk.Runtime.Engine (see README.md, "The stand-ins (stubs/)"): runs as a Game on
// the XNA stand-in's loop, raising OnBeforeInitialize and OnAfterInitialize around its initialization.
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;

namespace Tomahawk.Runtime
{
    public class Engine : Game
    {
        public delegate void EngineNotification();

        public event EngineNotification OnBeforeInitialize;
        public event EngineNotification OnAfterInitialize;

        private static Engine instance;
        public static Engine Instance
        {
            get { return instance ?? (instance = new Engine()); }
        }

        private readonly GraphicsDeviceManager graphics;
        public CameraManager CameraManager { get; private set; }
        public ResourceManager ResourceManager { get; private set; }

        public Engine()
        {
            graphics = new GraphicsDeviceManager(this);
            Content.RootDirectory = "Content";
            CameraManager = new CameraManager();
            ResourceManager = new ResourceManager();
        }

        protected override void Initialize()
        {
            if (OnBeforeInitialize != null) OnBeforeInitialize();
            base.Initialize();
            if (OnAfterInitialize != null) OnAfterInitialize();
        }
    }

    public class Camera
    {
        public string Name { get; private set; }
        public Camera(string name) { Name = name; }
    }

    public class CameraManager
    {
        private readonly Dictionary<string, Camera> cameras = new Dictionary<string, Camera>();
        public Camera ActiveCamera { get; private set; }

        public CameraManager()
        {
            cameras["default"] = new Camera("default");
        }

        public void SetActiveCamera(string name)
        {
            ActiveCamera = cameras[name];
        }
    }

    public class ResourceManager
    {
        private readonly List<System.Action<ContentManager>> pendant = new List<System.Action<ContentManager>>();
        public readonly Dictionary<string, object> Resources = new Dictionary<string, object>();

        /// <summary>Queues an asset for the next LoadPendantResources call.</summary>
        public void AddResource<T>(string assetName)
        {
            pendant.Add(content => Resources[assetName] = content.Load<T>(assetName));
        }

        public void LoadPendantResources(ContentManager content)
        {
            foreach (System.Action<ContentManager> load in pendant)
                load(content);
            pendant.Clear();
        }
    }
}
