/*
 * Imports a Cal3D model as a NodeContent tree from the directory of the imported .csf file. The
 * directory must hold exactly one .csf skeleton; every .cmf mesh there is parsed and becomes a
 * child mesh of the root, and the bind skeleton is then added as a BoneContent hierarchy built
 * from skeleton node 0. Meshes and skeleton are joined only by name: vertex weights refer to bones
 * as "Bone" plus the node id, the same names pushBindSkeleton gives the bones.
 */
using System;
using System.Linq;
using System.IO;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content.Pipeline;
using Microsoft.Xna.Framework.Content.Pipeline.Graphics;
using Microsoft.Xna.Framework.Content.Pipeline.Serialization.Compiler;
using XMas;

namespace XMasContent
{
    [ContentImporter(".csf", DisplayName = "XMAS - Cald3DImporter", CacheImportedData = true,
                                   DefaultProcessor = "CCald3DProcess")]
    public class CCald3DImporter : ContentImporter<NodeContent>
    {
        public override NodeContent Import(string filename, ContentImporterContext context)
        {
            // The context is stored in XmasContent first so that the warn call that follows can
            // report through it.
            XmasContent.GetInstance().SetContextImporter(context);
            XmasContent.GetInstance().warn("Import begin...",false);

            NodeContent root = new NodeContent();
            root.Identity = new ContentIdentity(filename);
            string filedir = Path.GetDirectoryName(filename);
            // The search covers the whole directory, so the imported file is normally the only
            // .csf found; a second .csf makes the import throw below.
            string[] skeleton_file = Directory.GetFiles(filedir,"*.csf");
            Cal3DSkeletonParser skeleton_parser = new Cal3DSkeletonParser();
            if (skeleton_file.Length == 1)
            {
                skeleton_parser.load(skeleton_file[0],context);
            }
            else
            {                
                throw new InvalidContentException("Skeleton file not found or too much files in the same directory\n");
            }

            // Every .cmf in the directory becomes a separate mesh, in the order Directory.GetFiles
            // returns them.
            string[] mesh_names = Directory.GetFiles(filedir, "*.cmf");
            for (int i = 0; i < mesh_names.Length; i++)
            {
                CCal3DMeshParser mesh_parser = new CCal3DMeshParser();
                mesh_parser.load(mesh_names[i],context);
                createMesh(root, mesh_parser, ref skeleton_parser);
            }
            // Bones are added after all meshes, so they follow the meshes among the root's
            // children.
            pushBindSkeleton(root, 0,ref skeleton_parser);
            
            return root;
        }
        private void createMesh(NodeContent rootNode, CCal3DMeshParser mesh_parser, ref Cal3DSkeletonParser skeleton_parser)
        {
            MeshBuilder builder = MeshBuilder.StartMesh("mesh");
            // Vertices with equal positions may share one position entry.
            builder.MergeDuplicatePositions = true;
            
            BasicMaterialContent material = new BasicMaterialContent();
            builder.SetMaterial(material);
            int vc_tex_chan = builder.CreateVertexChannel<Vector2>(VertexChannelNames.TextureCoordinate(0));
            int vc_weight_chan = builder.CreateVertexChannel<BoneWeightCollection>(VertexChannelNames.Weights(0));
            int vc_normal_chan = builder.CreateVertexChannel<Vector3>(VertexChannelNames.Normal());

            // Maps a vertex index in the parser's list to the builder's position index.
            int[] position_id = new int[mesh_parser.vertices.Count];
            int index = 0;
            foreach (CCal3DMeshParser.TCalVertex vertex in mesh_parser.vertices)
            {
                position_id[index] = builder.CreatePosition(vertex.position);
                index++;
            }

            //triangles
            for (int i = 0; i < mesh_parser.indices.Length; i++)
            {
                // Indices are consumed in order, every three forming a triangle; the same vertex
                // index can be added many times.
                int triangle_index = mesh_parser.indices[i];                
                int position_index = position_id[triangle_index];
                CCal3DMeshParser.TCalVertex v = mesh_parser.vertices[triangle_index];
                // Channel values must be set before AddTriangleVertex, which takes the channel
                // data currently set for the vertex it adds.
                builder.SetVertexChannelData(vc_tex_chan, v.tex_coord);
                builder.SetVertexChannelData(vc_normal_chan, v.normal);
                builder.SetVertexChannelData(vc_weight_chan, getBoneWeightCollection(ref v));
                builder.AddTriangleVertex(position_index);
            }

            MeshContent mesh = builder.FinishMesh();
            // A mesh with no geometry is replaced by an empty node with the same name, so each
            // .cmf still adds one child.
            if (mesh.Geometry.Count > 0)
            {//add childrens                
                rootNode.Children.Add(mesh);
            }
            else
            {//add children node
                NodeContent child = new NodeContent();
                child.Name = mesh.Name;
                rootNode.Children.Add(child);
            }
            builder = null;
        }
        private BoneWeightCollection getBoneWeightCollection(ref CCal3DMeshParser.TCalVertex vertex)
        {
            BoneWeightCollection bone_collection = new BoneWeightCollection();
            for (int i = 0; i < vertex.influences.Length; i++)
            {
                CCal3DMeshParser.TInfluence influences = vertex.influences[i];
                // The name must match pushBindSkeleton's "Bone" + id naming for the weight to bind
                // to a bone.
                BoneWeight w = new BoneWeight("Bone" + influences.boneId.ToString(), influences.weight);
                bone_collection.Add(w);
            }
            // Keeps at most the four largest weights and rescales them to sum to one: 0.5 and 0.3
            // become 0.625 and 0.375.
            bone_collection.NormalizeWeights(4);
            return bone_collection;
        }
        private void pushBindSkeleton(NodeContent parent, int index, ref Cal3DSkeletonParser skeleton)
        {            
            // An index past the node list adds nothing.
            if (index < skeleton.list_nodes.Count)
            {
                BoneContent bone = new BoneContent();
                Cal3DSkeletonParser.TNode node = skeleton.list_nodes[index];
                bone.Name = "Bone" + node.id.ToString();
                // Rotation then translation, relative to the parent bone.
                bone.Transform = Matrix.CreateFromQuaternion(node.orientation) * Matrix.CreateTranslation(node.position);
                // childrens holds indices into list_nodes; each child subtree is built before this
                // bone is attached to its parent.
                for (int i = 0; i < node.childrens.Count; i++)
                {
                    int children_id = node.childrens[i];
                    pushBindSkeleton(bone, children_id, ref skeleton);
                }
                parent.Children.Add(bone);
            }
        }
    }
}
