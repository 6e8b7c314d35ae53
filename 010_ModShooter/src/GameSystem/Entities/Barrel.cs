/*
 * Models a weapon barrel, defined by its length class, the ammo type it takes and its quality. The
 * constructor stores the stats and builds a display name. LoadFromXml instead creates and
 * registers a physical scene node and reads every field from child elements. WriteXml writes the
 * same elements with enums as integers, so the two round-trip.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.IO;
using ModShooter.GameSystem.SceneNodes;

namespace ModShooter.GameSystem.Entities
{
    public class Barrel : WeaponPart
    {
        protected barrelLengthEnum length;
        protected ammoTypeEnum ammoType;

        public barrelLengthEnum Length
        {
            get { return this.length; }
        }

        public ammoTypeEnum AmmoType
        {
            get {return this.ammoType; }
        }

        public Barrel(GameManager gameManager, barrelLengthEnum length, ammoTypeEnum ammoType, itemQualityEnum quality)
            : base(gameManager, quality)
        {
            this.length = length;
            this.ammoType = ammoType;
            // This runs after both fields and the base quality are set, because the name reads all
            // three.
            Name = CreateName();
        }

        private string CreateName()
        {
            // Enum names are used as they stand, so a Poor long large-bullet barrel is named "Poor
            // Long Rifle Barrel".
            return this.quality + " " + this.length + " " + global::ModShooter.GameSystem.Entities.AmmoType.ToString(ammoType) + " Barrel";
        }

        public override void LoadFromXml(XmlNode node)
        {
            //First we create a physical node
            //Try to load model path
            XmlNode modelNode = node.SelectSingleNode("model");
            string modelPath = modelNode.InnerText;

            PhysicalNode itemNode = this.GameManager.SceneManager.CreatePhysicalNode(modelPath);
            itemNode.Initialize();
            this.GameManager.SceneManager.Add(this);
            this.SceneNode = itemNode;
            SceneNode.ModelPath = modelPath;

            //Get the name
            XmlNode nameNode = node.SelectSingleNode("name");
            // The loaded name overrides the generated one and is not rebuilt from the fields read
            // afterwards.
            this.Name = nameNode.InnerText;

            //Get the position
            XmlNode positionNode;
            string[] positionCoords;
            try
            {
                positionNode = node.SelectSingleNode("position");
                positionCoords = positionNode.InnerText.Split(',');
                itemNode.Position = new Microsoft.Xna.Framework.Vector3(float.Parse(positionCoords[0]), float.Parse(positionCoords[1]),
                    float.Parse(positionCoords[2]));
            }
            catch
            {
                // Any failure in reading the three comma-separated coordinates, including a
                // missing element, is reported only as this exception.
                throw new FormatException("Bad format of barrel position.");
            }

            //Get the scale
            XmlNode scaleNode = node.SelectSingleNode("scale");
            SceneNode.Scale = float.Parse(scaleNode.InnerText);

            //Now we load the specific barrel properties
            //length
            XmlNode lengthNode = node.SelectSingleNode("length");
            // Length, ammo type and quality are stored as the enums' integer values, matching what
            // WriteXml emits.
            this.length = (barrelLengthEnum)int.Parse(lengthNode.InnerText);

            //ammoType
            XmlNode ammoTypeNode = node.SelectSingleNode("ammoType");
            this.ammoType = (ammoTypeEnum)int.Parse(ammoTypeNode.InnerText);

            //Quality
            XmlNode qualityNode = node.SelectSingleNode("quality");
            this.quality = (itemQualityEnum)int.Parse(qualityNode.InnerText);
        }

        public override void WriteXml(TextWriter tw, IList<Entity> writtenEntities)
        {
            tw.WriteLine("<barrel>");

            tw.WriteLine("<name>" + this.Name + "</name>");
            tw.WriteLine("<model>" + SceneNode.ModelPath + "</model>");
            tw.WriteLine("<position>" + SceneNode.Position.X + "," + SceneNode.Position.Y + "," + SceneNode.Position.Z + "</position>");
            tw.WriteLine("<scale>" + SceneNode.Scale + "</scale>");

            tw.WriteLine("<length>" + (int)length + "</length>");
            tw.WriteLine("<ammoType>" + (int)ammoType + "</ammoType>");
            tw.WriteLine("<quality>" + (int)quality + "</quality>");

            // The closing tag ends without a newline, and the entity is recorded as written only
            // after all its elements are out.
            tw.Write("</barrel>");
            writtenEntities.Add(this);
        }
    }
}
