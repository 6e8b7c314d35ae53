using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace AvatarBasket
{
    /// <summary>
    /// Caja del cielo: se pinta siempre centrada en la camara del avatar.
    /// </summary>
    public class cSkyBox
    {
        private Model model;
        private Matrix view = Matrix.Identity;
        private Matrix projection = Matrix.Identity;
        private Vector3 posicionCamara = Vector3.Zero;

        public cSkyBox(Game game)
        {
            model = game.Content.Load<Model>("skybox");
        }

        /// <summary>
        /// Toma la camara del avatar para pintarse alrededor de ella
        /// </summary>
        public void Update(GameTime gameTime, cAvatar avatar)
        {
            view = avatar.CameraView;
            projection = avatar.CameraProjection;
            posicionCamara = Matrix.Invert(view).Translation;
        }

        public void Draw()
        {
            foreach (ModelMesh mesh in model.Meshes)
            {
                foreach (BasicEffect effect in mesh.Effects)
                {
                    effect.World = Matrix.CreateScale(1000) * Matrix.CreateTranslation(posicionCamara);
                    effect.View = view;
                    effect.Projection = projection;
                    effect.LightingEnabled = false;
                }
                mesh.Draw();
            }
        }
    }
}
