/*
 * Draws entities with a Phong shader during the solid pass. PhongEffect.Register queues effect and
 * entity pairs here and registers this renderer with the global Renderer. Render then sets the
 * active camera's view and projection once, binds each queued entity, pushes its world matrix and
 * lighting settings, and draws it through every shader pass. Finally it empties the queue, so
 * entities must register again each frame to stay visible.
 */
using System.Collections.Generic;
using Engine.SceneGraph;
using Engine.Util;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Engine.Graphics.Effects
{
    internal class PhongEffectRenderer : EffectRenderer
    {
        private Effect _effect;
        private EffectParameter _worldParameter;
        private EffectParameter _viewParameter;
        private EffectParameter _projectionParameter;
        private EffectParameter _specularPowerParameter;
        private EffectParameter _specularIntensityParameter;
        private EffectParameter _lightSourceParameter;

        private readonly List<Pair<PhongEffect, IRenderable>> _entities =
            new List<Pair<PhongEffect, IRenderable>>();

        private PhongEffectRenderer()
            : base(RenderPass.SolidPass)
        {
            // This runs in the static initializer of _singleton, so Renderer.Singleton and its
            // Content must already exist when this type is first touched.
            _effect = Renderer.Singleton.Content.Load<Effect>("Shaders/PhongShader");
            _worldParameter = _effect.Parameters["world"];
            _viewParameter = _effect.Parameters["view"];
            _projectionParameter = _effect.Parameters["projection"];
            _specularPowerParameter = _effect.Parameters["specularPower"];
            _specularIntensityParameter = _effect.Parameters["specularIntensity"];
            _lightSourceParameter = _effect.Parameters["lightPosition"];

            // The light colours are fixed here once; only position, specular power and intensity
            // vary per entity.
            _effect.Parameters["ambientLightColor"].SetValue(Color.DarkSlateGray.ToVector4());
            _effect.Parameters["diffuseLightColor"].SetValue(Color.Beige.ToVector4());
            _effect.Parameters["specularLightColor"].SetValue(Color.WhiteSmoke.ToVector4());
        }

        public static PhongEffectRenderer Singleton
        {
            get
            {
                return _singleton;
            }
        }

        public static PhongEffectRenderer _singleton = new PhongEffectRenderer();

        internal void Register(PhongEffect phongEffect, IRenderable renderable)
        {
            Renderer.Singleton.Register(this);
            _entities.Add(Prelude.Pair(phongEffect, renderable));
        }

        internal override void Render()
        {
            _viewParameter.SetValue(Renderer.Singleton.ActiveCamera.View);
            _projectionParameter.SetValue(Renderer.Singleton.ActiveCamera.Projection);
        
            foreach (var entity in _entities)
            {
                entity.Second.Bind(RenderPass.SolidPass);
                // Per-entity parameters are set before _effect.Begin so that the shader sees this
                // entity's values and not the previous one's.
                _worldParameter.SetValue(entity.Second.WorldMatrix);
                _specularPowerParameter.SetValue(entity.First.SpecularPower);
                _specularIntensityParameter.SetValue(entity.First.Intensity);
                _lightSourceParameter.SetValue(entity.First.LightSource);

                _effect.Begin();
                foreach (var pass in _effect.CurrentTechnique.Passes)
                {
                    pass.Begin();
                    entity.Second.Render(RenderPass.SolidPass);
                    pass.End();
                }
                _effect.End();
            
                // Unbind matches the Bind above, once per entity after all shader passes.
                entity.Second.Unbind(RenderPass.SolidPass);
            }
            // Clearing makes the queue per-frame; an entity that is not registered again before
            // the next Render is not drawn.
            _entities.Clear();
        }

        public override void Dispose()
        {
            Prelude.Dispose(ref _effect);
        }
    }
}
