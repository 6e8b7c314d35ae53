/*
 * Accepts a skin only when it has an owner body that can move, so collision queries given this
 * predicate skip skins with no body and fixed bodies such as the ground.
 */
#region Using Statements

using JigLibX.Geometry;
using JigLibX.Math;
using JigLibX.Physics;
using JigLibX.Collision;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;

#endregion Using Statements

namespace Xbox360Game1
{
    class ImmovableSkinPredicate : CollisionSkinPredicate1
    {
        public override bool ConsiderSkin(CollisionSkin skin0)
        {
            if (skin0.Owner != null && skin0.Owner.Immovable == false)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

    }
}
