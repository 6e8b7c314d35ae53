/*
 * Imports a version 10 MD5 mesh file into an XNA content tree: a root NodeContent holding skinned
 * meshes followed by a bone hierarchy. Import reads joints and, per mesh, vertices, triangles and
 * weights into member lists. It then calls createMesh once per mesh, which poses each vertex from
 * its weighted joint offsets, derives normals, tangents and binormals, and feeds a MeshBuilder.
 * Each mesh part may use at most max_bones bones, so createMesh takes the unprocessed triangles
 * that fit, finishes that part and recurses, sharing list_triangles_processed, list_bones_mesh and
 * list_temp_mesh across calls. Finally pushBindSkeleton turns the joints into nested BoneContent
 * nodes, named the same way as the bones in the vertex weights.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content.Pipeline;
using Microsoft.Xna.Framework.Content.Pipeline.Graphics;
using Microsoft.Xna.Framework.Content.Pipeline.Serialization.Compiler;
using System.ComponentModel;
using System.IO;

namespace XMasContent
{
    /// <summary>
    /// Registers the importer for the .md5mesh extension, with MD5Process as its default processor
    /// and the imported data cached.
    /// </summary>
    [ContentImporter(".md5mesh", DefaultProcessor = "MD5Process", DisplayName = "XMAS - MD5Importer", CacheImportedData=true)]
    public class MD5Importer : ContentImporter<NodeContent>
    {
        /// <summary>
        /// Struct for store the joint's information
        /// </summary>
        private struct SJointInfo
        {
            public string name;
            /// <summary>
            /// Index of the parent joint in joints; a negative value marks a root, and
            /// pushBindSkeleton then keeps the joint's transform unchanged.
            /// </summary>
            public int parent;
            public Vector3 position;
            /// <summary>
            /// Only X, Y and Z are read from the file; Import rebuilds W so that the quaternion has
            /// unit length.
            /// </summary>
            public Quaternion orientation;
        };

        /// <summary>
        /// One mesh vertex; start_weight and count_weight select a contiguous run of entries in the
        /// owning mesh's weights list.
        /// </summary>
        private struct  SVertexInfo
	    {
		    public int vert_index;
		    public Vector2 tex_coord;
		    public int start_weight;
		    public int count_weight;
	    };

	    private struct STriangleInfo
	    {
		    public int tri_index;
		    /// <summary>
		    /// Three indices into the owning mesh's vertices list, by list position.
		    /// </summary>
		    public int[] vertices_index;
	    };

	    /// <summary>
	    /// One joint influence: joint_index selects an entry in joints, bias is its raw weight, and
	    /// pos is an offset expressed in that joint's space.
	    /// </summary>
	    private struct SWeightInfo
	    {
		    /// <summary>
		    /// createMesh uses this value as an index into the mesh's weights list, so it must
		    /// equal the entry's position in that list.
		    /// </summary>
		    public int weight_index;
		    public int joint_index;
		    public float bias;
		    public Vector3 pos;
	    };

        /// <summary>
        /// Everything parsed for one mesh block: its shader path plus its vertex, triangle and
        /// weight lists, in file order.
        /// </summary>
        private class SMeshInfo
        {
            public string shader;
            public List<SVertexInfo> vertices = new List<SVertexInfo>();
            public List<STriangleInfo> triangles = new List<STriangleInfo>();
            public List<SWeightInfo> weights = new List<SWeightInfo>();
        };

        /// <summary>
        /// Cache entry that pairs a MeshBuilder position index with the normalized bone weights
        /// first computed for it.
        /// </summary>
        private class STempMeshInfo
        {
            public int index_pos;
            public BoneWeightCollection b = new BoneWeightCollection();
        };

        /// <summary>
        /// Bone names already used by the mesh part being built; checkCreateTriangle fills it and
        /// stops accepting triangles at max_bones.
        /// </summary>
        List<string> list_bones_mesh = new List<string>();
        /// <summary>
        /// Indices of the triangles already emitted for the current SMeshInfo; it persists across
        /// createMesh's recursive parts and is cleared only in Import.
        /// </summary>
        List<int> list_triangles_processed = new List<int>();
        /// <summary>
        /// Weight cache keyed by builder position index; createMesh clears it on every part because
        /// position indices belong to one MeshBuilder.
        /// </summary>
        List<STempMeshInfo> list_temp_mesh = new List<STempMeshInfo>();

        List<SJointInfo> joints = new List<SJointInfo>();
        List<SMeshInfo> meshes = new List<SMeshInfo>();

        /// <summary>
        /// Bone limit per mesh part; a triangle needs at most 12 bones (3 vertices times 4
        /// weights), so a fresh part always accepts at least one triangle.
        /// </summary>
        private const int max_bones = 60;

        MeshBuilder mesh_builder;
        ContentImporterContext importer_context;

        /// <summary>
        /// Reports a non-fatal message through the importer context saved by Import, so it must
        /// only be called after Import has started.
        /// </summary>
        private void warn(string error_message)
        {
            importer_context.Logger.LogWarning(null, null, error_message);
        }

        public override NodeContent Import(string filename, ContentImporterContext context)
        {
            // store context in member data, so it can be used by other methods as well
            importer_context = context;

            // create root node
            NodeContent returnValue = new NodeContent();
            // The identity gives createMesh the source file name, from which it resolves texture
            // paths.
            returnValue.Identity = new ContentIdentity(filename);

            CMD5Parser md5_parser = new CMD5Parser(filename);

            // The reads below follow the file's key order: version, joint and mesh counts, the
            // joints block, then for each mesh its shader, verts, tris and weights.
            md5_parser.seekToNextKey("MD5Version");
            int version_number = (int)md5_parser.getNumber();

            // Only version 10 is accepted; any other number raises InvalidContentException that
            // reports the value found.
            if (version_number == 10)
            {
                md5_parser.seekToNextKey("numjoints");
                int numjoints = (int)md5_parser.getNumber();

                md5_parser.seekToNextKey("nummeshes");
                int nummeshes = (int)md5_parser.getNumber();

                //---read the joints
                md5_parser.seekToNextKey("joints");
                for (int i = 0; i < numjoints; i++)
                {
                    SJointInfo joint_buffer = new SJointInfo();
                    joint_buffer.name = md5_parser.getString();
                    joint_buffer.parent = (int)md5_parser.getNumber();
                    joint_buffer.position = md5_parser.getVector3();

                    Vector3 temp = md5_parser.getVector3();
                    joint_buffer.orientation.X = temp.X;
                    joint_buffer.orientation.Y = temp.Y;
                    joint_buffer.orientation.Z = temp.Z;

                    // Rebuilds W from unit length, for example (0.6, 0, 0) gives t = 0.64 and W =
                    // -0.8; if t is zero or less, W becomes 0 and Normalize rescales X, Y and Z
                    // instead.
                    float t = 1.0f - temp.X * temp.X
                        - temp.Y * temp.Y
                        - temp.Z * temp.Z;

                    if (t <= 0.0f)
                    {
                        joint_buffer.orientation.W = 0.0f;
                    }
                    else
                    {
                        joint_buffer.orientation.W = -(float)Math.Sqrt(t);
                    }

                    joint_buffer.orientation.Normalize();

                    joints.Add(joint_buffer);
                }//end_for

                //---read the meshes
                for (int i = 0; i < nummeshes; i++)
                {
                    // Each vertex, tri and weight line is located by seeking its key, and the
                    // counts read just before bound how many are taken.
                    SMeshInfo mesh_buffer = new SMeshInfo();

                    md5_parser.seekToNextKey("shader");
                    mesh_buffer.shader = md5_parser.getString();

                    md5_parser.seekToNextKey("numverts");
                    int numverts = (int)md5_parser.getNumber();
                    for (int j = 0; j < numverts; j++)
                    {
                        md5_parser.seekToNextKey("vert");
                        SVertexInfo vertex_buffer = new SVertexInfo();
                        vertex_buffer.vert_index = (int)md5_parser.getNumber();
                        vertex_buffer.tex_coord = md5_parser.getVector2();
                        vertex_buffer.start_weight = (int)md5_parser.getNumber();
                        vertex_buffer.count_weight = (int)md5_parser.getNumber();

                        mesh_buffer.vertices.Add(vertex_buffer);
                    }

                    md5_parser.seekToNextKey("numtris");
                    int numtris = (int)md5_parser.getNumber();
                    for (int j = 0; j < numtris; j++)
                    {
                        md5_parser.seekToNextKey("tri");
                        STriangleInfo triangle_buffer = new STriangleInfo();
                        triangle_buffer.tri_index = (int)md5_parser.getNumber();

                        triangle_buffer.vertices_index = new int[3];
                        triangle_buffer.vertices_index[0] = (int)md5_parser.getNumber();
                        triangle_buffer.vertices_index[1] = (int)md5_parser.getNumber();
                        triangle_buffer.vertices_index[2] = (int)md5_parser.getNumber();

                        mesh_buffer.triangles.Add(triangle_buffer);
                    }

                    md5_parser.seekToNextKey("numweights");
                    int numweights = (int)md5_parser.getNumber();
                    for (int j = 0; j < numweights; j++)
                    {
                        md5_parser.seekToNextKey("weight");
                        SWeightInfo weight_buffer = new SWeightInfo();
                        weight_buffer.weight_index = (int)md5_parser.getNumber();
                        weight_buffer.joint_index = (int)md5_parser.getNumber();

                        weight_buffer.bias = md5_parser.getNumber();

                        weight_buffer.pos = md5_parser.getVector3();

                        mesh_buffer.weights.Add(weight_buffer);
                    }

                    meshes.Add(mesh_buffer);
                }//end-for

                // createMesh clears only its weight cache, so the triangle and bone lists are
                // reset here to give each mesh a fresh start.
                for(int i=0; i<meshes.Count; i++)
                {
                    list_triangles_processed.Clear();
                    list_bones_mesh.Clear();
                    createMesh(returnValue, meshes[i]);
                }

                // Built after the meshes, so the bones follow the mesh nodes among the root's
                // children; the hierarchy starts at joint 0.
                pushBindSkeleton(returnValue, 0);

            }//end_version
            else
            {
                throw new InvalidContentException(
                    "File: " + filename
                    + ", MD5 Version not supported. Only support version " + 10 + ", not "
                    + version_number + "\n");
            }

            return returnValue;
        }

        /// <summary>
        /// Adds the joint at index_joint as a BoneContent under parent, with its children nested
        /// below it; an index past the end adds nothing.
        /// </summary>
        private void pushBindSkeleton(NodeContent parent, int index_joint)
        {
            if (index_joint < joints.Count)
            {
                BoneContent bone = new BoneContent();

                // store bind pose
                SJointInfo joint_info = joints[index_joint];

                // Names are one-based and padded to two digits: joint 0 gives Bone01, joint 8
                // gives Bone09, joint 9 gives Bone10; the weight code builds names the same way,
                // so the two must stay in step.
                if (index_joint < 9)
                    bone.Name = "Bone0" + (index_joint + 1);
                else
                    bone.Name = "Bone" + (index_joint + 1);

                // With XNA's row vectors this rotates by the joint orientation and then translates
                // to the joint position, giving the joint's absolute transform.
                bone.Transform =
                    Matrix.CreateFromQuaternion(joint_info.orientation)
                    * Matrix.CreateTranslation(joint_info.position);

                // MD5 joints are in object space, and a bone's Transform is relative to its parent:
                // a child joint is taken into its parent joint's space.
                if (joint_info.parent >= 0)
                    bone.Transform *= Matrix.Invert(Matrix.CreateFromQuaternion(joints[joint_info.parent].orientation)
                        * Matrix.CreateTranslation(joints[joint_info.parent].position));

                // recurse into children
                for (int subIndex2 = index_joint + 1; subIndex2 < joints.Count; subIndex2++)
                {
                    // Only later indices are scanned, so a child joint is reached only if it comes
                    // after its parent in the list.
                    if (joints[subIndex2].parent == index_joint)
                    {
                        //--- look for child
                        pushBindSkeleton(bone, subIndex2);
                    }
                }

                // The bone is attached only after its whole subtree has been built.
                parent.Children.Add(bone);
            }
        }

        /// <summary>
        /// Returns the bone names that remain for a vertex after its weights are reduced to the
        /// four largest, so it returns at most four names; checkCreateTriangle uses them to count a
        /// triangle's bones.
        /// </summary>
        private String[] getBoneNamesByVertex(SMeshInfo mesh, SVertexInfo vertex)
        {
            BoneWeightCollection final_weight = new BoneWeightCollection();
            for (int i = 0; i < vertex.count_weight; i++)
            {
                SWeightInfo weight4v = mesh.weights[vertex.start_weight + i];
                String bone_name;

                if (weight4v.joint_index < 9)
                    bone_name = "Bone0" + (weight4v.joint_index + 1);
                else
                    bone_name = "Bone" + (weight4v.joint_index + 1);

                BoneWeight w2v = new BoneWeight(bone_name, weight4v.bias);

                final_weight.Add(w2v);
            }
            
            // NormalizeWeights(4) sorts the weights by size, keeps the four largest and rescales
            // them to sum to one.
            final_weight.NormalizeWeights(4);

            String[] return_values=new string[final_weight.Count];

            for (int i = 0; i < final_weight.Count; i++)
            {
                return_values[i]=final_weight[i].BoneName;
            }

            return return_values;
        }

        /// <summary>
        /// Returns the normalized bone weights for a builder position, computing them only the
        /// first time that index_pos is seen in the current part.
        /// </summary>
        private BoneWeightCollection getBoneWeightCollection(SMeshInfo mesh, SVertexInfo vertex, int index_pos)
        {
            // With merged duplicate positions, several vertices can share an index_pos; the first
            // vertex to reach it sets the weights that all later ones reuse.
            for (int i = 0; i < list_temp_mesh.Count; i++)
            {
                if(list_temp_mesh[i].index_pos==index_pos)
                {
                    return list_temp_mesh[i].b;
                }
            }

            BoneWeightCollection final_weight = new BoneWeightCollection();
            for (int i = 0; i < vertex.count_weight; i++)
            {
                SWeightInfo weight4v = mesh.weights[vertex.start_weight + i];
                String bone_name;

                if (weight4v.joint_index < 9)
                    bone_name = "Bone0" + (weight4v.joint_index + 1);
                else
                    bone_name = "Bone" + (weight4v.joint_index + 1);

                BoneWeight w2v = new BoneWeight(bone_name, weight4v.bias);

                final_weight.Add(w2v);
            }

            final_weight.NormalizeWeights(4);

            STempMeshInfo tmi = new STempMeshInfo();
            tmi.b = final_weight;
            tmi.index_pos = index_pos;
            list_temp_mesh.Add(tmi);

            return final_weight;
        }

        /// <summary>
        /// Case-insensitive membership test against the bone names collected for the current mesh
        /// part.
        /// </summary>
        private Boolean findBone(String s)
        {
            for (int i = 0; i < list_bones_mesh.Count; i++)
            {
                if (list_bones_mesh[i].ToLower() == s.ToLower())
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Decides whether a triangle can go into the current part: false if it was already emitted
        /// or if its bones would push the part past max_bones.
        /// </summary>
        private bool checkCreateTriangle(SMeshInfo mesh, int index_triangle)
        {
            for (int i = 0; i < list_triangles_processed.Count; i++)
            {
                if (list_triangles_processed[i] == index_triangle)
                    return false;
            }

            STriangleInfo triangle = mesh.triangles[index_triangle];
            SVertexInfo vertex;
            for (int i2 = 0; i2 < 3; i2++)
            {
                vertex = mesh.vertices[triangle.vertices_index[i2]];
                String[] bone_names = getBoneNamesByVertex(mesh, vertex);
                for (int i = 0; i < bone_names.Length; i++)
                {
                    if (!findBone(bone_names[i]))
                    {
                        // A bone already found is never counted twice; bones added for earlier
                        // corners stay in the list even when this triangle is then rejected.
                        if (list_bones_mesh.Count < max_bones)
                        {
                            list_bones_mesh.Add(bone_names[i]);
                        }
                        else
                        {
                            return false;
                        }
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Fills per-vertex normals, tangents and binormals from the posed positions and texture
        /// coordinates; the three output arrays must be zeroed and sized to the vertex count.
        /// </summary>
        private void CalculateNormalTangentBinormalArray(SMeshInfo mesh, Vector3[] positions, ref Vector3[] normals, ref Vector3[] tangents, ref Vector3[] binormals)
        {
            Vector3[] tan1 = new Vector3[mesh.vertices.Count];
            Vector3[] tan2 = new Vector3[mesh.vertices.Count];

            for (int i = 0; i < mesh.triangles.Count; i++)
            {
                STriangleInfo triangle = mesh.triangles[i];

                int i1 = triangle.vertices_index[0];
                int i2 = triangle.vertices_index[1];
                int i3 = triangle.vertices_index[2];

                Vector3 v1 = positions[i1];
                Vector3 v2 = positions[i2];
                Vector3 v3 = positions[i3];

                Vector3 dv1 = v1 - v2;
                Vector3 dv2 = v3 - v2;

                // The cross product is not normalized, so larger faces weigh more when it is
                // summed into each corner's normal.
                Vector3 face_normal = Vector3.Cross(dv1, dv2);//--- normales por cara

                Vector2 w1 = mesh.vertices[i1].tex_coord;
                Vector2 w2 = mesh.vertices[i2].tex_coord;
                Vector2 w3 = mesh.vertices[i3].tex_coord;

                float x1 = v2.X - v1.X;
                float x2 = v3.X - v1.X;
                float y1 = v2.Y - v1.Y;
                float y2 = v3.Y - v1.Y;
                float z1 = v2.Z - v1.Z;
                float z2 = v3.Z - v1.Z;

                float s1 = w2.X - w1.X;
                float s2 = w3.X - w1.X;
                float t1 = w2.Y - w1.Y;
                float t2 = w3.Y - w1.Y;

                float r = 0.0F;
                // A zero UV determinant leaves r at 0, so a triangle with degenerate texture
                // coordinates adds no tangent direction.
                if (s1 * t2 - s2 * t1 != 0.0F) r = 1.0f / (s1 * t2 - s2 * t1);

                Vector3 sdir=new Vector3((t2 * x1 - t1 * x2) * r, (t2 * y1 - t1 * y2) * r, (t2 * z1 - t1 * z2) * r);
                Vector3 tdir=new Vector3((s1 * x2 - s2 * x1) * r, (s1 * y2 - s2 * y1) * r, (s1 * z2 - s2 * z1) * r);

                tan1[i1] += sdir;
                tan1[i2] += sdir;
                tan1[i3] += sdir;

                tan2[i1] += tdir;
                tan2[i2] += tdir;
                tan2[i3] += tdir;

                normals[i1] += face_normal;
                normals[i2] += face_normal;
                normals[i3] += face_normal;
            }

            for (int i = 0; i < mesh.vertices.Count; i++)
            {
                //--- compartiendo vertices de diferentes triangulos.
                for (int i2 = i + 1; i2 < mesh.vertices.Count; i2++)
                {
                    // Tangent sums are shared with the first later vertex at the same position;
                    // for three such vertices a, b, c, a ends with a+b while b and c end with
                    // a+b+c, and normals are not merged here.
                    if (positions[i] == positions[i2])
                    {
                        tan1[i] += tan1[i2];
                        tan1[i2] = tan1[i];

                        tan2[i] += tan2[i2];
                        tan2[i2] = tan2[i];

                        break;
                    }
                }
            }

            for (int i = 0; i < mesh.vertices.Count; i++)
            {
                normals[i].Normalize();

                Vector3 normal = normals[i];
                Vector3 tan_sum = tan1[i];

                // Gram-Schmidt orthogonalize
                Vector3 tangent = (tan_sum - normal * Vector3.Dot(normal, tan_sum));
                // Removing the normal's component from the summed tangent makes the stored tangent
                // perpendicular to the normal.
                tangent.Normalize();

                tangents[i] = tangent;
                binormals[i] = Vector3.Cross(normal, tan_sum);

                // Calculate handedness
                if (Vector3.Dot(Vector3.Cross(normal, tan_sum), tan2[i]) < 0.0f)
                {
                    binormals[i] *= -1;
                }

                binormals[i].Normalize();
            }
        }

        /// <summary>
        /// Builds one MeshContent from the triangles of mesh that fit under max_bones, adds it to
        /// rootNode, and recurses on the same mesh until every triangle is emitted.
        /// </summary>
        private void createMesh(NodeContent rootNode, SMeshInfo mesh)
        {
            list_temp_mesh.Clear();

            mesh_builder = MeshBuilder.StartMesh("mesh");
            // Identical positions are merged, so CreatePosition can return an index that already
            // exists; the weight cache depends on this.
            mesh_builder.MergeDuplicatePositions = true;

            #region diffuse_map

            String texture_name = "";

            // Only the text after the last '/' of the shader is kept, so a/b/skin becomes
            // skin.tga; without a '/' the name is left empty.
            if (mesh.shader.LastIndexOf('/') >= 0)
            {
                //--- remove the directory path
                int index = mesh.shader.LastIndexOf('/');
                texture_name = mesh.shader.Substring(index + 1);
            }

            //--- extract the last name in the path and add the extension
            String texture_path = texture_name + ".tga";

            //--- add the texture path
            String base_directory = Path.GetDirectoryName(rootNode.Identity.SourceFilename);
            // The texture is resolved next to the .md5mesh file, and import fails with
            // InvalidContentException if it is not there.
            String diffuse_map = Path.GetFullPath(Path.Combine(base_directory, texture_path));

             if (File.Exists(diffuse_map))
             {
                 // always record all files outside the xnb directory as dependencies
                 importer_context.AddDependency(diffuse_map);

                 BasicMaterialContent diffuse = new BasicMaterialContent();
                 diffuse.Identity = new ContentIdentity(diffuse_map);

                diffuse.Name = texture_path;
                // The reference keeps the relative texture path, based on the material's identity,
                // which points at the texture file itself.
                diffuse.Texture = new ExternalReference<TextureContent>(texture_path, diffuse.Identity);

                 mesh_builder.SetMaterial(diffuse);
             }
             else
                 throw new InvalidContentException("the diffuse map '"+diffuse_map+"' is missing!");
            #endregion

            #region VertexChannel
            // create new vertex channels with the appropriate data types
            int vertex_tex_coord = mesh_builder.CreateVertexChannel<Vector2>(VertexChannelNames.TextureCoordinate(0));
            // Each channel id returned here is needed later with SetVertexChannelData for every
            // triangle corner.
            int vertex_weight = mesh_builder.CreateVertexChannel<BoneWeightCollection>(VertexChannelNames.Weights(0));
            int vertex_normals = mesh_builder.CreateVertexChannel<Vector3>(VertexChannelNames.Normal());
            int vertex_tangents = mesh_builder.CreateVertexChannel<Vector3>(VertexChannelNames.Tangent(0));
            int vertex_binormals = mesh_builder.CreateVertexChannel<Vector3>(VertexChannelNames.Binormal(0));

            // vertex_pos_ref maps a vertex's list position to its builder position index, and
            // all_pos4v keeps the posed positions for the normal pass.
            int[] vertex_pos_ref = new int[mesh.vertices.Count];
            Vector3[] all_pos4v = new Vector3[mesh.vertices.Count];

            //--- iterate over the vertices of the model
            int i3 = 0;
            
            foreach (SVertexInfo vertex in mesh.vertices)
            {
                #region offset_position
                // offset position with joints
                Vector3 pos = Vector3.Zero;
                BoneWeightCollection temp_bwc = new BoneWeightCollection();

                for (int i4 = 0; i4 < vertex.count_weight; i4++)
                {
                    SWeightInfo weight_buffer = mesh.weights[vertex.start_weight + i4];

                    // The weight's index, turned into text, is used only as a key so
                    // NormalizeWeights can pick the four largest; the loop below parses it back.
                    String bone_name = "" + weight_buffer.weight_index;

                    BoneWeight bw_buffer = new BoneWeight(bone_name, weight_buffer.bias);

                    temp_bwc.Add(bw_buffer);
                }

                //--- normalize weights
                temp_bwc.NormalizeWeights(4);
                
                for (int i4 = 0; i4 < temp_bwc.Count; i4++)
                {
                    // Looks the weight up again by the parsed index, which relies on weight_index
                    // matching the entry's list position.
                    SWeightInfo weight_test = mesh.weights[int.Parse(temp_bwc[i4].BoneName)];
                    
                    SJointInfo joint = joints[weight_test.joint_index];
                    Vector3 Rotpos = Vector3.Transform(weight_test.pos, joint.orientation);
                    // Each weight adds its joint position plus the offset rotated by the joint;
                    // for example weight 1, joint at (1,0,0) with identity orientation and offset
                    // (0,2,0) gives (1,2,0).
                    pos += (joint.position + Rotpos) * temp_bwc[i4].Weight;
                }

                // add vertex position
                all_pos4v[i3]=pos;
                vertex_pos_ref[i3] = mesh_builder.CreatePosition(pos);
                i3++;
                #endregion
            }

            Vector3[] all_normals = new Vector3[mesh.vertices.Count];
            Vector3[] all_tangents = new Vector3[mesh.vertices.Count];
            Vector3[] all_binormals = new Vector3[mesh.vertices.Count];

            // Normals and tangents are computed per original vertex, and the results are indexed
            // by vertex list position.
            CalculateNormalTangentBinormalArray(mesh, all_pos4v, ref all_normals, ref all_tangents, ref all_binormals);

            int index_pos = 0;
            int index_vertex;
            // The second condition ends the scan early once every triangle of this mesh has been
            // emitted.
            for (int i = 0; i < mesh.triangles.Count && mesh.triangles.Count > list_triangles_processed.Count; i++)
            {
                // A triangle rejected for exceeding the bone limit stays unprocessed and is picked
                // up by a later recursive part.
                if(checkCreateTriangle(mesh, i))
                {
                    list_triangles_processed.Add(i);

                    SVertexInfo v;
                    STriangleInfo triangle = mesh.triangles[i];

                    index_vertex = triangle.vertices_index[0];
                    index_pos = vertex_pos_ref[index_vertex];
                    v = mesh.vertices[index_vertex];
                    // Channel data must be set before AddTriangleVertex, which takes the channel
                    // values current at that moment for this corner.
                    mesh_builder.SetVertexChannelData(vertex_tex_coord, v.tex_coord);
                    mesh_builder.SetVertexChannelData(vertex_weight, getBoneWeightCollection(mesh, v, index_pos));//-- next channel
                    mesh_builder.SetVertexChannelData(vertex_normals, all_normals[index_vertex]);
                    mesh_builder.SetVertexChannelData(vertex_binormals, all_binormals[index_vertex]);
                    mesh_builder.SetVertexChannelData(vertex_tangents, all_tangents[index_vertex]);
                    mesh_builder.AddTriangleVertex(index_pos);

                    index_vertex = triangle.vertices_index[1];
                    index_pos = vertex_pos_ref[index_vertex];
                    v = mesh.vertices[index_vertex];
                    mesh_builder.SetVertexChannelData(vertex_tex_coord, v.tex_coord);
                    mesh_builder.SetVertexChannelData(vertex_weight, getBoneWeightCollection(mesh, v, index_pos));//-- next channel
                    mesh_builder.SetVertexChannelData(vertex_normals, all_normals[index_vertex]);
                    mesh_builder.SetVertexChannelData(vertex_binormals, all_binormals[index_vertex]);
                    mesh_builder.SetVertexChannelData(vertex_tangents, all_tangents[index_vertex]);
                    mesh_builder.AddTriangleVertex(index_pos);

                    index_vertex = triangle.vertices_index[2];
                    index_pos = vertex_pos_ref[index_vertex];
                    v = mesh.vertices[index_vertex];
                    mesh_builder.SetVertexChannelData(vertex_tex_coord, v.tex_coord);
                    mesh_builder.SetVertexChannelData(vertex_weight, getBoneWeightCollection(mesh, v, index_pos));//-- next channel
                    mesh_builder.SetVertexChannelData(vertex_normals, all_normals[index_vertex]);
                    mesh_builder.SetVertexChannelData(vertex_binormals, all_binormals[index_vertex]);
                    mesh_builder.SetVertexChannelData(vertex_tangents, all_tangents[index_vertex]);
                    mesh_builder.AddTriangleVertex(index_pos);
                }//end_for_check
            }
            #endregion

            // A part can end without geometry, for example when the mesh has no triangles; a plain
            // node with the same name is added instead.
            MeshContent mesh_content = mesh_builder.FinishMesh();

            if (mesh_content.Geometry.Count > 0)
            {
                rootNode.Children.Add(mesh_content);
            }
            else
            {
                NodeContent mesh_content_parent = new NodeContent();

                mesh_content_parent.Name = mesh_content.Name;

                rootNode.Children.Add(mesh_content_parent);
            }

            mesh_builder = null;

            // Triangles left over are due to the bone limit; clearing the bone list starts a new
            // part, and since each part takes at least one triangle the recursion ends.
            if (mesh.triangles.Count > list_triangles_processed.Count)
            {
                list_bones_mesh.Clear();
                createMesh(rootNode, mesh);
            }
        }        
    }
}
