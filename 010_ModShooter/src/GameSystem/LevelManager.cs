/*
 * Loads levels in a deferred way. A caller sets ToBeLoaded, and optionally ToBeLoadedHealth and
 * ToBeLoadedWeapon, and the next Update performs the load and clears the request. LoadLevel
 * removes every entity and scene node, builds a new Level from the XML root, then applies the
 * carried health and weapon to the player. ToBeLoadedWeapon is cleared only after the level is
 * read, so anything that checks it while loading still sees it.
 */
using System.Collections.Generic;
using ModShooter.GameSystem.Entities;
using Microsoft.Xna.Framework;
using ModShooter.GameSystem.SceneNodes;
using System.Xml;

namespace ModShooter.GameSystem
{
    public class LevelManager : GameComponent
    {
        public GameManager GameManager { get; private set; }
        public Level CurrentLevel { get; private set; }
        public string ToBeLoaded { get; set; }
        public int ToBeLoadedHealth { get; set; }
        public Weapon ToBeLoadedWeapon { get; set; }

        public LevelManager(GameManager gameManager)
            : base(gameManager.Game)
        {
            this.GameManager = gameManager;
            CurrentLevel = null;
            // A value of -1 means no health is carried over.
            ToBeLoadedHealth = -1;
        }

        public override void Update(GameTime gameTime)
        {
            if (ToBeLoaded != null && ToBeLoaded != "")
            {
                LoadLevel(ToBeLoaded);
                // The request is cleared to "" rather than null, and both count as no request.
                ToBeLoaded = "";
            }
            base.Update(gameTime);
        }

        public void LoadLevel(string level)
        {
            // The file is read first, so a level that can't be read leaves the current one as it is.
            XmlDocument doc = new XmlDocument();
            // A null resolver keeps the document from fetching external DTDs or entities.
            doc.XmlResolver = null;
            doc.Load(level);
            List<Entity> oldEntities = GameManager.SceneManager.GetEntities();
            for (int i = 0; i < oldEntities.Count; i++)
            {
                GameManager.SceneManager.Remove(oldEntities[i]);
            }
            List<SceneNode> oldSceneNodes = GameManager.SceneManager.GetSceneNodes();
            for (int j = 0; j < oldSceneNodes.Count; j++)
            {
                oldSceneNodes[j].RemoveFromScene();
            }
            CurrentLevel = new Level(GameManager);
            CurrentLevel.LoadFromXml(doc.DocumentElement);
            // Only positive values are applied, so a carried health of 0 or -1 keeps the life the
            // level file set.
            if (ToBeLoadedHealth > 0)
            {
                GameManager.SceneManager.Player.Life = ToBeLoadedHealth;
            }
            if (ToBeLoadedWeapon != null)
            {
                // EquipWeapon returns false if the weapon isn't in the player's inventory, and
                // that result isn't checked here.
                GameManager.SceneManager.Player.EquipWeapon(ToBeLoadedWeapon);
            }
            ToBeLoadedHealth = -1;
            ToBeLoadedWeapon = null;
        }
    }
}
