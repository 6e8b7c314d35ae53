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
using Microsoft.Xna.Framework.Content;


namespace XMasContent
{

    /// <summary>
    /// This processor extends the builtin framework ModelProcessor, adding animation support.
    /// </summary>
    [ContentProcessor(DisplayName = "XMAS - Cald3DProcess")]
    public class CCald3DProcess : ModelProcessor
    {
        //Anuncio de que vamos a meter el skeleton en el model
        private CSkeletonData skeleton_data;
        //Path del directorio donde se encuentra el modelo
        private string directory;

        /// <summary>
        /// Controls both the texture search in Process and the shared skinning material.
        /// </summary>
        private bool bIncludeShader = true;
        
        /**
         * Name of the model texture
         */
        private string modelTextureName;

        [Description("This file is texture model datal.")]
        [DisplayName("Model Texture")]
        [Browsable(true)]
        [DefaultValue("")]
        public string ModelTextureName
        {
            get { return modelTextureName; }
            set { modelTextureName = value; }
        }

        [Browsable(true)]
        [Description("Set to true if you can include shader and texture into model automatly.")]
        [DisplayName("Include shader and texture")]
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
        public override ModelContent  Process(NodeContent input, ProcessorContext context)
        {
            //Metemos el contexto para poder llamar al Warning sin problemas
            XmasContent.GetInstance().SetContextProcessor(context);

            //creamos el skeleton data
            skeleton_data = new CSkeletonData();
            if (input == null)
                throw new ArgumentNullException("input");

            // The texture and .caf searches below look in this folder.
            directory = Path.GetDirectoryName(input.Identity.SourceFilename);

            //Si incluimos shader, loadeamos la textura global
            if (bIncludeShader) loadTextureModel(input);

            // Find the skeleton and the animation.
            BoneContent skeleton = MeshHelper.FindSkeleton(input);

            // Process the model with the base processor.
            ModelContent model = base.Process(input, context);

            //Recogemos el JB desde el skeleton
            XmasContent.GetInstance().warn("\n\nBind skeleton:", false);
            IList<BoneContent> skeletonBones = MeshHelper.FlattenSkeleton(skeleton);
            foreach (BoneContent bone in skeletonBones)
            {
                skeleton_data.bind_skeleton.Add(bone.Transform);
                skeleton_data.inverse_bind_skeleton.Add(Matrix.Invert(bone.AbsoluteTransform));
            }
            // Rotates the model by -90 degrees of pitch, turning a Z-up source into the Y-up
            // orientation.
            skeleton_data.worldModelTransform =
                     Matrix.CreateFromYawPitchRoll(0,((-(float)Math.PI) / 2.0f), 0);

            // carga de ficheros de animaciones CAF de la carpeta
            string[] files;
            // Every .caf file in the model's folder is loaded as an animation, in GetFiles order.
            files = Directory.GetFiles(directory,"*.caf");
            CCal3DAnimParser anim_parser;
            for(int i=0;i<files.Length;i++)
            {
                //Creamos una nueva animacion
                anim_parser = new CCal3DAnimParser();
                anim_parser.load(files[i],context, skeleton_data, skeleton);
            }  

            model.Tag = skeleton_data;
            return model;
        }
        /**
         * Metodo que carga la textura de forma individual, aparte del fx, para esto:
         *  - Si se indica ModelTextureName usa ese fichero, si no busca la primera textura tga, jpg o bmp del directorio
         */
        void loadTextureModel(NodeContent node)
        {
            //Si es un mesh, le asignamos la textura
            MeshContent mesh = node as MeshContent;
            if (mesh != null)
            {
                string current_file = "";

                //Si tenemos un nombre de fichero de textura, miramos si existe
                if (ModelTextureName == null || ModelTextureName.Length==0 )
                {
                    //Anunciamos un array de ficheros y cargamos, aki se mira estilo puntal
                    string[] filepath;
                    filepath = Directory.GetFiles(directory, "*.tga");
                    // GetFiles returns full paths, so Combine keeps filepath[0] as-is. Priority is
                    // tga, then jpg, then bmp, and the first match of the first type wins.
                    if (filepath.Length > 0) current_file = Path.GetFullPath(Path.Combine(directory,filepath[0]));
                    else
                    {
                        filepath = Directory.GetFiles(directory, "*.jpg");
                        if (filepath.Length > 0) current_file = Path.GetFullPath(Path.Combine(directory,filepath[0]));
                        else
                        {
                            filepath = Directory.GetFiles(directory, "*.bmp");
                            if (filepath.Length > 0) current_file = Path.GetFullPath(Path.Combine(directory,filepath[0]));
                        }
                    }
                }
                //De lo contrario si si existe nombre, intentar forzar
                else current_file = Path.GetFullPath(Path.Combine(directory, ModelTextureName));


                //Si existe el fichero, correcto, lo mete
                if (current_file != "" && File.Exists(current_file))
                {
                    foreach (GeometryContent geometry in mesh.Geometry)
                    {
                        // The indexer replaces any texture the material already holds under this
                        // key.
                        geometry.Material.Textures["Texture"] = new ExternalReference<TextureContent>(current_file);
                    }
                }
                
            }
            foreach (NodeContent child in node.Children)
            {

                loadTextureModel(child);
            }
        }
        /// <summary>
        /// Converts an intermediate format material into the XNA Material class.
        /// </summary>
        protected override MaterialContent ConvertMaterial(MaterialContent material,
                                                           ProcessorContext context)
        {
            //Si no incluimos shader, usamos el material por defecto
            if (!bIncludeShader) return base.ConvertMaterial(material, context);
            else return XmasContent.GetInstance().GetSkinningMaterial(directory, material, context);
           
        }
    }
}
