/*
 * A 2D separable Gaussian blur whose shader receives pixel size, sample offsets and normalised
 * weights. SetKernel computes a kernel and uploads it. SetBlurDirection picks a technique by name,
 * and OnBegin refreshes the pixel size and reads the A/S/D keys each time the effect starts.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using System;
namespace Engine.Graphics.Effects2D
{
    public class GaussianBlurEffect : Effect2D
    {
        /// <summary>
        /// Upper bound on the number of samples the kernel arrays may hold.
        /// </summary>
        private const Int32 MAX_KERNEL = 16;

        private readonly EffectParameter _viewPortWidthPerPixel, _viewPortHeightPerPixel;
        private readonly EffectParameter _offsets, _weights, _kernelSize;
        
        public GaussianBlurEffect()
        {
            LoadEffect("Effects2D/GaussianBlur");

            _viewPortWidthPerPixel = Effect.Parameters["widthPerPixel"];
            _viewPortHeightPerPixel = Effect.Parameters["heightPerPixel"];
            // Pixel size in texture coordinates: a 1280-wide viewport gives 1/1280 per pixel.
            // OnBegin recomputes it in case the viewport changed.
            _viewPortWidthPerPixel.SetValue(1.0f / Renderer.Singleton.Device.Viewport.Width);
            _viewPortHeightPerPixel.SetValue(1.0f / Renderer.Singleton.Device.Viewport.Height);
            
            _offsets = Effect.Parameters["offset"];
            _weights = Effect.Parameters["gauss"];
            _kernelSize = Effect.Parameters["upper"];

            // Calls the three-argument overload with size 16, sigma 40 and multiplier 1.2. A sigma
            // that large makes the weights nearly flat, and they sum to 1.2 instead of 1.
            SetKernel(GaussianBlurEffect.MAX_KERNEL, 40, 1.2f);
            SetBlurDirection(BlurDirection.Vertical);
        }

        protected internal override void OnBegin()
        {
            _viewPortWidthPerPixel.SetValue(1.0f / Renderer.Singleton.Device.Viewport.Width);
            _viewPortHeightPerPixel.SetValue(1.0f / Renderer.Singleton.Device.Viewport.Height);
            // Polled every time the effect begins. If several of A, S and D are held, the last one
            // in GetPressedKeys order decides the direction.
            KeyboardState keyboard = Keyboard.GetState();
            foreach (Keys key in keyboard.GetPressedKeys())
            {
                switch (key)
                {
                    case Keys.A:
                        SetBlurDirection(BlurDirection.Horizontal);
                        break;
                    case Keys.S:
                        SetBlurDirection(BlurDirection.Vertical);
                        break;
                    case Keys.D:
                        SetBlurDirection(BlurDirection.NoBlur);
                        break;
                }
            }
        }

        public GaussianBlurEffect
            SetBlurDirection(BlurDirection direction)
        {
                // The technique name is "Gaussian" plus the enum name, for example
                // "GaussianVertical"; the shader must define one technique per BlurDirection
                // value.
                Effect.CurrentTechnique = Effect.Techniques[string.Concat("Gaussian", direction)];
            return this;
        }

        public void SetKernel(Int32 size, Single sigma)
        {
            // Delegates with multiplier 1, so the weights sum to exactly 1 and brightness is kept.
            SetKernel(size, sigma, 1f);
        }

        public void SetKernel(Int32 size, Single sigma, Single multiplier)
        {
            // Kernel must resolve to an odd amount for 1 center pixel, and equal or less than MAX_KERNEL pixel
            if (size % 2 == 0) size++;
            size = Math.Min(Math.Max(0, size), GaussianBlurEffect.MAX_KERNEL);

            // Compute gaussians
            Int32 half = size / 2;
            Single[] gauss = new Single[size];
            Single[] offset = new Single[size];
            Single factor = 0;
            for (Int32 i = 0; i < size; i++)
            {
                // Offsets run symmetrically around zero: size 5 gives half 2 and offsets -2, -1,
                // 0, 1, 2.
                Int32 x = i - half;
                offset[i] = x;
                // sigma is Single, so the division is floating point. With sigma 1.2, x = 1 gives
                // exp(-1/2.88) ≈ 0.707 and x = 2 gives ≈ 0.249.
                gauss[i] = (Single)System.Math.Exp(-(x * x) / (2 * sigma * sigma));
                factor += gauss[i];
            }
            for (Int32 i = 0; i < size; i++)
            {
                // Normalising by the sum makes the weights add to 1 before scaling. For size 5 and
                // sigma 1.2 the raw sum is about 2.91, so the centre weight is about 0.34 times
                // the multiplier.
                gauss[i] /= factor;
                gauss[i] *= multiplier;
            }

            // Tells the shader how many of the offset/weight entries to use.
            _kernelSize.SetValue(size);
            _offsets.SetValue(offset);
            _weights.SetValue(gauss);
        }
    }
}
