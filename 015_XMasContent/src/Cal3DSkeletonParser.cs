/*
 * Reads a binary skeleton file into list_nodes. load registers the importer context with the
 * XmasContent singleton, checks the four-character header, reads a version and a node count, then
 * calls loadNode once per node, in file order. Each node is read field by field in the order the
 * file stores them, and keeps its translation, inverted rotation, parent id and child ids.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Content.Pipeline;

namespace XMasContent
{
    public class Cal3DSkeletonParser
    {
        public struct TCalBone
        {
            public Vector3 local;
            public Quaternion local_rot;
            public Vector3 bone_space_translate;
            public Quaternion bone_space_rotation;
            public int parent_id;
            public int nchildren;
        };
        public struct TNode
        {
            public int id;
            public string name;
            public int parent_id;
            public List<int> childrens;
            public Vector3 position;
            public Quaternion orientation;
        };


        /// <summary>
        /// Filled in file order by loadNode, so a node's index in this list equals its id.
        /// </summary>
        public List<TNode> list_nodes = new List<TNode>();
        /*
         *  BINARY FILE READ
         */
        private bool isValid(char[] magic)
        {
            return ( (magic[0] == 'C') && (magic[1] == 'S') && (magic[2] == 'F') && (magic[3] == 0x00));
        }

        private void loadNode(BinaryReader reader)
        {
            TNode node = new TNode();
            node.childrens = new List<int>();
            node.name = XmasContent.GetInstance().readString(reader);
            // Taken before the Add at the end of loadNode, so the id equals the node's index once
            // added; the first node gets 0, the second 1.
            node.id = list_nodes.Count;
            TCalBone cal_node = new TCalBone();


            // These reads must stay in file order: local translation, local rotation, bone-space
            // translation, bone-space rotation, parent id, child count, then the child ids.
            cal_node.local = XmasContent.GetInstance().readVector3(reader);
            cal_node.local_rot = XmasContent.GetInstance().readQuaternion(reader);
            cal_node.bone_space_translate = XmasContent.GetInstance().readVector3(reader);
            cal_node.bone_space_rotation = XmasContent.GetInstance().readQuaternion(reader);
            cal_node.parent_id = reader.ReadInt32();
            cal_node.nchildren = reader.ReadInt32();

            node.position = cal_node.local;
            // Keeps the inverse of the file's local rotation rather than the rotation itself; the
            // bone-space values are read only to advance the stream.
            node.orientation = Quaternion.Inverse(cal_node.local_rot);
            node.parent_id = cal_node.parent_id;

            // A child count of zero or less reads no child ids.
            for (int i = 0; i < cal_node.nchildren; i++)
            {
                int c_id = reader.ReadInt32();
                node.childrens.Add(c_id);
            }
            list_nodes.Add(node);
        }
        /*
         * Loads csf buffer
         */
        public void load(string filename, ContentImporterContext context)
        {
            //Metemos el contexto para poder llamar al Warning sin problemas
            XmasContent.GetInstance().SetContextImporter(context);

            //Opening the buffer to the parser
            FileStream fileStream = new FileStream(filename, FileMode.Open, FileAccess.Read);
            BinaryReader reader = new BinaryReader(fileStream);



            char[] magic = new char[4];
            magic = reader.ReadChars(4);
            // The header must be 'C','S','F' and a zero char; anything else throws.
            if (isValid(magic))
            {
                int version_file = reader.ReadInt32();
                int nnodes = reader.ReadInt32();
                for (int i = 0; i < nnodes; i++)
                {
                    loadNode(reader);
                	
                }
            }
            else
            {
                throw new System.ArgumentNullException("File: " + filename + ", CMF Version not supported.\n");
            }


            //Closing buffer
            reader.Close();
        }
    }
    
}
