/*
 * Glow post-process. Each queued entity is drawn with its own solid effect into a viewport-sized
 * target. That image is shrunk through the Bloom shader into a 256×256 target, and the small image
 * is stretched back over the viewport with additive blending. Register queues pairs during the
 * frame, and Render consumes them and empties the queue.
 */
using System.Collections.Generic;
using Engine.Util;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Engine.Graphics.Effects {
    internal class GlowEffectRenderer : EffectRenderer {
        /// <summary>
        /// Built during type initialization, so the Renderer device and content must exist before
        /// this class is first used.
        /// </summary>
        public static GlowEffectRenderer _singleton = new GlowEffectRenderer();
        private readonly List<Pair<GlowEffect, IRenderable>> _entities = new List<Pair<GlowEffect, IRenderable>>();

        private SpriteBatch _spriteBatch;
        /// <summary>
        /// _renderTarget matches the viewport size at construction. _bloomTarget is a fixed
        /// 256×256, so drawing into it downsamples the glow image.
        /// </summary>
        private RenderTarget2D _renderTarget, _bloomTarget;
        private Effect _bloomEffect;
        private BasicEffect _effect;
        private EffectParameter _mag, _alpha;

        private GlowEffectRenderer() : base(RenderPass.PostProcessPass) {
            _spriteBatch = new SpriteBatch(Renderer.Singleton.Device);
            _renderTarget = new RenderTarget2D(Renderer.Singleton.Device,
                                               Renderer.Singleton.Device.Viewport.Width,
                                               Renderer.Singleton.Device.Viewport.Height,
                                               1, SurfaceFormat.Color);
            _bloomTarget = new RenderTarget2D(Renderer.Singleton.Device, 256,
                                              256, 1, SurfaceFormat.Color);
            _bloomEffect = Renderer.Singleton.Content.Load<Effect>("Shaders/Bloom");
            _effect = new BasicEffect(Renderer.Singleton.Device, null) {
                LightingEnabled = false,
                VertexColorEnabled = true
            };
            _mag = _bloomEffect.Parameters["Mag"];
            _alpha = _bloomEffect.Parameters["Alpha"];
        }

        internal void Register(GlowEffect glowEffect, IRenderable renderable) {
            Renderer.Singleton.Register(this);
            _entities.Add(Prelude.Pair(glowEffect, renderable));
        }

        internal override void Render() {
            var device = Renderer.Singleton.Device;
            // With depth writes off, drawing the glow sources leaves the depth buffer unchanged;
            // writes are turned back on right after.
            device.RenderState.DepthBufferWriteEnable = false;
            Renderer.Singleton.Device.SetRenderTarget(0, _renderTarget);
            Renderer.Singleton.Device.Clear(ClearOptions.Target, Color.Black, 0, 0);
            foreach (var p in _entities) {
                // SolidEffect draws at once into the bound target. For PhongEffectProper, that
                // goes to PhongEffectProperRenderer.Render with this entity.
                p.First.SolidEffect.Render(p.Second);
            }
            device.RenderState.DepthBufferWriteEnable = true;

            Renderer.Singleton.Device.SetRenderTarget(0, _bloomTarget);
            Renderer.Singleton.Device.Clear(ClearOptions.Target, Color.Black, 0, 0);
            // Both values are static on GlowEffect, so one setting applies to every glowing entity
            // in the frame.
            _mag.SetValue(GlowEffect.Mag);
            _alpha.SetValue(GlowEffect.Alpha);
            // SpriteBlendMode.None overwrites the cleared target. Immediate mode issues the draw
            // inside each bloom pass rather than at End.
            _spriteBatch.Begin(SpriteBlendMode.None, SpriteSortMode.Immediate, SaveStateMode.SaveState);
            _bloomEffect.Begin();
            foreach (var p in _bloomEffect.CurrentTechnique.Passes) {
                p.Begin();
                _spriteBatch.Draw(_renderTarget.GetTexture(), new Rectangle(0, 0, 256, 256), Color.White);
                p.End();
            }
            _bloomEffect.End();
            _spriteBatch.End();

            Renderer.Singleton.SetBackBuffer();
            // Additive blending adds the glow onto the scene already in the back buffer, and black
            // areas add nothing.
            _spriteBatch.Begin(SpriteBlendMode.Additive, SpriteSortMode.Deferred, SaveStateMode.SaveState);
            _spriteBatch.Draw(_bloomTarget.GetTexture(),
                              new Rectangle(0, 0, Renderer.Singleton.Device.Viewport.Width,
                                            Renderer.Singleton.Device.Viewport.Height), Color.White);
            _spriteBatch.End();
            _entities.Clear();
        }

        public override void Dispose() {
            Prelude.Dispose(ref _spriteBatch);
            Prelude.Dispose(ref _renderTarget);
            Prelude.Dispose(ref _bloomTarget);
            Prelude.Dispose(ref _bloomEffect);
            Prelude.Dispose(ref _effect);
        }

        public static GlowEffectRenderer Singleton {
            get { return _singleton; }
        }
    }
}
