using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;

namespace XMas
{
    /// <summary>
    /// Skeleton of a skinned model and its clips, stored in the model's Tag by the content
    /// processors and read back by CSkeletonDataReader. Bone i of every frame, of bind_skeleton and
    /// of inverse_bind_skeleton is the same bone.
    /// </summary>
    public class CSkeletonData
    {
        /// <summary>
        /// One bone of one frame: position and orientation relative to its parent, and the index
        /// of that parent in the same frame (-1 for a root).
        /// </summary>
        public class CSkeletonNode
        {
            public Vector3 pos;
            public Quaternion oriented;
            public int parent;
        }

        /// <summary>
        /// One pose: one node per bone.
        /// </summary>
        public class CFramesData
        {
            public List<CSkeletonNode> list_skeleton = new List<CSkeletonNode>();
        }

        /// <summary>
        /// One clip. frame_rate is the time of one frame in seconds.
        /// </summary>
        public class CAnimationData
        {
            public float frame_rate;
            public List<CFramesData> list_frames = new List<CFramesData>();
        }

        /// <summary>
        /// Clips by name.
        /// </summary>
        public Dictionary<string, CAnimationData> list_animations = new Dictionary<string, CAnimationData>();

        /// <summary>
        /// Applied after the skin transforms when it is not the identity.
        /// </summary>
        public Matrix worldModelTransform = Matrix.Identity;

        public List<Matrix> bind_skeleton = new List<Matrix>();
        public List<Matrix> inverse_bind_skeleton = new List<Matrix>();

        public List<Vector3> tangents = new List<Vector3>();
        public List<Vector3> binormals = new List<Vector3>();
        public List<Vector3> normals = new List<Vector3>();

        /// <summary>
        /// A clip with a name already used replaces the old one.
        /// </summary>
        public void addAnimation(string name, CAnimationData animation)
        {
            list_animations[name] = animation;
        }
    }
}
