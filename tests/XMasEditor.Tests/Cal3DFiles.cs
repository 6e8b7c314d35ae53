using System;
using System.IO;
using System.Text;
using Microsoft.Xna.Framework;

namespace XMasEditor.Tests
{
    /// <summary>
    /// A small Cal3D model made from files, as tests/XMas.Tests writes it: hero.csf (two bones),
    /// hero.cmf (one triangle skinned to both), walk.caf (Bone1 turns about X over 4 keys in 1 s),
    /// a 1x1 skin.tga and SkinnedModel.fx beside them (the processors look for it there).
    /// </summary>
    static class Cal3DFiles
    {
        static void Str(BinaryWriter w, string s)
        {
            // The parser keeps all but the last two characters of a string.
            w.Write(s.Length + 2);
            w.Write(Encoding.ASCII.GetBytes(s + "\0\0"));
        }

        static void Vec(BinaryWriter w, Vector3 v) { w.Write(v.X); w.Write(v.Y); w.Write(v.Z); }
        static void Quat(BinaryWriter w, Quaternion q) { w.Write(q.X); w.Write(q.Y); w.Write(q.Z); w.Write(q.W); }

        public static string Write(string dir)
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
                w.Write(0); w.Write(3); w.Write(1); w.Write(0); w.Write(0); w.Write(1);
                Vector3[] positions = { new Vector3(0, 0, 0), new Vector3(1, 0, 0), new Vector3(0, 0, 2) };
                for (int i = 0; i < 3; i++)
                {
                    Vec(w, positions[i]);
                    Vec(w, Vector3.UnitY);
                    w.Write(0); w.Write(0);
                    w.Write(positions[i].X); w.Write(positions[i].Z);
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
            // a 1x1 24-bit TGA
            File.WriteAllBytes(Path.Combine(dir, "skin.tga"), new byte[] { 0, 0, 2, 0, 0, 0, 0, 0, 0, 0, 0, 0, 1, 0, 1, 0, 24, 0, 200, 150, 100 });
            File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Content", "SkinnedModel.fx"), Path.Combine(dir, "SkinnedModel.fx"));
            return csf;
        }
    }
}
