/*
 * Full-screen 2D effect that loads the Monotone shader and copies Mag into its mag parameter at
 * each begin.
 */
namespace Engine.Graphics.Effects2D
{
    public class MonotoneEffect : Effect2D
    {
        public float Mag { get; set; }
        public MonotoneEffect()
        {
            LoadEffect("Effects2D/Monotone");
        }

        protected internal override void OnBegin()
        {
            Effect.Parameters["mag"].SetValue(Mag);
        }
    }
}
