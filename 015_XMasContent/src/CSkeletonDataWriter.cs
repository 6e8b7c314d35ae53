/*
 * Serializes skeleton animation data for the XNA content pipeline with one ContentTypeWriter per
 * type: the whole skeleton data, an animation, a frame and a skeleton node. Each Write emits
 * fields in a fixed order, and WriteObject passes nested values such as the animation list and
 * node lists on to the matching writer here. GetRuntimeReader names the reader type that loads
 * each object at run time, and that reader has to read the same fields in the same order.
 */
using System;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content.Pipeline;
using Microsoft.Xna.Framework.Content.Pipeline.Graphics;
using Microsoft.Xna.Framework.Content.Pipeline.Processors;
using Microsoft.Xna.Framework.Content.Pipeline.Serialization.Compiler;
using XMas;

namespace XMasContent
{
    [ContentTypeWriter]
    public class CSkeletonDataWriter : ContentTypeWriter<CSkeletonData>
    {
        protected override void Write(ContentWriter output, CSkeletonData value)
        {
            // Animations first, then the world transform, the bind and inverse bind skeletons,
            // tangents, binormals and normals; changing this order breaks loading unless the
            // reader changes with it.
            output.WriteObject(value.list_animations);
            output.WriteObject(value.worldModelTransform);

            output.WriteObject(value.bind_skeleton);
            output.WriteObject(value.inverse_bind_skeleton);
            output.WriteObject(value.tangents);
            output.WriteObject(value.binormals);
            output.WriteObject(value.normals);
        }
        public override String GetRuntimeReader(TargetPlatform targetPlatform)
        {
            return typeof(CSkeletonDataReader).AssemblyQualifiedName;
        }
    }
    [ContentTypeWriter]
    public class CAnimationDataWriter : ContentTypeWriter<CSkeletonData.CAnimationData>
    {
        protected override void Write(ContentWriter output, CSkeletonData.CAnimationData value)
        {
            // The per-frame value comes before the frames, matching the order the reader expects.
            output.WriteObject(value.frame_rate);
            output.WriteObject(value.list_frames);
        }
        public override String GetRuntimeReader(TargetPlatform targetPlatform)
        {
            return typeof(CAnimationDataReader).AssemblyQualifiedName;
        }
    }
    [ContentTypeWriter]
    public class CFramesDataWriter : ContentTypeWriter<CSkeletonData.CFramesData>
    {
        protected override void Write(ContentWriter output, CSkeletonData.CFramesData value)
        {
            output.WriteObject(value.list_skeleton);
        }
        public override String GetRuntimeReader(TargetPlatform targetPlatform)
        {
            return typeof(CFramesDataReader).AssemblyQualifiedName;
        }
    }
    [ContentTypeWriter]
    public class CSkeletonNodeWriter : ContentTypeWriter<CSkeletonData.CSkeletonNode>
    {
        protected override void Write(ContentWriter output, CSkeletonData.CSkeletonNode value)
        {
            // Position, orientation, then parent index.
            output.WriteObject(value.pos);
            output.WriteObject(value.oriented);
            output.WriteObject(value.parent);
        }
        public override String GetRuntimeReader(TargetPlatform targetPlatform)
        {
            return typeof(CSkeletonNodeReader).AssemblyQualifiedName;
        }
    }
}
