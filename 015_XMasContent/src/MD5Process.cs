/*
 * A content processor that builds an XNA model and attaches skeleton and animation data to it as
 * the model's Tag. Process records the source folder and lets LookUpNormalMapAndAddToTextures
 * attach optional normal, specular and height maps to every mesh. It then runs the base
 * ModelProcessor, which calls ConvertMaterial for materials. After that it stores the bind pose
 * from the flattened skeleton and loads every .md5anim file in the model's folder into the same
 * CSkeletonData.
 */
using Microsoft.Xna.Framework.Content.Pipeline;
using Microsoft.Xna.Framework.Content.Pipeline.Graphics;
using Microsoft.Xna.Framework.Content.Pipeline.Processors;

using System;
using System.Collections.Generic;
using System.ComponentModel;


using System.IO;

using XMas;

namespace XMasContent
{
    [ContentProcessor(DisplayName = "XMAS - MD5Process")]
    public class MD5Process : ModelProcessor
    {
        /// <summary>
        /// Created fresh on each Process call and returned through the model's Tag.
        /// </summary>
        CSkeletonData skeleton_data;

        /// <summary>
        /// Folder of the source model file; relative texture paths and the material conversion both
        /// resolve against it.
        /// </summary>
        private string directory = "";
        private string modelTextureName;
        private string normalMapTexture;
        private string specularMapTexture;
        private string heightMapTexture;
        private bool bIncludeShader = true;
        
        [Browsable(true)]
        [DisplayName("Model Texture")]
        [Description("This file is texture model datal.")]
        [DefaultValue("")]
        public string ModelTextureName
        {
            get { return modelTextureName; }
            set { modelTextureName = value; }
        }

        [DefaultValue(true)]
        [Browsable(true)]
        [Description("Set to true if you can include shader and texture into model automatly.")]
        [DisplayName("Include shader and texture")]
        public bool IncludeShader
        {
            get { return bIncludeShader; }
            set { bIncludeShader = value; }
        }

        [Description("If set, this file will be used as the normal map on the model, overriding anything found in the opaque data.")]
        [DefaultValue("")]
        [DisplayName("Normal Map Texture")]
        public string NormalMapTexture
        {
            get { return normalMapTexture; }
            set { normalMapTexture = value; }
        }

        [DisplayName("Specular Map Texture")]
        [Description("If set, this file will be used as the specular map on the model, overriding anything found in the opaque data.")]
        [DefaultValue("")]
        public string SpecularMapTexture
        {
            get { return specularMapTexture; }
            set { specularMapTexture = value; }
        }

        [Description("If set, this file will be used as the height map on the model, overriding anything found in the opaque data.")]
        [DefaultValue("")]
        [Browsable(true)]
        [DisplayName("Height Map Texture")]
        public string HeightMapTexture
        {
            get { return heightMapTexture; }
            set { heightMapTexture = value; }
        }


        public override ModelContent Process(NodeContent input, ContentProcessorContext context)
        {
            skeleton_data = new CSkeletonData();
            if (input == null)
                throw new System.ArgumentNullException("input");
            // Must come before LookUpNormalMapAndAddToTextures and base.Process, because the
            // texture paths and ConvertMaterial both read directory.
            directory = Path.GetDirectoryName(input.Identity.SourceFilename);

            // Runs before base.Process, so the added texture references are already on the
            // materials when the base processor converts them.
            LookUpNormalMapAndAddToTextures(input);

            BoneContent bind_pose = MeshHelper.FindSkeleton(input);
            
            // Chain to the base ModelProcessor class so it can convert the model data.
            ModelContent toReturn = base.Process(input, context);

            XmasContent.GetInstance().warn("\n\nBind skeleton:", false);
            // Both lists are filled in flattened order, so entry i of bind_skeleton (the transform
            // relative to the parent) and entry i of inverse_bind_skeleton (the inverse of the
            // absolute transform) describe the same bone.
            IList<BoneContent> flatten_skeleton = MeshHelper.FlattenSkeleton(bind_pose);
            foreach (BoneContent bone in flatten_skeleton)
            {
                skeleton_data.bind_skeleton.Add(bone.Transform);
                skeleton_data.inverse_bind_skeleton.Add(Microsoft.Xna.Framework.Matrix.Invert(bone.AbsoluteTransform));
            }

            // Every .md5anim file beside the model is parsed into the same skeleton_data, in the
            // order GetFiles returns them.
            string[] files = Directory.GetFiles(directory, "*.md5anim");
            for (int i = 0; i < files.Length; i++)
            {
                CMD5AnimParser parser = new CMD5AnimParser();
                parser.load(files[i],skeleton_data);
            }

            toReturn.Tag = skeleton_data;

            return toReturn;
        }

        /// <summary>
        /// Walks the node tree, visiting each node before its children, and for each mesh sets the
        /// configured maps on all of its geometry. Paths resolve against directory. A configured
        /// file that does not exist throws ArgumentNullException with the resolved path in its
        /// message. The check runs only when a mesh node is reached, so a tree with no meshes never
        /// validates the paths.
        /// </summary>
        void LookUpNormalMapAndAddToTextures(NodeContent node)
        {
            // Is this node a mesh?
            MeshContent mesh = node as MeshContent;

            if (mesh != null)
            {
                bool bHaveNormalMap = false;
                bool bHaveHeightMap = false;
                bool bHaveSpecularMap = false;
                string normalMapPath = "";
                string heightMapPath = "";
                string specularMapPath = "";


                if (!string.IsNullOrEmpty(NormalMapTexture))
                {
                    normalMapPath = Path.GetFullPath(Path.Combine(directory, NormalMapTexture));

                    if (File.Exists(normalMapPath))
                    {
                        bHaveNormalMap = true;
                    }
                    else
                    {
                        throw new System.ArgumentNullException("Normal Map Texture not exist '" + normalMapPath + "'");
                    }
                }
                if (!string.IsNullOrEmpty(SpecularMapTexture))
                {
                    specularMapPath = Path.GetFullPath(Path.Combine(directory, SpecularMapTexture));

                    if (File.Exists(specularMapPath))
                    {
                        bHaveSpecularMap = true;
                    }
                    else
                    {
                        throw new System.ArgumentNullException("Specular Map Texture not exist '" + specularMapPath + "'");
                    }
                }

                if (!string.IsNullOrEmpty(HeightMapTexture))
                {
                    heightMapPath = Path.GetFullPath(Path.Combine(directory, HeightMapTexture));

                    if (File.Exists(heightMapPath))
                    {
                        bHaveHeightMap = true;
                    }
                    else
                    {
                        throw new System.ArgumentNullException("Height Map Texture not exist '" + heightMapPath + "'");
                    }
                }

                // Attach the configured maps to every geometry of the mesh.
                foreach (GeometryContent geometry in mesh.Geometry)
                {
                    if (bHaveNormalMap)
                    {
                        // The indexer replaces any texture the material already holds under this
                        // key.
                        geometry.Material.Textures["NormalMap"] = new ExternalReference<TextureContent>(normalMapPath);
                    }

                    if (bHaveHeightMap)
                    {
                        geometry.Material.Textures["HeightMap"] = new ExternalReference<TextureContent>(heightMapPath);
                    }

                    if (bHaveSpecularMap)
                    {
                        geometry.Material.Textures["SpecularMap"] = new ExternalReference<TextureContent>(specularMapPath);
                    }
                }
            }

            // Recurse (iterating over this node's children).
            foreach (NodeContent child in node.Children)
            {
                LookUpNormalMapAndAddToTextures(child);
            }
        }

        /// <summary>
        /// The base ModelProcessor calls this for each material; the result comes from the
        /// XmasContent instance, using the model's directory.
        /// </summary>
        protected override MaterialContent ConvertMaterial(
            MaterialContent material, ContentProcessorContext context)
        {
            return XmasContent.GetInstance().GetSkinningMaterial(directory, material, context);
        }
    }
}
