/*
 * Full-screen tile effect. Before each draw, OnBegin copies Columns, Mag and AxisX to the shader's
 * columns, mag and xaxis parameters.
 */
namespace Engine.Graphics.Effects2D
{
    public class TilesEffect : Effect2D
    {
        public int Columns {get; set;}
        public float Mag {get; set;}
        public bool AxisX {get; set;}

        public TilesEffect() {
            LoadEffect("Effects2D/Tiles");
        }

        protected internal override void OnBegin()
        {
            Effect.Parameters["columns"].SetValue(Columns);
            Effect.Parameters["mag"].SetValue(Mag);
            Effect.Parameters["xaxis"].SetValue(AxisX);
        }
    }
}
