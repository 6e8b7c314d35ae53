/*
 * Reads a binary animation file tagged CAF, keeps one keyframe track per bone, and turns the
 * tracks into per-frame skeleton poses added to a shared XMas.CSkeletonData under the file's
 * lowercased name. load must run first: it stores the processor context and skeleton data, builds
 * a bone-to-parent map from a BoneContent tree, then reads each track through loadBonesKeys.
 * createSkeleton then walks frame indices and asks createSkeletonByFrame for one pose per index,
 * each pose holding one node per track. Track list, parent map, duration and frame_rate are
 * instance state shared by all these steps.
 */
using System;
using System.IO;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content.Pipeline;
using Microsoft.Xna.Framework.Content.Pipeline.Processors;
using Microsoft.Xna.Framework.Content.Pipeline.Graphics;
using Microsoft.Xna.Framework.Content.Pipeline.Serialization.Compiler;


namespace XNACal3dLoader
{
    public class CCal3DAnimParser
    {
        // Structs
        public struct TCalAnimationKey
        {
            public float time;
            /// <summary>
            /// Position and rotation of one key; for the track with bone_id 0 both are already
            /// turned by the conversion in loadBonesKeys.
            /// </summary>
            public Vector3 pos;
            public Quaternion rotation;
        }

        public struct TCalTrack
        {
            /// <summary>
            /// bone_id is the id read from the file; keyframe_count is the count read for this
            /// track and equals keys.Count once loadBonesKeys finishes.
            /// </summary>
            public int bone_id;
            public int keyframe_count;
            public List <TCalAnimationKey> keys;
        }

        /// <summary>
        /// Tracks in file order; a track's position in this list, not its bone_id, is what
        /// createSkeletonByFrame uses as the bone index.
        /// </summary>
        List<TCalTrack> list_bones = new List<TCalTrack>();
        XMas.CSkeletonData skeleton_data;
        ContentProcessorContext context;
        /// <summary>
        /// Set from the first track only, as duration divided by that track's key count, which is
        /// the time per key.
        /// </summary>
        float frame_rate;
        float duration;
        /// <summary>
        /// Bone number to parent number, filled by loadBonesParentIDs; bones without a parent map
        /// to -1.
        /// </summary>
        Dictionary<int, int> bones_parent_id = new Dictionary<int, int>();    
    
        private Vector3 readVector3(BinaryReader reader)
        {
            Vector3 v;
            v.X = reader.ReadSingle();
            v.Y = reader.ReadSingle();
            v.Z = reader.ReadSingle();
            return v;
        }

        private Quaternion readQuaternion(BinaryReader reader)
        {
            Quaternion q;
            q.X = reader.ReadSingle();
            q.Y = reader.ReadSingle();
            q.Z = reader.ReadSingle();
            q.W = reader.ReadSingle();
            return q;
        }


        //!< Warn or Alert
        private void warn(string error_message, bool bWarning)
        {
            if (bWarning)
            {
                context.Logger.LogWarning(null, null, error_message, new object[0]);
            }
            else
            {
                context.Logger.LogMessage(error_message, new object[0]);
            }
        }

        private bool isValid(char[] magic)
        {
            // Magic must be 'C','A','F' then a zero char; a file shorter than four chars gives a
            // shorter array and the indexing throws.
            return (magic[0] == 'C' && magic[1] == 'A' && magic[2] == 'F' && magic[3] == 0x00);
        }

        private void loadBonesKeys(BinaryReader reader)
        {
            Quaternion toXNAConversion;
            /* normal to negative... impossible :(*/
            toXNAConversion=  Quaternion.CreateFromAxisAngle( new Vector3(-1,0,0), (float) Math.PI/2);
            toXNAConversion.Normalize();
            TCalTrack track = new TCalTrack();
            track.keys = new List<TCalAnimationKey>();
            track.bone_id = reader.ReadInt32();
            track.keyframe_count = reader.ReadInt32();

            // Fill..
            if (list_bones.Count == 0)
            {
                // Example: duration 2.0 with 50 keys gives 0.04. The division is floating point,
                // so a zero key count gives infinity or NaN rather than an exception.
                frame_rate = (duration / track.keyframe_count);
            }

            for (int i = 0; i < track.keyframe_count; ++i)
            {
                TCalAnimationKey key = new TCalAnimationKey();
                key.time = reader.ReadSingle();
                key.pos = readVector3(reader);
                // After the time, each key holds position XYZ then rotation XYZW; the rotation is
                // stored inverted.
                key.rotation = Quaternion.Inverse( readQuaternion(reader));

                /* We need to convert (BVH and XNA have different arquitecture )... */
                if (track.bone_id == 0)
                {
                    // Only the track with bone_id 0 is converted, and both its rotation and its
                    // position are turned by the same quaternion.
                    key.rotation = toXNAConversion * key.rotation;
                    key.pos = Vector3.Transform(key.pos, toXNAConversion);
                }

                track.keys.Add(key);
            }
            list_bones.Add(track);
        }

        /// <summary>
        /// Walks the BoneContent tree depth-first, recording each bone's number and its parent's
        /// number, parsed from the name after its first four characters ("Bone12" gives 12). The
        /// node passed in at the top is not itself added, only its descendants; int.Parse throws on
        /// a name whose tail is not a number.
        /// </summary>
        void loadBonesParentIDs(BoneContent skeleton)
        {
            for (int i = 0; i < skeleton.Children.Count; ++i)
            {
                BoneContent child = (BoneContent)skeleton.Children[i];
                // Removing the string Bone=
                int index = int.Parse(child.Name.Substring(4));
                int index_parent = -1;
                if (child.Parent != null)
                {
                    index_parent = int.Parse(child.Parent.Name.Substring(4));
                }
                else
                {
                    index_parent = -1;
                }
                // Add throws on a repeated bone number, which also happens if load runs twice on
                // the same instance.
                bones_parent_id.Add(index, index_parent);
                if (child.Children.Count > 0)
                {
                    loadBonesParentIDs(child);
                }
            }
        }

        /// <summary>
        /// Bones missing from the map count as roots (-1).
        /// </summary>
        private int getParentID(int bone_idx)
        {
            if (bones_parent_id.ContainsKey(bone_idx))
            {
                return bones_parent_id[bone_idx];
            }
            return -1;
        }

        public void load(string filename, ContentProcessorContext c, XMas.CSkeletonData s, BoneContent skeleton)
        {
            skeleton_data = s;
            context = c;
            // The parent map must be filled before reading, since frames are built inside this
            // same call.
            loadBonesParentIDs(skeleton);
            // Read binary...
            FileStream fs = new FileStream(filename, FileMode.Open, FileAccess.Read);
            BinaryReader reader = new BinaryReader(fs);

            char[] magic = new char[4];
            magic = reader.ReadChars(4);
            if (isValid(magic))
            {
                // Header is magic, version (read only to advance the stream), duration as a float,
                // then the track count.
                UInt32 version = reader.ReadUInt32();
                duration = reader.ReadSingle();
                int track_size = reader.ReadInt32();
                for (int i = 0; i < track_size; ++i)
                {
                    loadBonesKeys(reader);
                }
                // Animation name is the file name without folder or extension, lowercased:
                // "Walk.caf" becomes "walk".
                createSkeleton( Path.GetFileNameWithoutExtension(filename).ToLower()   );
            }
            else
            {
                // Any file whose first four chars fail isValid is rejected with an exception.
                throw new System.ArgumentNullException("File: " + filename + ", CMF Version not supported.\n");
            }
            reader.Close();
        }


        // Anims
        bool debug_print = true;
        /// <summary>
        /// Builds the pose for one frame index with one node per track in list order, so node k of
        /// the frame belongs to track k; throws if any track has fewer keys than frame_index + 1.
        /// </summary>
        private XMas.CSkeletonData.CFramesData createSkeletonByFrame(int frame_index)
        {
            XMas.CSkeletonData.CFramesData frame = new XMas.CSkeletonData.CFramesData();
            if (debug_print) warn("\n\nSkeleton frame info:", false); 
            for (int j = 0; j < list_bones.Count; ++j)
            {
                TCalTrack bone_track = list_bones[j];
                TCalAnimationKey key = bone_track.keys[frame_index];

                Vector3 pos = key.pos;
                Quaternion oriented = key.rotation;
                oriented.Normalize();
                // Parent lookup uses the loop index j, so track order must match bone numbering
                // for parents to line up.
                int parent_id = getParentID(j);
                XMas.CSkeletonData.CSkeletonNode node = new XMas.CSkeletonData.CSkeletonNode();
                node.parent = parent_id;
                
                // Both branches store the same position and normalized rotation; the parent shows
                // up only in node.parent.
                if (parent_id < 0)
                {
                    node.pos = pos;
                    node.oriented = oriented ;
                    node.oriented.Normalize();
                }
                else
                {
                    node.pos = pos;
                    node.oriented = oriented;
                    node.oriented.Normalize();
                }
                if (debug_print) warn("bone id: " + frame.list_skeleton.Count + " parent id: " + parent_id, false);
                frame.list_skeleton.Add(node);
            }
            // Clearing the flag means only the first frame built by this instance is logged.
            debug_print = false;
            return frame;
        }


        private void createSkeleton(string name)
        {
            XMas.CSkeletonData.CAnimationData animation = new XMas.CSkeletonData.CAnimationData();
            // Frame count comes from the first track; list_bones[0] throws if the file had no
            // tracks.
            int total_keyframes = list_bones[0].keyframe_count;
            for (int i = 0; i < total_keyframes; ++i)
            {
                XMas.CSkeletonData.CFramesData frame = createSkeletonByFrame(i);
                animation.list_frames.Add(frame);
            }
            // Stored value is the time per key computed in loadBonesKeys.
            animation.frame_rate = frame_rate;
            skeleton_data.addAnimation(name, animation);
            
        }

        
    }
}
