/*
 * Full-screen effect that passes two extra textures and a focal distance and range to the
 * ColorCombine shader each time it draws.
 */
using Microsoft.Xna.Framework.Graphics;

namespace Engine.Graphics.Effects2D {
    public class ColorCombineEffect : Effect2D {
        public Texture2D Color2 { get; set; }
        public Texture2D Combine { get; set; }
        public float FocalDistance { get; set; }
        public float FocalRange { get; set; }

        public ColorCombineEffect() {
            LoadEffect("Effects2D/ColorCombine");
            // These defaults apply until the properties are set: focal distance 0.2 and focal
            // range 0.1, passed straight to the shader.
            FocalDistance = 0.2f;
            FocalRange = 0.1f;
        }

        protected internal override void OnBegin() {
            Effect.Parameters["otherColor"].SetValue(Color2);
            Effect.Parameters["CombineColor"].SetValue(Combine);
            Effect.Parameters["FocalDistance"].SetValue(FocalDistance);
            Effect.Parameters["FocalRange"].SetValue(FocalRange);
        }
    }
}
