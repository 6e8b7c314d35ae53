// The README's example host of the content build: runs a named importer and processor of
// 015_XMasContent or 002_EffectProcessor on a file through the pipeline stand-in and writes the
// .xnb, loads it back with ContentManager and, for a model with skeleton data, plays a clip
// through XMAnimationSystem, printing the skin transforms.
//   XMasBuild <source file> <importer> <processor> <output folder> [clip] [steps]
using System;
using System.Globalization;
using System.IO;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Content.Pipeline;
using Microsoft.Xna.Framework.Graphics;
using XMas;

namespace XMasBuild
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            // Exit codes are 1 for too few arguments, 2 for a failed build, 3 for an unknown clip
            // and 0 otherwise.
            if (args.Length < 4)
            {
                Console.WriteLine("usage: XMasBuild <source file> <importer> <processor> <output folder> [clip] [steps]");
                return 1;
            }
            // Both assemblies are registered before Build, which receives the importer and
            // processor only as the name strings args[1] and args[2].
            PipelineBuilder.AddAssembly(typeof(XMasContent.CCald3DImporter).Assembly);
            PipelineBuilder.AddAssembly(typeof(EffectProcessor.MyEffectProcessor).Assembly);

            // The same name keys the build and the later Load, so "hero.x" is built as asset
            // "hero" and loaded back as "hero".
            string asset = Path.GetFileNameWithoutExtension(args[0]);
            ContentBuildLogger logger = new ContentBuildLogger();
            string xnb;
            try
            {
                // Any exception from the build is reported by its message and turned into exit
                // code 2.
                xnb = PipelineBuilder.Build(args[0], asset, args[1], args[2], args[3], null, logger);
            }
            catch (Exception e)
            {
                Console.WriteLine("build failed: " + e.Message);
                return 2;
            }
            Console.WriteLine("built " + xnb);

            // The content root is the folder Build wrote into, as a full path.
            ContentManager content = new ContentManager(new GameServiceContainer(), Path.GetFullPath(args[3]));
            // The processor name alone decides the loaded type: exactly "MyEffectProcessor" or
            // "EffectProcessor" loads an Effect, and any other name loads a Model.
            if (args[2] == "MyEffectProcessor" || args[2] == "EffectProcessor")
            {
                Effect effect = content.Load<Effect>(asset);
                Console.WriteLine("effect " + asset + ": " + effect.EffectCode.Length + " bytes of code");
                return 0;
            }

            Model model = content.Load<Model>(asset);
            // The as-cast yields null for a missing or differently typed Tag, so such a model
            // prints its counts and exits 0.
            CSkeletonData skeleton = model.Tag as CSkeletonData;
            Console.WriteLine("model " + asset + ": " + model.Bones.Count + " bones, " + model.Meshes.Count + " meshes");
            if (skeleton == null)
                return 0;
            Console.WriteLine("skeleton: " + skeleton.bind_skeleton.Count + " bones, clips: " + string.Join(", ", new System.Collections.Generic.List<string>(skeleton.list_animations.Keys)));

            // The named clip, else the first one.
            string clipName = args.Length > 4 ? args[4] : null;
            // Only the first enumerated key is taken, and only when no clip was named.
            foreach (string name in skeleton.list_animations.Keys)
            {
                if (clipName == null)
                    clipName = name;
            }
            // Still null only when no clip was named and the skeleton has no clips.
            if (clipName == null)
                return 0;
            if (!skeleton.list_animations.ContainsKey(clipName))
            {
                Console.WriteLine("no clip " + clipName);
                return 3;
            }
            // A non-numeric step count makes int.Parse throw, and zero or less skips the loop.
            int steps = args.Length > 5 ? int.Parse(args[5]) : 4;

            // The graph is a start node whose output 0 feeds a single clip node playing the chosen
            // animation.
            XMAnimationSystem system = new XMAnimationSystem();
            AnimNode_Start start = new AnimNode_Start();
            AnimNode_Animation clip = new AnimNode_Animation();
            clip.AnimationName = clipName;
            system.AddNode(start);
            system.AddNode(clip);
            system.LinkTwoNodes(start, 0, clip);
            system.SkiningData = skeleton;
            system.OnAnimEndEvent += (node, anim, loop) => Console.WriteLine("  (" + anim + (loop ? " loops)" : " ends)"));

            CSkeletonData.CAnimationData data = skeleton.list_animations[clipName];
            // frame_rate is used as seconds per step, so 0.04 advances each Update by 40 ms and
            // prints t=0.04, 0.08 and so on.
            TimeSpan step = TimeSpan.FromSeconds(data.frame_rate);
            for (int i = 1; i <= steps; i++)
            {
                system.Update(step);
                Console.WriteLine(string.Format(CultureInfo.InvariantCulture, "t={0:0.###}s clip {1} frame {2}",
                    i * data.frame_rate, clipName, clip.CurrentKeyframe));
                // Every bone's skin matrix is printed after each step.
                Matrix[] skin = system.GetSkinTransforms();
                for (int b = 0; b < skin.Length; b++)
                    Console.WriteLine("  skin[" + b + "] " + Format(skin[b]));
            }
            return 0;
        }

        /// <summary>
        /// Prints the 16 elements row by row in four groups, with values below 5e-6 in magnitude
        /// shown as 0 and the rest rounded to three decimals.
        /// </summary>
        static string Format(Matrix m)
        {
            float[] v = { m.M11, m.M12, m.M13, m.M14, m.M21, m.M22, m.M23, m.M24,
                          m.M31, m.M32, m.M33, m.M34, m.M41, m.M42, m.M43, m.M44 };
            string[] s = Array.ConvertAll(v, f => (Math.Abs(f) < 5e-6f ? 0f : f).ToString("0.###", CultureInfo.InvariantCulture));
            return "[" + string.Join(" ", s, 0, 4) + " | " + string.Join(" ", s, 4, 4) + " | " +
                   string.Join(" ", s, 8, 4) + " | " + string.Join(" ", s, 12, 4) + "]";
        }
    }
}
