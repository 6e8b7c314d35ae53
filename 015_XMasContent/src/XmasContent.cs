/*
 * Shared helper for an XNA content pipeline extension. A lazily created single instance reads
 * vectors, quaternions and length-prefixed strings from binary data, sends log text to whichever
 * importer or processor context was registered last, and builds skinned-model materials. Each read
 * helper consumes consecutive values from the caller's BinaryReader, so calls must follow the
 * file's layout. A context must be set before warn is called, or its messages are dropped.
 * GetSkinningMaterial pairs a source material's textures with an effect found under the content
 * root and hands the result to the MaterialProcessor.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Microsoft.Xna.Framework.Content.Pipeline;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content.Pipeline.Graphics;
using Microsoft.Xna.Framework.Content.Pipeline.Processors;

namespace XMasContent
{
    class XmasContent 
    {
       
        // singleton model
        //-------------------------------------------------------
        #region Singleton Model
        private static XmasContent m_Instance = null;
        //-------------------------------------------------------
        public static XmasContent GetInstance()
        {
            // The instance is created on the first request and then reused, so a context set
            // through it is seen by every later caller.
            if (m_Instance == null)
                m_Instance = new XmasContent();

            return m_Instance;
        }
        #endregion

        // file reader helper functions
        //-------------------------------------------------------
        #region File Readers
      
        //-------------------------------------------------------
        public Vector2 readVector2(BinaryReader reader)
        {
            Vector2 result;
            // Reads two consecutive 32-bit floats in X, Y order, consuming 8 bytes.
            result.X = reader.ReadSingle();
            result.Y = reader.ReadSingle();
            return result;
        }
        //-------------------------------------------------------
        public Vector3 readVector3(BinaryReader reader)
        {
            Vector3 result;
            // Reads three consecutive floats in X, Y, Z order, consuming 12 bytes.
            result.X = reader.ReadSingle();
            result.Y = reader.ReadSingle();
            result.Z = reader.ReadSingle();
            return result;
        }
        //-------------------------------------------------------
        public Quaternion readQuaternion(BinaryReader reader)
        {
            Quaternion result;
            // W is read last, after X, Y and Z, so the stored data must use the same order.
            result.X = reader.ReadSingle();
            result.Y = reader.ReadSingle();
            result.Z = reader.ReadSingle();
            result.W = reader.ReadSingle();
            return result;
        }
        //-------------------------------------------------------
        public String readString(BinaryReader reader)
        {
            String result = "";
            // The prefix counts characters, not bytes, because ReadChars decodes them with the
            // reader's encoding. A negative length makes the read throw.
            int length = reader.ReadInt32();

            char[] str = new char[length];
            str          = reader.ReadChars(length);

            // The last two characters read are consumed but dropped. A length of 7 reads 7
            // characters and keeps 5, and a length below 2 yields an empty string.
            for (int i = 0; i < (length - 2); i++)
                result += str[i];

            return result;
        }
        #endregion

       
        // warnings helper functions
        //-------------------------------------------------------
        #region Warnings
        ContentProcessorContext _contextProcessor;
        /// <summary>
        /// Only one context is held at a time, because each setter clears the other.
        /// </summary>
        ContentImporterContext  _contextImporter;
        //-------------------------------------------------------
        public void SetContextProcessor(ContentProcessorContext context) { _contextProcessor = context; _contextImporter = null; }
        public void SetContextImporter(ContentImporterContext context)  { _contextImporter  = context; _contextProcessor = null; }
        
        //-------------------------------------------------------
        public void warn(String error_message, bool bWarning)
        {
            ContentBuildLogger Logger = null;
            // The importer context is checked first. If neither context is set, the message is
            // discarded without notice.
            if(_contextImporter != null)
                Logger  = _contextImporter.Logger;
            else if (_contextProcessor != null)
                Logger = _contextProcessor.Logger;

            if (Logger != null)
            {
                // Warnings go to LogWarning with no help link and no content identity. All other
                // messages go to LogMessage.
                if (bWarning )
                    Logger.LogWarning(null, null, error_message);
                else
                    Logger.LogMessage(error_message);
            }
        }

        #endregion

        // Skinning material with texture
        //-------------------------------------------------------
        #region Skinning Material
        public MaterialContent GetSkinningMaterial(string directory, MaterialContent material, ContentProcessorContext context)
        {
            string new_dir = directory;
            // A match at index 0 fails the > 0 test, so a path starting with "content" is not
            // trimmed. The search is on the lowercased path, so "Content" also matches; the path
            // itself keeps its case, as file names are case-sensitive on Linux.
            if (new_dir.ToLower().IndexOf("content") > 0)
            {
                // For example, "C:\Game\Content\Models" gives index 8, so the path becomes
                // "C:\Game\Content". A folder name that contains the word, such as
                // "MyContentData", is also cut right after it.
                int parent_index = new_dir.ToLower().IndexOf("content");
                new_dir = new_dir.Substring(0, parent_index + "content".Length);
            }
                
            EffectMaterialContent effectMaterial = new EffectMaterialContent();        
            // The effect is expected to be SkinnedModel.fx, directly inside the trimmed directory.
            effectMaterial.Effect = new ExternalReference<EffectContent>(Path.Combine(new_dir, "SkinnedModel.fx"));
           foreach(KeyValuePair<string, ExternalReference<TextureContent>> kvp in material.Textures)
           {
               // Each texture reference of the source material is carried over under its original
               // key. The source material's other settings are not copied.
               effectMaterial.Textures.Add(kvp.Key, kvp.Value);           
           }

           // Runs the built-in MaterialProcessor on the new material through the context passed
           // in, not the one stored for warn, and returns its result.
           return context.Convert<MaterialContent, MaterialContent>(effectMaterial, typeof(MaterialProcessor).Name);
		
		}
        #endregion
        
    
    }



}
