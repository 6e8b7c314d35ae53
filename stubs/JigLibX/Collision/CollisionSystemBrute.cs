// Part of the JigLibX stand-in (stubs/JigLibX): the all-pairs collision system, as JigLibX.Collision.CollisionSystemBrute.
using System.Collections.Generic;
using Microsoft.Xna.Framework;

namespace JigLibX.Collision
{
    /// <summary>Tests every pair of skins.</summary>
    public class CollisionSystemBrute : CollisionSystem
    {
        internal override void FindPairs(List<CollisionSkin> list, BoundingBox[] boxes, bool[] moving, float margin,
            List<KeyValuePair<int, int>> pairs)
        {
            for (int i = 0; i < list.Count; i++)
                for (int j = i + 1; j < list.Count; j++)
                    if ((moving[i] || moving[j]) && Overlaps(boxes[i], boxes[j], margin))
                        pairs.Add(new KeyValuePair<int, int>(i, j));
        }
    }
}
