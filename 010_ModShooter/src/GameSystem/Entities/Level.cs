/*
 * Loads a level from an XML node and writes the current scene back out as XML. LoadFromXml needs a
 * levelModel child, whose content path is loaded as the model and wrapped in a LevelNode added to
 * the scene manager, and an entities child, whose children are turned into entities by tag name.
 * WriteLevel rebuilds that layout by hand from the scene manager's entities, reusing the model
 * path kept from loading, and passes a shared list of written entities so none is written twice.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

using ModShooter.GameSystem.Cameras;
using ModShooter.GameSystem.SceneNodes;

using XnaConsole.Console;
using System.Xml;
using System.IO;

namespace ModShooter.GameSystem.Entities {
    public class Level : Entity {
        public Model Model { get; set; }

        /// <summary>
        /// Kept from LoadFromXml so that WriteLevel can emit the same levelModel element.
        /// </summary>
        private string levelModelPath;
        private TextWriter tw = null;

        public Level(GameManager gameManager) : base(gameManager) {
        }

        public override void LoadFromXml(XmlNode levelXml) {

            // Either required child throws ArgumentException when absent; the model is loaded and
            // placed in the scene before any entity is read.
            XmlNode modelNode = levelXml.SelectSingleNode("levelModel");
            if (modelNode == null) {
                throw new ArgumentException("Level must have a \"levelModel\" child.");
            }
            levelModelPath = modelNode.InnerText;
            Model = GameManager.Content.Load<Model>(levelModelPath);

            // Load map model to the scene graph
            SceneNode = new LevelNode(GameManager, Model);
            GameManager.SceneManager.Add(SceneNode);

            XmlNode entitiesNode = levelXml.SelectSingleNode("entities");
            if (entitiesNode == null) {
                throw new ArgumentException("Level must have an \"entities\" child.");
            }
            // Entities load next; afterwards this Level is set as ExternalData on the level body's
            // collision skin owner, so collision callbacks can recognise the level from a skin the
            // way WarpBox reads ExternalData.
            loadEntities(entitiesNode);

            ((LevelNode)SceneNode).Body.CollisionSkin.Owner.ExternalData = this;
        }

        private void loadEntities(XmlNode entities) {
            // The player already exists in the scene manager and is filled in from the player
            // node, not created; the other kinds follow in a fixed order: enemies, items, weapons,
            // actions, barrels, then event, warp, damage, drop and health boxes.
            XmlNode playerXml = entities.SelectSingleNode("player");
            GameManager.SceneManager.Player.LoadFromXml(playerXml);
            
            XmlNodeList enemyList = entities.SelectNodes("enemy");
            // Each entity is built with the GameManager and then loads its own node; the loop
            // keeps no reference to it.
            foreach (XmlNode itemNode in enemyList) {
                Enemy enemy = new Enemy(GameManager);
                enemy.LoadFromXml(itemNode);
            }
            
            XmlNodeList itemList = entities.SelectNodes("item");
            foreach (XmlNode itemNode in itemList) {
                Item item = new Item(GameManager);
                item.LoadFromXml(itemNode);
            }

            XmlNodeList weaponList = entities.SelectNodes("weapon");
            foreach (XmlNode itemNode in weaponList) {
                Weapon weapon = new Weapon(GameManager);
                weapon.LoadFromXml(itemNode);
            }

            XmlNodeList actionList = entities.SelectNodes("action");
            foreach (XmlNode itemNode in actionList) {
                // Action here resolves to the entity type in this namespace, which takes
                // precedence over System.Action; the numeric, ammo and quality arguments are fixed
                // values given before the node is loaded.
                Action action = new Action(GameManager, 0,0,ammoTypeEnum.SmallBullet, itemQualityEnum.Broken);
                action.LoadFromXml(itemNode);
            }

            XmlNodeList barrelList = entities.SelectNodes("barrel");
            foreach (XmlNode barrelNode in barrelList) {
                // Barrels likewise get fixed constructor arguments before reading their node.
                Barrel barrel = new Barrel(GameManager, barrelLengthEnum.Short, ammoTypeEnum.SmallBullet, itemQualityEnum.Broken);
                barrel.LoadFromXml(barrelNode);
            }

            XmlNodeList eventBoxList = entities.SelectNodes("eventBox");
            foreach (XmlNode eventBoxNode in eventBoxList) {
                EventBox eb = new EventBox(GameManager);
                eb.LoadFromXml(eventBoxNode);
            }

            XmlNodeList warpBoxList = entities.SelectNodes("warpBox");
            foreach (XmlNode warpBoxNode in warpBoxList) {
                WarpBox wb = new WarpBox(GameManager);
                wb.LoadFromXml(warpBoxNode);
            }

            XmlNodeList damageBoxList = entities.SelectNodes("damageBox");
            foreach (XmlNode damageBoxNode in damageBoxList) {
                DamageBox db = new DamageBox(GameManager);
                db.LoadFromXml(damageBoxNode);
            }

            XmlNodeList dropBoxList = entities.SelectNodes("dropBox");
            foreach (XmlNode dropBoxNode in dropBoxList) {
                DropBox db = new DropBox(GameManager);
                db.LoadFromXml(dropBoxNode);
            }

            XmlNodeList healthBoxList = entities.SelectNodes("healthBox");
            foreach (XmlNode healthBoxNode in healthBoxList) {
                HealthBox hb = new HealthBox(GameManager);
                hb.LoadFromXml(healthBoxNode);
            }

        }

        public void WriteLevel(String filename) {
            // The file is written as plain text; levelModel uses Write, so it shares a line with
            // the entities opening tag.
            tw = new StreamWriter(filename);
            // Every WriteXml receives this list, and an entity already in it is skipped at top
            // level; WarpBox, for example, adds itself after writing.
            IList<Entity> writtenEntities = new List<Entity>();
            tw.WriteLine("<?xml version=\"1.0\" encoding=\"utf-8\" ?>");
            tw.WriteLine("<level>");

            tw.Write("<levelModel>");
            tw.Write(levelModelPath);
            tw.Write("</levelModel>");


            tw.WriteLine("<entities>");
            
            // The player is written first, so it leads the entities element.
            GameManager.SceneManager.Player.WriteXml(tw, writtenEntities);

            // The first pass leaves out Action and Barrel so that other entities' WriteXml calls
            // can add them to writtenEntities first; the second pass then writes only the parts
            // still unlisted.
            foreach(Entity e in GameManager.SceneManager.GetEntities()) {
                if(!( e is Action || e is Barrel ) && !writtenEntities.Contains(e) ) {
                    e.WriteXml(tw, writtenEntities);
                }
            }
            foreach (Entity e in GameManager.SceneManager.GetEntities()) {
                if (e is Action || e is Barrel) {
                    if (!writtenEntities.Contains(e)) {
                        e.WriteXml(tw, writtenEntities);
                    }
                }
            }

            tw.WriteLine("</entities>");
            tw.WriteLine("</level>");
            // Closing flushes the writer and releases the file.
            tw.Close();

            return;
        }
    }
}
