// Part of the XNA Framework stand-in (see shared/STANDIN.md): Microsoft.Xna.Framework.ContainmentType.
namespace Microsoft.Xna.Framework
{
    public enum ContainmentType
    {
        Disjoint,
        Contains,
        Intersects,
    }
}
