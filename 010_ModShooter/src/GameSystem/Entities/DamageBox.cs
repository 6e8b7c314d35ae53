using System.Collections.Generic;
using System.IO;
using System.Xml;
using JigLibX.Collision;
using ModShooter.GameSystem.SceneNodes;

namespace ModShooter.GameSystem.Entities
{
    /// <summary>
    /// A trap: the player who touches it takes its damage, and the box is used up.
    /// </summary>
    class DamageBox : Item
    {
        int damageAmount;

        public DamageBox(GameManager gameManager)
            : base(gameManager)
        {
            Name = "DamageBox";
        }

        public override void LoadFromXml(XmlNode node)
        {
            base.LoadFromXml(node);

            // The damage element is required: if it is missing, SelectSingleNode returns null and
            // this read throws, and text that is not an integer makes int.Parse throw.
            damageAmount = int.Parse(node.SelectSingleNode("damage").InnerText);

            ((PhysicalNode)SceneNode).Body.CollisionSkin.callbackFn += new CollisionCallbackFn(CollisionSkin_callbackFn);
        }

        public override void WriteXml(TextWriter tw, IList<Entity> writtenEntities)
        {
            tw.WriteLine("<damageBox>");
            tw.WriteLine("<name>" + Name + "</name>");
            tw.WriteLine("<model>" + SceneNode.ModelPath + "</model>");
            tw.WriteLine("<position>" + SceneNode.Position.X + "," + SceneNode.Position.Y + "," + SceneNode.Position.Z + "</position>");
            tw.WriteLine("<scale>" + SceneNode.Scale + "</scale>");
            tw.WriteLine("<damage>" + damageAmount + "</damage>");
            tw.WriteLine("</damageBox>");
            writtenEntities.Add(this);
        }

        /// <summary>
        /// Either skin order can arrive, so both are checked.
        /// </summary>
        private bool CollisionSkin_callbackFn(CollisionSkin skin0, CollisionSkin skin1)
        {
            if ((skin0.Owner.ExternalData == this && skin1.Owner.ExternalData is FPSCamera) ||
                (skin1.Owner.ExternalData == this && skin0.Owner.ExternalData is FPSCamera))
            {
                // The callback can fire again before the node is removed, so checking ToBeDeleted
                // first means the damage is taken only on the first contact.
                if (!SceneNode.ToBeDeleted)
                    GameManager.SceneManager.Player.TakeDamage(damageAmount);
                SceneNode.ToBeDeleted = true;
            }
            // Returns true for every pair, including ones without the player, so this callback
            // never filters a contact out.
            return true;
        }
    }
}
