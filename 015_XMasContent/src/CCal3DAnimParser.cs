/*
 * Reads a Cal3D binary animation file into per-bone key tracks and turns them into one animation
 * of whole-skeleton frames stored on a CSkeletonData. load first records each bone's parent from
 * the bind-skeleton BoneContent tree, then reads the header and every track, and createSkeleton
 * then builds one frame per key of the first track. The parent map, the track list, the duration
 * and the frame rate are instance state filled by load, so a parser instance serves one file.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content.Pipeline;
using Microsoft.Xna.Framework.Content.Pipeline.Graphics;
using Microsoft.Xna.Framework.Content.Pipeline.Processors;
using XMas;

namespace XMasContent
{
    public class CCal3DAnimParser
    {
        public struct TCalAnimationKey
        {
            public float time;//quanto tempo(local) o animationKey será exibido
            public Vector3 pos;//Posição do objeto.
            public Quaternion rotation;//Orientação do objeto.
        }
        public struct TCalTrack
        {
            public int bone_id;// Qual bone (em Skeleton) está usando esta animação.
            public int keyframe_count;//Quantidade de animationKey que esta animação possui.
            /// <summary>
            /// Holds keyframe_count keys in file order; key times are kept as read and are not
            /// sorted.
            /// </summary>
            public List<TCalAnimationKey> keys;
        }
        /// <summary>
        /// Tracks in file order; the track at index 0 sets the frame count, the frame times and the
        /// frame rate for the whole animation.
        /// </summary>
        private List<TCalTrack> list_bones = new List<TCalTrack>();
        /// <summary>
        /// Maps bone id to parent id, filled from the bind skeleton before any track is read; ids
        /// missing here get -1 from getParentID.
        /// </summary>
        private Dictionary<int, int> bones_parent_id = new Dictionary<int, int>();
        private float duration;//Duração da animação.
        /// <summary>
        /// Duration divided by the first track's key count, set when the first track is read.
        /// </summary>
        private float frame_rate = 0;
        /// <summary>
        /// Cleared after the first frame is built, so the bone and parent listing is printed only
        /// once per parser.
        /// </summary>
        private bool debug_print = true;

        private XMas.CSkeletonData skeleton_data;

        private bool isValid(char[] magic)
        {
            return magic[0] == 'C' && magic[1] == 'A' && magic[2] == 'F' && magic[3] == 0;
        }
        private void loadBonesKeys(BinaryReader reader)
        {
            TCalTrack bone;
            bone = new TCalTrack();
            bone.keys = new List<TCalAnimationKey>();
            bone.bone_id = reader.ReadInt32();
            bone.keyframe_count = reader.ReadInt32();
            // Only the first track sets the rate: a duration of 2.0 with 40 keys gives 0.05 per
            // key. With zero keys the float division yields infinity rather than an exception.
            if(list_bones.Count == 0) frame_rate = duration/bone.keyframe_count;
            for (int i = 0; i < bone.keyframe_count; i++)
            {
                TCalAnimationKey key;
                key = new TCalAnimationKey();
                // Each key is a time, then a position, then a rotation, read through the shared
                // XmasContent reader; the rotation is stored inverted.
                key.time = reader.ReadSingle();
                key.pos = XmasContent.GetInstance().readVector3(reader);
                key.rotation = Quaternion.Inverse(XmasContent.GetInstance().readQuaternion(reader));                
                //add animation key to bone
                bone.keys.Add(key);
            }
            //add bone to list
            list_bones.Add(bone);
        }
        private void loadBonesParentIDs(BoneContent skeleton)
        {
            for (int i = 0; i < skeleton.Children.Count; i++)
            {
                BoneContent bone = (BoneContent)skeleton.Children[i];
                // The id is the name after its first four characters, matching the "Bone" + id
                // names the importer gives, so "Bone12" gives 12; a name not in that form makes
                // int.Parse throw.
                int bone_id = int.Parse(bone.Name.Substring(4));
                int parent_id = -1;
                // Direct children of the bone passed in get that bone's own parsed id as parent;
                // the bone passed in is not added itself.
                if (bone.Parent != null) parent_id = int.Parse(bone.Parent.Name.Substring(4));
                else parent_id = -1;
                // Add throws if the same id appears twice in the tree.
                bones_parent_id.Add(bone_id, parent_id);
                // Recurses depth first so every descendant is recorded.
                if (bone.Children.Count > 0) loadBonesParentIDs(bone);
            }

        }
        private int getParentID(int bone_idx)
        {
            if (bones_parent_id.ContainsKey(bone_idx)) return bones_parent_id[bone_idx];
            else return -1;
        }
        public void load(string filename, ContentProcessorContext c, CSkeletonData s, BoneContent skeleton)
        {
            skeleton_data = s;

            // The processor context goes to XmasContent, whose readers and warn calls are used
            // while loading.
            XmasContent.GetInstance().SetContextProcessor(c);
            //Update parent_id
            loadBonesParentIDs(skeleton);

            // Parent ids must already be loaded here, because createSkeleton looks them up while
            // building frames.
            FileStream stream = new FileStream(filename, FileMode.Open, FileAccess.Read);
            BinaryReader reader = new BinaryReader(stream);

            char[] magic = new char[4];
            magic = reader.ReadChars(4);
            if (isValid(magic))
            {
                // After the magic come a version, a float duration and a track count, read in that
                // order.
                int version = reader.ReadInt32();
                duration = reader.ReadSingle();
                int bone_count = reader.ReadInt32();
                for (int i = 0; i < bone_count; i++) loadBonesKeys(reader);

                // Names the animation after the file, lowercased: "Walk.caf" becomes "walk".
                createSkeleton(Path.GetFileNameWithoutExtension(filename).ToLower());
            }
            else
            {
                // Any other magic stops the load with this exception before any track is read.
                throw new ArgumentNullException("File: " + filename + ", CMF Version not supported.\n");
            }
            reader.Close();
        }
        /// <summary>
        /// Each track is placed at, and given the parent of, its own bone id, whatever order the tracks
        /// are stored in.
        /// </summary>
        private CSkeletonData.CFramesData createSkeletonByFrame(int frame_index)
        {
            CSkeletonData.CFramesData frames = new CSkeletonData.CFramesData();
            
            if(debug_print)
            {
                XmasContent.GetInstance().warn("\n\nSkeleton frame info:",false);
            }
            // Sized by the largest bone id plus one so each node can be stored by id; ids 0, 1 and
            // 4 give five slots, and slots 2 and 3 are filled below.
            CSkeletonData.CSkeletonNode[] nodes = new CSkeletonData.CSkeletonNode[list_bones.Max(t => t.bone_id) + 1];
            //Update keys
            for (int i = 0; i < list_bones.Count; i++)
            {
                TCalTrack track = list_bones[i];
                // Each track uses its last key whose time is not after the first track's key time.
                float frame_time = list_bones[0].keys[frame_index].time;
                // For example, first-track times 0, 0.5 and 1 with another track's times 0 and 1:
                // frame 1 has time 0.5, so that track uses its key 0. When no later key qualifies,
                // the search stays at key 0.
                int key_index = 0;
                while (key_index + 1 < track.keys.Count && track.keys[key_index + 1].time <= frame_time) key_index++;
                TCalAnimationKey key_frame = track.keys[key_index];

                Vector3 pos = key_frame.pos;
                Quaternion orientation = key_frame.rotation;
                orientation.Normalize();

                // -1 when the bone id was not in the bind skeleton.
                int parent_id = getParentID(track.bone_id);
                
                CSkeletonData.CSkeletonNode skeleton;
                skeleton = new CSkeletonData.CSkeletonNode();
                skeleton.parent = parent_id;

                skeleton.pos = pos;
                skeleton.oriented = orientation;
                skeleton.oriented.Normalize();
                if (debug_print)
                {
                    XmasContent.GetInstance().warn("bone id: " + track.bone_id.ToString() + " parent id: " + parent_id.ToString(),false);
                }

                // Two tracks with the same bone id leave only the later one in its slot.
                nodes[track.bone_id] = skeleton;
            }
            // A bone without a track keeps the identity under its own parent.
            for (int i = 0; i < nodes.Length; i++)
                frames.list_skeleton.Add(nodes[i] ?? new CSkeletonData.CSkeletonNode { oriented = Quaternion.Identity, parent = getParentID(i) });
            debug_print = false;
            return frames;
        }

        private void createSkeleton(string name)
        {
            CSkeletonData.CAnimationData current_animation = new CSkeletonData.CAnimationData();

            // The first track's key count sets the number of frames; other tracks are sampled by
            // time, so their counts may differ.
            int count = list_bones[0].keyframe_count;
            for (int i = 0; i < count; i++)
            {
                CSkeletonData.CFramesData frame = createSkeletonByFrame(i);                
                current_animation.list_frames.Add(frame);
            }
            // The same per-key value computed from the duration in loadBonesKeys.
            current_animation.frame_rate = frame_rate;
            skeleton_data.addAnimation(name, current_animation);
        }
    }

}
