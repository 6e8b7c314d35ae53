/*
 * A process-wide renderer that owns the graphics device, the content manager and two equal-size
 * render targets used as ping-pong buffers. _backBuffer1 is always the buffer being drawn into.
 * Flipping swaps the two and rebinds, so that a 2D effect can read the previous image from
 * _backBuffer2 while writing into _backBuffer1. Effect renderers enrol themselves during a frame,
 * and EndRendering sorts them, draws them once each and forgets them. Present copies _backBuffer1
 * to the screen or to a given target. SetUp must run before any other member is used.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Engine.Graphics.Effects;
using System.Collections.Generic;
using Engine.Graphics.Effects2D;
using Engine.Util;

namespace Engine.Graphics
{
    public class Renderer : IDisposable
    {
        /// <summary>
        /// Built by a field initializer, so it exists before SetUp; Device and Content stay null
        /// until SetUp is called.
        /// </summary>
        public static Renderer _renderer = new Renderer();

        private readonly List<EffectRenderer> _effectRenderers = new List<EffectRenderer>();
        
        /// <summary>
        /// The two buffers trade places on every flip; _backBuffer1 always names the current draw
        /// target.
        /// </summary>
        private RenderTarget2D _backBuffer1;
        private RenderTarget2D _backBuffer2;
        private SpriteBatch _spriteBatch;

        public GraphicsDeviceManager GraphicsManager { get; private set; }
        public GraphicsDevice Device { get; private set; }
        public ContentManager Content { get; private set; }
        public ActiveCamera ActiveCamera { get; set; }
        
        public static Renderer Singleton
        {
            get { return _renderer; }
        }

        public void SetUp(GraphicsDeviceManager manager, ContentManager content)
        {
            GraphicsManager = manager;
            Device = GraphicsManager.GraphicsDevice;
            Content = content;

            _spriteBatch = new SpriteBatch(Device);

            // PreserveContents keeps a target's pixels when another target is bound. The ping-pong
            // flips rely on this to read back what was drawn earlier.
            _backBuffer1 =
                new RenderTarget2D(Device, Device.PresentationParameters.BackBufferWidth,
                                            Device.PresentationParameters.BackBufferHeight, 1,
                                            Device.PresentationParameters.BackBufferFormat, RenderTargetUsage.PreserveContents);
            _backBuffer2 =
                new RenderTarget2D(Device, Device.PresentationParameters.BackBufferWidth,
                                            Device.PresentationParameters.BackBufferHeight, 1,
                                            Device.PresentationParameters.BackBufferFormat, RenderTargetUsage.PreserveContents);
        }

        public void SetBackBuffer()
        {
            Device.SetRenderTarget(0, _backBuffer1);
        }

        public void BeginRendering()
        {
            // Clears the first buffer, flips, then clears the other, so that both start the frame
            // black with depth 1. The frame is then drawn into the second buffer, now named
            // _backBuffer1.
            Singleton.Device.RenderState.CullMode = CullMode.CullCounterClockwiseFace;
            SetBackBuffer();
            Device.Clear(ClearOptions.Target | ClearOptions.DepthBuffer, Color.Black, 1, 0);
            FlipBuffers();
            SetBackBuffer();
            Device.Clear(ClearOptions.Target | ClearOptions.DepthBuffer, Color.Black, 1, 0);
        }

        public void EndRendering()
        {
            SetBackBuffer();
            // Sort uses EffectRenderer's own comparison, so the order of draws comes from the
            // renderers rather than from registration order.
            _effectRenderers.Sort();
            foreach (EffectRenderer er in _effectRenderers)
            {
                er.Render();
            }
            // Clearing means a renderer that nobody registers next frame is not drawn.
            _effectRenderers.Clear();
        }

        public void Present()
        {
            Present(null);
        }

        public void Present(RenderTarget2D target)
        {
            // A null target sends the copy to the device's own back buffer.
            Device.SetRenderTarget(0, target);
            // Blend mode None makes this an opaque copy. SaveState restores the device state that
            // SpriteBatch changed once End is called.
            _spriteBatch.Begin(SpriteBlendMode.None, SpriteSortMode.Deferred, SaveStateMode.SaveState);
            // Stretches _backBuffer1 over the whole viewport.
            _spriteBatch.Draw(_backBuffer1.GetTexture(), new Rectangle(0, 0, Device.Viewport.Width, Device.Viewport.Height), Color.White);
            _spriteBatch.End();
        }

        internal void Register(EffectRenderer renderer)
        {
            // Many entities register the same renderer in one frame; the check keeps it to a
            // single Render call.
            if (!_effectRenderers.Contains(renderer))
                _effectRenderers.Add(renderer);
        }

        public void Dispose()
        {
            Prelude.Dispose(ref _backBuffer1);
            Prelude.Dispose(ref _backBuffer2);
            Prelude.Dispose(ref _spriteBatch);
            SolidEffectRenderer.Singleton.Dispose();
            GlowEffectRenderer.Singleton.Dispose();
            OverlayEffectRenderer.Singleton.Dispose();
            PhongEffectRenderer.Singleton.Dispose();
            SolidInstancingEffectRenderer.Singleton.Dispose();
            PointParticleSystemEffectRenderer.Singleton.Dispose();
            DepthOfFieldEffectRenderer.Singleton.Dispose();
        }



        public void ApplyEffect(Effect2D effect)
        {
            // After the flip, _backBuffer2 holds the image drawn so far and _backBuffer1 is bound.
            // The effect therefore reads the old image and writes the processed one into the new
            // draw target.
            FlipBuffers();
            ApplyEffect(effect, _backBuffer2.GetTexture());
        }

        private void FlipBuffers()
        {
            // Besides swapping, FlipBuffers rebinds so that the device writes into the new
            // _backBuffer1.
            RenderTarget2D swap = _backBuffer2;
            _backBuffer2 = _backBuffer1;
            _backBuffer1 = swap;
            SetBackBuffer();
        }

        public void ApplyEffect(Effect2D effect, Texture2D texture)
        {
            effect.Draw(texture);
        }

        public void ApplyEffectIntoRenderTarget(Effect2D effect, RenderTarget2D target)
        {
            // Flips so the current image is readable as _backBuffer2, then redirects output to the
            // given target. The second flip swaps back, so _backBuffer1 again holds the unchanged
            // scene and is bound.
            FlipBuffers();
            Device.SetRenderTarget(0, target);
            ApplyEffect(effect, _backBuffer2.GetTexture());
            FlipBuffers();
        }

        // RenderTarget creation of a specified format.
        public RenderTarget2D CreateRenderTarget(SurfaceFormat surfaceFormat)
        {
            return CreateRenderTarget(1, surfaceFormat, RenderTargetUsage.DiscardContents);
        }

        // Helper used to create a render target, retaining multisampling settings from the basic rendertarget.
        private RenderTarget2D CreateRenderTarget(int numberLevels, SurfaceFormat surface, RenderTargetUsage rtUsage)
        {
            GraphicsDevice graphicsDevice = Device;

            // Starts from the device's multisampling so the new target matches the main buffer.
            MultiSampleType requestedMultiSampleType = graphicsDevice.PresentationParameters.MultiSampleType;

            // Check we are only requesting a floating point rendertarget when one is available on the display device.
            if (!GraphicsAdapter.DefaultAdapter.CheckDeviceFormat(DeviceType.Hardware,
                                                                GraphicsAdapter.DefaultAdapter.CurrentDisplayMode.Format,
                                                                TextureUsage.None, QueryUsages.None, ResourceType.RenderTarget, surface))
            {
                // adapt the surface format of the rendertarget to the current display format
                surface = graphicsDevice.DisplayMode.Format;
            }
            else if (!GraphicsAdapter.DefaultAdapter.CheckDeviceMultiSampleType(DeviceType.Hardware,
                                                       surface,
                                                       graphicsDevice.PresentationParameters.IsFullScreen,
                                                       requestedMultiSampleType))
            {
                // Multisampling is dropped only when the format passed the first check; a replaced
                // format keeps the requested multisample type unchecked.
                requestedMultiSampleType = MultiSampleType.None;
            }

            // The size always matches the back buffer, with zero multisample quality.
            return new RenderTarget2D(graphicsDevice,
                                        graphicsDevice.PresentationParameters.BackBufferWidth,
                                        graphicsDevice.PresentationParameters.BackBufferHeight,
                                        numberLevels,
                                        surface,
                                        requestedMultiSampleType, 0, rtUsage);
        }
    }
}
