/*
 * Scene graph leaf that carries one renderable entity and a list of effects. InternalUpdate
 * forwards updates to the entity. UpdateWorldBound moves the entity's model bound into world
 * space. Render copies the node's world matrix onto the entity and registers the entity with each
 * effect, which queues it for drawing.
 */
using System.Collections.Generic;
using Engine.Graphics;
using Microsoft.Xna.Framework;
using Engine.Graphics.Effects;

namespace Engine.SceneGraph {
    public class GeometryNode : Spatial {
        public BoundingSphere ModelBound {
            get { return Entity.ModelBound; }
        }
        public IRenderable Entity { get; private set; }

        private readonly ICollection<IEffect> effects = new List<IEffect>();
        
        public GeometryNode(IRenderable entity) {
            Entity = entity;
        }

        public GeometryNode(IRenderable entity, params IEffect[] effects) : this(entity) {
            Entity = entity;
            foreach (IEffect effect in effects) {
                Add(effect);
            }
        }
        
        public void Add(IEffect effect) {
            effects.Add(effect);
        }

        protected override void InternalUpdate(float totalTime) {
            Entity.Update(totalTime);
        }

        protected override void UpdateWorldBound() {
            // the bounding sphere radius is scaled by the largest scale factor

            Vector3 translation;
            Quaternion rotation;
            Vector3 scale;
            this.WorldMatrix.Decompose(out scale, out rotation, out translation);
                        
            // Example: scale (1, 3, 2) with model radius 2 gives a world radius of 6, so the
            // sphere covers the model along its most stretched axis.
            float maxScale = scale.X;
            if (maxScale < scale.Y) maxScale = scale.Y;
            if (maxScale < scale.Z) maxScale = scale.Z;

            WorldBound = new BoundingSphere(
                Vector3.Transform(this.ModelBound.Center, this.WorldMatrix),
                ModelBound.Radius * maxScale);
        }

        protected override void Render(Renderer renderer) {
            // The world matrix is set before registering, because effects read it later when they
            // draw.
            Entity.WorldMatrix = this.WorldMatrix;
            foreach (IEffect effect in effects) {
                effect.Register(Entity);
            }
        }
    }
}
