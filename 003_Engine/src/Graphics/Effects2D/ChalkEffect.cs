/*
 * Full-screen chalk post effect. OnBegin sends Mag times 100 to the shader's mag, so Mag 0.5
 * becomes 50.
 */
using Microsoft.Xna.Framework.Graphics;

namespace Engine.Graphics.Effects2D {
    public class ChalkEffect : Effect2D {
        public float Mag { get; set; }

        public ChalkEffect() {
            LoadEffect("Effects2D/Chalk");
        }

        protected internal override void OnBegin() {
            Effect.Parameters["mag"].SetValue(Mag * 100);
        }
    }
}
