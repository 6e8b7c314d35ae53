/*
 * Reads a binary mesh file tagged CMF into one flat vertex list and one triangle index array that
 * together hold all its submeshes. load checks the magic, skips the version, and calls loadSubMesh
 * once per submesh; each call appends its vertices to vertices and its faces to indices,
 * offsetting face indices by the number of vertices already present. Per vertex it keeps position,
 * normal, the first texture coordinate and the bone influences, and reads past the other fields
 * (collapse data, extra texture sets, physical weight, springs) so the stream stays aligned. The
 * importer then reads the public vertices and indices fields.
 */
using System;
using System.IO;
using System.Collections.Generic;
using Microsoft.Xna.Framework.Content.Pipeline.Graphics;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content.Pipeline;
using Microsoft.Xna.Framework.Content.Pipeline.Processors;
using Microsoft.Xna.Framework.Content.Pipeline.Serialization.Compiler;
namespace XNACal3dLoader
{

    public class CCal3DMeshParser
    {
        //Structs

        public struct TCalVertex
        {
            public Vector3 position;
            public Vector3 normal;
            public Vector2 tex_coord;
            /// <summary>
            /// Raw (bone id, weight) pairs as stored in the file; capping and normalizing happen
            /// later in the importer.
            /// </summary>
            public CCal3DMeshParser.TInfluence[] influences;
        };

        public struct TPhysicalProperty
        {
            public float weight;
        };

        public struct TInfluence
        {
            public int boneId;
            public float weight;
        };

        public struct TSpring
        {
            public int id0;
            public int id1;
            public float springCoefficient;
            public float idleLength;
        };

        /// <summary>
        /// Header of one submesh, six int32 values read in this order; vertexCount, faceCount,
        /// springCount and textureCoordinateCount decide how much is read after it.
        /// </summary>
        public struct TSubMesh
        {
            public int material_id;
            public int vertexCount;
            public int faceCount;
            public int lodCount;
            public int springCount;
            public int textureCoordinateCount;
        }

        ContentImporterContext importer_context;

        //!< Warn or Alert
        private void warn(string error_message, bool bWarning)
        {
            if (bWarning)
            {
                importer_context.Logger.LogWarning(null, null, error_message, new object[0]);
            }
            else
            {
                importer_context.Logger.LogMessage(error_message, new object[0]);
            }
        }



        private bool isValid(char[] magic)
        {
            // Magic must be 'C','M','F' and a zero char; a file shorter than four chars makes the
            // indexing throw.
            return (magic[0] == 'C' && magic[1] == 'M' && magic[2] == 'F' && magic[3] == 0x00);
        }

        private Vector3 readVector3(BinaryReader reader)
        {
            Vector3 v;
            v.X = reader.ReadSingle();
            v.Y = reader.ReadSingle();
            v.Z = reader.ReadSingle();
            return v;
        }

        private Vector2 readVector2(BinaryReader reader)
        {
            Vector2 v;
            v.X = reader.ReadSingle();
            v.Y = reader.ReadSingle();
            return v;
        }

        /// <summary>
        /// Shared across every submesh loaded by this instance; a value k in indices refers to
        /// vertices[k].
        /// </summary>
        public List<TCalVertex> vertices = new List<TCalVertex>();
        /// <summary>
        /// Null until the first submesh is read; grows by faceCount*3 per submesh.
        /// </summary>
        public int[] indices;

        private void loadSubMesh(BinaryReader reader)
        {
            TSubMesh submesh = new TSubMesh();
            submesh.material_id= reader.ReadInt32();
            submesh.vertexCount = reader.ReadInt32();
            submesh.faceCount = reader.ReadInt32();
            submesh.lodCount = reader.ReadInt32();
            submesh.springCount = reader.ReadInt32();
            submesh.textureCoordinateCount = reader.ReadInt32();

            Vector3 _min = Vector3.Zero;
            Vector3 _max = Vector3.Zero;
            warn("Loading " + submesh.vertexCount + " vtxs of cmf... Will take some time...\n", false);

            // Vertex
            int offset = vertices.Count;
            // offset holds the vertex count before this submesh, so its local face indices map
            // into the shared list: with 100 earlier vertices, local index 0 becomes 100.
            for (int j = 0; j < submesh.vertexCount; ++j)
            {
                TCalVertex vertex = new TCalVertex();
                vertex.position = readVector3(reader);
                vertex.normal = readVector3(reader);

                // Level-of-detail collapse data is read and dropped only to reach the next fields.
                Int32 vertex_collapse_id = reader.ReadInt32();
                Int32 faceCollapseCount = reader.ReadInt32();

                // Make bounding Box
                if (j == 0)
                {
                    // The first vertex seeds both corners of the box; later vertices widen it per
                    // axis.
                    _max = vertex.position;
                    _min = vertex.position;
                }
                else
                {
                    // Max
                    if (vertex.position.X > _max.X) _max.X = vertex.position.X;
                    if (vertex.position.X < _min.X) _min.X = vertex.position.X;
                    if (vertex.position.Y > _max.Y) _max.Y = vertex.position.Y;
                    if (vertex.position.Y < _min.Y) _min.Y = vertex.position.Y;
                    if (vertex.position.Z > _max.Z) _max.Z = vertex.position.Z;
                    if (vertex.position.Z < _min.Z) _min.Z = vertex.position.Z;
                }
                // Textures
                for (int tex_i = 0; tex_i < submesh.textureCoordinateCount; ++tex_i)
                {
                    // Every texture set is read to keep the stream aligned, but only set 0 is
                    // kept; with no sets the coordinate stays (0,0).
                    Vector2 tex_coord = readVector2(reader);
                    if (tex_i == 0)
                    {
                        vertex.tex_coord = tex_coord;
                    }
                }

                // Influence count, then that many (int bone id, float weight) pairs; a count of 0
                // gives an empty array.
                Int32 influence_size = reader.ReadInt32();
                TInfluence[] influences = new TInfluence[influence_size];
                for (int k = 0; k < influence_size; ++k)
                {
                    influences[k].boneId = reader.ReadInt32();
                    influences[k].weight = reader.ReadSingle();
                }
                vertex.influences = influences;

                if (submesh.springCount > 0)
                {
                    // A per-vertex physical weight float exists only when the submesh has springs,
                    // so it must be read then to keep the following data aligned.
                    float weight_for_physical_info = reader.ReadSingle();
                }
                vertices.Add(vertex);
            }
            // Springs
            for (Int32 j = 0; j < submesh.springCount; ++j)
            {
                // Each spring is two int ids and two floats, read and dropped.
                int idx0 = reader.ReadInt32();
                int idx1 = reader.ReadInt32();
                float sprC = reader.ReadSingle();
                float lenIdle = reader.ReadSingle();
            }

            // Indices
            int start_indices = 0;
            // Array.Resize on a null array creates a new one, so the first submesh starts at 0 and
            // later submeshes append after existing entries.
            if (indices != null && indices.Length > 0 ) start_indices = indices.Length;
            Array.Resize(ref indices, start_indices + (submesh.faceCount*3));
            for (int j = 0; j < submesh.faceCount ; ++j)
            {

                // Each face's three indices are stored in reverse order, flipping the winding:
                // file face (a,b,c) with offset 100 becomes (c+100, b+100, a+100).
                indices[start_indices + 2] = offset + reader.ReadInt32(); 
                indices[start_indices + 1] = offset + reader.ReadInt32();
                indices[start_indices] = offset + reader.ReadInt32();
                start_indices += 3;
            }
        }



        public void load(string filename, Microsoft.Xna.Framework.Content.Pipeline.ContentImporterContext context)
        {
            importer_context = context;
            // Read binary...
            FileStream fs = new FileStream(filename, FileMode.Open, FileAccess.Read);
            BinaryReader reader = new BinaryReader(fs);

            char[] magic = new char[4];
            magic = reader.ReadChars(4);
            if (isValid(magic))
            {
                // Header is magic, version (read and ignored), then the submesh count.
                UInt32 version = reader.ReadUInt32();
                int submesh_size = reader.ReadInt32();
                for (int i = 0; i < submesh_size; ++i)
                {
                    loadSubMesh(reader);
                }
            }
            else
            {
                // A wrong magic ends the load with an exception before any submesh is read.
                throw new System.ArgumentNullException( "File: " + filename +", CMF Version not supported.\n");
            }
            reader.Close();
        }
    }
}
