/*
 * Full-screen 2D effect loaded from "Effects2D/ColorInverse" whose Mag strength, 1 by default, is
 * sent to the shader on each begin.
 */
using Engine.Graphics;

namespace Engine.Graphics.Effects2D
{
    public class ColorInverseEffect : Effect2D
    {
        public float Mag { get; set; }

        public ColorInverseEffect()
        {
            Mag = 1.0f;
            LoadEffect("Effects2D/ColorInverse");
        }

        protected internal override void OnBegin()
        {
            Effect.Parameters["Mag"].SetValue(Mag);
        }
    }
}
