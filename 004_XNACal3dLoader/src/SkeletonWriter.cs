/*
 * Content pipeline writers that serialize XMas.CSkeletonData and its nested animation, frame and
 * node types into the compiled output. Each Write emits fields in a fixed order with WriteObject,
 * which passes nested values on to the matching writer here, and GetRuntimeReader names the reader
 * type that loads them at run time, so each reader must read the same fields in the same order.
 */
using XMas;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content.Pipeline.Serialization.Compiler;
namespace XNACal3dLoader
{
    [ContentTypeWriter]
    public class CSkeletonDataWriter : ContentTypeWriter<CSkeletonData>
    {
        protected override void Write(ContentWriter output, CSkeletonData value)
        {
            // Order is animations, bind skeleton, tangents, binormals, normals; changing it needs
            // the same change in CSkeletonDataReader.
            output.WriteObject(value.list_animations);
            output.WriteObject(value.bind_skeleton);
            output.WriteObject(value.tangents);
            output.WriteObject(value.binormals);
            output.WriteObject(value.normals);
        }
        public override string GetRuntimeReader(Microsoft.Xna.Framework.TargetPlatform targetPlatform)
        {
            return typeof(CSkeletonDataReader).AssemblyQualifiedName;
        }
    }


    [ContentTypeWriter]
    public class CAnimationDataWriter : ContentTypeWriter<CSkeletonData.CAnimationData>
    {
        protected override void Write(ContentWriter output, CSkeletonData.CAnimationData value)
        {
            // frame_rate is the time-per-key value set by the animation parser, written before the
            // frames.
            output.WriteObject(value.frame_rate);
            output.WriteObject(value.list_frames);
        }
        public override string GetRuntimeReader(Microsoft.Xna.Framework.TargetPlatform targetPlatform)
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
        public override string GetRuntimeReader(Microsoft.Xna.Framework.TargetPlatform targetPlatform)
        {
            return typeof(CFramesDataReader).AssemblyQualifiedName;
        }
    }


    [ContentTypeWriter]
    public class CSkeletonNodeWriter : ContentTypeWriter<CSkeletonData.CSkeletonNode>
    {
        protected override void Write(ContentWriter output, CSkeletonData.CSkeletonNode value)
        {
            output.WriteObject(value.pos);
            output.WriteObject(value.oriented);
            // parent is -1 for root nodes, as set by the animation parser.
            output.WriteObject(value.parent);
        }
        public override string GetRuntimeReader(Microsoft.Xna.Framework.TargetPlatform targetPlatform)
        {
            return typeof(CSkeletonNodeReader).AssemblyQualifiedName;
        }
    }
}
