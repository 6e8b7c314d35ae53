/*
 * Draws entities with the Phong shader. Material and specular values come from a
 * PhongEffectProper, and world, world-view-projection and camera position come from the entity and
 * the active camera. Render() draws the queued entities in the solid pass and empties the queue.
 * The two-argument Render can also be called directly to draw one entity at once, as
 * GlowEffectRenderer does through PhongEffectProper.Render.
 */
using System.Collections.Generic;
using Engine.Util;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Engine.Graphics.Effects {
    internal class PhongEffectProperRenderer : EffectRenderer {
        /// <summary>
        /// Built during type initialization, so the Renderer content must be loaded before this
        /// class is first used.
        /// </summary>
        public static PhongEffectProperRenderer _singleton = new PhongEffectProperRenderer();
        private readonly List<Pair<PhongEffectProper, IRenderable>> _entities = new List<Pair<PhongEffectProper, IRenderable>>();
        private Effect _effect;
        private EffectParameter _worldParam, _wvpParam;
        private EffectParameter _specPowerParam, _specIntensityParam, _specColorParam;
        private EffectParameter _lightPosParam, _camPosParam;
        private EffectParameter _matSpecularParam, _matDiffuseParam, _matAmbientParam;

        private PhongEffectProperRenderer() : base(RenderPass.SolidPass) {
            _effect = Renderer.Singleton.Content.Load<Effect>("Shaders/PhongShaderPROPER");
            _worldParam = _effect.Parameters["World"];
            _wvpParam = _effect.Parameters["Wvp"];

            _lightPosParam = _effect.Parameters["LightPosition"];
            _camPosParam = _effect.Parameters["CameraPosition"];

            _matAmbientParam = _effect.Parameters["MaterialAmbientColor"];
            _matDiffuseParam = _effect.Parameters["MaterialDiffuseColor"];
            _matSpecularParam = _effect.Parameters["MaterialSpecularColor"];

            _specColorParam = _effect.Parameters["SpecularColor"];
            _specPowerParam = _effect.Parameters["SpecularPower"];
            _specIntensityParam = _effect.Parameters["SpecularIntensity"];
        }

        /// <summary>
        /// Queues an entity for the coming frame; a duplicate registration draws it twice.
        /// </summary>
        internal void Register(PhongEffectProper phongEffect, IRenderable renderable) {
            Renderer.Singleton.Register(this);
            _entities.Add(Prelude.Pair(phongEffect, renderable));
        }

        internal override void Render() {
            foreach (var p in _entities) {
                Render(p.First, p.Second);
            }
            _entities.Clear();
        }

        internal void Render(PhongEffectProper eff, IRenderable r) {
            // Bind comes before the parameters and passes, and Unbind after them, so the
            // renderable stays bound only while its passes draw.
            r.Bind(RenderPass.SolidPass);
            _worldParam.SetValue(r.WorldMatrix);
            // Row-vector order: world first, then the camera's view-projection.
            _wvpParam.SetValue(r.WorldMatrix*Renderer.Singleton.ActiveCamera.ViewProjection);
            _lightPosParam.SetValue(eff.LightSource);
            _camPosParam.SetValue(Renderer.Singleton.ActiveCamera.Position);
            _specPowerParam.SetValue(eff.SpecularPower);
            _specIntensityParam.SetValue(eff.SpecularIntensity);
            _specColorParam.SetValue(eff.SpecularColor);
            _matAmbientParam.SetValue(eff.MaterialAmbient);
            _matDiffuseParam.SetValue(eff.MaterialDiffuse);
            _matSpecularParam.SetValue(eff.MaterialSpecular);

            _effect.Begin();
            // Each pass of the current technique draws the same geometry again.
            foreach (var pass in _effect.CurrentTechnique.Passes) {
                pass.Begin();
                r.Render(RenderPass.SolidPass);
                pass.End();
            }
            _effect.End();
            r.Unbind(RenderPass.SolidPass);
        }

        public override void Dispose() {
            Prelude.Dispose(ref _effect);
        }

        public static PhongEffectProperRenderer Singleton {
            get { return _singleton; }
        }
    }
}
