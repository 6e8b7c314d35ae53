using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace ModShooter.ScreenSystem
{
    /// <summary>
    /// The fonts the screens share: menu entries, diagnostics and the console, and the in-game text.
    /// </summary>
    public class SpriteFonts
    {
        public SpriteFont MenuSpriteFont { get; private set; }
        public SpriteFont DiagnosticSpriteFont { get; private set; }
        public SpriteFont GameSpriteFont { get; private set; }

        public SpriteFonts(ContentManager contentManager)
        {
            MenuSpriteFont = contentManager.Load<SpriteFont>("Content/Fonts/menuFont");
            DiagnosticSpriteFont = contentManager.Load<SpriteFont>("Content/Fonts/diagnosticFont");
            GameSpriteFont = contentManager.Load<SpriteFont>("Content/Fonts/gameFont");
        }
    }
}
