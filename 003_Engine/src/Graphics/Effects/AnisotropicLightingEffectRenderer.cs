/*
 * Queues pairs of anisotropic effect and renderable and draws them in the solid pass with the
 * "Shaders/AnisotropicLighting" effect. For each entity it sets the transforms, light direction,
 * eye position and lookup texture. The queue is emptied after each Render, so entities must be
 * registered again for every frame they should appear in.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Engine.Util;

namespace Engine.Graphics.Effects {
    internal class AnisotropicLightingEffectRenderer : EffectRenderer {
        private Effect _effect;
        private readonly List<Pair<AnisotropicLightingEffect, IRenderable>> _entities = new List<Pair<AnisotropicLightingEffect, IRenderable>>();

        private AnisotropicLightingEffectRenderer()
            : base(RenderPass.SolidPass) {
            // Runs when the static singleton is initialised, so Renderer.Singleton and its content
            // manager must exist before this type is first used.
            _effect = Renderer.Singleton.Content.Load<Effect>("Shaders/AnisotropicLighting");
        }

        public static AnisotropicLightingEffectRenderer _singleton = new AnisotropicLightingEffectRenderer();
        public static AnisotropicLightingEffectRenderer Singleton { get { return _singleton; } }


        internal void Register(AnisotropicLightingEffect anisotropicEffect, IRenderable renderable, bool register) {
            if(register)
                Renderer.Singleton.Register(this);
            // Each call appends, so an entity registered twice before a Render is drawn twice.
            _entities.Add(Prelude.Pair(anisotropicEffect, renderable));
        }

        internal override void Render() {
            var cam = Renderer.Singleton.ActiveCamera;
            var vp = cam.ViewProjection;
            foreach (var entity in _entities) {
                entity.Second.Bind(RenderPass.SolidPass);
                // The entity's world matrix times view-projection, in XNA's row-vector order.
                _effect.Parameters["WorldViewProj"].SetValue(entity.Second.WorldMatrix * vp);
                _effect.Parameters["World"].SetValue(entity.Second.WorldMatrix);
                // Inverse transpose of the world matrix, the usual transform for normals when the
                // world matrix scales unevenly.
                var itmatrix = entity.Second.WorldMatrix;
                itmatrix = Matrix.Invert(itmatrix);
                itmatrix = Matrix.Transpose(itmatrix);
                _effect.Parameters["WorldIT"].SetValue(itmatrix);
                _effect.Parameters["LightVec"].SetValue(entity.First.LightVec);
                // The eye position is the translation of the inverse view matrix.
                _effect.Parameters["EyePos"].SetValue(Matrix.Invert(cam.View).Translation);

                _effect.Parameters["tLookup"].SetValue(entity.First.Texture);

                // The renderable draws once for each pass of the current technique, each pass
                // wrapped in Begin and End.
                _effect.Begin();
                foreach (var pass in _effect.CurrentTechnique.Passes) {
                    pass.Begin();
                    entity.Second.Render(RenderPass.SolidPass);
                    pass.End();
                }
                _effect.End();
                // Unbind follows the effect's End, mirroring the Bind at the top of the loop.
                entity.Second.Unbind(RenderPass.SolidPass);
            }
            _entities.Clear();
        }

        public override void Dispose() {
            Prelude.Dispose(ref _effect);
        }
    }
}
