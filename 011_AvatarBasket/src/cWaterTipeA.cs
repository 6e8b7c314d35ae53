using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace AvatarBasket
{
    /// <summary>
    /// Plano de agua con olas que se mueven con el tiempo. Solo se pinta si esta habilitado.
    /// </summary>
    public class cWaterTipeA
    {
        private Model model;
        private Vector3 position;
        private Vector3 size;
        private bool enable = true;
        // tiempo acumulado para mover las olas (segundos)
        private float tiempo = 0;

        public cWaterTipeA(Game game, Vector3 position, Vector3 size)
        {
            this.model = game.Content.Load<Model>("agua");
            this.position = position;
            this.size = size;
        }

        public bool Enable
        {
            get { return enable; }
            set { enable = value; }
        }

        public Vector3 Position
        {
            get { return position; }
            set { position = value; }
        }

        public void Update(float milisegundos)
        {
            tiempo += milisegundos / 1000f;
        }

        public void Draw(cAvatar avatar)
        {
            if (!enable)
                return;

            // las olas desplazan la textura del agua
            Matrix olas = Matrix.CreateTranslation(0, 0.05f * (float)System.Math.Sin(tiempo), 0);
            foreach (ModelMesh mesh in model.Meshes)
            {
                foreach (BasicEffect effect in mesh.Effects)
                {
                    effect.World = Matrix.CreateScale(new Vector3(size.X, 1, size.Z)) * olas * Matrix.CreateTranslation(position);
                    effect.View = avatar.CameraView;
                    effect.Projection = avatar.CameraProjection;
                    effect.Alpha = 0.7f;
                }
                mesh.Draw();
            }
        }
    }
}
