 /*
  * Reads a binary skeleton file into a flat list of nodes. load checks the four-character header,
  * reads a version and a bone count, then calls loadNode once per bone. Each node gets its list
  * position as id, keeps the parent and child ids as stored, and takes its pose from the
  * bone-space transform. The context passed to load is kept for logging.
  */
 using System;
using System.IO;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content.Pipeline;
using Microsoft.Xna.Framework.Content.Pipeline.Graphics;
using Microsoft.Xna.Framework.Content.Pipeline.Serialization.Compiler;
using Microsoft.Xna.Framework.Content.Pipeline.Processors;
using XMas;
using System.Collections.Generic;

namespace XNACal3dLoader
{
	public class Cal3DSkeletonParser
	{
		/// <summary>
		/// Raw bone record in file order: local translation and rotation, bone-space translation
		/// and rotation, parent id, child count.
		/// </summary>
		public struct TCalBone
		{
			public Vector3 local;
			public Quaternion local_rot;

			public Vector3 bone_space_translate;
			public Quaternion bone_space_rotation;
        
			public Int32 parent_id;
			public Int32 nchildren;
		}

		/// <summary>
		/// Stored form of a bone; childrens holds the child ids read after the record, and
		/// parent_id is the file value unchanged.
		/// </summary>
		public struct TNode
		{
			public Int32 id;
			public string name;
			public int parent_id;
			public List<int> childrens;
			public Vector3 position;
			public Quaternion orientation;
		}

		public List<TNode> list_nodes = new List<TNode>();
		ContentImporterContext importer_context;

		private void warn(string error_message, bool bWarning)
		{
			if (bWarning)
				importer_context.Logger.LogWarning(null, null, error_message);
			else
				importer_context.Logger.LogMessage(error_message);
		}

		/// <summary>
		/// The header must be 'C', 'S', 'F' followed by a NUL character.
		/// </summary>
		private bool isValid(char[] magic)
		{
			return magic[0] == 'C' && magic[1] == 'S' &&
				   magic[2] == 'F' && magic[3] == '\0';
		}

		private Vector3 readVector3(BinaryReader reader)
		{
			Vector3 tmp;
			tmp.X = reader.ReadSingle();
			tmp.Y = reader.ReadSingle();
			tmp.Z = reader.ReadSingle();
			return tmp;
		}

		private Quaternion readQuaternion(BinaryReader reader)
		{
			Quaternion tmp;
			tmp.X = reader.ReadSingle();
			tmp.Y = reader.ReadSingle();
			tmp.Z = reader.ReadSingle();
			tmp.W = reader.ReadSingle();
			return tmp;
		}

		/// <summary>
		/// Reads an Int32 length and then that many chars, keeping all but the last two; a length
		/// of 2 or less gives an empty string.
		/// </summary>
		private string readString(BinaryReader reader)
		{
			string result = "";
			int iLen = reader.ReadInt32();
			char[] c = new char[iLen];
			c = reader.ReadChars(iLen);
			for (int i = 0; i < iLen-2; i++)
				result += c[i];

			return result;
		}

		private void loadNode(BinaryReader reader)
		{
			TNode node;
			node.childrens = new List<int>();

			node.name = readString(reader);
			// The id equals the index the node will take in list_nodes, so ids follow file order.
			node.id = list_nodes.Count;

			TCalBone cnode;
			cnode.local = readVector3(reader);
			cnode.local_rot = readQuaternion(reader);
			cnode.bone_space_translate = readVector3(reader);
			cnode.bone_space_rotation = readQuaternion(reader);
			cnode.parent_id = reader.ReadInt32();
			cnode.nchildren = reader.ReadInt32();

			node.position = cnode.bone_space_translate;
			// Position is the bone-space translation as read, while orientation is the inverse of
			// the bone-space rotation.
			node.orientation = Quaternion.Inverse(cnode.bone_space_rotation);

			node.parent_id = cnode.parent_id;
			// The child ids follow the fixed record as nchildren Int32 values in a row.
			for (int i = 0; i < cnode.nchildren; i++)
			{
				Int32 child = reader.ReadInt32();
				node.childrens.Add(child);
			}

			list_nodes.Add(node);
		}

		public void load(string filename, ContentImporterContext context)
		{
			importer_context = context;
			//Create FileStream
			FileStream fs = new FileStream(filename, FileMode.Open);

			//Create a binary reader
			BinaryReader br = new BinaryReader(fs);

			//Read out the first four characters
			char[] magic = new char[4];
			magic = br.ReadChars(4);

			if (isValid(magic) == true)
			{

				Int32 version = br.ReadInt32();
				Int32 numBones = br.ReadInt32();
				// Bones are read back to back; list_nodes is not cleared, so calling load again
				// appends to it.
				for (int i = 0; i < numBones; i++)
				{
					loadNode(br);
				}
			}
			else
				throw new ArgumentNullException("File: " + filename + ", CMF Version not supported.\n");
			br.Close();
		}
    }
}
