#region Using Statements
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
#endregion

namespace Xbox360Game1
{
    /// <summary>
    /// A sky box around the board: a model drawn with the sky effect and a cube map, centred on
    /// the camera of the ScreenManager.
    /// </summary>
    public class SkyBox : DrawableGameComponent
    {
        ScreenManager screenManager;
        ContentManager content;

        string modelName;
        string effectName;
        string cubeMapName;

        Model skyModel;
        Effect skyEffect;
        Texture skyTexture;

        public SkyBox(ScreenManager smanager, string model, string effect, string cubemap)
            : base(smanager.Game)
        {
            screenManager = smanager;
            modelName = model;
            effectName = effect;
            cubeMapName = cubemap;
        }

        protected override void LoadContent()
        {
            content = new ContentManager(screenManager.Game.Services, "Content");

            skyModel = content.Load<Model>(modelName);
            skyEffect = content.Load<Effect>(effectName);
            skyTexture = content.Load<Texture>(cubeMapName);

            base.LoadContent();
        }

        protected override void UnloadContent()
        {
            content.Unload();
            base.UnloadContent();
        }

        /// <summary>
        /// The box is drawn around the camera, so it never gets closer as the camera moves.
        /// </summary>
        public override void Draw(GameTime gameTime)
        {
            skyEffect.Parameters["World"].SetValue(Matrix.CreateScale(500) * Matrix.CreateTranslation(screenManager.CameraPosition));
            skyEffect.Parameters["View"].SetValue(screenManager.viewMatrix);
            skyEffect.Parameters["Projection"].SetValue(screenManager.projectionMatrix);
            skyEffect.Parameters["CubeMap"].SetValue(skyTexture);

            foreach (ModelMesh mesh in skyModel.Meshes)
            {
                foreach (ModelMeshPart part in mesh.MeshParts)
                    part.Effect = skyEffect;
                mesh.Draw();
            }

            base.Draw(gameTime);
        }
    }
}
