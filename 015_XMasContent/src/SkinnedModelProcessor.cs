using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content.Pipeline;
using Microsoft.Xna.Framework.Content.Pipeline.Graphics;
using Microsoft.Xna.Framework.Content.Pipeline.Processors;

using ProcessorContext = Microsoft.Xna.Framework.Content.Pipeline.ContentProcessorContext;
using XMas;
namespace XMasContent
{

    /// <summary>
    /// This processor extends the builtin framework ModelProcessor, adding animation support.
    /// </summary>
    [ContentProcessor(DisplayName = "XMAS - FBXProcess")]
    public class SkinnedModelProcessor : ModelProcessor
    {
        //Anuncio de que vamos a meter el skeleton en el model
        private CSkeletonData skeleton_data;
        /// <summary>
        /// Folder of the source asset, taken from the input identity.
        /// </summary>
        private string directory;

        /**
         * Si incluimos el shader dentro o no
         */
        private bool bIncludeShader = true;
        [Browsable(true)]
        [DisplayName("Include shader and texture")]
        [Description("Set to true if you can include shader and texture into model automatly.")]
        [DefaultValue(true)]
        public bool IncludeShader
        {
            get { return bIncludeShader; }
            set { bIncludeShader = value; }
        }

        /// <summary>
        /// The main Process method converts an intermediate format content pipeline
        /// NodeContent tree to a ModelContent object with embedded animation data.
        /// </summary>
        public override ModelContent Process(NodeContent input, ProcessorContext context)
        {
            //Metemos el contexto para poder llamar al Warning sin problemas
            XmasContent.GetInstance().SetContextProcessor(context);

            //creamos el skeleton data
            skeleton_data = new CSkeletonData();
            // Throws only after the context singleton and the skeleton data have already been set
            // up.
            if (input == null)
                throw new ArgumentNullException("input");

            // Must run before base.Process so unskinned meshes are removed before they are
            // converted.
            ValidateMesh(input, context, null);
            //Traemos el directorio
            directory = Path.GetDirectoryName(input.Identity.SourceFilename);

            // Find the skeleton and the animation.
            BoneContent skeleton = MeshHelper.FindSkeleton(input);

            // Process the model with the base processor.
            ModelContent model = base.Process(input, context);

            //Recogemos el JB desde el skeleton
            XmasContent.GetInstance().warn("\n\nBind skeleton:", false);
            // Flattened order matches the bone indices used by the skinned vertices, so the bind
            // lists are indexed the same way.
            IList<BoneContent> skeletonBones = MeshHelper.FlattenSkeleton(skeleton);
            foreach (BoneContent bone in skeletonBones)
            {
                skeleton_data.bind_skeleton.Add(bone.Transform);
                // Inverse of the absolute bind pose moves vertices from model space into each
                // bone's local space for skinning.
                skeleton_data.inverse_bind_skeleton.Add(Matrix.Invert(bone.AbsoluteTransform));
            }

            //Lanzamos el parseador
            FBXAnimParser an_parser = new FBXAnimParser();
            // Assumes a skeleton was found; with no skeleton this dereferences null.
            an_parser.ParseAllAnimations(skeleton_data, skeletonBones, skeleton.Animations);
            
            // Runtime code reads the skeleton and animations back from Tag.
            model.Tag = skeleton_data;

            return model;
        }


        /// <summary>
        /// Perform some validation checks on the converted mesh.
        /// </summary>
        static void ValidateMesh(NodeContent node, ProcessorContext context,
                                 string parentBoneName)
        {
            MeshContent mesh = node as MeshContent;

            if (mesh != null)
            {
                // Check for meshes that are children of bones.
                if (parentBoneName != null)
                {
                    context.Logger.LogWarning(null, null,
                        "Mesh {0} is a child of bone {1}. SkinnedModelProcessor " +
                        "does not correctly handle meshes that are children of bones.",
                        mesh.Name, parentBoneName);
                }

                if (!MeshHasSkinning(mesh))
                {
                    context.Logger.LogWarning(null, null,
                        "Mesh {0} has no skinning information, so it has been deleted.",
                        mesh.Name);

                    // Removing from the parent is safe while recursing because callers iterate
                    // over a copy of Children.
                    mesh.Parent.Children.Remove(mesh);
                    return;
                }
            }
            else if (node is BoneContent)
            {
                // If this is a bone, remember that we are now looking inside it.
                parentBoneName = node.Name;
            }

            // Recurse (iterating over a copy of the child collection,
            // because validation may remove some of the children).
            foreach (NodeContent child in new List<NodeContent>(node.Children))
            {
                ValidateMesh(child, context, parentBoneName);
            }
        }

        /// <summary>
        /// Checks whether a mesh contains skininng information.
        /// </summary>
        static bool MeshHasSkinning(MeshContent mesh)
        {
            foreach (GeometryContent geometry in mesh.Geometry)
            {
                // One geometry without a Weights channel marks the entire mesh as unskinned.
                if (!geometry.Vertices.Channels.Contains(VertexChannelNames.Weights()))
                    return false;
            }

            return true;
        }



        /// <summary>
        /// Converts an intermediate format material into the XNA Material class.
        /// </summary>
        protected override MaterialContent ConvertMaterial(MaterialContent material,
                                                           ProcessorContext context)
        {
            //SI es que no queremos shader, lo pasamos de rosca
            if (!bIncludeShader) return base.ConvertMaterial(material, context);
            else
            {
                BasicMaterialContent basicMaterial = material as BasicMaterialContent;
                //Si no es de tipo basico, error
                if (basicMaterial == null)
                {
                    throw new InvalidContentException(string.Format(
                        "SkinnedModelProcessor only supports BasicMaterialContent, " +
                        "but input mesh uses {0}.", material.GetType()));
                }

                //Creamos un nuevo material para cargar el shader con nuestro fichero de shader
                EffectMaterialContent skinningMaterial = new EffectMaterialContent();

                // Load the shader "SkinnedModel.fx" from the current directory
                string effect_path = Path.GetFullPath("SkinnedModel.fx");
                skinningMaterial.Effect = new ExternalReference<EffectContent>(effect_path);

                if (basicMaterial.Texture != null)
                    skinningMaterial.Textures.Add("Texture", basicMaterial.Texture);

                return base.ConvertMaterial(skinningMaterial, context);
            }
        }
    }
}
