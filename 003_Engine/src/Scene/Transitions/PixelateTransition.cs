/*
 * Pixelates the outgoing scene down to a coarse image over the first half of the transition, then
 * sharpens the incoming scene back to full resolution over the second half. A Catmull-Rom float
 * curve shapes the pixel count.
 */
using Engine.Graphics;
using Microsoft.Xna.Framework.Graphics;
using Engine.Graphics.Effects2D;
using Engine.Anim;
using Microsoft.Xna.Framework;

namespace Engine.Scene.Transitions
{
    public class PixelateTransition : Transition
    {
        private float _totalTime;
        private PixelateEffect pix;
        private int MaxPixels;
        private Interpolator<float> ip;

        public PixelateTransition(float totalTime)
        {
            _totalTime = totalTime;
            // Each scene gets half of the total time. This sets the midpoint used below, where
            // fraction reaches 1.
            PreviousSceneDuration = NextSceneDuration = totalTime * 0.5f;
            NextSceneStart = 0;
            pix = new PixelateEffect();
            // Full back-buffer width is the finest pixel count, meaning no visible pixelation.
            MaxPixels = Renderer.Singleton.Device.PresentationParameters.BackBufferWidth;

            ip = Interpolators.CreateFloatInterpolator();
            ip.Interpolation = Interpolation.CatmullRom;
            // The curve falls from 1 to 0 and drops fastest early, so most of the coarsening
            // happens near the start of each half.
            ip.Add(0.00f, 1f)
               .Add(0.25f, 0.2f)
               .Add(0.50f, 0.07f)
               .Add(0.75f, 0.025f)
               .Add(0.85f, 0.0070f)
               .Add(1.00f, 0f);
        }

        public override void Render(float transitionTime, Texture2D previousScene, Texture2D nextScene)
        {
            // fraction runs 0 to 1 in the first half and 1 to 2 in the second.
            float fraction = transitionTime / PreviousSceneDuration;
            if (fraction <= 1)
            {
                // At fraction 0 the curve gives 1, so the count is MaxPixels. At fraction 1 it
                // gives 0, so the count is 2.
                pix.NumberOfPixel = (int)MathHelper.Lerp(2.0f, MaxPixels, ip.Update(fraction));
                Renderer.Singleton.ApplyEffect(pix, previousScene);
            }
            else
            {
                // 2 - fraction runs from 1 back to 0, replaying the curve in reverse. At fraction
                // 1.5 the key at 0.5 gives 0.07, about 2 + 0.07 × (MaxPixels − 2) pixels.
                pix.NumberOfPixel = (int)MathHelper.Lerp(2.0f, MaxPixels, ip.Update(1 - fraction + 1));
                Renderer.Singleton.ApplyEffect(pix, nextScene);
            }
        }

        public override void Dispose()
        {
        }
    }

}
