/*
 * Base scene graph node. Update computes the world matrix and then the world bound. OnRender draws
 * only if ForceCull is off and WorldBound is not disjoint from the active camera's frustum. The
 * world matrix is Local times the parent's WorldMatrix, so a parent must be updated before its
 * children to pass on its current transform.
 */
using System;
using Engine.Graphics;
using Microsoft.Xna.Framework;
using System.Runtime.CompilerServices;

namespace Engine.SceneGraph {
    public abstract class Spatial {
        public Spatial Parent { get; set; }
        public Transformation Local { get; set; }

        public Matrix WorldMatrix { get; set; }
        public BoundingSphere WorldBound { get; set; }

        protected bool _worldIsCurrent;

        public delegate void UpdateHandler(Spatial sender, float totalTime);

        private UpdateHandler _onUpdate;
        public event UpdateHandler OnUpdate {
            // The synchronized accessors lock on the instance while they add or remove handlers.
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { _onUpdate += value; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { _onUpdate -= value; }
        }
        /// <summary>
        /// Determines if this node will not render, regardless
        /// of if it is within the camera frustum.
        /// </summary>
        public bool ForceCull { get; set; }

        protected Spatial() {
            Local = Transformation.CreateIdentity();
        }

        public void Update(float appTime) {
            UpdateWorldData(appTime);
            UpdateWorldBound();
        }

        protected virtual void UpdateWorldData(float totalTime) {
            // Local is reset to identity on every update, so a transform lasts only if an OnUpdate
            // handler or InternalUpdate sets it again.
            Local = Transformation.CreateIdentity();
            if (_onUpdate != null) { _onUpdate(this, totalTime); }
            InternalUpdate(totalTime);
            // When _worldIsCurrent is true, the stored WorldMatrix is kept and not recomputed.
            if (_worldIsCurrent) return;
            if (Parent != null) {
                WorldMatrix = Local.TransformationMatrix * Parent.WorldMatrix;
            } else {
                WorldMatrix = Local.TransformationMatrix;
            }
        }

        protected virtual void InternalUpdate(float totalTime) { }

        public void OnRender(Renderer renderer) {
            if (!ForceCull &&
                renderer.ActiveCamera.Frustum.Contains(WorldBound) !=
                ContainmentType.Disjoint) {

                Render(renderer);
            }
        }
        protected abstract void UpdateWorldBound();
        protected abstract void Render(Renderer renderer);
    }
}
