// Part of the XNA Framework stand-in (see shared/STANDIN.md): Microsoft.Xna.Framework.PlaneIntersectionType.
namespace Microsoft.Xna.Framework
{
    public enum PlaneIntersectionType
    {
        Front,
        Back,
        Intersecting,
    }
}
