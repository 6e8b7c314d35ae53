// Part of the JigLibX stand-in (stubs/JigLibX): the set of skins that collide, as JigLibX.Collision.CollisionSystem.
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using JigLibX.Geometry;

namespace JigLibX.Collision
{
    /// <summary>
    /// Holds the skins that take part in collision and segment tests. The subclasses differ only
    /// in how they find the pairs whose bounding boxes overlap.
    /// </summary>
    public abstract class CollisionSystem
    {
        protected readonly List<CollisionSkin> skins = new List<CollisionSkin>();

        /// <summary>Kept as a setting; the physics step always cuts fast moves into short steps.</summary>
        public bool UseSweepTests { get; set; }

        internal List<CollisionSkin> CollisionSkins
        {
            get { return skins; }
        }

        public virtual void AddCollisionSkin(CollisionSkin collisionSkin)
        {
            if (collisionSkin == null || skins.Contains(collisionSkin))
                return;
            skins.Add(collisionSkin);
            collisionSkin.CollisionSystem = this;
        }

        public virtual bool RemoveCollisionSkin(CollisionSkin collisionSkin)
        {
            if (!skins.Remove(collisionSkin))
                return false;
            if (collisionSkin.CollisionSystem == this)
                collisionSkin.CollisionSystem = null;
            return true;
        }

        /// <summary>
        /// Casts seg against every skin the predicate accepts (all when it is null) and gives the
        /// nearest hit: its fraction along the segment, skin, point and surface normal. On a miss
        /// the skin is null and the fraction float.MaxValue.
        /// </summary>
        public bool SegmentIntersect(out float fracOut, out CollisionSkin skinOut, out Vector3 posOut, out Vector3 normalOut,
            Segment seg, CollisionSkinPredicate1 collisionPredicate)
        {
            fracOut = float.MaxValue;
            skinOut = null;
            posOut = Vector3.Zero;
            normalOut = Vector3.Zero;
            Vector3 end = seg.GetEnd();
            BoundingBox segBox = new BoundingBox(Vector3.Min(seg.Origin, end), Vector3.Max(seg.Origin, end));
            foreach (CollisionSkin skin in skins.ToArray())
            {
                if (collisionPredicate != null && !collisionPredicate.ConsiderSkin(skin))
                    continue;
                if (!Overlaps(skin.WorldBoundingBox, segBox, 0))
                    continue;
                foreach (Primitive prim in skin.WorldPrimitives())
                {
                    float frac; Vector3 pos, normal;
                    if (prim.SegmentIntersect(out frac, out pos, out normal, seg) && frac < fracOut)
                    {
                        fracOut = frac;
                        skinOut = skin;
                        posOut = pos;
                        normalOut = normal;
                    }
                }
            }
            return skinOut != null;
        }

        internal static bool Overlaps(BoundingBox a, BoundingBox b, float margin)
        {
            return a.Min.X <= b.Max.X + margin && a.Max.X + margin >= b.Min.X
                && a.Min.Y <= b.Max.Y + margin && a.Max.Y + margin >= b.Min.Y
                && a.Min.Z <= b.Max.Z + margin && a.Max.Z + margin >= b.Min.Z;
        }

        /// <summary>
        /// Pairs of skins whose boxes overlap (within margin), of which at least one is moving
        /// (moving[i] for skins[i]).
        /// </summary>
        internal abstract void FindPairs(List<CollisionSkin> list, BoundingBox[] boxes, bool[] moving, float margin,
            List<KeyValuePair<int, int>> pairs);
    }
}
