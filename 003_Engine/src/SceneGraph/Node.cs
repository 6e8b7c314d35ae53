using System.Collections.Generic;
using Engine.Graphics;
using Microsoft.Xna.Framework;

namespace Engine.SceneGraph {
    /// <summary>
    /// A spatial holding children: they are updated after the node's own world data, so each
    /// child reads this frame's parent matrix, and the node's bound encloses all of theirs.
    /// </summary>
    public class Node : Spatial {
        private readonly List<Spatial> _children = new List<Spatial>();

        public void AddChild(Spatial child) {
            child.Parent = this;
            _children.Add(child);
        }

        protected override void UpdateWorldData(float totalTime) {
            base.UpdateWorldData(totalTime);
            foreach (Spatial child in _children) {
                child.Update(totalTime);
            }
        }

        /// <summary>
        /// Merges the children's bounds; a node without children keeps its previous bound.
        /// </summary>
        protected override void UpdateWorldBound() {
            bool first = true;
            foreach (Spatial child in _children) {
                if (first) {
                    first = false;
                    WorldBound = child.WorldBound;
                } else {
                    WorldBound = BoundingSphere.CreateMerged(WorldBound, child.WorldBound);
                }
            }
        }

        protected override void Render(Renderer renderer) {
            foreach (Spatial child in _children) {
                child.OnRender(renderer);
            }
        }
    }
}
