// Part of the JigLibX stand-in (stubs/JigLibX): the sweep-and-prune collision system, as JigLibX.Collision.CollisionSystemSAP.
using System.Collections.Generic;
using Microsoft.Xna.Framework;

namespace JigLibX.Collision
{
    /// <summary>Sweep and prune: sorts the boxes along X and tests only those that overlap there.</summary>
    public class CollisionSystemSAP : CollisionSystem
    {
        internal override void FindPairs(List<CollisionSkin> list, BoundingBox[] boxes, bool[] moving, float margin,
            List<KeyValuePair<int, int>> pairs)
        {
            int[] order = new int[list.Count];
            for (int i = 0; i < order.Length; i++) order[i] = i;
            System.Array.Sort(order, (x, y) => boxes[x].Min.X.CompareTo(boxes[y].Min.X));
            for (int a = 0; a < order.Length; a++)
            {
                int i = order[a];
                for (int b = a + 1; b < order.Length; b++)
                {
                    int j = order[b];
                    if (boxes[j].Min.X > boxes[i].Max.X + margin)
                        break;
                    if ((moving[i] || moving[j]) && Overlaps(boxes[i], boxes[j], margin))
                        pairs.Add(i < j ? new KeyValuePair<int, int>(i, j) : new KeyValuePair<int, int>(j, i));
                }
            }
        }
    }
}
