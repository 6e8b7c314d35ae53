/*
 * Parses a version 10 MD5 animation text file and stores it as one named animation on a
 * CSkeletonData. load reads the header counts, the joint hierarchy, per-frame bounds, the base
 * frame and each frame's numbers into instance lists, then createSkeleton turns every frame into
 * one skeleton node per joint, in hierarchy order. A frame's numbers override only the base-frame
 * components a joint's flags select, and each orientation's W is rebuilt from X, Y and Z. Root
 * joints also get a fixed extra rotation, while other joints stay relative to their parents.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content.Pipeline;
using Microsoft.Xna.Framework.Content.Pipeline.Graphics;
using Microsoft.Xna.Framework.Content.Pipeline.Processors;

using XMas;
namespace XMasContent
{
    public class CMD5AnimParser
    {
        private List<SHierarchyInfo> list_hierarchy = new List<SHierarchyInfo>();
        private List<SBounds> list_bounds = new List<SBounds>();
        private List<SBaseframe> list_baseframes = new List<SBaseframe>();
        private List<SFrameInfo> list_frames = new List<SFrameInfo>();
        /// <summary>
        /// Header counts: num_joints and num_frames drive the loops in load, and frame_rate is
        /// frames per second as an integer.
        /// </summary>
        private int num_frames;
        private int num_joints;
        private int frame_rate;
        private int num_animated_components;

        private XMas.CSkeletonData skeleton_data = null;
        private XMas.CSkeletonData.CAnimationData current_animation = null;

        private class SHierarchyInfo
        {
            public string name;
            /// <summary>
            /// Index of the parent joint in the hierarchy, negative for a root.
            /// </summary>
            public int parent;
            /// <summary>
            /// Bits select which of position X, Y, Z and orientation X, Y, Z this joint reads from
            /// each frame.
            /// </summary>
            public int flags;
            /// <summary>
            /// Offset of the joint's first value within a frame's number list.
            /// </summary>
            public int startIndex;
        }
        private class SBounds
        {
            public Vector3 min;
            public Vector3 max;
        }
        private class SBaseframe
        {
            public Vector3 pos;
            /// <summary>
            /// Orientation X, Y and Z only; W is derived when frames are built.
            /// </summary>
            public Vector3 oriented;
        }
        private class SFrameInfo
        {
            /// <summary>
            /// All numbers of one frame, in file order.
            /// </summary>
            public List<float> info = new List<float>();
        }

        public void load(string filename,XMas.CSkeletonData s)
        {
            skeleton_data = s;
            CMD5Parser parser = new CMD5Parser(filename);
            parser.seekToNextKey("MD5Version");
            int version = (int)parser.getNumber();
            // Any other version throws InvalidContentException before anything else is read.
            if (version == 10)
            {
                parser.seekToNextKey("numFrames");
                num_frames = (int)parser.getNumber();
                parser.seekToNextKey("numJoints");
                num_joints = (int)parser.getNumber();
                parser.seekToNextKey("frameRate");
                frame_rate = (int)parser.getNumber();
                parser.seekToNextKey("numAnimatedComponents");
                num_animated_components = (int)parser.getNumber();

                // parse the hierarchy
                parser.seekToNextKey("hierarchy");
                // Each hierarchy entry is a name, a parent index, flags and a start index, read in
                // that order.
                for (int i = 0; i < num_joints; ++i)
                {
                    SHierarchyInfo hier_info = new SHierarchyInfo();
                    hier_info.name = parser.getString();
                    hier_info.parent = (int)parser.getNumber();
                    hier_info.flags = (int)parser.getNumber();
                    hier_info.startIndex = (int)parser.getNumber();
                    list_hierarchy.Add(hier_info);
                }

                // parse bounds (we don't need it)
                parser.seekToNextKey("bounds");
                for (int i = 0; i < num_frames; i++)
                {
                    SBounds bound = new SBounds();
                    bound.min = parser.getVector3();
                    bound.max = parser.getVector3();
                    list_bounds.Add(bound);
                }

                //parse baseframe
                parser.seekToNextKey("baseframe");
                for (int i = 0; i < num_joints; ++i)
                {
                    SBaseframe baseframe = new SBaseframe();
                    baseframe.pos = parser.getVector3();
                    baseframe.oriented = parser.getVector3();
                    list_baseframes.Add(baseframe);
                }

                //parse frames
                for (int i = 0; i < num_frames; i++)
                {
                    // Each frame block is found by its key; the block's own frame number is read
                    // first, then values are taken until isEOFKey returns true.
                    parser.seekToNextKey("frame");
                    SFrameInfo frame_info = new SFrameInfo();
                    int ii = (int)parser.getNumber();
                    while(!parser.isEOFKey())
                    {
                        frame_info.info.Add(parser.getNumber());
                    }
                    list_frames.Add(frame_info);
                }

                // The animation name is the lowercased file name without extension.
                createSkeleton(Path.GetFileNameWithoutExtension(filename).ToLower());                 
            }
            else
            {
                throw new InvalidContentException("MD5 Version invalid! only support version 10!");
            }
        }
        private CSkeletonData.CFramesData createSkeletonByFrame(int frame_index)
        {
            CSkeletonData.CFramesData frames = new CSkeletonData.CFramesData();
            SFrameInfo frame_info = list_frames[frame_index];
            // Fixed rotation composed of 90 degrees about Y, 90 about X and 180 about Y, applied
            // only to root joints below.
            Quaternion q = Quaternion.CreateFromAxisAngle(new Vector3(0, 1, 0), MathHelper.PiOver2);
            q = q * Quaternion.CreateFromAxisAngle(new Vector3(1, 0, 0), MathHelper.PiOver2);
            q = q * Quaternion.CreateFromAxisAngle(new Vector3(0, 1, 0), MathHelper.Pi);
            q.Normalize();    

            for (int i = 0; i < list_hierarchy.Count; i++)
            {
                SBaseframe base_frame = list_baseframes[i];
                Vector3 v_pos = base_frame.pos;
                // Starts from the base-frame orientation; W is filled in after the flagged
                // overrides.
                Quaternion q_orien = new Quaternion();
                q_orien.X = base_frame.oriented.X;
                q_orien.Y = base_frame.oriented.Y;
                q_orien.Z = base_frame.oriented.Z;
                
                SHierarchyInfo node = list_hierarchy[i];

                int index = 0;
                // Flagged components take consecutive values from startIndex: flags 0x38 with
                // startIndex 6 read info[6], info[7] and info[8] into orientation X, Y and Z,
                // while the position keeps the base frame.
                if ((node.flags & 0x001) == 0x001)
                {
                    v_pos.X = frame_info.info[node.startIndex + index];
                    index++;
                }
                //p.y
                if ((node.flags & 0x002) == 0x002)
                {
                    v_pos.Y = frame_info.info[node.startIndex + index];
                    index++;
                }
                //p.z
                if ((node.flags & 0x004) == 0x004)
                {
                    v_pos.Z = frame_info.info[node.startIndex + index];
                    index++;
                }
                //o.x
                if ((node.flags & 0x008) == 0x008)
                {
                    q_orien.X = frame_info.info[node.startIndex + index];
                    index++;
                }
                //o.y
                if ((node.flags & 0x010) == 0x010)
                {
                    q_orien.Y = frame_info.info[node.startIndex + index];
                    index++;
                }
                //o.z
                if ((node.flags & 0x020) == 0x020)
                {
                    q_orien.Z = frame_info.info[node.startIndex + index];
                    index++;
                }
                // W is rebuilt as the negative root of one minus the squares of X, Y and Z: X 0.6,
                // Y 0, Z 0 gives t 0.64 and W -0.8; when t is not positive, W is 0.
                float t = 1.0f - q_orien.X * q_orien.X - q_orien.Y * q_orien.Y - q_orien.Z * q_orien.Z;
                if (t <= 0.0f)
                    q_orien.W = 0.0f;
                else
                    q_orien.W = (float)(-Math.Sqrt(t));
                q_orien.Normalize();

                
                int parent = node.parent;
                CSkeletonData.CSkeletonNode skeleton;
                skeleton = new CSkeletonData.CSkeletonNode();
                skeleton.parent = parent;
                // Roots have their position rotated by q and their orientation multiplied by q.
                if (parent < 0)
                {
                    skeleton.pos = Vector3.Transform(v_pos, q);
                    skeleton.oriented = q_orien * q;
                    skeleton.oriented.Normalize();
                }
                else
                {
                    // Child joints keep the values relative to their parent.
                    skeleton.pos = v_pos;
                    skeleton.oriented = q_orien;
                    skeleton.oriented.Normalize();
                }
                // Nodes are added in hierarchy order, so each node's list index equals its joint
                // index.
                frames.list_skeleton.Add(skeleton);
            }
            return frames;
        }

        private void createSkeleton(string name)
        {
            current_animation = new CSkeletonData.CAnimationData();
            
            for (int i = 0; i < list_frames.Count; i++)
            {
                CSkeletonData.CFramesData frame = createSkeletonByFrame(i);
                current_animation.list_frames.Add(frame);
            }
            // The file gives frames per second; the skeleton data keeps seconds per frame.
            current_animation.frame_rate = 1.0f / frame_rate;
            skeleton_data.addAnimation(name, current_animation);
        }
    }
}
