/*
 * Draws the node's XNA model, then runs the base node's drawing. Each mesh's BasicEffect gets the
 * node's world matrix, the scene manager camera's view and projection, and default lighting
 * computed per pixel. Nothing is drawn while Model is null.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace ModShooter.GameSystem.SceneNodes
{
    /// <summary>
    /// A node with a model that is drawn with a simple lighting.
    /// </summary>
    public class ModelNode : SceneNode
    {
        public Model Model { get; set; }

        public ModelNode(GameManager gameManager, Model model)
            : base(gameManager)
        {
            Model = model;
        }

        /// <summary>
        /// Override to load the content.
        /// </summary>
        protected override void LoadContent()
        {
            base.LoadContent();
        }

        public override void Draw(Microsoft.Xna.Framework.GameTime gameTime)
        {
            if (Model != null)
            {
                #region Draw the model
                FPSCamera camera = GameManager.SceneManager.Camera;

                foreach (ModelMesh mesh in Model.Meshes)
                {
                    foreach (BasicEffect effect in mesh.Effects)
                    {
                        // The absolute bone transforms are rebuilt for each effect. A mesh's world
                        // is its parent bone's absolute transform followed by the node's
                        // WorldMatrix, so a subclass that overrides WorldMatrix moves every mesh
                        // with it.
                        Matrix[] transforms = new Matrix[Model.Bones.Count];
                        Model.CopyAbsoluteBoneTransformsTo(transforms);

                        effect.World = transforms[mesh.ParentBone.Index] * WorldMatrix;
                        effect.Projection = camera.ProjectionMatrix;
                        effect.View = camera.ViewMatrix;
                        effect.EnableDefaultLighting();
                        effect.PreferPerPixelLighting = true;
                    }   
                    // mesh.Draw renders with the effects as they were set in the loop above, so
                    // all effect setup has to come before this call.
                    mesh.Draw(); // Must call this after applying of effects
                }
                #endregion
            }

            base.Draw(gameTime);
        }
    }
}
