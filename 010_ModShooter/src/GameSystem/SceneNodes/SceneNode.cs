/*
 * The base scene-graph node, a DrawableGameComponent. It holds Position, Rotation in degrees,
 * Scale, a parent link and a child list, and composes its world matrix by chaining each of these
 * through its parents. A node can be bound to an Entity, and the Properties setter keeps that link
 * two-way. RemoveFromScene takes both the node and its entity out of the scene manager.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using ModShooter.GameSystem.Entities;
using ModShooter.GameSystem.Scripting;

namespace ModShooter.GameSystem.SceneNodes
{
    public class SceneNode : DrawableGameComponent
    {
        public GameManager GameManager { get; protected set; }
        protected List<SceneNode> children = new List<SceneNode>();

        private Entity properties;
        public Entity Properties
        {
            get
            {
                return properties;
            }
            set
            {
                properties = value;

                // Reading properties.SceneNode means assigning null throws. The back-link is
                // written only when it differs.
                if (properties.SceneNode != this)
                {
                    properties.SceneNode = this;
                }
            }
        }

        public SceneNode(GameManager gameManager)
            : base(gameManager.Game)
        {
            GameManager = gameManager;
            Initialized = false;
        }

        public override void Initialize()
        {
            base.Initialize();

            Initialized = true;
        }

        #region Transformation Matrices

        public virtual Matrix TranslationMatrix
        {
            get
            {
                // Translations add up from the root, so a child at (1,0,0) under a parent at
                // (0,2,0) ends up at (1,2,0).
                return Parent == null ?
                    Matrix.CreateTranslation(Position) :
                    Parent.TranslationMatrix * Matrix.CreateTranslation(Position);
            }
        }

        public virtual Matrix RotationMatrix
        {
            get
            {
                // Angles are applied off their axes: Rotation.Z turns about X, Rotation.X about Y
                // and Rotation.Y about Z, in that order, then the parent's rotation follows.
                return Parent == null ?
                    (Matrix.CreateRotationX(MathHelper.ToRadians(Rotation.Z)) *
                     Matrix.CreateRotationY(MathHelper.ToRadians(Rotation.X)) *
                     Matrix.CreateRotationZ(MathHelper.ToRadians(Rotation.Y))) :
                    (Matrix.CreateRotationX(MathHelper.ToRadians(Rotation.Z)) *
                     Matrix.CreateRotationY(MathHelper.ToRadians(Rotation.X)) *
                     Matrix.CreateRotationZ(MathHelper.ToRadians(Rotation.Y))) *
                    Parent.RotationMatrix;
            }
        }

        public virtual Matrix ScaleMatrix
        {
            get
            {
                // Scales multiply, so Scale 2 under a parent at Scale 3 draws at 6.
                return Parent == null ?
                    Matrix.CreateScale(Scale) :
                    Parent.ScaleMatrix * Matrix.CreateScale(Scale);
            }
        }

        public virtual Matrix WorldMatrix
        {
            // Scale, then rotate, then translate. Yes, reverse order.
            get
            {
                // Each chain is combined separately, so a parent's rotation or scale doesn't move
                // a child's position offset; the offset is only added to the parent's translation.
                return ScaleMatrix * RotationMatrix * TranslationMatrix;
            }
        }

        #endregion

        public string Name
        {
            // Without Properties, the getter returns null and the setter throws.
            get { return Properties != null ? Properties.Name : null; }
            set { Properties.Name = value; }
        }

        public string ModelPath
        {
            get;
            set;
        }

        public SceneNode Parent { get; set; }
        public List<SceneNode> Children
        {
            // Returns a copy, so adding to or removing from it leaves the node's children
            // unchanged.
            get { return new List<SceneNode>(children); }
        }

        public virtual Vector3 Position { get; set; }
        public virtual Vector3 Rotation { get; set; }

        public virtual float Scale { get; set; }

        public bool ToBeDeleted { get; set; }

        public void AddChild(SceneNode node)
        {
            // Parent is set so the child's matrices chain through this node.
            node.Parent = this;
            children.Add(node);
        }

        public void RemoveChild(SceneNode node)
        {
            node.Parent = null;
            children.Remove(node);
        }

        public bool Initialized { get; private set; }

        public virtual void RemoveFromScene()
        {
            GameManager.SceneManager.Remove(this);

            if (properties != null)
            {
                // The bound entity is removed from the scene manager too.
                GameManager.SceneManager.Remove(properties);
            }
        }
    }
}
