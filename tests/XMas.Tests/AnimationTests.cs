/*
 * Builds animation graphs in code and checks what they output. Nodes are added and linked into a
 * tree under one start node, and a skeleton with named clips is bound. Update then steps the graph
 * in fixed 0.05 s steps, while nodes read their blend values by property name from the object set
 * as ReflexionObject. GetSkinTransforms gives one matrix per bone, and the tests read bone 1's Y
 * translation to see which clips played and at what weights. Graphs are saved through
 * XmlSerializer and loaded through LoadFromFile, which needs the assemblies of any plug-in node
 * types.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Xml;
using System.Xml.Serialization;
using Microsoft.Xna.Framework;
using Xunit;

namespace XMas.Tests
{
    /// <summary>
    /// The game's state that the graph's nodes read through ReflexionObject.
    /// </summary>
    public class Pilot
    {
        /// <summary>
        /// Gait picks a child of the blend list by index (0 idle, 1 the speed fade, 2 the lean
        /// fade, 3 the random node); Speed and Lean are the two fades' values.
        /// </summary>
        public int Gait { get; set; }
        public float Speed { get; set; }
        public double Lean { get; set; }
    }

    /// <summary>
    /// A node type of a plug-in assembly: passes its weight to its one child.
    /// </summary>
    public class PluginNode_Pass : AnimationNode
    {
        protected override void Initialize(Guid ID)
        {
            base.Initialize(ID);
            _strName = "Pass";
            // One child slot, "Out", at weight 1.0; the weight overrides below are empty, so that
            // weight stays as set.
            AddChild("Out", 1.0f);
            _CategoryName = "Plug-in Nodes";
        }

        public override void HandleSliderMove(int iNewValue) { }
        public override void UpdateWeights(double DeltaSeconds) { }
        public override void PostUpdateWeights(TimeSpan elapsedTime) { }
    }

    [Collection("XMas")]
    public class AnimationTests
    {
        /// <summary>
        /// The timings in the tests below count in these steps.
        /// </summary>
        static readonly TimeSpan Step = TimeSpan.FromSeconds(0.05);

        static AnimNode_Animation Clip(XMAnimationSystem system, string name, bool loop)
        {
            // The node is named after its clip, and it finds the clip by AnimationName in the
            // skinning data.
            AnimNode_Animation clip = new AnimNode_Animation { AnimationName = name, Loop = loop, Name = name };
            system.AddNode(clip);
            return clip;
        }

        static float BoneY(XMAnimationSystem system)
        {
            // The skeletons here have two bones; the values the test clips give show up in the
            // second bone's Y translation.
            return system.GetSkinTransforms()[1].Translation.Y;
        }

        // Job 5: a graph built with AddNode/LinkTwoNodes (a cycle refused), bound to a skeleton,
        // driven through ReflexionObject, giving skin transforms; every node type and the end events.
        [Fact]
        public void GraphBlendsClipsDrivenByTheGame()
        {
            XMAnimationSystem system = new XMAnimationSystem();
            AnimNode_Start start = new AnimNode_Start();
            // The list gets three AddChild calls yet is linked at index 3, so it brings one slot
            // of its own; the cross fade and random nodes are linked at 0 and 1 without any.
            AnimNode_BlendList gait = new AnimNode_BlendList { ReflexionProperty = "Gait" };
            gait.AddChild("Element 1", 0.0f);
            gait.AddChild("Element 2", 0.0f);
            gait.AddChild("Element 3", 0.0f);
            AnimNode_CrossFade speed = new AnimNode_CrossFade { ReflexionProperty = "Speed" };
            AnimNode_RangeCrossFade lean = new AnimNode_RangeCrossFade { ReflexionProperty = "Lean" };
            lean.AddChild("Element 2", 0.0f);
            lean.RangeValueList = new List<float> { -1, 0, 1 };
            AnimNode_Random fidget = new AnimNode_Random();
            foreach (AnimationNode node in new AnimationNode[] { start, gait, speed, lean, fidget })
                Assert.True(system.AddNode(node));
            // A second start node is refused.
            Assert.False(system.AddNode(new AnimNode_Start()));

            AnimNode_Animation idle = Clip(system, "idle", true), walk = Clip(system, "walk", true), run = Clip(system, "run", true);
            AnimNode_Animation left = Clip(system, "left", true), up = Clip(system, "up", true), right = Clip(system, "right", true);
            AnimNode_Animation scratch = Clip(system, "scratch", false), yawn = Clip(system, "yawn", false);
            Assert.True(system.LinkTwoNodes(start, 0, gait));
            Assert.True(system.LinkTwoNodes(gait, 0, idle));
            Assert.True(system.LinkTwoNodes(gait, 1, speed));
            Assert.True(system.LinkTwoNodes(gait, 2, lean));
            Assert.True(system.LinkTwoNodes(gait, 3, fidget));
            Assert.True(system.LinkTwoNodes(speed, 0, walk));
            Assert.True(system.LinkTwoNodes(speed, 1, run));
            Assert.True(system.LinkTwoNodes(lean, 0, left));
            Assert.True(system.LinkTwoNodes(lean, 1, up));
            Assert.True(system.LinkTwoNodes(lean, 2, right));
            Assert.True(system.LinkTwoNodes(fidget, 0, scratch));
            Assert.True(system.LinkTwoNodes(fidget, 1, yawn));
            // gait already leads to speed, so linking speed back to gait would close a cycle and
            // is refused.
            Assert.False(system.LinkTwoNodes(speed, 0, gait));
            // A node cannot link into the start node, nor to itself.
            Assert.False(system.CanLinkTwoNodes(lean, start));
            Assert.False(system.CanLinkTwoNodes(lean, lean));

            // The figures after each 0.1 are what BoneY reads back: idle 1, walk 2, run 4, left
            // -1, up 10, right 1, scratch 5, yawn 6.
            system.SkiningData = TestData.Skeleton(TestData.Clip("idle", 0.1f, 1, 1), TestData.Clip("walk", 0.1f, 2, 2),
                TestData.Clip("run", 0.1f, 4, 4), TestData.Clip("left", 0.1f, -1), TestData.Clip("up", 0.1f, 10),
                TestData.Clip("right", 0.1f, 1), TestData.Clip("scratch", 0.1f, 5, 5), TestData.Clip("yawn", 0.1f, 6, 6, 6));
            Pilot pilot = new Pilot();
            system.ReflexionObject = pilot;
            List<string> ends = new List<string>();
            // Each end is logged with whether its clip loops, telling a looping wrap from a
            // one-shot finish.
            system.OnAnimEndEvent += (node, anim, loop) => ends.Add(anim + (loop ? " loops" : " ends"));

            system.Update(Step);
            // Gait is 0, so the list plays idle at full weight, giving 1.
            Assert.Equal(1, BoneY(system), 4);

            // cross fade half way between walk and run
            pilot.Gait = 1;
            pilot.Speed = 0.5f;
            for (int i = 0; i < 6; i++)
                system.Update(Step);
            // Half way between walk's 2 and run's 4 is 3; six steps give the gait list's fade room
            // to finish.
            Assert.Equal(3, BoneY(system), 4);
            // Idle wrapped at least once while it still had weight.
            Assert.Contains("idle loops", ends);

            // range cross fade between its thresholds: half way from "up" to "right"
            pilot.Gait = 2;
            pilot.Lean = 0.5;
            for (int i = 0; i < 6; i++)
                system.Update(Step);
            Assert.Equal(0.5f, lean.ItemList[1].AcumWeigth, 4);
            Assert.Equal(0.5f, lean.ItemList[2].AcumWeigth, 4);
            // Half weights on "up" (10) and "right" (1) give 0.5 × 10 + 0.5 × 1 = 5.5.
            Assert.Equal(5.5f, BoneY(system), 4);

            // random: when "scratch" ends (0.2 s, no loop) the other child plays
            pilot.Gait = 3;
            // Twelve steps are 0.6 s, enough for the gait fade, for scratch to run out and for
            // yawn to take over.
            for (int i = 0; i < 12; i++)
                system.Update(Step);
            Assert.Equal(0, BoneY(system) - 6, 4);
            Assert.Contains("scratch ends", ends);
            // Yawn's slot holds the full weight once scratch has ended.
            Assert.Equal(1.0f, fidget.ItemList[1].AcumWeigth);

            // deleting a node unlinks it from its parent
            Assert.True(system.DeleteNode(speed));
            // The slot stays; only its destination is cleared.
            Assert.Null(gait.ItemList[1].AnimNodeDestination);
            Assert.DoesNotContain(speed, walk.ParentNodes);
        }

        // Job 6: a graph saved to .xmas loads back (LoadFromFile) with a plug-in node type.
        [Fact]
        public void GraphSavedToXmasLoadsBack()
        {
            XMAnimationSystem system = new XMAnimationSystem { ModelPath = "Content/hero.csf", ScaleFactor = 2 };
            AnimNode_Start start = new AnimNode_Start();
            PluginNode_Pass pass = new PluginNode_Pass { EditorX = 40, EditorY = 80 };
            AnimNode_CrossFade fade = new AnimNode_CrossFade { Name = "Fade", ReflexionProperty = "Speed", UpSpeed = 2 };
            system.AddNode(start);
            system.AddNode(pass);
            system.AddNode(fade);
            AnimNode_Animation walk = Clip(system, "walk", false);
            system.LinkTwoNodes(start, 0, pass);
            system.LinkTwoNodes(pass, 0, fade);
            system.LinkTwoNodes(fade, 1, walk);

            string file = Path.Combine(TestData.NewFolder(), "graph.xmas");
            using (Stream stream = File.Create(file))
                new XmlSerializer(typeof(XMAnimationSystem)).Serialize(stream, system);

            CSkeletonData data = TestData.Skeleton(TestData.Clip("walk", 0.1f, 3));
            // The plug-in assembly is passed so that the saved PluginNode_Pass type can be found
            // again.
            XMAnimationSystem loaded = XMAnimationSystem.LoadFromFile(file, data,
                new List<Assembly> { typeof(PluginNode_Pass).Assembly });

            Assert.Equal("Content/hero.csf", loaded.ModelPath);
            Assert.Equal(2, loaded.ScaleFactor);
            Assert.Equal(4, loaded.AnimNodeList.Count);
            Assert.IsType<AnimNode_Start>(loaded.StartNode);
            // Links come back as node references: the start node's first slot leads to a
            // PluginNode_Pass with the same ID and editor position.
            PluginNode_Pass loadedPass = Assert.IsType<PluginNode_Pass>(loaded.StartNode.ItemList[0].AnimNodeDestination);
            Assert.Equal(pass.ID, loadedPass.ID);
            Assert.Equal(80, loadedPass.EditorY);
            AnimNode_CrossFade loadedFade = Assert.IsType<AnimNode_CrossFade>(loadedPass.ItemList[0].AnimNodeDestination);
            Assert.Equal(new object[] { "Fade", "Speed", 2.0f }, new object[] { loadedFade.Name, loadedFade.ReflexionProperty, loadedFade.UpSpeed });
            AnimNode_Animation loadedWalk = Assert.IsType<AnimNode_Animation>(loadedFade.ItemList[1].AnimNodeDestination);
            Assert.False(loadedWalk.Loop);
            // The loaded clip node is bound to the clip object in the skeleton data passed in.
            Assert.Same(data.list_animations["walk"], loadedWalk.AnimationClip);

            loaded.ReflexionObject = new Pilot { Speed = 1 };
            // Speed 1 selects slot 1, walk, whose value is 3; slot 0 is empty.
            loaded.Update(Step);
            Assert.Equal(3, loaded.GetSkinTransforms()[1].Translation.Y, 4);

            // With the plug-in type renamed in the file and no assemblies given, loading must
            // fail, and the exception text names the missing type.
            File.WriteAllText(file, File.ReadAllText(file).Replace(typeof(PluginNode_Pass).FullName, "Plugins.Missing"));
            Exception e = Assert.ThrowsAny<Exception>(() => XMAnimationSystem.LoadFromFile(file, data, null));
            Assert.Contains("Plugins.Missing", e.ToString());
        }

        [Fact]
        public void BlendListFadesBetweenChildrenOverTheBlendTime()
        {
            XMAnimationSystem system = new XMAnimationSystem();
            AnimNode_Start start = new AnimNode_Start();
            AnimNode_BlendList list = new AnimNode_BlendList { ReflexionProperty = "Gait" };
            list.AddChild("Element 1", 0.0f);
            system.AddNode(start);
            system.AddNode(list);
            system.LinkTwoNodes(start, 0, list);
            system.SkiningData = TestData.Skeleton();
            Pilot pilot = new Pilot();
            system.ReflexionObject = pilot;
            // A first Update at Gait 0 settles element 1 at full weight.
            system.Update(Step);

            pilot.Gait = 1;
            // The Update right after the change still shows 1 and 0. From the next one, a quarter
            // moves per step: 0.75/0.25, then 0.5, 0.25, and 0/1, so the fade takes 0.2 s.
            system.Update(Step);
            Assert.Equal(new[] { 1.0f, 0.0f }, new[] { list.ItemList[0].AcumWeigth, list.ItemList[1].AcumWeigth });
            system.Update(Step);
            Assert.Equal(0.75f, list.ItemList[0].AcumWeigth, 4);
            Assert.Equal(0.25f, list.ItemList[1].AcumWeigth, 4);
            for (int i = 0; i < 4; i++)
                system.Update(Step);
            Assert.Equal(new[] { 0.0f, 1.0f }, new[] { list.ItemList[0].AcumWeigth, list.ItemList[1].AcumWeigth });
        }

        [Fact]
        public void ClipWithoutLoopStopsOnItsLastFrame()
        {
            XMAnimationSystem system = new XMAnimationSystem();
            AnimNode_Start start = new AnimNode_Start();
            AnimNode_BlendList list = new AnimNode_BlendList();
            system.AddNode(start);
            system.AddNode(list);
            AnimNode_Animation once = Clip(system, "once", false);
            system.LinkTwoNodes(start, 0, list);
            system.LinkTwoNodes(list, 0, once);
            system.SkiningData = TestData.Skeleton(TestData.Clip("once", 0.1f, 1, 2, 3));
            List<string> ends = new List<string>();
            system.OnAnimEndEvent += (node, anim, bLoop) => ends.Add(anim);

            // Ten steps are 0.5 s, well past the clip's three keyframes.
            for (int i = 0; i < 10; i++)
                system.Update(Step);
            // Without looping, the clip holds keyframe 2, the last, with value 3, and its editor
            // value reads 100.
            Assert.Equal(2, once.CurrentKeyframe);
            Assert.Equal(3, BoneY(system), 4);
            Assert.Equal(100, once.GetEditorValue());
            // The end event fires once, not again on each Update while the clip stays stopped.
            Assert.Equal(new[] { "once" }, ends);
        }

        [Fact]
        public void SkeletonWithoutClipsGivesIdentitySkinTransforms()
        {
            XMAnimationSystem system = new XMAnimationSystem();
            // A start node alone, with nothing linked under it.
            system.AddNode(new AnimNode_Start());
            system.SkiningData = TestData.Skeleton();
            system.Update(Step);
            // With no clip played, both bones get identity.
            Assert.Equal(new[] { Matrix.Identity, Matrix.Identity }, system.GetSkinTransforms());
        }
    }
}
