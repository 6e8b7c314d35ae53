using System.Collections.Generic;
using System.IO;
using System.Xml;
using JigLibX.Collision;
using ModShooter.GameSystem.SceneNodes;

namespace ModShooter.GameSystem.Entities
{
    /// <summary>
    /// An enemy's shot. It hurts the player it touches, and it goes at its first touch of anything.
    /// </summary>
    class Bullet : Item
    {
        int damageAmount;

        public Bullet(GameManager gameManager)
            : base(gameManager)
        {
            Name = "Bullet";
        }

        public override void LoadFromXml(XmlNode node)
        {
            base.LoadFromXml(node);
            damageAmount = int.Parse(node.SelectSingleNode("damage").InnerText);
            ((PhysicalNode)SceneNode).Body.CollisionSkin.callbackFn += new CollisionCallbackFn(CollisionSkin_callbackFn);
        }

        /// <summary>
        /// A shot is no level object, so nothing of it is written.
        /// </summary>
        public override void WriteXml(TextWriter tw, IList<Entity> writtenEntities)
        {
        }

        private bool CollisionSkin_callbackFn(CollisionSkin skin0, CollisionSkin skin1)
        {
            if (!SceneNode.ToBeDeleted && (skin0.Owner.ExternalData is FPSCamera || skin1.Owner.ExternalData is FPSCamera))
            {
                GameManager.SceneManager.Player.TakeDamage(damageAmount);
            }
            SceneNode.ToBeDeleted = true;
            // No bounce: the shot is gone.
            return false;
        }
    }
}
