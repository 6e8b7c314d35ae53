/*
 * Loads a model, optionally with a replacement texture, and draws it either normally through its
 * BasicEffect settings or into a depth map through an effect handed in from outside. The
 * constructor copies the model's absolute bone transforms once and adds the entity to the caller's
 * scene list, so creating an entity is enough for it to be drawn by whatever walks that list. Both
 * draw paths first rebuild LocalWorld from Scale and Position when AutoLocalWorld is on, then skip
 * drawing when Fading is 0 or below.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace AvatarBasket
{
    /// <summary>
    /// Un modelo de la escena. Al crearse se añade a la lista de la escena.
    /// </summary>
    public class Entity
    {
        private Model model;
        private Texture2D textura;
        private cTipoRender tipoRender;
        private bool iluminada;
        private Matrix[] transformaciones;

        private Vector3 position = Vector3.Zero;
        private Vector3 scale = Vector3.One;
        private float fading = 1;
        private Matrix localWorld = Matrix.Identity;
        private bool autoLocalWorld = true;

        public Entity(Game game, List<Entity> scene, string nombreModelo, cTipoRender tipoRender, bool iluminada)
            : this(game, scene, nombreModelo, tipoRender, iluminada, null)
        {
        }

        /// <param name="nombreTextura">textura que sustituye a la del modelo (null para la suya)</param>
        public Entity(Game game, List<Entity> scene, string nombreModelo, cTipoRender tipoRender, bool iluminada, string nombreTextura)
        {
            this.model = game.Content.Load<Model>(nombreModelo);
            if (nombreTextura != null)
                this.textura = game.Content.Load<Texture2D>(nombreTextura);
            this.tipoRender = tipoRender;
            this.iluminada = iluminada;
            // One matrix per bone, indexed by the bone's Index; the copy is taken once here and is
            // not refreshed later.
            this.transformaciones = new Matrix[model.Bones.Count];
            model.CopyAbsoluteBoneTransformsTo(transformaciones);
            scene.Add(this);
        }

        public Vector3 Position
        {
            get { return position; }
            set { position = value; }
        }

        public Vector3 Scale
        {
            get { return scale; }
            set { scale = value; }
        }

        /// <summary>
        /// Transparencia: 0 no se pinta, 1 opaca
        /// </summary>
        public float Fading
        {
            get { return fading; }
            set { fading = value; }
        }

        /// <summary>
        /// Matriz de mundo. Con AutoLocalWorld se calcula de Scale y Position al pintar.
        /// </summary>
        public Matrix LocalWorld
        {
            get { return localWorld; }
            set { localWorld = value; }
        }

        public bool AutoLocalWorld
        {
            get { return autoLocalWorld; }
            set { autoLocalWorld = value; }
        }

        public void Draw(Matrix view, Matrix projection)
        {
            // Scale then translation, with no rotation: scale (2,2,2) and position (0,5,0) move a
            // vertex at (1,0,0) to (2,5,0). Set AutoLocalWorld to false to keep a LocalWorld
            // assigned from outside.
            if (autoLocalWorld)
                localWorld = Matrix.CreateScale(scale) * Matrix.CreateTranslation(position);

            // LocalWorld is still updated above, even for an entity that is not drawn.
            if (fading <= 0)
                return;

            foreach (ModelMesh mesh in model.Meshes)
            {
                foreach (Effect efecto in mesh.Effects)
                {
                    BasicEffect effect = efecto as BasicEffect;
                    // Parts with other effect types keep their own settings but are still drawn by
                    // mesh.Draw.
                    if (effect == null)
                        continue;
                    effect.World = transformaciones[mesh.ParentBone.Index] * localWorld;
                    effect.View = view;
                    effect.Projection = projection;
                    effect.Alpha = fading;
                    // Without a replacement texture, the effect's texture settings are left as
                    // they are.
                    if (textura != null)
                    {
                        effect.Texture = textura;
                        effect.TextureEnabled = true;
                    }
                    // el lightmap ya trae la luz en la textura
                    if (iluminada && tipoRender != cTipoRender.lightmap)
                        effect.EnableDefaultLighting();
                    else
                        effect.LightingEnabled = false;
                }
                mesh.Draw();
            }
        }

        /// <summary>
        /// Pinta el modelo con el efecto dado (el del mapa de profundidad) y le devuelve sus efectos
        /// </summary>
        public void DrawDepth(Effect efecto)
        {
            if (autoLocalWorld)
                localWorld = Matrix.CreateScale(scale) * Matrix.CreateTranslation(position);

            if (fading <= 0)
                return;

            foreach (ModelMesh mesh in model.Meshes)
            {
                // View, Projection and the focus distance are set on the effect by the caller;
                // only World changes per mesh.
                efecto.Parameters["World"].SetValue(transformaciones[mesh.ParentBone.Index] * localWorld);
                // The mesh parts' own effects are saved in order so the loop below can put each
                // one back by index after drawing with the depth effect.
                List<Effect> propios = new List<Effect>();
                foreach (ModelMeshPart part in mesh.MeshParts)
                {
                    propios.Add(part.Effect);
                    part.Effect = efecto;
                }
                mesh.Draw();
                for (int i = 0; i < propios.Count; i++)
                    mesh.MeshParts[i].Effect = propios[i];
            }
        }
    }
}
