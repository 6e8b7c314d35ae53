/*
 * A pickup box that carries at most one gun part, either an action or a barrel. LoadFromXml builds
 * the part from a nested drop element and hides its scene node. It also tags the box's physics
 * body with the box itself and registers a collision callback. When the body touches the player's
 * camera, the callback plays a pickup sound, adds the part to the player's inventory and marks the
 * box's scene node for deletion. WriteXml writes the layout LoadFromXml reads, nesting the part
 * only while it has a scene node.
 */
using ModShooter.GameSystem.SceneNodes;
using System.Xml;
using JigLibX.Collision;
using System.IO;
using Microsoft.Xna.Framework.Audio;
using System.Collections.Generic;
using System.Globalization;

namespace ModShooter.GameSystem.Entities
{
    class DropBox : Item
    {
        private enum DropType { ACTION, BARREL };
        /// <summary>
        /// Loaded in LoadContent and played by the collision callback on each pickup.
        /// </summary>
        private SoundEffect itemSoundEffect;
        private Item _actionOrBarrel;

        public Item actionOrBarrel
        {
            get
            {
                return _actionOrBarrel;
            }

            set
            {
                _actionOrBarrel = value;
            }
        }

        public DropBox(GameManager gameManager) : base(gameManager) 
        {
            Name = "DropBox";
        }

        public override string ToString()
        {
            return GetType().ToString() + ": " + base.ToString();
        }

        protected override void LoadContent()
        {
            itemSoundEffect = GameManager.Content.Load<SoundEffect>(@"content\audio\itempickup");
            base.LoadContent();
        }

        public override void LoadFromXml(XmlNode node)
        {
            base.LoadFromXml(node);

            // Read the dropped part: an action or barrel element, kept out of the scene
            XmlNode child = node.SelectSingleNode("drop");
            if (child != null)
            {
                XmlNode part = child.FirstChild;
                // The first child element picks the type: an element named action builds an
                // Action, and any other name builds a Barrel. The fixed constructor arguments are
                // followed by loading the part's own element. The result replaces any part held
                // before.
                _actionOrBarrel = part.Name == "action" ? (Item)new Action(GameManager, 0, 0, ammoTypeEnum.SmallBullet, itemQualityEnum.Broken)
                    : new Barrel(GameManager, barrelLengthEnum.Short, ammoTypeEnum.SmallBullet, itemQualityEnum.Broken);
                _actionOrBarrel.LoadFromXml(part);
                _actionOrBarrel.SceneNode.RemoveFromScene();
            }

            // Must give the bodies owner external data...
            ((PhysicalNode)SceneNode).Body.CollisionSkin.Owner.ExternalData = this;

            // Add this entity's collisionCallbackFn as a callback event
            ((PhysicalNode)SceneNode).Body.CollisionSkin.callbackFn += new CollisionCallbackFn(CollisionSkin_callbackFn);
        }

        /// <summary>
        /// Writes the part in a drop element when it has a scene node to write from; adding this to
        /// writtenEntities records it as saved.
        /// </summary>
        public override void WriteXml(TextWriter tw, IList<Entity> writtenEntities)
        {
            tw.WriteLine("<dropBox>");
            tw.WriteLine("<name>" + Name + "</name>");
            tw.WriteLine("<model>" + this.SceneNode.ModelPath + "</model>");
            // Coordinates use the invariant culture so the comma separators are not confused with
            // decimal commas. Scale on the next line is formatted with the current culture.
            tw.WriteLine("<position>" + this.SceneNode.Position.X.ToString(CultureInfo.InvariantCulture) + "," + this.SceneNode.Position.Y.ToString(CultureInfo.InvariantCulture) + "," + this.SceneNode.Position.Z.ToString(CultureInfo.InvariantCulture) + "</position>");
            tw.WriteLine("<scale>" + this.SceneNode.Scale + "</scale>");
            // A part whose SceneNode is null is left out, so the saved box then has no drop
            // element and loads back with no part.
            if (_actionOrBarrel != null && _actionOrBarrel.SceneNode != null)
            {
                tw.WriteLine("<drop>");
                _actionOrBarrel.WriteXml(tw, writtenEntities);
                tw.WriteLine("</drop>");
            }
            tw.WriteLine("</dropBox>");
            // The box is recorded only after its part's element has been written.
            writtenEntities.Add(this);
        }

        private bool CollisionSkin_callbackFn(CollisionSkin skin0, CollisionSkin skin1)
        {
            // The two skins can arrive in either order, so both pairings are tested. The `is
            // DropBox` test succeeds because LoadFromXml set the body's ExternalData to the box.
            // Each match plays the sound, hands the part held by this instance to the inventory
            // and flags the box's node for deletion.
            if (skin0.Owner.ExternalData is DropBox && skin1.Owner.ExternalData is FPSCamera)
            {
                itemSoundEffect.Play();

                if (_actionOrBarrel != null)
                    GameManager.SceneManager.Player.Inventory.Add(_actionOrBarrel);
                ((DropBox)skin0.Owner.ExternalData).SceneNode.ToBeDeleted = true;
            }
            if (skin1.Owner.ExternalData is DropBox && skin0.Owner.ExternalData is FPSCamera)
            {
                itemSoundEffect.Play();

                if (_actionOrBarrel != null)
                    GameManager.SceneManager.Player.Inventory.Add(_actionOrBarrel);
                ((DropBox)skin1.Owner.ExternalData).SceneNode.ToBeDeleted = true;
                
            }

            return true;
        }

    }
}
