using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using System.Xml;
using ModShooter.GameSystem.Agents;
using Microsoft.Xna.Framework.Graphics;
using ModShooter.GameSystem.SceneNodes;
using Microsoft.Xna.Framework.Audio;
using ModShooter.GameSystem.PhysicsHelpers;
using System.IO;

namespace ModShooter.GameSystem.Entities
{
    /// <summary>
    /// A firearm built from one action and one barrel. Its stats are computed once, at
    /// construction.
    /// </summary>
    public class Weapon : Item
    {
        private const int pelletsPerShotgun = 8;

        /// <summary>
        /// Computed from the action and barrel, by that constructor and by LoadFromXml. The default
        /// constructor leaves them at 0.
        /// </summary>
        protected int fireRate; //total fire rate with respect to action and barrel
        protected int ammoCapacity; //total ammo capacity with respect to action and barrel
        protected int damage; //damage with respect to action and barrel

        protected Action action;
        protected Barrel barrel;
        private TimeSpan lastShootTime;
        private int ammo;
        private bool isAuto;

        private SoundEffect fireSound;
        private SoundEffect clickSound;

        public int FireRate
        {
            get { return this.fireRate; }
        }

        public int AmmoCapacity
        {
            get { return this.ammoCapacity; }
        }

        public int Damage
        {
            get { return this.damage; }
        }

        public Action Action
        {
            get { return this.action; }
        }

        public Barrel Barrel
        {
            get { return this.barrel; }
        }

        public int Ammo
        {
            get { return this.ammo; }
        }

        public bool IsAuto
        {
            get { return this.isAuto; }
        }

        public Weapon(GameManager gameManager)
            : base(gameManager)
        {
            Name = "Useless Weapon";
        }
        
        public Weapon(GameManager gameManager, Action action, Barrel barrel)
            : base(gameManager)
        {
            // On a mismatch, stats stay 0 and action stays null. A later Fire or CreateName would
            // then throw.
            if (action.AmmoType != barrel.AmmoType)
            {
                Name = "Incompatible types!";
                return;
            }
            fireRate = action.FireRate;
            ammoCapacity = action.AmmoCapacity;
            // Uses the action's quality only; the barrel's quality has no effect. The result is
            // truncated to an int.
            damage = (int)(AmmoType.Damage(action.AmmoType) * ItemQuality.Modifier(action.Quality) * BarrelLength.DamageMod(barrel.Length));
            this.action = action;
            this.barrel = barrel;
            // isAuto is still false here, because it is assigned below. The name therefore never
            // includes "Auto".
            Name = CreateName();
            ammo = this.AmmoCapacity;
            isAuto = this.action.IsAuto;
        }

        private string CreateName()
        {
            return (isAuto?"Auto":"") + AmmoType.ToString(action.AmmoType);
        }

        protected override void LoadContent()
        {
            fireSound = this.GameManager.Content.Load<SoundEffect>("Content/Audio/gunshot1");
            clickSound = this.GameManager.Content.Load<SoundEffect>("Content/Audio/gunClick");
            base.LoadContent();
        }

        /// <summary>
        /// Whether or not this weapon can fire at the current time
        /// It does not take into account having neough bullets in the chamber
        /// </summary>
        /// <param name="gameTime">Current game time</param>
        /// <param name="firstClick">Whether or not this is the first call to CanIShootNow this click</param>
        /// <returns>True if the weapon can be fired</returns>
        public bool CanIShootNow(GameTime gameTime, bool firstClick)
        {
            // Shots must be spaced more than 1000 / fireRate ms apart. At 4 shots per second that
            // is over 250 ms. A fireRate of 0, as with the default constructor, gives infinity and
            // firing is never allowed.
            if (gameTime.TotalRealTime.TotalMilliseconds - lastShootTime.TotalMilliseconds > (1000f / this.fireRate))
                if (this.isAuto || firstClick)
                    return true;
            
            return false;
        }

        /// <summary>
        /// Tries to fire the weapon, takes fireRate into account
        /// </summary>
        /// <param name="gameTime">Current game time</param>
        /// <param name="firstClick">Whether or not this is the first call to CanIShootNow this click</param>
        /// <returns>True if fire was succesful</returns>
        public bool FireWeapon(GameTime gameTime, bool firstClick)
        {
            // The timing check runs first, so an empty weapon clicks at most once per fire
            // interval.
            if (!CanIShootNow(gameTime, firstClick)) return false;
            
            if (ammo <= 0)
            { 
                clickSound.Play();
                return false;
            }

            // The time is only recorded on a real shot, so dry clicks do not reset the fire-rate
            // timer.
            lastShootTime = gameTime.TotalRealTime; //Saves the shoot time to make fire rate code work.
            PlayFireSound();

            // One ammo is used per trigger pull, even for a shotgun's 8 pellets.
            ammo--;

            if (this.Action.AmmoType == ammoTypeEnum.Shotgun)
            {
                // Shotguns shoot several pellets instead of 1
                Vector3 cameraDir = GameManager.SceneManager.Camera.CameraTarget - GameManager.SceneManager.Camera.Position;
                cameraDir.Normalize();
                // Bullets start 4 units ahead of the camera along the view direction.
                Vector3 spawn = GameManager.SceneManager.Camera.Position + 4f*cameraDir;            
                for (int i = 0; i < pelletsPerShotgun; i++)
                {
                    HitscanBullet pel = new HitscanBullet(this.GameManager, damage);
                    // Pellets use a higher Accuracy value than single bullets (20 vs 3), and each
                    // pellet gets the full weapon damage.
                    pel.Accuracy = 20;
                    pel.Fire(spawn, cameraDir);
                }
                GC.Collect();
            }
            else
            {
                HitscanBullet bull = new HitscanBullet(this.GameManager, damage);
                bull.Accuracy = 3;
                Vector3 cameraDir = GameManager.SceneManager.Camera.CameraTarget - GameManager.SceneManager.Camera.Position;
                cameraDir.Normalize();
                Vector3 spawn = GameManager.SceneManager.Camera.Position + 4f*cameraDir;
                bull.Fire(spawn, cameraDir);
            }

            return true;
        }

        /// <summary>
        /// Sets the ammo to the ammoCapacity
        /// </summary>
        public void Reload()
        {
            ammo = this.AmmoCapacity;
        }

        /// <summary>
        /// Shows it, and enables it again
        /// </summary>
        public void Equip()
        {
            // Equipping always uses this fixed model and scale, replacing whatever SceneNode was
            // loaded. Physics is turned off on it.
            PhysicalNode equippedNode = this.GameManager.SceneManager.CreatePhysicalNode("Content/Models/mauser2");
            equippedNode.Scale = 0.05f;
            equippedNode.Initialize();
            equippedNode.PhysicsEnabled = false;
            SceneNode = equippedNode;
            SceneNode.ModelPath = "Content/Models/mauser2";
            this.GameManager.SceneManager.Add(this);
        }

        /// <summary>
        /// Hides the weapon, and doesn't enable updates for it
        /// </summary>
        public void Dequip()
        {
            // Dequip assumes Equip or a load has set SceneNode, otherwise it throws.
            this.GameManager.SceneManager.Remove(this);
            SceneNode.RemoveFromScene();
        }

        public void PlayFireSound()
        {
            if (fireSound != null)
                fireSound.Play();
        }

        /// <summary>
        /// Loading sets the action and barrel and computes the stats from them as the constructor
        /// does.
        /// </summary>
        public override void LoadFromXml(XmlNode node)
        {
            //First load super name
            XmlNode nameNode = node.SelectSingleNode("name");
            Name = nameNode.InnerText;
            
            //Then we create a physical node
            //Try to load model path
            XmlNode modelNode = node.SelectSingleNode("model");
            string modelPath = modelNode.InnerText;
            
            PhysicalNode itemNode = this.GameManager.SceneManager.CreatePhysicalNode(modelPath);
            itemNode.Initialize();
            this.GameManager.SceneManager.Add(this);
            this.SceneNode = itemNode;
            SceneNode.ModelPath = modelPath;
                
                    //Get the position
                    XmlNode positionNode;
                    string[] positionCoords;
                    try
                    {
                        positionNode = node.SelectSingleNode("position");
                        positionCoords = positionNode.InnerText.Split(',');
                        itemNode.Position = new Vector3(float.Parse(positionCoords[0]), float.Parse(positionCoords[1]),
                            float.Parse(positionCoords[2]));
                    }
                    catch
                    {
                        throw new FormatException("Bad format of weapon position.");
                    }

                    //Get the scale
                    XmlNode scaleNode = node.SelectSingleNode("scale");
                    SceneNode.Scale = float.Parse(scaleNode.InnerText);

                //Now load the action and the barrel
                    XmlNode actionNode = node.SelectSingleNode("action");
                    XmlNode barrelNode = node.SelectSingleNode("barrel");
                
                    // Only a missing action or barrel raises FormatException here. Other missing
                    // elements throw NullReferenceException.
                    if (actionNode == null || barrelNode == null)
                        throw new FormatException("Weapon must have both \"action\" and \"barrel\" children.");

                    //Temporary garbage initialization parameters
                    this.action = new Action(this.GameManager, 0, 0, ammoTypeEnum.SmallBullet, itemQualityEnum.Broken);
                    this.action.LoadFromXml(actionNode);

                    this.barrel = new Barrel(this.GameManager, barrelLengthEnum.Short, ammoTypeEnum.SmallBullet, itemQualityEnum.Broken);
                    this.barrel.LoadFromXml(barrelNode);
                    // The parts are hidden so that only the weapon's own model shows in the scene.
                    this.action.Hide();
                    this.barrel.Hide();
                    fireRate = action.FireRate;
                    ammoCapacity = action.AmmoCapacity;
                    damage = (int)(AmmoType.Damage(action.AmmoType) * ItemQuality.Modifier(action.Quality) * BarrelLength.DamageMod(barrel.Length));
                    ammo = ammoCapacity;
                    isAuto = action.IsAuto;
        }

        public override void WriteXml(TextWriter tw, System.Collections.Generic.IList<Entity> writtenEntities)
        {
            tw.WriteLine("<weapon>");

            tw.WriteLine("<name>" + Name + "</name>");
            tw.WriteLine("<model>" + SceneNode.ModelPath + "</model>");
            tw.WriteLine("<position>" + SceneNode.Position.X + "," + SceneNode.Position.Y + "," + SceneNode.Position.Z + "</position>");
            tw.WriteLine("<scale>" + SceneNode.Scale + "</scale>");

            // The parts are nested inside the weapon element, which is the form LoadFromXml reads
            // back with SelectSingleNode.
            action.WriteXml(tw, writtenEntities);
            barrel.WriteXml(tw, writtenEntities);
            
            tw.WriteLine("</weapon>");
            writtenEntities.Add(this);
        }


        public override string ToString()
        {
            return this.GetType().ToString() + ": " + base.ToString();
        }
    }
}
