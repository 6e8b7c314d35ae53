/*
 * Builds content through the XNA content pipeline with the project's importers and processors
 * (Cal3D, MD5, FBX skinned models, effects and raw skeleton data) and loads the results back to
 * check them. Each test writes or copies its source into a new folder from TestData. It then
 * builds it with PipelineBuilder.Build (a file with a named importer and processor) or
 * BuildContent (an object in memory), and reads the .xnb through TestData.Content. Most checks
 * read the CSkeletonData in a model's Tag: its bind and inverse bind matrices, and its clips with
 * their frame rate and per-frame skeleton nodes. Bad input is expected to fail with
 * InvalidContentException.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Content.Pipeline;
using Microsoft.Xna.Framework.Content.Pipeline.Graphics;
using Microsoft.Xna.Framework.Content.Pipeline.Processors;
using Microsoft.Xna.Framework.Graphics;
using Xunit;

namespace XMas.Tests
{
    [Collection("XMas")]
    public class PipelineTests
    {
        public PipelineTests()
        {
            // xUnit makes a new instance for every test, so Prepare runs before each one.
            TestData.Prepare();
        }

        // Job 1: a Cal3D model (.csf, .cmf, .caf, texture) builds into a model whose Tag is the
        // skeleton data with its bind pose and clips.
        [Fact]
        public void Cal3DModelBuildsWithSkeletonDataInTag()
        {
            string src = TestData.NewFolder(), outDir = TestData.NewFolder();
            string csf = TestData.WriteCal3DModel(src);

            PipelineBuilder.Build(csf, "Hero", "CCald3DImporter", "CCald3DProcess", outDir, null, null);
            Model model = TestData.Content(outDir).Load<Model>("Hero");

            // IsType requires the Tag to be exactly CSkeletonData.
            CSkeletonData data = Assert.IsType<CSkeletonData>(model.Tag);
            Assert.Equal(2, data.bind_skeleton.Count);
            Assert.Equal(new Vector3(0, 0, -1), data.inverse_bind_skeleton[1].Translation);
            CSkeletonData.CAnimationData walk = data.list_animations["walk"];
            Assert.Equal(0.25f, walk.frame_rate);
            Assert.Equal(4, walk.list_frames.Count);
            // parent is an index into the same frame's node list, so bone 1 hangs under bone 0.
            Assert.Equal(0, walk.list_frames[2].list_skeleton[1].parent);
            Assert.NotEqual(Matrix.Identity, data.worldModelTransform);

            // root node, the mesh and both bones; the mesh part's vertices carry the skinning
            ModelMeshPart part = model.Meshes[0].MeshParts[0];
            // Only names starting with Bone are compared, because the root and mesh nodes are also
            // listed in model.Bones and may have no name.
            Assert.Equal(new[] { "Bone0", "Bone1" }, model.Bones.Select(b => b.Name).Where(n => n != null && n.StartsWith("Bone")));
            Assert.Equal(1, part.PrimitiveCount);
            // The vertices must carry blend weights, which shows the skinning data reached the
            // vertex buffer.
            Assert.Contains(part.VertexDeclaration.GetVertexElements(), e => e.VertexElementUsage == VertexElementUsage.BlendWeight);
            Assert.Equal(File.ReadAllBytes(Path.Combine(src, "SkinnedModel.fx")), part.Effect.EffectCode);
            Assert.IsType<Texture2D>(part.Effect.Parameters["Texture"].Value);

            // with a second texture coordinate set, each vertex keeps its first set's (u, v)
            src = TestData.NewFolder();
            // This second build uses the same output folder and name, so the fresh Content call
            // below loads the rebuilt Hero.
            csf = TestData.WriteCal3DModel(src, 2);
            PipelineBuilder.Build(csf, "Hero", "CCald3DImporter", "CCald3DProcess", outDir, null, null);
            Vector2[] uvs = TextureCoordinates(TestData.Content(outDir).Load<Model>("Hero").Meshes[0]);
            // Sorting makes the check independent of vertex order, and each of the three (u, v)
            // pairs must come from the first set.
            Assert.Equal(new[] { new Vector2(0, 0), new Vector2(0, 2), new Vector2(1, 0) }, uvs.OrderBy(v => v.X).ThenBy(v => v.Y));
        }

        /// <summary>A copy of the MD5 test data in a new folder, its robot.md5mesh changed by edit.</summary>
        static string EditedRobot(Func<string, string> edit)
        {
            string src = TestData.NewFolder();
            // Every file in the md5 data folder is copied, so the edited mesh keeps its companion
            // files beside it.
            foreach (string file in Directory.GetFiles(Path.Combine(TestData.DataDir, "md5")))
                File.Copy(file, Path.Combine(src, Path.GetFileName(file)));
            string mesh = Path.Combine(src, "robot.md5mesh");
            File.WriteAllText(mesh, edit(File.ReadAllText(mesh)));
            return mesh;
        }

        /// <summary>The first texture coordinate of each vertex in the mesh's vertex buffer.</summary>
        static Vector2[] TextureCoordinates(ModelMesh mesh)
        {
            // The whole buffer is read as floats, so byte offsets and the stride are divided by 4.
            // For example, a 40-byte stride with the coordinate at byte 24 gives vertex i's u at
            // float i*10+6 and its v at i*10+7.
            float[] vertices = new float[mesh.VertexBuffer.SizeInBytes / 4];
            mesh.VertexBuffer.GetData(vertices);
            // The first TextureCoordinate element in the declaration is taken as the first set.
            int uv = mesh.MeshParts[0].VertexDeclaration.GetVertexElements().First(e => e.VertexElementUsage == VertexElementUsage.TextureCoordinate).Offset / 4;
            int stride = mesh.MeshParts[0].VertexStride / 4;
            return Enumerable.Range(0, vertices.Length / stride).Select(i => new Vector2(vertices[i * stride + uv], vertices[i * stride + uv + 1])).ToArray();
        }

        // A .caf whose tracks are not in bone order and whose later track has fewer keys than the first.
        [Fact]
        public void Cal3DClipTakesTracksInAnyOrderAndKeyCount()
        {
            string src = TestData.NewFolder(), outDir = TestData.NewFolder();
            string csf = TestData.WriteCal3DModel(src);
            using (BinaryWriter w = new BinaryWriter(File.Create(Path.Combine(src, "walk.caf"))))
            {
                w.Write(Encoding.ASCII.GetBytes("CAF\0"));
                w.Write(1000);
                w.Write(1.0f);
                w.Write(2);
                // Bone1 with 4 keys at (0 0 1), then Bone0 with one key at the origin
                w.Write(1); w.Write(4);
                // Each key is eight floats with its time first, so Bone1's keys sit at 0, 0.25,
                // 0.5 and 0.75 seconds.
                for (int k = 0; k < 4; k++)
                    foreach (float f in new[] { k * 0.25f, 0, 0, 1, 0, 0, 0, 1 }) w.Write(f);
                w.Write(0); w.Write(1);
                foreach (float f in new[] { 0f, 0, 0, 0, 0, 0, 0, 1 }) w.Write(f);
            }

            PipelineBuilder.Build(csf, "Hero", "CCald3DImporter", "CCald3DProcess", outDir, null, null);

            CSkeletonData.CAnimationData walk = ((CSkeletonData)TestData.Content(outDir).Load<Model>("Hero").Tag).list_animations["walk"];
            // The clip gets four frames from the longer track, while Bone0's single key still
            // fills frame 3.
            Assert.Equal(4, walk.list_frames.Count);
            // Nodes come out in bone order whatever order the tracks were written in: Bone0 is the
            // root (-1) and Bone1 hangs under it at (0,0,1).
            Assert.Equal(new[] { -1, 0 }, walk.list_frames[3].list_skeleton.Select(n => n.parent));
            Assert.Equal(new[] { Vector3.Zero, new Vector3(0, 0, 1) }, walk.list_frames[3].list_skeleton.Select(n => n.pos));
        }

        // Job 2: an MD5 model and its .md5anim clips.
        [Fact]
        public void Md5ModelBuildsWithItsAnimation()
        {
            string outDir = TestData.NewFolder();
            // The shared MD5 data is built in place without being copied.
            string mesh = Path.Combine(TestData.DataDir, "md5", "robot.md5mesh");

            PipelineBuilder.Build(mesh, "Robot", "MD5Importer", "MD5Process", outDir, null, null);
            Model model = TestData.Content(outDir).Load<Model>("Robot");

            CSkeletonData data = (CSkeletonData)model.Tag;
            Assert.Equal(2, data.bind_skeleton.Count);
            Assert.Equal(2, data.inverse_bind_skeleton.Count);
            Assert.Equal(new Vector3(-1, 0, -1), data.inverse_bind_skeleton[1].Translation);
            CSkeletonData.CAnimationData wave = data.list_animations["wave"];
            Assert.Equal(0.25f, wave.frame_rate, 5);
            Assert.Equal(4, wave.list_frames.Count);
            // 0.70711 is sin 45°, the X part of a quaternion turning 90 degrees about X.
            Assert.Equal(0.70711f, wave.list_frames[2].list_skeleton[1].oriented.X, 4);
            // bind bones are named as the weights name them
            Assert.True(model.Bones.TryGetValue("Bone02", out ModelBone arm));
            Assert.Equal("Bone01", arm.Parent.Name);
            Assert.Equal(2, model.Meshes[0].MeshParts[0].PrimitiveCount);
            // the first vertex (vert 1, weighted to the arm only) holds the arm's place in the skeleton
            ModelMesh body = model.Meshes[0];
            float[] vertices = new float[body.VertexBuffer.SizeInBytes / 4];
            body.VertexBuffer.GetData(vertices);
            VertexElement blend = body.MeshParts[0].VertexDeclaration.GetVertexElements().First(e => e.VertexElementUsage == VertexElementUsage.BlendIndices);
            Assert.Equal(1f, vertices[blend.Offset / 4]);

            // animated through the system: the arm turns about X by 90 degrees at frame 2
            XMAnimationSystem system = new XMAnimationSystem();
            AnimNode_Start start = new AnimNode_Start();
            AnimNode_Animation clip = new AnimNode_Animation { AnimationName = "wave" };
            system.AddNode(start);
            system.AddNode(clip);
            system.LinkTwoNodes(start, 0, clip);
            system.SkiningData = data;
            system.Update(TimeSpan.FromSeconds(0.5));
            // 0.5 seconds at 0.25 seconds per frame gives keyframe 0.5 / 0.25 = 2.
            Assert.Equal(2, clip.CurrentKeyframe);
            Matrix[] skin = system.GetSkinTransforms();
            Assert.Equal(2, skin.Length);
            // off the origin, the arm turns about its own joint: the joint stays where the root's
            // skin transform (the axis correction alone) puts it
            Vector3 joint = new Vector3(1, 0, 1);
            // The joint lands at the same point under both skin transforms (to 4 decimals), so the
            // arm rotates about its joint rather than about the origin.
            Assert.Equal(0, Vector3.Distance(Vector3.Transform(joint, skin[0]), Vector3.Transform(joint, skin[1])), 4);
        }

        // Joint lines ending in "// parent" comments, as exporters write them, with "\n" line ends.
        [Fact]
        public void Md5ModelWithJointCommentsBuilds()
        {
            string outDir = TestData.NewFolder();
            // Puts "\t\t// " after the joint line before "arm" and "\t\t// root" after the last
            // one. The importer must skip these comments and still read two joints.
            string mesh = EditedRobot(text => text.Replace("( 0 0 0 )\n\t\"arm\"", "( 0 0 0 )\t\t// \n\t\"arm\"").Replace("( 0 0 0 )\n}", "( 0 0 0 )\t\t// root\n}"));

            PipelineBuilder.Build(mesh, "Robot", "MD5Importer", "MD5Process", outDir, null, null);

            Assert.Equal(2, ((CSkeletonData)TestData.Content(outDir).Load<Model>("Robot").Tag).bind_skeleton.Count);
        }

        // A second mesh, and a seam: vert 4 lies where vert 0 does, with its own texture coordinate.
        [Fact]
        public void Md5ModelKeepsEveryMeshAndTheSeamsTextureCoordinates()
        {
            string outDir = TestData.NewFolder();
            // The chained edits add vert 4 at (0.5, 0.5), raise numtris to 3 with tri 2 over verts
            // 4, 1 and 2, and declare two meshes. The appended block is cut from the unedited
            // text, so the second mesh keeps its original four verts.
            string mesh = EditedRobot(text => text.Replace("numMeshes 1", "numMeshes 2").Replace("numverts 4", "numverts 5")
                .Replace("\tnumtris 2", "\tvert 4 ( 0.5 0.5 ) 0 1\n\tnumtris 3").Replace("\tnumweights", "\ttri 2 4 1 2\n\tnumweights")
                + "\n" + text.Substring(text.IndexOf("mesh {")));

            PipelineBuilder.Build(mesh, "Robot", "MD5Importer", "MD5Process", outDir, null, null);

            Model model = TestData.Content(outDir).Load<Model>("Robot");
            Assert.Equal(2, model.Meshes.Count);
            // The seam vertex keeps its own coordinate instead of being merged with vert 0.
            Assert.Contains(new Vector2(0.5f, 0.5f), TextureCoordinates(model.Meshes[0]));
        }

        // Job 3: the FBX processor on a skeleton with animations.
        [Fact]
        public void FbxProcessorTurnsAnimationsIntoClips()
        {
            string dir = TestData.NewFolder();
            NodeContent root = new NodeContent { Name = "Scene", Identity = new ContentIdentity(Path.Combine(dir, "man.fbx")) };
            BoneContent hip = new BoneContent { Name = "Hip" };
            // Leg sits one unit below Hip in Hip's space.
            BoneContent leg = new BoneContent { Name = "Leg", Transform = Matrix.CreateTranslation(0, -1, 0) };
            hip.Children.Add(leg);
            root.Children.Add(hip);

            MeshBuilder builder = MeshBuilder.StartMesh("body");
            builder.SetMaterial(new BasicMaterialContent());
            int weights = builder.CreateVertexChannel<BoneWeightCollection>(VertexChannelNames.Weights());
            // Three vertices at (0,0,0), (1,-1,0) and (2,-2,0) form one triangle: the first is
            // weighted fully to Hip and the other two to Leg.
            for (int i = 0; i < 3; i++)
            {
                int p = builder.CreatePosition(i, -i, 0);
                BoneWeightCollection w = new BoneWeightCollection { new BoneWeight(i == 0 ? "Hip" : "Leg", 1) };
                builder.SetVertexChannelData(weights, w);
                builder.AddTriangleVertex(p);
            }
            root.Children.Add(builder.FinishMesh());

            AnimationContent kick = new AnimationContent { Duration = TimeSpan.FromSeconds(1) };
            // Each bone gets keys at 0 and 0.5 seconds: Hip rises by k, while Leg stays at its
            // bind offset of -1.
            foreach (string bone in new[] { "Hip", "Leg" })
            {
                AnimationChannel channel = new AnimationChannel();
                for (int k = 0; k < 2; k++)
                    channel.Add(new AnimationKeyframe(TimeSpan.FromSeconds(k * 0.5), Matrix.CreateTranslation(0, bone == "Hip" ? k : -1, 0)));
                kick.Channels.Add(bone, channel);
            }
            hip.Animations.Add("kick", kick);

            // This builds from the node tree in memory, and the output goes to dir so the model
            // can be loaded back at the end.
            ModelContent model = (ModelContent)PipelineBuilder.BuildContent(root, "Man", "SkinnedModelProcessor", dir,
                new OpaqueDataDictionary { { "IncludeShader", false } }, null);

            CSkeletonData data = (CSkeletonData)model.Tag;
            CSkeletonData.CAnimationData clip = data.list_animations["kick"];
            // Keys at 0 and 0.5 seconds give a frame_rate of 0.5, so the value is the time between
            // frames, not frames per second.
            Assert.Equal(0.5f, clip.frame_rate);
            Assert.Equal(2, clip.list_frames.Count);
            // Hip's frame 1 holds its k = 1 key, a translation of (0,1,0).
            Assert.Equal(new Vector3(0, 1, 0), clip.list_frames[1].list_skeleton[0].pos);
            Assert.Equal(0, clip.list_frames[1].list_skeleton[1].parent);
            // Leg's bind is (0,-1,0) under a Hip at the origin, so its inverse bind translation is
            // (0,1,0).
            Assert.Equal(new Vector3(0, 1, 0), data.inverse_bind_skeleton[1].Translation);
            Assert.IsType<CSkeletonData>(TestData.Content(dir).Load<Model>("Man").Tag);
        }

        // Job 4: skeleton data written to .xnb and read back through the readers (every member
        // and every one of the four types).
        [Fact]
        public void SkeletonDataRoundTripsThroughXnb()
        {
            string dir = TestData.NewFolder();
            CSkeletonData data = TestData.Skeleton(TestData.Clip("idle", 0.1f, 1, 2), TestData.Clip("run", 0.05f, 3));
            // Every member is moved away from its default value so that a reader skipping any of
            // them fails a comparison below.
            data.worldModelTransform = Matrix.CreateRotationX(0.5f);
            data.bind_skeleton[1] = Matrix.CreateTranslation(1, 2, 3);
            data.list_animations["idle"].list_frames[1].list_skeleton[1].oriented = Quaternion.CreateFromAxisAngle(Vector3.UnitZ, 1);
            data.normals.Add(Vector3.UnitY);
            data.tangents.Add(Vector3.UnitX);
            data.binormals.Add(Vector3.UnitZ);

            // PassThroughProcessor leaves the data as it is, so only the writer and reader are
            // being tested.
            PipelineBuilder.BuildContent(data, "Skeleton", "PassThroughProcessor", dir, null, null);
            CSkeletonData read = TestData.Content(dir).Load<CSkeletonData>("Skeleton");

            Assert.Equal(data.worldModelTransform, read.worldModelTransform);
            Assert.Equal(data.bind_skeleton, read.bind_skeleton);
            Assert.Equal(data.inverse_bind_skeleton, read.inverse_bind_skeleton);
            Assert.Equal(data.normals, read.normals);
            Assert.Equal(data.tangents, read.tangents);
            Assert.Equal(data.binormals, read.binormals);
            // Keys are compared in order, so the dictionary must come back as idle then run.
            Assert.Equal(new[] { "idle", "run" }, read.list_animations.Keys);
            foreach (string name in data.list_animations.Keys)
            {
                CSkeletonData.CAnimationData a = data.list_animations[name], b = read.list_animations[name];
                Assert.Equal(a.frame_rate, b.frame_rate);
                Assert.Equal(a.list_frames.Count, b.list_frames.Count);
                for (int f = 0; f < a.list_frames.Count; f++)
                    for (int n = 0; n < 2; n++)
                    {
                        CSkeletonData.CSkeletonNode x = a.list_frames[f].list_skeleton[n], y = b.list_frames[f].list_skeleton[n];
                        Assert.Equal(x.pos, y.pos);
                        Assert.Equal(x.oriented, y.oriented);
                        Assert.Equal(x.parent, y.parent);
                    }
            }
        }

        // Job 7: an .fx file compiled by MyEffectProcessor through the fxc stand-in.
        [Fact]
        public void EffectCompilesThroughFxc()
        {
            string dir = TestData.NewFolder();
            string fx = Path.Combine(TestData.DataDir, "md5", "SkinnedModel.fx");

            PipelineBuilder.Build(fx, "Skinned", "EffectImporter", "MyEffectProcessor", dir, null, null);

            Effect effect = TestData.Content(dir).Load<Effect>("Skinned");
            Assert.Equal(Encoding.UTF8.GetBytes(File.ReadAllText(fx)), effect.EffectCode);
        }

        // An effect whose braces don't balance is refused by fxc, and MyEffectProcessor fails.
        [Fact]
        public void BrokenEffectIsRefusedThroughFxc()
        {
            string dir = TestData.NewFolder();
            string fx = Path.Combine(dir, "Broken.fx");
            // The technique's opening brace is never closed: there are two opening braces but only
            // one closing brace.
            File.WriteAllText(fx, "float4x4 World\ntechnique T\n{\n    pass P\n    {\n    }\n");
            InvalidContentException e = Assert.Throws<InvalidContentException>(() =>
                PipelineBuilder.Build(fx, "Broken", "EffectImporter", "MyEffectProcessor", dir, null, null));
            Assert.Contains("error", e.Message);
        }

        [Fact]
        public void Md5VersionOtherThanTenIsRefused()
        {
            string dir = TestData.NewFolder();
            string mesh = Path.Combine(dir, "old.md5mesh");
            // Version 6 with no joints and no meshes is enough to reach the version check.
            File.WriteAllText(mesh, "MD5Version 6\nnumJoints 0\nnumMeshes 0\n");
            InvalidContentException e = Assert.Throws<InvalidContentException>(() =>
                PipelineBuilder.Build(mesh, "Old", "MD5Importer", "MD5Process", dir, null, null));
            Assert.Contains("not 6", e.Message);
        }
    }
}
