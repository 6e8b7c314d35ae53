/*
 * Queues pairs of instancing effect and renderable and draws them in the solid pass with
 * "Shaders/SolidInstancing", choosing a lit or unlit technique per entity and setting transform,
 * texture and light values. Parameter handles are looked up once in the constructor. Each entity
 * is wrapped in Bind, the effect's OnBegin, the shader passes, OnEnd and Unbind, and the queue is
 * cleared once all are drawn.
 */
using System.Collections.Generic;
using Engine.Util;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Engine.Graphics.Effects
{
    internal class SolidInstancingEffectRenderer : EffectRenderer
    {
        private Effect           _effect;
        private EffectParameter  _wvp;
        private EffectParameter  _tex;
        private EffectParameter  _lightDir;
        private EffectParameter  _diffuseLight;
        private EffectParameter  _ambientLight;
        private readonly List<Pair<InstancingEffect, IRenderable>> _entities = new List<Pair<InstancingEffect, IRenderable>>();

        private SolidInstancingEffectRenderer()
            : base(RenderPass.SolidPass)
        {
            _effect = Renderer.Singleton.Content.Load<Effect>("Shaders/SolidInstancing");
            _wvp = _effect.Parameters["wvp"];
            _tex = _effect.Parameters["tex0"];
            _lightDir = _effect.Parameters["LightDirection"];
            _diffuseLight = _effect.Parameters["DiffuseLight"];
            _ambientLight = _effect.Parameters["AmbientLight"];
        }

        public static SolidInstancingEffectRenderer _singleton = new SolidInstancingEffectRenderer();
        public static SolidInstancingEffectRenderer Singleton { get { return _singleton; } }

        internal void Register(InstancingEffect iEffect, IRenderable renderable)
        {
            Renderer.Singleton.Register(this);
            // Appends even if the pair is already queued, so it is drawn once per registration.
            _entities.Add(Prelude.Pair(iEffect, renderable));
        }

        internal override void Render()
        {
            var vp = Renderer.Singleton.ActiveCamera.ViewProjection;
            foreach (var entity in _entities)
            {
                entity.Second.Bind(RenderPass.SolidPass);
                // DoLighting picks the technique before any parameter is set for this entity.
                _effect.CurrentTechnique = _effect.Techniques[entity.First.DoLighting ? "WithLightingTechnique" : "NoLightingTechnique"];
                _wvp.SetValue(entity.Second.WorldMatrix * vp);
                _tex.SetValue(entity.First._texture);
                // Normalises a copy of the vector, so the effect's stored direction keeps its
                // original length.
                Vector3 lightDir = entity.First.LightDirection; lightDir.Normalize();
                _lightDir.SetValue(lightDir);
                _diffuseLight.SetValue(entity.First.DiffuseLight);
                _ambientLight.SetValue(entity.First.AmbientLight);
                // OnBegin and OnEnd bracket the effect's Begin and End for this entity only.
                entity.First.OnBegin();
                _effect.Begin();
                foreach (var pass in _effect.CurrentTechnique.Passes)
                {
                    pass.Begin();
                    entity.Second.Render(RenderPass.SolidPass);
                    pass.End();
                }
                _effect.End();
                entity.First.OnEnd();
                entity.Second.Unbind(RenderPass.SolidPass);
            }
            _entities.Clear();
        }

        public override void Dispose()
        {
            Prelude.Dispose(ref _effect);
        }
    }
}
