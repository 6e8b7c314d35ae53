using Engine.Util;
using Microsoft.Xna.Framework.Graphics;

namespace Engine.Graphics.Effects2D
{
    /// <summary>
    /// Screen noise from a texture, with strength Mag and sampling Scale set on each Begin.
    /// </summary>
    public class NoiseEffect : Effect2D
    {
        private Texture2D noiseTexture;
      
        public float Mag { get; set; }
        public float Scale { get; set; }

        public NoiseEffect()
        {
            noiseTexture = Renderer.Singleton.Content.Load<Texture2D>("Textures/Noise");
            LoadEffect("Effects2D/Noise");

            Effect.Parameters["noiseTexture"].SetValue(noiseTexture);
        }

        protected internal override void OnBegin()
        {
            Effect.Parameters["mag"].SetValue(Mag);
            Effect.Parameters["scale"].SetValue(Scale);
        }

        /// <summary>
        /// The noise texture belongs to the content manager and is only dropped here, as the base drops the effect.
        /// </summary>
        public override void Dispose()
        {
            noiseTexture = null;
            base.Dispose();
        }
    }
}
