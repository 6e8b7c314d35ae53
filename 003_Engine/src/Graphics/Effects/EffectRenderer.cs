/*
 * Base for renderers that draw queued entities in one render pass. CompareTo orders them by
 * RenderPass so they can be sorted, and subclasses supply Render and Dispose.
 */
using System;
using Engine.SceneGraph;
using Engine.Util;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Engine.Graphics.Effects {
    internal abstract class EffectRenderer : IComparable<EffectRenderer>, IDisposable {
        internal RenderPass Pass { get; private set; }
        internal EffectRenderer(RenderPass pass) {
            Pass = pass;
        }

        internal abstract void Render();

        public int CompareTo(EffectRenderer other) {
            return Pass.CompareTo(other.Pass);
        }

        public abstract void Dispose();
    }
}
