/*
 * Batches NormalMappingEffect/renderable pairs for the solid pass and draws them with one shader
 * loaded from "Shaders/NormalMapping". The constructor looks up the shader's parameter handles
 * once. Render() sets the camera and light colours once per frame. Then, for each enabled pair, it
 * sets the world matrix, colour map, normal map and light position, runs every technique pass, and
 * clears the batch at the end. Register both queues a pair and enrols this renderer with Renderer,
 * so that EndRendering calls Render().
 */
using System;
using Engine.Util;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System.Collections.Generic;

namespace Engine.Graphics.Effects
{
    class NormalMappingRenderer : EffectRenderer
    {
        /// <summary>
        /// Built by a static field initializer, so the constructor's content load happens during
        /// type initialisation.
        /// </summary>
        protected static NormalMappingRenderer _singleton = new NormalMappingRenderer();

        public static NormalMappingRenderer Singleton
        {
            get { return _singleton; }
        }

        protected List<Pair<NormalMappingEffect, IRenderable>> _entities;
        protected readonly List<IDisposable> _dispoables;
        protected Effect _effect;

        protected readonly GraphicsDevice _dev;
        protected readonly EffectParameter _paramWorld, _paramView, _paramProjection;
        protected readonly EffectParameter _paramLightPos, _paramAmbientCol, _paramLightCol, _paramNormalMap, _paramColorMap;
        protected EffectParameter _paramCamPos;

        protected NormalMappingRenderer()
            : base(RenderPass.SolidPass)
        {
            _dispoables = new List<IDisposable>();
            _entities = new List<Pair<NormalMappingEffect, IRenderable>>();

            // Uses Renderer.Singleton.Content and Device, which only exist after Renderer.SetUp,
            // so SetUp must have run before this class is first used.
            _effect = Renderer.Singleton.Content.Load<Effect>("Shaders/NormalMapping");
            _dev = Renderer.Singleton.Device;
            // Parameter handles are fetched once here and reused every frame, instead of being
            // looked up by name on each draw.
            _paramWorld = _effect.Parameters["World"];
            _paramView = _effect.Parameters["View"];
            _paramProjection = _effect.Parameters["Projection"]; ;
            _paramLightPos = _effect.Parameters["LightPosition"];
            _paramCamPos = _effect.Parameters["CameraPosition"];

            _paramAmbientCol = _effect.Parameters["AmbientColor"];
            _paramLightCol = _effect.Parameters["LightDiffuseColor"];
            _paramColorMap = _effect.Parameters["ColorMap"];
            _paramNormalMap = _effect.Parameters["NormalMap"];
        }

        internal override void Render()
        {
            // View, projection and camera position are shared by every pair, so they are set once
            // before the loop.
            _paramView.SetValue(Renderer.Singleton.ActiveCamera.View);
            _paramProjection.SetValue(Renderer.Singleton.ActiveCamera.Projection);
            // The light is a fixed light grey of 0.9 and the ambient term a fixed 0.2 grey, both
            // with alpha 1. Only the light position varies per effect.
            _paramLightCol.SetValue(new Vector4(0.9f, 0.9f, 0.9f, 1.0f));
            _paramAmbientCol.SetValue(new Vector4(0.2f, 0.2f, 0.2f, 1.0f));
            _paramCamPos.SetValue(Renderer.Singleton.ActiveCamera.Position);

            foreach (Pair<NormalMappingEffect, IRenderable> p in _entities)
            {
                // A disabled effect is skipped but is still cleared at the end, so it has to be
                // registered again once it is enabled.
                if (!p.First.Enabled) continue;
                p.Second.Bind(RenderPass.SolidPass);
                _paramWorld.SetValue(p.Second.WorldMatrix);
                _paramColorMap.SetValue(p.First.ColorMap);
                _paramNormalMap.SetValue(p.First.NormalMap);
                _paramLightPos.SetValue(p.First.LightPos);

                // The parameters above are set before Begin, so each pass sees this pair's
                // textures and world matrix.
                _effect.Begin();
                foreach (EffectPass pass in _effect.CurrentTechnique.Passes)
                {
                    pass.Begin();
                    p.Second.Render(RenderPass.SolidPass);
                    pass.End();
                }
                _effect.End();
                p.Second.Unbind(RenderPass.SolidPass);
            }
            // The batch is per frame; renderables must call Register again on every frame to be
            // drawn.
            _entities.Clear();
        }

        protected virtual void SetParametersPerRenderable(NormalMappingEffect effect, IRenderable renderable)
        {

        }

        public override void Dispose()
        {
            Prelude.Dispose(_dispoables);
        }

        internal void Register(NormalMappingEffect normalMapEffect, IRenderable renderable)
        {
            // Calling this for many pairs is fine, because Renderer.Register adds this renderer
            // only once.
            Renderer.Singleton.Register(this);
            _entities.Add(Prelude.Pair(normalMapEffect, renderable));
        }
    }
}
