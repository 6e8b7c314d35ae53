/*
 * Drives a 2D god-ray post effect from the Effects2D/GodRays shader. Each time the effect begins
 * it pushes intensity, glow gamma, blur start, blur width and centre into the shader. OnBegin also
 * reads the keyboard so these values can be tuned live, and ToString formats them with their key
 * hints for on-screen display.
 */
using System.Text;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace Engine.Graphics.Effects2D
{
	public class GodRayEffect : Effect2D
	{
		public float Intensity { set; get; }
		public float GlowGamma { set; get; }
		public float BlurStart { set; get; }
		public float BlurWidth { set; get; }
		public Vector2 Center { set; get; }

		private readonly Texture2D _tex;
		private readonly EffectParameter _paramTex;
		private readonly EffectParameter _paramCenter;
		private readonly EffectParameter _paramIntensity;
		private readonly EffectParameter _paramGamma;
		private readonly EffectParameter _paramStart;
		private readonly EffectParameter _paramWidth;


		public GodRayEffect(string assetName)
			: this(Engine.Graphics.Renderer.Singleton.Content.Load<Texture2D>(assetName))
		{
		}

		/// <summary>
		/// Passes a null texture and selects the technique that skips compositing, so no original
		/// image is blended in.
		/// </summary>
		public GodRayEffect()
			: this((Texture2D)null)
		{
			this.Effect.CurrentTechnique = this.Effect.Techniques["GodRaysNoCompositing"];
		}

		/// <summary>
		/// Leaves the shader's technique as loaded; only the parameterless constructor and the C
		/// key change it.
		/// </summary>
		public GodRayEffect(Texture2D texture)
		{
			this.LoadEffect("Effects2D/GodRays");
			this._tex = texture;
			this._paramTex = this.Effect.Parameters["OrigTexture"];
			this._paramTex.SetValue(this._tex);
			// These defaults are repeated in SetDefaults, and the two must stay in step for R to
			// restore the starting state.
			this.Intensity = 6f;
			this.GlowGamma = 1.6f;
			this.BlurStart = 1f;
			this.BlurWidth = -0.2f;
			this.Center = new Vector2(0.5f, 0.5f);
			this._paramIntensity = this.Effect.Parameters["Intensity"];
			this._paramGamma = this.Effect.Parameters["GlowGamma"];
			this._paramStart = this.Effect.Parameters["BlurStart"];
			this._paramWidth = this.Effect.Parameters["BlurWidth"];
			this._paramCenter = this.Effect.Parameters["Center"];
		}

		protected internal override void OnBegin()
		{
			// The texture is set again on every begin, in addition to the constructor.
			this._paramTex.SetValue(this._tex);
			this._paramIntensity.SetValue(this.Intensity);
			this._paramGamma.SetValue(this.GlowGamma);
			this._paramStart.SetValue(this.BlurStart);
			this._paramWidth.SetValue(this.BlurWidth);
			this._paramCenter.SetValue(this.Center);

			// Step size per held key per begin: 0.01 for intensity and gamma, and 0.001 for the
			// blur values after the 0.1 factor below.
			var dir = 0.01f;
			var state = Keyboard.GetState();
			foreach (Keys key in state.GetPressedKeys())
			{
				// While Shift is held, the sign flips once for each pressed key, Shift included.
				// With Shift and A held, two flips occur, so the sign A receives depends on the
				// order of the pressed keys.
				if (Keyboard.GetState().IsKeyDown(Keys.LeftShift) || Keyboard.GetState().IsKeyDown(Keys.RightShift))
					dir *= -1;

				switch (key)
				{
					case Keys.B: break;
					case Keys.E: break;
					case Keys.A: this.Intensity += dir; break;
					case Keys.S: this.GlowGamma += dir; break;
					case Keys.D: this.BlurStart += dir * 0.1f; break;
					case Keys.F: this.BlurWidth += dir * 0.1f; break;
					// R restores all five values, including Center, which no key changes.
					case Keys.R: this.SetDefaults(); break;
					case Keys.C: this.SwitchCompositing(dir); break;
				}
			}
		}

		private void SwitchCompositing(float f)
		{
			// A positive step selects the compositing technique and a negative one selects the
			// technique without compositing.
			this.Effect.CurrentTechnique = f > 0 ? this.Effect.Techniques["GodRays"] : this.Effect.Techniques["GodRaysNoCompositing"];
		}

		private void SetDefaults()
		{
			this.Intensity = 6f;
			this.GlowGamma = 1.6f;
			this.BlurStart = 1f;
			this.BlurWidth = -0.2f;
			this.Center = new Vector2(0.5f, 0.5f);
		}

		/// <summary>
		/// Lists four values, one per line with no trailing newline after the last; Center is not
		/// shown.
		/// </summary>
		public override string ToString()
		{
			var v = new StringBuilder();
			v.AppendFormat("{0} = {1:0.00} [{2}]\n", "Intensity", this.Intensity, "a/A");
			v.AppendFormat("{0} = {1:0.00} [{2}]\n", "GlowGamma", this.GlowGamma, "s/S");
			v.AppendFormat("{0} = {1:0.00} [{2}]\n", "BlurStart", this.BlurStart, "d/D");
			v.AppendFormat("{0} = {1:0.00} [{2}]", "BlurWidth", this.BlurWidth, "f/F");
			return v.ToString();
		}
	}
}
