/*
 * A warp box is an event box that also carries the path of the next level. It reads that path from
 * a nextLevel child, writes itself back as a warpBox element and records itself as written. Its
 * collision callback acts when one skin's owner is a WarpBox and the other's an FPSCamera: the
 * path WIN calls GameManager.Win, any other path is handed to the level manager to load, and the
 * player's current life and weapon are stored for the next level in both cases.
 */
using System.Xml;
using System.IO;
using System.Collections.Generic;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;

using JigLibX.Geometry;
using JigLibX.Physics;
using JigLibX.Math;
using JigLibX.Collision;

using ModShooter.GameScreens;
using XnaConsole.Console;

using ModShooter.GameSystem.SceneNodes;
using ModShooter.GameSystem.Cameras;

namespace ModShooter.GameSystem.Entities {
    internal class WarpBox : EventBox { 
        public string NextLevelPath { get; protected set; }

        public WarpBox(GameManager gameManager) : base(gameManager) {
            Name = "WarpBox";
        }
        public override void LoadFromXml(XmlNode node) {
            base.LoadFromXml(node);
            XmlNode nextLevelNode = node.SelectSingleNode("nextLevel");
            // The nextLevel child must be present; its InnerText is taken as is, with WIN meaning
            // victory.
            NextLevelPath = nextLevelNode.InnerText;
        }
        public override void WriteXml(TextWriter tw, IList<Entity> writtenEntities) {
            tw.WriteLine("<warpBox>");
            tw.WriteLine("<name>" + Name + "</name>");
            tw.WriteLine("<model>" + SceneNode.ModelPath + "</model>");
            // Position is written as comma-separated X,Y,Z, the same form the level editor builds.
            tw.WriteLine(
                "<position>" +
                SceneNode.Position.X + "," +
                SceneNode.Position.Y + "," +
                SceneNode.Position.Z + "</position>"
            );
            tw.WriteLine("<nextLevel>" + NextLevelPath + "</nextLevel>");
            tw.WriteLine("<scale>" + SceneNode.Scale + "</scale>");
            tw.WriteLine("</warpBox>");
            // Adding itself lets Level.WriteLevel skip this entity in its later passes.
            writtenEntities.Add(this);
        }
        public bool WarpBoxCollisionCallbackFn(CollisionSkin skin0, CollisionSkin skin1) {
            // Life and weapon are read before the checks so they can be carried into the next
            // level.
            int health = GameManager.SceneManager.Player.Life;
            Weapon weapon = GameManager.SceneManager.Player.CurrentWeapon;
            // The pair is tested in both orders with the same handling, since either skin may be
            // the warp box.
            if (skin0.Owner.ExternalData is WarpBox && skin1.Owner.ExternalData is FPSCamera) {
                if (((WarpBox)skin0.Owner.ExternalData).NextLevelPath == "WIN") {
                    GameManager.Win();
                }
                else {
                    GameManager.LevelManager.ToBeLoaded =
                        ((WarpBox)skin0.Owner.ExternalData).NextLevelPath;
                }
                GameManager.LevelManager.ToBeLoadedHealth = health;
                GameManager.LevelManager.ToBeLoadedWeapon = weapon;
            }
            if (skin1.Owner.ExternalData is WarpBox && skin0.Owner.ExternalData is FPSCamera) {
                if (((WarpBox)skin1.Owner.ExternalData).NextLevelPath == "WIN") {
                    GameManager.Win();
                }
                else {
                    GameManager.LevelManager.ToBeLoaded =
                        ((WarpBox)skin1.Owner.ExternalData).NextLevelPath;
                }
                GameManager.LevelManager.ToBeLoadedHealth = health;
                GameManager.LevelManager.ToBeLoadedWeapon = weapon;
            }
            // Returns true for every pair, whichever branch ran.
            return true;
        }
        protected override void Dispose(bool disposing) {
            base.Dispose(disposing);
        }
    }
}
