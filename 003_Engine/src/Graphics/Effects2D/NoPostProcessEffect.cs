/*
 * Full-screen effect with no parameters that loads the NoPostProcess shader.
 */
using Engine.Util;
using Microsoft.Xna.Framework.Graphics;

namespace Engine.Graphics.Effects2D {
    public class NoPostProcessEffect : Effect2D {

        public NoPostProcessEffect() {
            LoadEffect("Effects2D/NoPostProcess");
        }
    }
}
