using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using JigLibX.Math;
using JigLibX.Geometry;
using JigLibX.Physics;
using System.Xml;
using ModShooter.GameSystem;
using ModShooter.GameSystem.SceneNodes;
using JigLibX.Collision;
using P = JigLibX.Physics;
using C = JigLibX.Collision;
using Microsoft.Xna.Framework.Audio;

namespace ModShooter.GameSystem.Entities
{
    class HealthBox : Item
    {
        int healthAmount;
        SoundEffect healthSoundEffect;

        /// <summary>
        /// Health Box entity
        /// </summary>
        public HealthBox(GameManager gameManager)
            : base(gameManager)
        {
            Name = "HealthBox";
            healthAmount = 0;
        }

        public override string ToString()
        {
            return this.GetType().ToString() + ": " + base.ToString();
        }

        protected override void LoadContent()
        {
            healthSoundEffect = GameManager.Content.Load<SoundEffect>(@"content\audio\health1");
            
            base.LoadContent();
        }

        /// <summary>
        /// Load the Entity attributes from the node
        /// </summary>
        /// <param name="node">an XmlNode data element from the TWXE file</param>
        public override void LoadFromXml(XmlNode node)
        {
            // load the default entity attributes
            base.LoadFromXml(node);

            // load the NONDEFAULT attributes
            XmlNode healthNode = node.SelectSingleNode("health");

            // only parse values that are different from the defaults
            if (healthNode != null)
                healthAmount = int.Parse(healthNode.InnerText);

            // get the collision skin for the new HealthBox	
            CollisionSkin healthBoxCollisionSkin = ((PhysicalNode)SceneNode).Body.CollisionSkin;
            // The handler is added on every load, so loading the same box twice registers it twice
            // and heals twice per contact.
            healthBoxCollisionSkin.callbackFn += new C.CollisionCallbackFn(CollisionSkin_callbackFn);

        }


        /// <summary>
        /// Write the game object into an XmlNode data element for saving to XML file
        /// </summary>
        /// <param name="tw">the writer the XML is written to</param>
        public override void WriteXml(System.IO.TextWriter tw, IList<Entity> writtenEntities)
        {
            tw.WriteLine("<healthBox>");

            // write the default Entity data elements
            tw.WriteLine("<name>" + Name + "</name>");
            tw.WriteLine("<model>" + SceneNode.ModelPath + "</model>");
            tw.WriteLine("<position>" + SceneNode.Position.X + "," + SceneNode.Position.Y + "," + SceneNode.Position.Z + "</position>");
            tw.WriteLine("<scale>" + SceneNode.Scale + "</scale>");

            tw.WriteLine("<health>" + healthAmount + "</health>");

            tw.WriteLine("</healthBox>");

            // Records this entity as written so the caller can track which entities are already
            // saved.
            writtenEntities.Add(this);
        }

        /// <summary>
        /// Heals the player, plays the health sound and removes the box when the player touches it
        /// </summary>
        /// <param name="skin0">the skin that you want to give a callback to when they collide</param>
        /// <param name="skin1">the skin that you want to give a callback to when they collide</param>
        /// <returns>if the bodies should collide, or just ignore and pass through each other</returns>
        private bool CollisionSkin_callbackFn(C.CollisionSkin skin0, C.CollisionSkin skin1)
        {
            // Both orderings are checked because JigLibX may pass the box as either skin.
            if (skin0.Owner.ExternalData is HealthBox &&   skin1.Owner.ExternalData is FPSCamera)
            {
                // The amount comes from the box that was hit, which need not be this instance.
                GameManager.SceneManager.Player.Life += ((HealthBox)skin0.Owner.ExternalData).healthAmount;
                // The HUD heal effect is set to last 10 frames.
                GameManager.HUD.HealFrameCounter = 10;
                healthSoundEffect.Play();
                ((HealthBox)skin0.Owner.ExternalData).SceneNode.ToBeDeleted = true;
            }
            if (skin1.Owner.ExternalData is HealthBox && skin0.Owner.ExternalData is FPSCamera)
            {
                GameManager.SceneManager.Player.Life += ((HealthBox)skin1.Owner.ExternalData).healthAmount;
                GameManager.HUD.HealFrameCounter = 10;
                healthSoundEffect.Play();
                ((HealthBox)skin1.Owner.ExternalData).SceneNode.ToBeDeleted = true;
            }
            // Returning true keeps the box as a solid collider rather than letting bodies pass
            // through it.
            return true;
        }	

        
    }
}
