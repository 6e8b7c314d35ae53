/*
 * Base game component for everything placed in the scene. It carries the shared GameManager, a
 * name, and a link to a scene node whose visibility it controls. Initialize hides the node before
 * the component starts, and subclasses override the XML load and write hooks.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System.Xml;
using ModShooter.GameSystem.SceneNodes;
using System.IO;
using ModShooter.GameSystem.Agents;

namespace ModShooter.GameSystem.Entities
{
    public class Entity : DrawableGameComponent
    {
        #region Properties

        public GameManager GameManager { get; private set; }

        public string Name { get; set; }

        SceneNode sceneNode;

        public SceneNode SceneNode 
        { 
            get
            {
                return this.sceneNode;
            }
            set
            {
                this.sceneNode = value;
                // The link is two-way: the node's Properties is pointed back at this entity,
                // unless it already points here.
                if (sceneNode.Properties != this)
                {
                    sceneNode.Properties = this;
                }
            }
        }


        #endregion
        /// <summary>
        /// This constructor only initialize service
        /// </summary>
        /// <param name="gameManager"></param>
        public Entity(GameManager gameManager)
            : base(gameManager.Game)
        {
            Initialized = false;
            GameManager = gameManager;
        }


        public override void Initialize()
        {
            // The node is hidden before base initialization; if no node is attached yet, this does
            // nothing.
            Hide();
            base.Initialize();
            Initialized = true;
        }

		protected override void LoadContent()
		{
			base.LoadContent();
		}

        public virtual void Show()
        {
            // Show and Hide act on the attached scene node, not on this component's own Enabled
            // and Visible, and do nothing when no node is attached.
            if (this.SceneNode != null)
            {
                SceneNode.Enabled = true;
                SceneNode.Visible = true;
            }
        }

        public virtual void Hide() 
        {
            if (this.SceneNode != null)
            {
                SceneNode.Enabled = false;
                SceneNode.Visible = false;
            }
        }

        public bool Initialized { get; private set; }

        public override string ToString()
        {
            return this.Name;
        }

        public virtual void LoadFromXml(XmlNode node)
        {
        }

        public virtual void WriteXml(TextWriter tw, IList<Entity> writtenEntities)
        {
            tw.WriteLine("<ERROR>Implement WriteXml for this entity type.</ERROR>");
        }
    }
}
