// Part of the JigLibX stand-in (stubs/JigLibX): the skin filter of segment tests, as JigLibX.Collision.CollisionSkinPredicate1.
namespace JigLibX.Collision
{
    /// <summary>
    /// Decides whether a skin takes part in a query such as CollisionSystem.SegmentIntersect.
    /// </summary>
    public abstract class CollisionSkinPredicate1
    {
        public abstract bool ConsiderSkin(CollisionSkin skin0);
    }
}
