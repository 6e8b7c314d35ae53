using System.Collections.Generic;
using System.IO;
using System.Xml;
using JigLibX.Collision;
using ModShooter.GameSystem.SceneNodes;

namespace ModShooter.GameSystem.Entities
{
    /// <summary>
    /// A box in the level that does something when touched. The plain box does nothing; a subclass
    /// brings its collision callback, which is registered here when the box loads.
    /// </summary>
    internal class EventBox : Item
    {
        public EventBox(GameManager gameManager)
            : base(gameManager)
        {
            Name = "EventBox";
        }

        public override void LoadFromXml(XmlNode node)
        {
            base.LoadFromXml(node);
            if (this is WarpBox)
            {
                ((PhysicalNode)SceneNode).Body.CollisionSkin.callbackFn += new CollisionCallbackFn(((WarpBox)this).WarpBoxCollisionCallbackFn);
            }
        }

        public override void WriteXml(TextWriter tw, IList<Entity> writtenEntities)
        {
            tw.WriteLine("<eventBox>");
            tw.WriteLine("<name>" + Name + "</name>");
            tw.WriteLine("<model>" + SceneNode.ModelPath + "</model>");
            tw.WriteLine("<position>" + SceneNode.Position.X + "," + SceneNode.Position.Y + "," + SceneNode.Position.Z + "</position>");
            tw.WriteLine("<scale>" + SceneNode.Scale + "</scale>");
            tw.WriteLine("</eventBox>");
            writtenEntities.Add(this);
        }
    }
}
