/*
 * Draws Xbox controller button images on screen, one image per value of XBOXButtonGlyphs.
 * LoadContent fills a dictionary with a hidden, unscaled state for each glyph; callers then show,
 * place and scale glyphs through the public setters, and Draw renders the visible ones centered on
 * their positions. Every Draw ends by hiding all glyphs and moving them back to zero, so callers
 * must set each glyph again in every frame it should appear.
 */
#region Using Statements
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Net;
using Microsoft.Xna.Framework.Storage;
#endregion

namespace Xbox360Game1
{
    /// <summary>
    /// Each value needs an entry added in LoadContent, since the public methods index the
    /// dictionary directly and throw KeyNotFoundException for a missing key.
    /// </summary>
    public enum XBOXButtonGlyphs
    {
        A = 0,
        B,
        Y,
        X,
        RT,
        LT,
        RS,
        LS,
        Start,
        Back,
        Guide,
        DPad,
        LA,
        RA
    }

    public class XBOXGlyphComponent : DrawableGameComponent
    {
        SpriteBatch batch; //The batch to draw with

        /// <summary>
        /// Values are a class, so Draw and ResetStates can change their fields while enumerating;
        /// with a struct those assignments would not compile.
        /// </summary>
        Dictionary<XBOXButtonGlyphs, XBOXButtonGlyphState> _buttonTextures = new Dictionary<XBOXButtonGlyphs, XBOXButtonGlyphState>();

        public XBOXGlyphComponent(Game game) : base(game) 
        {
        }
        /// <summary>
        /// Until this runs the dictionary is empty and every setter throws; running it twice would
        /// throw on Dictionary.Add's duplicate keys.
        /// </summary>
        protected override void LoadContent()
        {
            base.LoadContent();
            _buttonTextures.Add(XBOXButtonGlyphs.A, 
                new XBOXButtonGlyphState(Game.Content.Load<Texture2D>("Images/XBOXGlyphs/xboxControllerButtonA"),
                Vector2.Zero, 1f, false, false));
            _buttonTextures.Add(XBOXButtonGlyphs.B, 
                new XBOXButtonGlyphState(Game.Content.Load<Texture2D>("Images/XBOXGlyphs/xboxControllerButtonB"),
                Vector2.Zero, 1f, false, false));
            _buttonTextures.Add(XBOXButtonGlyphs.Y, 
                new XBOXButtonGlyphState(Game.Content.Load<Texture2D>("Images/XBOXGlyphs/xboxControllerButtonY"),
                Vector2.Zero, 1f, false, false));
            _buttonTextures.Add(XBOXButtonGlyphs.X, 
                new XBOXButtonGlyphState(Game.Content.Load<Texture2D>("Images/XBOXGlyphs/xboxControllerButtonX"),
                Vector2.Zero, 1f, false, false));
            _buttonTextures.Add(XBOXButtonGlyphs.RT, 
                new XBOXButtonGlyphState(Game.Content.Load<Texture2D>("Images/XBOXGlyphs/xboxControllerRightTrigger"),
                Vector2.Zero, 1f, false, false));
            _buttonTextures.Add(XBOXButtonGlyphs.LT, 
                new XBOXButtonGlyphState(Game.Content.Load<Texture2D>("Images/XBOXGlyphs/xboxControllerLeftTrigger"),
                Vector2.Zero, 1f, false, false));
            _buttonTextures.Add(XBOXButtonGlyphs.RS, 
                new XBOXButtonGlyphState(Game.Content.Load<Texture2D>("Images/XBOXGlyphs/xboxControllerRightShoulder"),
                Vector2.Zero, 1f, false, false));
            _buttonTextures.Add(XBOXButtonGlyphs.LS, 
                new XBOXButtonGlyphState(Game.Content.Load<Texture2D>("Images/XBOXGlyphs/xboxControllerLeftShoulder"),
                Vector2.Zero, 1f, false, false));
            _buttonTextures.Add(XBOXButtonGlyphs.LA, 
                new XBOXButtonGlyphState(Game.Content.Load<Texture2D>("Images/XBOXGlyphs/xboxControllerLeftThumbstick"),
                Vector2.Zero, 1f, false, false));
            _buttonTextures.Add(XBOXButtonGlyphs.RA, 
                new XBOXButtonGlyphState(Game.Content.Load<Texture2D>("Images/XBOXGlyphs/xboxControllerRightThumbstick"),
                Vector2.Zero, 1f, false, false));
            _buttonTextures.Add(XBOXButtonGlyphs.Start, 
                new XBOXButtonGlyphState(Game.Content.Load<Texture2D>("Images/XBOXGlyphs/xboxControllerStart"),
                Vector2.Zero, 1f, false, false));
            _buttonTextures.Add(XBOXButtonGlyphs.Back, 
                new XBOXButtonGlyphState(Game.Content.Load<Texture2D>("Images/XBOXGlyphs/xboxControllerBack"),
                Vector2.Zero, 1f, false, false));
            _buttonTextures.Add(XBOXButtonGlyphs.Guide, 
                new XBOXButtonGlyphState(Game.Content.Load<Texture2D>("Images/XBOXGlyphs/xboxControllerButtonGuide"),
                Vector2.Zero, 1f, false, false));
            _buttonTextures.Add(XBOXButtonGlyphs.DPad, 
                new XBOXButtonGlyphState(Game.Content.Load<Texture2D>("Images/XBOXGlyphs/xboxControllerDPad"),
                Vector2.Zero, 1f, false, false));
            batch = new SpriteBatch(GraphicsDevice);
        }

        public override void Draw(GameTime gameTime)
        {
            base.Draw(gameTime);

            // Immediate sort mode sends each sprite to the device as it is drawn, with alpha
            // blending.
            batch.Begin(SpriteBlendMode.AlphaBlend, 
                SpriteSortMode.Immediate, 
                SaveStateMode.None);

            foreach (KeyValuePair<XBOXButtonGlyphs, XBOXButtonGlyphState> kvp in _buttonTextures)
            {
                if (kvp.Value.Visible)
                {
                    // The origin is the texture's center, so Position marks where the glyph's
                    // middle lands and scaling grows it around that point.
                    batch.Draw(kvp.Value.Texture, kvp.Value.Position, 
                        null, 
                        Color.White, 
                        0f, 
                        GetOrigin(kvp.Key), 
                        kvp.Value.Scale, 
                        SpriteEffects.None, 
                        0f);
                    // Scale returns to 1 only after a glyph is drawn, so a scale set on a hidden
                    // glyph waits for the next frame it is visible.
                    kvp.Value.Scale = 1f;
                }
            }
            batch.End();

            // Clearing positions and visibility here makes each SetButtonState and MoveButtonTo
            // call last for one frame only.
            ResetStates();
        }

        Vector2 GetOrigin(XBOXButtonGlyphs glyph)
        {
            // Integer division: a 33 by 21 texture gives origin (16, 10).
            return new Vector2(_buttonTextures[glyph].Texture.Width / 2, _buttonTextures[glyph].Texture.Height / 2);
        }

        public override void Update(GameTime gameTime)
        {
            base.Update(gameTime);
        }

        /// <summary>
        /// Needs a true call every frame before Draw, because Draw hides the glyph again.
        /// </summary>
        public void SetButtonState(XBOXButtonGlyphs button, bool visible)
        {
            _buttonTextures[button].Visible = visible;
        }

        public void MoveButtonTo(XBOXButtonGlyphs button, Vector2 position)
        {
            _buttonTextures[button].Position = position;
        }

        /// <summary>
        /// Adds to the current position, which is zero after a Draw; without a MoveButtonTo that
        /// frame, an amount of (5, 0) places the glyph at (5, 0).
        /// </summary>
        public void MoveButtonBy(XBOXButtonGlyphs button, Vector2 amount)
        {
            _buttonTextures[button].Position += amount;
        }

        /// <summary>
        /// Returns Vector2.Zero once Draw has run, until the glyph is moved again.
        /// </summary>
        public Vector2 GetButtonPosition(XBOXButtonGlyphs button)
        {
            return _buttonTextures[button].Position;
        }

        public void SetButtonScale(XBOXButtonGlyphs button, float scale)
        {
            _buttonTextures[button].Scale = scale;
        }

        /// <summary>
        /// Leaves Scale and Enabled untouched.
        /// </summary>
        void ResetStates()
        {
            foreach (KeyValuePair<XBOXButtonGlyphs, XBOXButtonGlyphState> kvp in _buttonTextures)
            {
                kvp.Value.Position = Vector2.Zero;
                kvp.Value.Visible = false;
            }
        }
    }

    /// <summary>
    /// Mutable per-glyph state, changed in place through the references the dictionary holds.
    /// </summary>
    class XBOXButtonGlyphState
    {
        public Texture2D Texture;
        public Vector2 Position;
        public bool Visible;
        public bool Enabled;
        public float Scale = 1f;

        public XBOXButtonGlyphState(Texture2D tex, Vector2 pos, float scale, bool visible, bool enabled)
        {
            Texture = tex;
            Position = pos;
            Scale = scale;
            Visible = visible;
            Enabled = enabled;
        }
    }
}
