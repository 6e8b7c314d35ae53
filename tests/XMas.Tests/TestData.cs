using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Content.Pipeline;
using XMas;

namespace XMas.Tests
{
    /// <summary>
    /// Small Cal3D binary files (.csf skeleton, .cmf mesh, .caf animation) in the layout the
    /// parsers of 015_XMasContent read, and a scratch folder per test.
    /// </summary>
    static class TestData
    {
        public static string DataDir { get { return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Data"); } }

        public static string NewFolder()
        {
            string dir = Path.Combine(Path.GetTempPath(), "xmas-tests", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            return dir;
        }

        public static ContentManager Content(string root)
        {
            return new ContentManager(new GameServiceContainer(), root);
        }

        public static void Prepare()
        {
            PipelineBuilder.AddAssembly(typeof(XMasContent.CCald3DImporter).Assembly);
            PipelineBuilder.AddAssembly(typeof(EffectProcessor.MyEffectProcessor).Assembly);
        }

        static void Str(BinaryWriter w, string s)
        {
            // The parser keeps all but the last two characters of a string.
            w.Write(s.Length + 2);
            w.Write(Encoding.ASCII.GetBytes(s + "\0\0"));
        }

        static void Vec(BinaryWriter w, Vector3 v) { w.Write(v.X); w.Write(v.Y); w.Write(v.Z); }
        static void Quat(BinaryWriter w, Quaternion q) { w.Write(q.X); w.Write(q.Y); w.Write(q.Z); w.Write(q.W); }

        /// <summary>
        /// A two-bone Cal3D model in dir: Bone0 at the origin, Bone1 one unit up (Z) from it;
        /// one triangle, skinned to both bones; "walk.caf" turns Bone1 about X over 4 keys in 1 s;
        /// a 1x1 skin.tga and SkinnedModel.fx beside it. Texture coordinate sets after the first
        /// hold (9, 9).
        /// </summary>
        public static string WriteCal3DModel(string dir, int textureSets = 1)
        {
            string csf = Path.Combine(dir, "hero.csf");
            using (BinaryWriter w = new BinaryWriter(File.Create(csf)))
            {
                w.Write(Encoding.ASCII.GetBytes("CSF\0"));
                w.Write(1000);
                w.Write(2);
                Str(w, "root"); Vec(w, Vector3.Zero); Quat(w, Quaternion.Identity);
                Vec(w, Vector3.Zero); Quat(w, Quaternion.Identity); w.Write(-1); w.Write(1); w.Write(1);
                Str(w, "arm"); Vec(w, new Vector3(0, 0, 1)); Quat(w, Quaternion.Identity);
                Vec(w, new Vector3(0, 0, -1)); Quat(w, Quaternion.Identity); w.Write(0); w.Write(0);
            }
            using (BinaryWriter w = new BinaryWriter(File.Create(Path.Combine(dir, "hero.cmf"))))
            {
                w.Write(Encoding.ASCII.GetBytes("CMF\0"));
                w.Write(1000);
                w.Write(1);
                // material, vertices, faces, lods, springs, texture coordinate sets
                w.Write(0); w.Write(3); w.Write(1); w.Write(0); w.Write(0); w.Write(textureSets);
                Vector3[] positions = { new Vector3(0, 0, 0), new Vector3(1, 0, 0), new Vector3(0, 0, 2) };
                for (int i = 0; i < 3; i++)
                {
                    Vec(w, positions[i]);
                    Vec(w, Vector3.UnitY);
                    w.Write(0); w.Write(0);
                    w.Write(positions[i].X); w.Write(positions[i].Z);
                    for (int set = 1; set < textureSets; set++) { w.Write(9f); w.Write(9f); }
                    if (i < 2) { w.Write(1); w.Write(0); w.Write(1.0f); }
                    else { w.Write(2); w.Write(1); w.Write(0.75f); w.Write(0); w.Write(0.25f); }
                }
                w.Write(0); w.Write(1); w.Write(2);
            }
            using (BinaryWriter w = new BinaryWriter(File.Create(Path.Combine(dir, "walk.caf"))))
            {
                w.Write(Encoding.ASCII.GetBytes("CAF\0"));
                w.Write(1000);
                w.Write(1.0f);
                w.Write(2);
                for (int bone = 0; bone < 2; bone++)
                {
                    w.Write(bone);
                    w.Write(4);
                    for (int k = 0; k < 4; k++)
                    {
                        w.Write(k * 0.25f);
                        Vec(w, bone == 0 ? Vector3.Zero : new Vector3(0, 0, 1));
                        Quat(w, bone == 0 ? Quaternion.Identity : Quaternion.CreateFromAxisAngle(Vector3.UnitX, k * MathHelper.PiOver4));
                    }
                }
            }
            File.Copy(Path.Combine(DataDir, "md5", "skin.tga"), Path.Combine(dir, "skin.tga"));
            File.Copy(Path.Combine(DataDir, "md5", "SkinnedModel.fx"), Path.Combine(dir, "SkinnedModel.fx"));
            return csf;
        }

        /// <summary>
        /// Skeleton data of two bones (bone 1 a child of bone 0) with identity bind poses and one
        /// clip per entry of clips: name, seconds per frame, and bone 1's position in each frame.
        /// </summary>
        public static CSkeletonData Skeleton(params Tuple<string, float, Vector3[]>[] clips)
        {
            CSkeletonData data = new CSkeletonData();
            for (int i = 0; i < 2; i++)
            {
                data.bind_skeleton.Add(Matrix.Identity);
                data.inverse_bind_skeleton.Add(Matrix.Identity);
            }
            foreach (Tuple<string, float, Vector3[]> clip in clips)
            {
                CSkeletonData.CAnimationData animation = new CSkeletonData.CAnimationData();
                animation.frame_rate = clip.Item2;
                foreach (Vector3 pos in clip.Item3)
                {
                    CSkeletonData.CFramesData frame = new CSkeletonData.CFramesData();
                    frame.list_skeleton.Add(new CSkeletonData.CSkeletonNode { pos = Vector3.Zero, oriented = Quaternion.Identity, parent = -1 });
                    frame.list_skeleton.Add(new CSkeletonData.CSkeletonNode { pos = pos, oriented = Quaternion.Identity, parent = 0 });
                    animation.list_frames.Add(frame);
                }
                data.addAnimation(clip.Item1, animation);
            }
            return data;
        }

        public static Tuple<string, float, Vector3[]> Clip(string name, float secondsPerFrame, params float[] ys)
        {
            return Tuple.Create(name, secondsPerFrame, Array.ConvertAll(ys, y => new Vector3(0, y, 0)));
        }
    }
}
