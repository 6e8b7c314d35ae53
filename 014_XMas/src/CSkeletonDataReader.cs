/*
 * Rebuilds CSkeletonData from compiled content, one reader per nested type. When
 * CSkeletonDataReader reads the clip dictionary, the framework's dictionary and list readers pass
 * each element to the matching reader here. That chain runs CAnimationDataReader, then
 * CFramesDataReader, then CSkeletonNodeReader, so one call loads the whole clip tree. Each reader
 * fills the instance it is given, or a new one, and overwrites every field.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;

namespace XMas
{
    /// <summary>
    /// Runtime readers named by XMasContent's writers (CSkeletonDataWriter and its siblings). Each
    /// reads its fields in the order its writer writes them.
    /// </summary>
    public class CSkeletonDataReader : ContentTypeReader<CSkeletonData>
    {
        protected override CSkeletonData Read(ContentReader input, CSkeletonData existingInstance)
        {
            // Reuses the instance the content manager passes in, so its fields are replaced rather
            // than merged.
            CSkeletonData data = existingInstance;
            if (data == null)
                data = new CSkeletonData();

            data.list_animations = input.ReadObject<Dictionary<string, CSkeletonData.CAnimationData>>();
            data.worldModelTransform = input.ReadObject<Matrix>();

            // These two lists have the same type, so reading them in the wrong order would not
            // fail; it would silently swap the bind and inverse bind matrices.
            data.bind_skeleton = input.ReadObject<List<Matrix>>();
            data.inverse_bind_skeleton = input.ReadObject<List<Matrix>>();
            data.tangents = input.ReadObject<List<Vector3>>();
            data.binormals = input.ReadObject<List<Vector3>>();
            data.normals = input.ReadObject<List<Vector3>>();
            return data;
        }
    }

    public class CAnimationDataReader : ContentTypeReader<CSkeletonData.CAnimationData>
    {
        protected override CSkeletonData.CAnimationData Read(ContentReader input, CSkeletonData.CAnimationData existingInstance)
        {
            CSkeletonData.CAnimationData data = existingInstance;
            if (data == null)
                data = new CSkeletonData.CAnimationData();

            // Seconds per frame, read before the frames. For example, 0.04 with 25 frames gives
            // AnimNode_Animation a Duration of 1 second.
            data.frame_rate = input.ReadObject<float>();
            data.list_frames = input.ReadObject<List<CSkeletonData.CFramesData>>();
            return data;
        }
    }

    public class CFramesDataReader : ContentTypeReader<CSkeletonData.CFramesData>
    {
        protected override CSkeletonData.CFramesData Read(ContentReader input, CSkeletonData.CFramesData existingInstance)
        {
            CSkeletonData.CFramesData data = existingInstance;
            if (data == null)
                data = new CSkeletonData.CFramesData();

            // One node per bone, in the same bone order as bind_skeleton.
            data.list_skeleton = input.ReadObject<List<CSkeletonData.CSkeletonNode>>();
            return data;
        }
    }

    public class CSkeletonNodeReader : ContentTypeReader<CSkeletonData.CSkeletonNode>
    {
        protected override CSkeletonData.CSkeletonNode Read(ContentReader input, CSkeletonData.CSkeletonNode existingInstance)
        {
            CSkeletonData.CSkeletonNode data = existingInstance;
            if (data == null)
                data = new CSkeletonData.CSkeletonNode();

            data.pos = input.ReadObject<Vector3>();
            data.oriented = input.ReadObject<Quaternion>();
            // Index into this frame's list_skeleton, with -1 for a root bone.
            data.parent = input.ReadObject<int>();
            return data;
        }
    }
}
