using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using ModShooter.GameSystem.Entities;
using ModShooter.GameSystem.SceneNodes;

namespace ModShooter.GameSystem
{
    /// <summary>
    /// Holds the camera, the player, and the level's entities and scene nodes; updates and draws
    /// them and removes the nodes flagged ToBeDeleted at the end of each update.
    /// </summary>
    public class SceneManager : DrawableGameComponent
    {
        public GameManager GameManager { get; private set; }
        public FPSCamera Camera { get; private set; }
        public Player Player { get; private set; }

        private List<Entity> entities = new List<Entity>();
        private List<SceneNode> sceneNodes = new List<SceneNode>();

        public SceneManager(GameManager gameManager)
            : base(gameManager.Game)
        {
            GameManager = gameManager;
        }

        /// <summary>
        /// Camera and player exist before any level loads, and are kept when a level is replaced.
        /// </summary>
        public override void Initialize()
        {
            Camera = new FPSCamera(GameManager);
            Camera.Initialize();
            Player = new Player(GameManager);
            Player.Initialize();
            base.Initialize();
        }

        /// <summary>
        /// A copy, so the caller may remove while walking it.
        /// </summary>
        public List<Entity> GetEntities()
        {
            return new List<Entity>(entities);
        }

        public List<SceneNode> GetSceneNodes()
        {
            return new List<SceneNode>(sceneNodes);
        }

        /// <summary>
        /// Initializes the entity on its first add; one added before its SceneNode is set stays
        /// visible.
        /// </summary>
        public void Add(Entity entity)
        {
            if (!entity.Initialized)
                entity.Initialize();
            entities.Add(entity);
        }

        public void Remove(Entity entity)
        {
            entities.Remove(entity);
        }

        public void Add(SceneNode node)
        {
            if (!node.Initialized)
                node.Initialize();
            sceneNodes.Add(node);
        }

        public void Remove(SceneNode node)
        {
            sceneNodes.Remove(node);
        }

        /// <summary>
        /// Makes a physical node of the model and puts it in the scene; the caller initializes it.
        /// </summary>
        public PhysicalNode CreatePhysicalNode(string modelPath)
        {
            PhysicalNode node = new PhysicalNode(GameManager, GameManager.Content.Load<Model>(modelPath));
            sceneNodes.Add(node);
            return node;
        }

        public override void Update(GameTime gameTime)
        {
            Camera.Update(gameTime);
            Player.Update(gameTime);
            foreach (Entity entity in GetEntities())
            {
                if (entity.Enabled)
                    entity.Update(gameTime);
            }
            foreach (SceneNode node in GetSceneNodes())
            {
                if (node.Enabled)
                    node.Update(gameTime);
            }
            foreach (SceneNode node in GetSceneNodes())
            {
                if (node.ToBeDeleted)
                    node.RemoveFromScene();
            }
            base.Update(gameTime);
        }

        public override void Draw(GameTime gameTime)
        {
            foreach (SceneNode node in GetSceneNodes())
            {
                if (node.Visible)
                    node.Draw(gameTime);
            }
            base.Draw(gameTime);
        }
    }
}
