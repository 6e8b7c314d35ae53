/*
 * Drives a shockwave 2D shader. The constructor caches four parameter handles, and OnBegin writes
 * Center, Width and Mag into them each time the effect begins.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Engine.Graphics.Effects2D
{
    //- ShockwaveEffect specification -//
    public class ShockwaveEffect : Effect2D
    {
        //- Effeect parameters. -//
        private readonly EffectParameter _centerX;
        private readonly EffectParameter _centerY;
        private readonly EffectParameter _width;
        private readonly EffectParameter _mag;

        //- Properties. -//
        public Vector2 Center { get; set; }
        /// <summary>
        /// No defaults are set, so Width and Mag, like Center, start at zero until they are
        /// assigned.
        /// </summary>
        public float Width { get; set; }
        public float Mag { get; set; }

        //- Constructor. -//
        public ShockwaveEffect()
        {
            //- Load effect. -//
            LoadEffect("Effects2D/Shockwave");

            //- Obtain EffectParameters. -//
            _centerX = Effect.Parameters["xcenter"];
            _centerY = Effect.Parameters["ycenter"];
            _width = Effect.Parameters["width"];
            _mag = Effect.Parameters["mag"];
        }

        protected internal override void OnBegin()
        {
            //- Apply parameters. -//
            _centerX.SetValue(Center.X);
            // Center is split into two float parameters, with X going to xcenter and Y going to
            // ycenter.
            _centerY.SetValue(Center.Y);
            _width.SetValue(Width);
            _mag.SetValue(Mag);
        }
    }
}
