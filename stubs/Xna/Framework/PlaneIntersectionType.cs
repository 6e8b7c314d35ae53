// Part of the XNA Framework stand-in (see README.md, "The stand-ins (stubs/)"): Microsoft.Xna.Framework.PlaneIntersectionType.
namespace Microsoft.Xna.Framework
{
    public enum PlaneIntersectionType
    {
        Front,
        Back,
        Intersecting,
    }
}
