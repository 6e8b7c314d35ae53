/*
 * Full-screen 2D effect that distorts the image with a Perlin displacement texture. The texture is
 * bound once in the constructor. Opacity, Time and Speed are copied into cached shader parameters
 * in OnBegin, so changes to them take effect at the next begin.
 */
using Microsoft.Xna.Framework.Graphics;

namespace Engine.Graphics.Effects2D
{
    public class RefractionEffect : Effect2D
    {
        private readonly Texture2D _perlinTexture;

        private readonly EffectParameter _opacity;
        private readonly EffectParameter _time;
        private readonly EffectParameter _speed;
    
        public float Opacity { get; set; }
        public float Time { get; set; }
        public float Speed { get; set; }        

        public RefractionEffect()
        {
            _perlinTexture = Renderer.Singleton.Content.Load<Texture2D>("Textures/Perlin");
            LoadEffect("Effects2D/Refraction");

            // Bound once here; nothing else in this class sets it again.
            Effect.Parameters["displacementTexture"].SetValue(_perlinTexture);

            _opacity = Effect.Parameters["opacity"];
            _time = Effect.Parameters["time"];
            _speed = Effect.Parameters["speed"];
        }

        protected internal override void OnBegin()
        {
            _opacity.SetValue(Opacity);
            _time.SetValue(Time);
            _speed.SetValue(Speed);
        }
    }
}
