/*
 * Models the firing mechanism of a weapon: its base fire rate, magazine size, ammo type and
 * whether it fires automatically. Both constructors go through one setup step that stores the
 * stats and builds a display name. Quality is held by the base part and scales the rates when they
 * are read, not when they are stored. LoadFromXml and WriteXml use the same element names and
 * write enums as integers, so a written action can be read back.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.IO;
using ModShooter.GameSystem.SceneNodes;

namespace ModShooter.GameSystem.Entities
{
    public class Action : WeaponPart
    {
        protected bool isAuto;
        protected int fireRate; //bullets per second
        protected int ammoCapacity; //in bullets
        protected ammoTypeEnum ammoType;

        public bool IsAuto
        {
            get { return isAuto; }
        }

        public int FireRate
        {
            // The quality modifier scales the stored rate and the cast truncates: 3 shots per
            // second at Broken quality (0.5) gives 1.5, which is read as 1.
            get { int rate = (int)(fireRate * ItemQuality.Modifier(quality));
                    // Any result below 1 is raised to 1, so callers never get a zero rate. This
                    // covers 1 shot per second at Broken and any rate with an unlisted quality,
                    // whose modifier is 0.
                    if (rate >= 1)
                        return rate;
                    return 1;
            }
        }

        public int AmmoCapacity
        {
            // Unlike FireRate there is no lower bound: 10 rounds at Poor (0.75) gives 7, and 1
            // round at Broken gives 0.
            get { return (int)(ammoCapacity * ItemQuality.Modifier(quality)); }
        }

        public ammoTypeEnum AmmoType
        {
            get { return this.ammoType; }
        }

        public Action(GameManager gameManager, int fireRate, int ammoCapacity, ammoTypeEnum ammoType, itemQualityEnum quality)
            : base(gameManager, quality)
        {
            // This overload sets the auto flag to false.
            Construct(fireRate, ammoCapacity, ammoType, quality, false);
        }

        public Action(GameManager gameManager, int fireRate, int ammoCapacity, ammoTypeEnum ammoType, itemQualityEnum quality, bool isAuto)
            : base(gameManager, quality)
        {
            Construct(fireRate, ammoCapacity, ammoType, quality, isAuto);
        }

        /// <summary>
        /// The quality argument is not stored here, because the WeaponPart constructor has already
        /// set the field. The name is built last because it reads the fields assigned above.
        /// </summary>
        private void Construct(int fireRate, int ammoCapacity, ammoTypeEnum ammoType, itemQualityEnum quality, bool isAuto)
        {

            this.ammoType = ammoType;
            this.fireRate = fireRate;
            this.ammoCapacity = ammoCapacity;
            this.isAuto = isAuto;
            this.Name = CreateName();
        }

        private string CreateName()
        {
            // There is no space after Auto, so a Good automatic large-bullet action is named "Good
            // AutoRifle Action".
            return this.quality + " " + (this.isAuto ? "Auto" : "") + global::ModShooter.GameSystem.Entities.AmmoType.ToString(ammoType) + " Action";
        }

        public override void LoadFromXml(XmlNode node)
        {
            //First we create a physical node
                //Try to load model path
                XmlNode modelNode = node.SelectSingleNode("model");
                string modelPath = modelNode.InnerText;
            
            // The node is created and initialized, the entity is registered with the scene
            // manager, and then the SceneNode setter links the two both ways.
            PhysicalNode itemNode = this.GameManager.SceneManager.CreatePhysicalNode(modelPath);
                    itemNode.Initialize();
                    this.GameManager.SceneManager.Add(this);
                    this.SceneNode = itemNode;
                    SceneNode.ModelPath = modelPath;
                
                    //Get the name
                    XmlNode nameNode = node.SelectSingleNode("name");
                    // The stored name replaces the one the constructor built and is not rebuilt
                    // from the stats loaded below.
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
                        // A missing position element, fewer than three comma-separated parts or an
                        // unparsable number all come out as this one exception.
                        throw new FormatException("Bad format of action position.");
                    }

                    //Get the scale
                    XmlNode scaleNode = node.SelectSingleNode("scale");
                    SceneNode.Scale = float.Parse(scaleNode.InnerText);
                    
                //Now we load the specific action properties
                    //First fire rate
                    XmlNode fireRateNode = node.SelectSingleNode("fireRate");
                    this.fireRate = int.Parse(fireRateNode.InnerText);

                    //Ammo capacity
                    XmlNode ammoCapacityNode = node.SelectSingleNode("ammoCapacity");
                    this.ammoCapacity = int.Parse(ammoCapacityNode.InnerText);
                  
                    //Ammo type
                    XmlNode ammoTypeNode = node.SelectSingleNode("ammoType");
                    // The integer is cast without a range check, so a value outside the enum is
                    // kept as it is.
                    this.ammoType = (ammoTypeEnum)int.Parse(ammoTypeNode.InnerText);
                    
                    //Quality
                    XmlNode qualityNode = node.SelectSingleNode("quality");
                    this.quality = (itemQualityEnum)int.Parse(qualityNode.InnerText);
        }

        public override void WriteXml(TextWriter tw, IList<Entity> writtenEntities)
        {
            tw.WriteLine("<action>");
            
            tw.WriteLine("<name>" + this.Name + "</name>");
            tw.WriteLine("<model>" + SceneNode.ModelPath + "</model>");
            tw.WriteLine("<position>" + SceneNode.Position.X + "," + SceneNode.Position.Y + "," + SceneNode.Position.Z + "</position>");
            tw.WriteLine("<scale>" + SceneNode.Scale + "</scale>");
            
            tw.WriteLine("<fireRate>" + fireRate + "</fireRate>");
            tw.WriteLine("<ammoCapacity>" + ammoCapacity + "</ammoCapacity>");
            tw.WriteLine("<ammoType>" + (int)ammoType + "</ammoType>");
            tw.WriteLine("<quality>" + (int)quality + "</quality>");
            
            tw.Write("</action>");
            writtenEntities.Add(this);
        }
    }
}
