/*
 * Base for objects that can be placed in the scene and saved. An item loads its model, name,
 * position and scale from XML into a physical scene node and registers itself with the scene
 * manager. The load ties the node's physics body back to the item so a collision can be traced to
 * it. WriteXml emits the same elements that LoadFromXml reads.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using Microsoft.Xna.Framework;
using ModShooter.GameSystem.Agents;
using ModShooter.GameSystem.SceneNodes;
using ModShooter.GameSystem.PhysicsHelpers;

namespace ModShooter.GameSystem.Entities
{
    public class Item : Entity
    {
        public Item(GameManager gameManager)
            : base(gameManager)
        {
            Name = "Item";
        }

        public override string ToString()
        {
            // GetType gives the runtime type, so a subclass prints its own full type name, for
            // example "ModShooter.GameSystem.Entities.Item: Crate".
            return this.GetType().ToString() + ": " + base.ToString();
        }

        public override void LoadFromXml(XmlNode node)
        {
            //First we create a physical node
                //Try to load model path
                XmlNode modelNode = node.SelectSingleNode("model");
                string modelPath = modelNode.InnerText;

            PhysicalNode itemNode = this.GameManager.SceneManager.CreatePhysicalNode(modelPath);
            itemNode.Initialize();
            GameManager.SceneManager.Add(this);
            this.SceneNode = itemNode;
            SceneNode.ModelPath = modelPath;
                
                    //Get the name
                    XmlNode nameNode = node.SelectSingleNode("name");
                    this.Name = nameNode.InnerText;                

                    //Get the position
                    XmlNode positionNode;
                    string[] positionCoords;
                    try
                    {
                        positionNode = node.SelectSingleNode("position");
                        // Position is "x,y,z". float.Parse uses the current culture, which the
                        // game sets to the invariant one.
                        positionCoords = positionNode.InnerText.Split(',');
                        itemNode.Position = new Vector3(float.Parse(positionCoords[0]), float.Parse(positionCoords[1]),
                            float.Parse(positionCoords[2]));
                    }
                    catch
                    {
                        // A missing element, fewer than three parts and bad numbers all end up as
                        // this one exception.
                        throw new FormatException("Bad format of item position.");
                    }

                    //Get the scale
                    XmlNode scaleNode = node.SelectSingleNode("scale");
                    // After the scale is set, the physics body's collision-skin owner gets this
                    // item as its external data, so a collision can be mapped back to the entity.
                    SceneNode.Scale = float.Parse(scaleNode.InnerText);
            (SceneNode as PhysicalNode).Body.CollisionSkin.Owner.ExternalData = this;
        }

        public override void WriteXml(TextWriter tw, IList<Entity> writtenEntities)
        {
            tw.WriteLine("<item>");
            
            tw.WriteLine("<name>" + this.Name + "</name>");
            tw.WriteLine("<model>" + SceneNode.ModelPath + "</model>");
            tw.WriteLine("<position>" + SceneNode.Position.X + "," 
                + SceneNode.Position.Y + "," + SceneNode.Position.Z + "</position>");
            tw.WriteLine("<scale>" + SceneNode.Scale + "</scale>");

            // Unlike the weapon parts, the closing tag here ends with a newline. The item is added
            // to the written list after its elements.
            tw.WriteLine("</item>");
            writtenEntities.Add(this);
        }
    }
}
