/*
 * Content pipeline processor that turns a model's node tree into a ModelContent carrying skinning
 * data. Process first sets one texture on every mesh geometry and parses each .caf file beside the
 * source into a shared CSkeletonData. It then runs the base ModelProcessor, which calls
 * ConvertMaterial to replace each material with one that uses SkinnedModel.fx. Finally it appends
 * the bind-pose bone transforms and attaches the data as the model's Tag.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.IO;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content.Pipeline;
using Microsoft.Xna.Framework.Content.Pipeline.Graphics;
using Microsoft.Xna.Framework.Content.Pipeline.Serialization.Compiler;
using Microsoft.Xna.Framework.Content.Pipeline.Processors;
using XMas;

namespace XNACal3dLoader
{
	[ContentProcessor]
    public class CCald3DProcess : ModelProcessor
    {
		/// <summary>
		/// Filled by the animation parsers and then by the bind-pose loop, and handed out as the
		/// model Tag; a new instance is created on each Process call.
		/// </summary>
		private CSkeletonData skeleton_data;
        /// <summary>
        /// Folder of the source file, used to find textures and animations and to locate the
        /// effect; it must be set before base.Process converts materials.
        /// </summary>
        private string directory;
		private ContentProcessorContext processor_context;
		private string modelTextureName;
		/// <summary>
		/// Writes to the pipeline log as a warning when bWarning is true, otherwise as a plain
		/// message.
		/// </summary>
		private void warn(string error_message, bool bWarning)
		{
			if (bWarning)
				processor_context.Logger.LogWarning(null, null, error_message);
			else
				processor_context.Logger.LogMessage(error_message);
		}
		public override ModelContent Process(NodeContent input, ContentProcessorContext context)
		{
			processor_context = context;
			this.skeleton_data = new CSkeletonData();
     
			Microsoft.Xna.Framework.Content.Pipeline.Graphics.BoneContent skeleton = MeshHelper.FindSkeleton(input);

			 if (input == null)
			    throw new ArgumentNullException("input");

			directory = Path.GetDirectoryName(input.Identity.SourceFilename);
			// Textures are assigned before base.Process so that ConvertMaterial sees them and
			// copies them onto the effect material.
			loadTextureModel(input);

			// Load OUR animations
			string[] animFiles = Directory.GetFiles(directory, "*.caf");

			// Every parser adds to the same skeleton_data and matches against the skeleton found
			// above.
			for(int i=0;i<animFiles.Length;i++)
			{
				CCal3DAnimParser parser = new CCal3DAnimParser();
				parser.load(animFiles[i], context, this.skeleton_data, skeleton);
			}

			ModelContent model = base.Process(input, context);

			warn("\n\nBind skeleton:",false);
			IList<Microsoft.Xna.Framework.Content.Pipeline.Graphics.BoneContent> bones = MeshHelper.FlattenSkeleton(skeleton);

			// Bind transforms are stored in FlattenSkeleton order, one per bone, after any
			// animation data.
			foreach (Microsoft.Xna.Framework.Content.Pipeline.Graphics.BoneContent bone in bones)
				this.skeleton_data.bind_skeleton.Add(bone.Transform);

			model.Tag = this.skeleton_data;
			return model;
		}

		/// <summary>
		/// Walks the node tree depth-first and gives every geometry of each mesh the same texture
		/// path. When ModelTextureName is empty, the first .tga in the folder is used, then the
		/// first .jpg, then the first .bmp; otherwise the name is resolved against the folder.
		/// Nothing is set if no image is found or the file does not exist.
		/// </summary>
		private void loadTextureModel(NodeContent node)
		{
			Microsoft.Xna.Framework.Content.Pipeline.Graphics.MeshContent mesh = node as Microsoft.Xna.Framework.Content.Pipeline.Graphics.MeshContent;
			if (mesh != null)
			{

				string texture_filename = "";
				if(ModelTextureName == null || ModelTextureName.Length == 0)
				{
					string[] textures = Directory.GetFiles(directory, "*.tga");
					if (textures.Length > 0)
						texture_filename = Path.GetFullPath(Path.Combine(directory, textures[0]));
					else
					{
						textures = Directory.GetFiles(directory, "*.jpg");
						if (textures.Length > 0)
							texture_filename = Path.GetFullPath(Path.Combine(directory, textures[0]));
						else
						{
							textures = Directory.GetFiles(directory, "*.bmp");
							if (textures.Length > 0)
								texture_filename = Path.GetFullPath(Path.Combine(directory, textures[0]));
						}
					}
				}
				else
				{
					texture_filename = Path.GetFullPath(Path.Combine(directory, ModelTextureName));
				}

				if (texture_filename != "" && File.Exists(texture_filename))
				{

					foreach (GeometryContent geom in mesh.Geometry)
					{
						// Setting the "Texture" key replaces any texture the material already holds,
						// so materials shared by several geometries are handled too.
						geom.Material.Textures["Texture"] = new ExternalReference<TextureContent>(texture_filename);
					}
				}

			}

			foreach (Microsoft.Xna.Framework.Content.Pipeline.Graphics.NodeContent child in node.Children)
				loadTextureModel(child);
		}

		protected override MaterialContent ConvertMaterial( MaterialContent material, ContentProcessorContext context)
		{
			// Cuts the lowercased folder just after the first "content"; for example
			// c:\game\content\models becomes c:\game\content. A match at index 0 is left as is,
			// and with no match the whole folder is kept.
			string dir = directory.ToLower();
			if (dir.IndexOf("content") > 0)
			{
				int n = dir.IndexOf("content");
				dir = dir.Substring(0, n) + "content";
			}


			EffectMaterialContent mat = new EffectMaterialContent();

			mat.Effect = new ExternalReference<EffectContent>(Path.Combine(dir, "SkinnedModel.fx"));
			
			// Every texture key from the source material is carried over unchanged, including the
			// "Texture" key set in loadTextureModel.
			foreach (var texture in material.Textures)
			{
				mat.Textures.Add( texture.Key, texture.Value );
			}

			// The new effect material is then built by the standard MaterialProcessor.
			return context.Convert<MaterialContent, MaterialContent>(mat, typeof(MaterialProcessor).Name); 
		}

		#region User parameters
		/// <summary>
		/// Editable in the processor properties; an empty value means the first image found by
		/// extension is used.
		/// </summary>
		[Browsable(true)]
		[DisplayName("Model Texture")]
		[Description("This file is texture model datal.")]
		[DefaultValue("")]
		public string ModelTextureName
		{
			get { return modelTextureName; }
			set { modelTextureName = value; }
		}
        #endregion
    }
}
