/*
 * Configures a radial blur 2D effect. The parameter handles are looked up once in the constructor,
 * and OnBegin copies the current property values into them, so property changes apply from the
 * next begin.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Engine.Graphics.Effects2D
{
    //- RadialBlurEffect specification -//
    public class RadialBlurEffect : Effect2D
    {
        //- Effect parameters. -//
        private readonly EffectParameter _paramCenter;
        /// <summary>
        /// The handles are cached so that OnBegin avoids name lookups each time.
        /// </summary>
        private readonly EffectParameter _paramSamples;
        private readonly EffectParameter _paramWidth;
        private readonly EffectParameter _paramStart;

        //- Properties. -//
        public Vector2 Center { get; set; }
        public int Samples { get; set; }
        public float BlurWidth { get; set; }
        public float BlurStart { get; set; }

        //- Constructor. -//
        public RadialBlurEffect()
        {
            //- Load effect. -//
            LoadEffect("Effects2D/RadialBlur");

            //- Obtain EffectParameters. -//
            _paramCenter = Effect.Parameters["Center"];
            _paramSamples = Effect.Parameters["Samples"];
            _paramWidth = Effect.Parameters["BlurWidth"];
            _paramStart = Effect.Parameters["BlurStart"];

            //- Default values. -//
            Center = new Vector2(0.5f, 0.5f);
            // Defaults are set through the properties, so they only reach the shader when OnBegin
            // runs.
            Samples = 16;
            BlurWidth = -0.2f;
            BlurStart = 0.95f;
        }

        protected internal override void OnBegin()
        {
            //- Apply parameters. -//
            _paramCenter.SetValue(Center);
            // All four values are written on every begin, even when they are unchanged.
            _paramSamples.SetValue(Samples);
            _paramWidth.SetValue(BlurWidth);
            _paramStart.SetValue(BlurStart);
        }
    }
}
