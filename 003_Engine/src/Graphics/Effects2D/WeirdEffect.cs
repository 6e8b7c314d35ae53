/*
 * Loads the Effects2D/Weird shader as a 2D effect and sets no parameters when it begins.
 */
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;

namespace Engine.Graphics.Effects2D
{
	public class WeirdEffect: Effect2D
	{

		public WeirdEffect()
		{
			this.LoadEffect("Effects2D/Weird");
		}

		protected internal override void OnBegin()
		{
			
		}
	}
}
