/*
 * Turns XNA animation channels into per-frame skeleton poses stored in a CSkeletonData.
 * ParseAllAnimations first maps each named bone to its index in the bone list and resolves its
 * parent's index, then runs ProcessAnimation on every animation and hands the result to the
 * skeleton's addAnimation. ProcessAnimation flattens all keyframes into one list, sorts it by time
 * and then bone index, and groups the entries into integer frame buckets. Within each bucket bones
 * are emitted in ascending index order, and gaps and trailing bones are filled from the previous
 * frame or with an identity pose.
 */
namespace XMasContent
{
    using Microsoft.Xna.Framework;
    using Microsoft.Xna.Framework.Content.Pipeline;
    using Microsoft.Xna.Framework.Content.Pipeline.Graphics;
    using System;
    using System.Collections.Generic;
    using XMas;

    public class FBXAnimParser
    {
        /// <summary>
        /// Receives the converted animations; assigned at the start of every ParseAllAnimations
        /// call.
        /// </summary>
        private CSkeletonData skeleton_data;

        /// <summary>
        /// Builds one CAnimationData from an animation and throws InvalidContentException when a
        /// channel names a bone missing from boneMap. Every stored frame ends up with exactly
        /// bone_count nodes, ordered by bone index.
        /// </summary>
        private CSkeletonData.CAnimationData ProcessAnimation(AnimationContent animation, Dictionary<string, BoneMapClass> boneMap)
        {
            List<BoneAuxStruct> AnimationBonesList = new List<BoneAuxStruct>();
            // Largest keyframe count of any channel; used both as the number of frame buckets and
            // as the divisor for frame_rate.
            int maxAnimCount = 0;
            // One past the highest animated bone index, so bones above the last animated one are
            // never padded into frames.
            int bone_count = 0;
            foreach (KeyValuePair<string, AnimationChannel> pair in animation.Channels)
            {
                BoneMapClass BoneMapEntry;

                if (!boneMap.TryGetValue(pair.Key, out BoneMapEntry))
                {
                    throw new InvalidContentException(string.Format(
                        "Found animation for bone '{0}', " +
                        "which is not part of the skeleton.", pair.Key));
                }
                if (pair.Value.Count > maxAnimCount) maxAnimCount = pair.Value.Count;
                foreach (AnimationKeyframe keyframe in pair.Value)
                {
                    // Convert the keyframe time (measured in seconds) into a float value 
                    // between 0 and 1, so we can store it independently of the underlying 
                    // timing format used by the animation.
                    float AnimPct = (float)(keyframe.Time.TotalSeconds / animation.Duration.TotalSeconds);
                    BoneAuxStruct BoneAnim = new BoneAuxStruct();
                    BoneAnim.BoneIdx = BoneMapEntry.iBoneIdx;
                    BoneAnim.FramePct = AnimPct;
                    BoneAnim.BoneParent = BoneMapEntry.iBoneParentIdx;
                    BoneAnim.Transform = keyframe.Transform;
                    AnimationBonesList.Add(BoneAnim);
                    // For example, keyframes only for bones 0, 2 and 5 give bone_count 6.
                    bone_count = Math.Max(bone_count, BoneAnim.BoneIdx + 1);
                }
            }
            //A explicação é simples, ordenando primeiro a animação por relogio(FramePct), depois por bone(BoneIdx) sera possivel criar o arquivo de animacao
            //pois se tiver vários bones com o mesmo relogio sera possivel separa-los para cada relogio, e que cada relodio ordenado automaticamente 
            //permite que os bone sejam ordenados automaticamente pois a ordem dentro do relogio é fixo.
            AnimationBonesList.Sort(CompareBoneAux);
            CSkeletonData.CAnimationData animation_data = new CSkeletonData.CAnimationData();
            // -1 marks that no frame is open yet, so the first entry starts a frame without
            // flushing anything.
            int old_frame_idx = -1;
            // Index the next appended node will have; it always equals
            // frame_data.list_skeleton.Count, which is why the gap and duplicate checks compare
            // against it.
            int next_idx_bone = 0;
            CSkeletonData.CFramesData frame_data = null;
            foreach (BoneAuxStruct BoneAnim in AnimationBonesList)
            {
                // Quantizes the fraction into a bucket: with maxAnimCount 4, a keyframe at 1 s of
                // a 2 s animation has FramePct 0.5 and lands in frame 2. Keyframes whose times
                // fall into the same bucket merge into one frame, and a bucket with no keyframe
                // produces no frame at all.
                int cur_frame_idx = (int)(BoneAnim.FramePct * maxAnimCount);
                if (cur_frame_idx != old_frame_idx)
                {
                    // Pads the finished frame to bone_count before storing it, so the next frame
                    // can read any bone index from it.
                    if (old_frame_idx != -1) { FillFrame(animation_data, frame_data, bone_count); animation_data.list_frames.Add(frame_data); }
                    frame_data = new CSkeletonData.CFramesData();
                    next_idx_bone = 0;
                    old_frame_idx = cur_frame_idx;
                }
                Vector3 scale = Vector3.One;
                Quaternion oriented = Quaternion.Identity;
                Vector3 pos = Vector3.Zero;
                // Scale is decomposed but not stored; only rotation and translation go into the
                // node.
                BoneAnim.Transform.Decompose(out scale, out oriented, out pos);
                oriented.Normalize();

                CSkeletonData.CSkeletonNode skeleton_node = new CSkeletonData.CSkeletonNode();
                bool bFoundNode = false;
                if (next_idx_bone != BoneAnim.BoneIdx)
                {
                    // A lower index than expected means this bone already has a node in the
                    // current frame from an earlier keyframe in the same bucket, so this entry is
                    // dropped and the earlier one kept.
                    if (next_idx_bone > BoneAnim.BoneIdx)
                    {
                        bFoundNode = true;
                    }
                    else
                    {
                        // Fills every skipped bone index before this one; for example,
                        // next_idx_bone 1 and BoneIdx 3 add nodes for bones 1 and 2.
                        for (int i = next_idx_bone; i < BoneAnim.BoneIdx; i++)
                        {
                            //nao tem entrada para este bone, caso seja o primeiro quadro, coloca a identidade no bone, caso seja nao primeiro, joga a posicao do ultimo bone
                            if (animation_data.list_frames.Count > 0)
                            {
                                CSkeletonData.CSkeletonNode ren_bone = new CSkeletonData.CSkeletonNode();
                                // This reads the last frame stored in list_frames, which holds
                                // every bone.
                                ren_bone.oriented = animation_data.list_frames[animation_data.list_frames.Count - 1].list_skeleton[i].oriented;
                                ren_bone.parent = animation_data.list_frames[animation_data.list_frames.Count - 1].list_skeleton[i].parent;
                                ren_bone.pos = animation_data.list_frames[animation_data.list_frames.Count - 1].list_skeleton[i].pos;
                                frame_data.list_skeleton.Add(ren_bone);
                            }
                            else
                            {
                                // Before any frame is stored there is nothing to copy, so the bone
                                // gets an identity rotation, zero position and parent 0.
                                CSkeletonData.CSkeletonNode ren_bone = new CSkeletonData.CSkeletonNode();
                                ren_bone.oriented = Quaternion.Identity;
                                ren_bone.parent = 0;
                                ren_bone.pos = Vector3.Zero;
                                frame_data.list_skeleton.Add(ren_bone);
                            }
                        }
                    }
                }
                if (!bFoundNode)
                {
                    skeleton_node.parent = BoneAnim.BoneParent;
                    skeleton_node.oriented = oriented;
                    skeleton_node.pos = pos;
                    next_idx_bone = BoneAnim.BoneIdx + 1;
                    frame_data.list_skeleton.Add(skeleton_node);
                }
            }
            // Flushes the last open frame; frame_data stays null only when the animation has no
            // keyframes, which leaves list_frames empty.
            if (frame_data != null) { FillFrame(animation_data, frame_data, bone_count); animation_data.list_frames.Add(frame_data); }

            // Duration divided by the bucket count; for example, 2 s over 4 buckets gives 0.5.
            animation_data.frame_rate = (float)(animation.Duration.TotalSeconds / maxAnimCount);

            return animation_data;
        }

        /// <summary>
        /// Appends nodes from the current count up to bone_count, copying each from the same bone
        /// in the last stored frame, or using an identity pose when no frame is stored yet. It must
        /// run before frame_data is added to list_frames, because it reads the previously stored
        /// frame.
        /// </summary>
        private static void FillFrame(CSkeletonData.CAnimationData animation_data, CSkeletonData.CFramesData frame_data, int bone_count)
        {
            for (int i = frame_data.list_skeleton.Count; i < bone_count; i++)
            {
                CSkeletonData.CSkeletonNode ren_bone = new CSkeletonData.CSkeletonNode();
                if (animation_data.list_frames.Count > 0)
                {
                    CSkeletonData.CSkeletonNode prev = animation_data.list_frames[animation_data.list_frames.Count - 1].list_skeleton[i];
                    ren_bone.oriented = prev.oriented;
                    ren_bone.parent = prev.parent;
                    ren_bone.pos = prev.pos;
                }
                else
                {
                    ren_bone.oriented = Quaternion.Identity;
                    ren_bone.parent = 0;
                    ren_bone.pos = Vector3.Zero;
                }
                frame_data.list_skeleton.Add(ren_bone);
            }
        }

        /// <summary>
        /// Orders keyframes by ascending FramePct, then by ascending BoneIdx; it returns 0 only
        /// when both match.
        /// </summary>
        static int CompareBoneAux(BoneAuxStruct a, BoneAuxStruct b)
        {
            if (a.FramePct == b.FramePct)
            {
                if (a.BoneIdx == b.BoneIdx)
                    return 0;
                else {
                    if (a.BoneIdx > b.BoneIdx) return 1; else return -1;
                }
            }
            if (a.FramePct > b.FramePct) 
                return 1; 
            else 
                return -1;
        }

        /// <summary>
        /// Adds one animation to skeleton per entry of animations, keyed by the dictionary key.
        /// Bone indices are positions in bones, so index i in every frame refers to bones[i].
        /// </summary>
        public void ParseAllAnimations(CSkeletonData skeleton,IList<BoneContent> bones, AnimationContentDictionary animations)
        {
            skeleton_data = skeleton;
                
            Dictionary<string, BoneMapClass> boneMap = new Dictionary<string, BoneMapClass>();
            for (int i = 0; i < bones.Count; i++)
            {
                BoneMapClass BoneEntry = new BoneMapClass();
                string boneName = bones[i].Name;
                // Unnamed bones are left out of the map but still use up their index i, so the
                // stored indices keep matching positions in bones.
                if (!string.IsNullOrEmpty(boneName))
                {
                    BoneEntry.iBoneIdx = i;
                    BoneEntry.iBoneParentIdx = -1;
                    BoneEntry.sBoneParentName = "";
                    if (bones[i].Parent != null && !string.IsNullOrEmpty(bones[i].Parent.Name))
                        BoneEntry.sBoneParentName = bones[i].Parent.Name;
                    boneMap.Add(boneName, BoneEntry);
                }
            }
            // The copy holds the same BoneMapClass objects, so setting iBoneParentIdx through
            // pair.Value also changes the entry seen through boneMap. Only fields change, not the
            // dictionary, so writing while iterating is allowed.
            Dictionary<string, BoneMapClass> boneMapModify = new Dictionary<string, BoneMapClass>(boneMap);
            BoneMapClass BoneMapEntryContainer;
            // A second pass resolves parent names to indices, because a parent may appear later in
            // the list; parents that are unnamed or not in the map keep -1.
            foreach (KeyValuePair<string, BoneMapClass> pair in boneMap)
            {
                if (!string.IsNullOrEmpty(pair.Value.sBoneParentName))
                {
                    if (boneMapModify.TryGetValue(pair.Value.sBoneParentName, out BoneMapEntryContainer))
                        pair.Value.iBoneParentIdx = BoneMapEntryContainer.iBoneIdx;
                }
            }
            // Convert each animation in turn.
            foreach (KeyValuePair<string, AnimationContent> animation in animations)
            {
                CSkeletonData.CAnimationData anim_data = ProcessAnimation(animation.Value, boneMap);
                skeleton_data.addAnimation(animation.Key, anim_data);
            }

            // Checked after all animations are added, so an input without any animation fails the
            // build.
            if (skeleton_data.list_animations.Count == 0)
            {
                throw new InvalidContentException("Input file does not contain any animations.");
            }

        }

        /// <summary>
        /// One keyframe of one bone; ProcessAnimation decomposes Transform later into rotation and
        /// position.
        /// </summary>
        class BoneAuxStruct
        {
            public float FramePct;                                 // When this keyframe occurs.
            public int BoneIdx;                               // Which bone is animated.
            public int BoneParent;
            public Matrix Transform;   
        }

        class BoneMapClass
        {
            public int iBoneIdx;
            /// <summary>
            /// Stays -1 when the bone has no named parent present in the map.
            /// </summary>
            public int iBoneParentIdx;
            public string sBoneParentName;
        }
    }
}
