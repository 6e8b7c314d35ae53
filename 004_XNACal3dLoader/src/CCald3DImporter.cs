/*
 * Content pipeline importer for .csf files that builds a NodeContent holding one child per .cmf
 * file found in the same folder plus a bone hierarchy. Import requires exactly one .csf in the
 * folder and hands it to Cal3DSkeletonParser, then parses each .cmf with its own CCal3DMeshParser
 * and turns it into MeshContent through createMesh. Vertex weights name bones "Bone" plus the bone
 * id, and pushBindSkeleton creates BoneContent nodes named the same way from the skeleton parser's
 * nodes, so weights and bone tree match by name.
 */
using System;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
// Load DAE or other
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content.Pipeline;
using Microsoft.Xna.Framework.Content.Pipeline.Graphics;
namespace XNACal3dLoader{
    /// <summary>
    /// Generic .cald3d importer. This cald3d -> .xnb
    /// Load the skeleton, mesh and anims
    /// 
    /// Output -> skeleton and mesh
    /// Anims -> use with importerSkeletonParser 
    /// </summary>
    [ContentImporter(".csf", CacheImportedData = true, DefaultProcessor = "ModelProcessor")]
    public class CCald3DImporter : ContentImporter<NodeContent>
    {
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

        public override NodeContent Import(string filename, ContentImporterContext context)
        {
            importer_context = context;
            warn("Import begin...", false);
            // Create the node container
            NodeContent parent = new NodeContent();
            parent.Identity = new ContentIdentity(filename);

            //----------------------------------------------
            string folder_name = Path.GetDirectoryName(filename);
            // No more than mesh per dir...  first mesh (model.cmf)... and  skeleton (model.csf)
            string[] csf = Directory.GetFiles(folder_name, "*.csf");          
            Cal3DSkeletonParser importerSkeletonParser = new Cal3DSkeletonParser();
            
            // The skeleton is found by folder, not by the filename argument; any count other than
            // one .csf throws.
            if (csf.Length == 1)
            {
                importerSkeletonParser.load(csf[0], importer_context);
            }
            else
            {
                throw new InvalidContentException("Skeleton file not found or too much files in the same directory\n");
            }

            // Mesh
            string[] cmf = Directory.GetFiles(folder_name, "*.cmf");
            
            // Each .cmf gets a fresh parser, so vertices and indices never carry over between
            // files; a folder with no .cmf files yields no meshes.
            for (int submesh = 0; submesh < cmf.Length; ++submesh)
            {
                CCal3DMeshParser importerMeshParser = new CCal3DMeshParser();
                importerMeshParser.load(cmf[submesh], importer_context);
                createMesh(parent, importerMeshParser, ref importerSkeletonParser);
            }
            
            // Att: Only for load in-game
            pushBindSkeleton(parent, 0, ref importerSkeletonParser);
            
            return parent;
        }

        /* Create the files*/
        private void createMesh(NodeContent rootNode, CCal3DMeshParser mesh_parser, ref Cal3DSkeletonParser skeleton_parser)
        {
            MeshBuilder builder = MeshBuilder.StartMesh("mesh");
            // Vertices at equal positions may merge into one builder position; created maps each
            // parser vertex to whatever index CreatePosition returned.
            builder.MergeDuplicatePositions = true;
            
            BasicMaterialContent material = new BasicMaterialContent();
            builder.SetMaterial(material);

            // Channels must be created before any triangle vertex is added.
            int texCoordIndex = builder.CreateVertexChannel<Vector2>(VertexChannelNames.TextureCoordinate(0));
            int weightsIndex = builder.CreateVertexChannel<BoneWeightCollection>(VertexChannelNames.Weights(0));
            int normalIndex = builder.CreateVertexChannel<Vector3>(VertexChannelNames.Normal());

            // Convert vertices to content pipeline mesh.
            int[] created = new int[mesh_parser.vertices.Count];
            int countIndex = 0;
            foreach (CCal3DMeshParser.TCalVertex v in mesh_parser.vertices)
            {
                created[countIndex] = builder.CreatePosition(v.position);
                countIndex++;
            }


            // For each index the channel values are set first and AddTriangleVertex then takes
            // them, so swapping these calls would attach the previous vertex's data; every three
            // calls form one triangle in the parser's index order.
            for (int i = 0; i < mesh_parser.indices.Length; ++i)
            {
                int indice = mesh_parser.indices[i];
                
                /* Its better, use the vertices in original indice for a 3D object ;-) */
                int builder_indice = created[indice];

                CCal3DMeshParser.TCalVertex vtx = mesh_parser.vertices[indice];

                builder.SetVertexChannelData(texCoordIndex, vtx.tex_coord);
                builder.SetVertexChannelData(normalIndex, vtx.normal);
                builder.SetVertexChannelData(weightsIndex, getBoneWeightCollection(ref vtx));

                // Builder
                builder.AddTriangleVertex(builder_indice);
            }
            MeshContent mesh = builder.FinishMesh();

            // Al but one child per mesh
            if (mesh.Geometry.Count>0)
            {
                rootNode.Children.Add(mesh);
            }
            else
            {
                NodeContent child = new NodeContent();
                child.Name = mesh.Name;
                rootNode.Children.Add(child);
            }
            builder = null;
        }

        // Skins
        private BoneWeightCollection getBoneWeightCollection(ref CCal3DMeshParser.TCalVertex vertex)
        {
            // NormalizeWeights(4) keeps the four largest weights and rescales them to sum to one:
            // 0.5, 0.3, 0.1, 0.05, 0.05 drops one 0.05 and divides the rest by 0.95.
            BoneWeightCollection boneWeightCollection = new BoneWeightCollection();

            for (int i = 0; i < vertex.influences.Length; ++i)
            {
                CCal3DMeshParser.TInfluence ivtx = vertex.influences[i];
                int boneId = ivtx.boneId;
                // Names must match the BoneContent names built in pushBindSkeleton.
                string boneName = "Bone" + boneId;
                BoneWeight boneWeight = new BoneWeight(boneName, ivtx.weight);
                boneWeightCollection.Add(boneWeight);
            }


            boneWeightCollection.NormalizeWeights(4);
            return boneWeightCollection;
        }

        /* For Game... not needed....  */
        void pushBindSkeleton(NodeContent parent, int index, ref Cal3DSkeletonParser skeleton)
        {
            // Recursively adds the node at index and its children as BoneContent; an index past
            // the node list ends that branch without error.
            if (index >= skeleton.list_nodes.Count) return;
            BoneContent boneContent = new BoneContent();
            Cal3DSkeletonParser.TNode node = skeleton.list_nodes[index];
            boneContent.Name = "Bone" + node.id;
            // Rotation first, then translation, giving the bone's transform relative to its
            // parent.
            boneContent.Transform = Matrix.CreateFromQuaternion(node.orientation) * Matrix.CreateTranslation(node.position);
            
            for (int i = 0; i < node.childrens.Count; ++i)
            {
                int children_node = node.childrens[i];
                pushBindSkeleton(boneContent, children_node, ref skeleton);
            }
            // Children are attached before this bone joins its parent, so the subtree is complete
            // when it enters the tree.
            parent.Children.Add(boneContent);
        }
    }
}
