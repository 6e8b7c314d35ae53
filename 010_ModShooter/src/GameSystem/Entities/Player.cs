/*
 * Keeps the player's health, an inventory of weapon parts and assembled weapons, and which weapon
 * is equipped. Parts move through the inventory: actions and barrels with matching ammo types are
 * combined into a weapon, and a weapon can be split back into its two parts. Only a weapon that is
 * in the inventory can be equipped. Setting Life clamps it to 0..100, plays sounds and raises
 * LifeChanged, and it handles death when life reaches 0. LoadContent has to run before Life is
 * lowered, because the setter plays the sounds it loads. Update places the equipped weapon in
 * front of the camera every frame.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using System.Xml;
using System.IO;
using Microsoft.Xna.Framework.Input;

namespace ModShooter.GameSystem.Entities
{
    public class Player : Entity
    {
        /// <summary>
        /// Set to true only when life goes from nonzero to 0. It is cleared by the debug view and
        /// by LoadFromXml.
        /// </summary>
        public bool Dead { get; private set; }
        private SoundEffect flatlineSound;
        private SoundEffect hurtSound;

        /// <summary>
        /// Raised on every set, before clamping, with the old value and the requested value. A
        /// handler can therefore see -20 or 150 even though Life ends at 0 or 100.
        /// </summary>
        public event EventHandler<ValueChangedEventArgs<int>> LifeChanged;

        private int _life;
        public int Life
        {
            get
            {
                return _life;
            }
            set
            {
                // Plays only on a decrease while alive.
                if (value < _life && !Dead)
                {
                    hurtSound.Play();
                }
                if (LifeChanged != null)
                {
                    LifeChanged(this, new ValueChangedEventArgs<int>(_life, value));
                }
                int oldLife = _life;
                _life = value;
                if (_life < 0)
                {
                    _life = 0;
                }
                else if (_life > 100)
                {
                    _life = 100;
                }
                // With the debug view on, setting Life to -5 clamps it to 0 and then raises it to
                // 1. The death branch below never runs, and an earlier death is undone.
                if (GameManager.Screen.DebugViewEnabled)
                {
                    if (_life < 1)
                    {
                        _life = 1;
                    }
                    Dead = false;
                    if (GameManager.SceneManager.Player.CurrentWeapon != null)
                    {
                        GameManager.SceneManager.Player.CurrentWeapon.SceneNode.Visible = true;
                    }
                }

                // Checking oldLife means setting 0 again while already at 0 doesn't replay the
                // flatline or crouch the camera a second time.
                if (_life == 0 && oldLife != 0)
                {
                    Dead = true;
                    flatlineSound.Play(0.5f);
                    GameManager.SceneManager.Camera.CrouchDown();

                    if (GameManager.SceneManager.Player.CurrentWeapon != null)
                    {
                        GameManager.SceneManager.Player.CurrentWeapon.SceneNode.Visible = false;
                    }
                }
            }
        }

        private List<Item> itemInventory;
        public List<Item> Inventory
        {
            get
            {
                return itemInventory;
            }
        }

        private Weapon equippedWeapon;
        // The weapon the last load put in the inventory.
        private Weapon loadedWeapon;
        public Weapon CurrentWeapon
        {
            get
            {
                // A weapon with a FireRate of 0 looks like no weapon to callers, even though
                // equippedWeapon stays set.
                if (equippedWeapon != null && equippedWeapon.FireRate == 0)
                {
                    return null;
                }
                return equippedWeapon;
            }
        }

        public Player(GameManager gameManager)
            : base(gameManager)
        {
            // The starting stock is four actions and three barrels, with at least one action and
            // barrel of the same ammo type for each of the three types.
            itemInventory = new List<Item>();
            Action object1 = new Action(gameManager, 2, 12, ammoTypeEnum.SmallBullet, itemQualityEnum.Good);
            itemInventory.Add(object1);
            Action object2 = new Action(gameManager, 5, 20, ammoTypeEnum.SmallBullet, itemQualityEnum.Poor, true);
            itemInventory.Add(object2);
            Barrel object3 = new Barrel(gameManager, barrelLengthEnum.Short, ammoTypeEnum.SmallBullet, itemQualityEnum.Poor);
            itemInventory.Add(object3);
            Action object4 = new Action(gameManager, 3, 10, ammoTypeEnum.LargeBullet, itemQualityEnum.Broken);
            itemInventory.Add(object4);
            Barrel object5 = new Barrel(gameManager, barrelLengthEnum.Medium, ammoTypeEnum.LargeBullet, itemQualityEnum.Broken);
            itemInventory.Add(object5);
            Action object6 = new Action(gameManager, 1, 8, ammoTypeEnum.Shotgun, itemQualityEnum.Poor, false);
            itemInventory.Add(object6);
            Barrel object7 = new Barrel(gameManager, barrelLengthEnum.Long, ammoTypeEnum.Shotgun, itemQualityEnum.Poor);
            itemInventory.Add(object7);
        }

        protected override void LoadContent()
        {
            flatlineSound = GameManager.Content.Load<SoundEffect>("content\\audio\\flatline");
            hurtSound = GameManager.Content.Load<SoundEffect>("content\\audio\\bulletHit");
            base.LoadContent();
        }

        public void GivePart(WeaponPart weaponPart)
        {
            // Duplicates are found by List.Contains equality, so giving the same part twice keeps
            // a single entry.
            if (!Inventory.Contains(weaponPart))
            {
                this.Inventory.Add(weaponPart);
            }
        }

        public void GiveWeapon(Weapon weapon)
        {
            // Unlike GivePart, this does no duplicate check.
            this.Inventory.Add(weapon);
        }

        //adds the weapon to the player's equipped items
        //returns true if the weapon was in the player's inventory
        //returns false if weapon was not in player's inventory
        public bool EquipWeapon(Weapon weapon)
        {
            if (Inventory.Contains(weapon))
            {
                // The current weapon is dequipped first so only one weapon is equipped at a time.
                // Re-equipping the same weapon runs Dequip and then Equip on it.
                DequipWeapon();
                this.equippedWeapon = weapon;
                equippedWeapon.Equip();
                return true;
            }
            return false;
        }

        //removes the weapon from the player's equipped items
        //returns true if the weapon was equipped
        //returns false if no weapon was equipped
        public bool DequipWeapon()
        {
            if (equippedWeapon != null)
            {
                equippedWeapon.Dequip();
                equippedWeapon = null;
                return true;
            }
            return false;
        }

        public bool AssembleWeapon(Action action, Barrel barrel)
        {
            // The ammo types must match. On a mismatch nothing leaves the inventory.
            if (action.AmmoType != barrel.AmmoType)
            {
                return false;
            }
            if (Inventory.Remove(action))
            {
                if (Inventory.Remove(barrel))
                {
                    Weapon weapon = new Weapon(GameManager, action, barrel);
                    Inventory.Add(weapon);
                    return true;
                }
                else
                {
                    // The barrel wasn't in the inventory, so the action is put back. It goes to
                    // the end of the list, which changes the inventory order.
                    Inventory.Add(action);
                    return false;
                }
            }
            return false;
        }

        public void TakeDamage(int amount)
        {
            // Going through the Life setter applies clamping, the hurt sound, LifeChanged and
            // death handling.
            Life -= amount;
            GameManager.HUD.HitFrameCounter = 5;
        }

        public bool DisassembleWeapon(Weapon weapon)
        {
            if (Inventory.Remove(weapon))
            {
                // The weapon is dequipped so that equippedWeapon doesn't keep pointing at a weapon
                // that has left the inventory.
                if (equippedWeapon == weapon)
                {
                    DequipWeapon();
                }
                Inventory.Add(weapon.Action);
                Inventory.Add(weapon.Barrel);
                return true;
            }
            return false;
        }

        public bool FireWeapon(GameTime gameTime, bool firstClick)
        {
            // This checks equippedWeapon rather than CurrentWeapon, so a weapon with a FireRate of
            // 0 is still asked to fire.
            if (equippedWeapon == null)
            {
                return false;
            }
            return equippedWeapon.FireWeapon(gameTime, firstClick);
        }

        public void Reload()
        {
            if (equippedWeapon != null)
            {
                equippedWeapon.Reload();
            }
        }

        public override void Update(GameTime gameTime)
        {
            // The weapon is placed 0.75 of the camera-to-target distance beyond the target along
            // the view line, then lowered 0.5 and moved 0.4 sideways.
            if (equippedWeapon != null)
            {
                //rifle model is of an older coordinate system so we flip the x/z axes of our coordinates
                Vector3 position = GameManager.SceneManager.Camera.CameraTarget + .75f * (GameManager.SceneManager.Camera.CameraTarget - GameManager.SceneManager.Camera.Position);
                position.Y -= .5f;
                Vector3 leftVec = GameManager.SceneManager.Camera.CameraTarget - GameManager.SceneManager.Camera.Position;
                leftVec.Y = 0f;

                // The cross product of the horizontal view direction with Up is a horizontal
                // sideways vector. Normalizing it makes the 0.4 offset a fixed world distance
                // whatever the camera distance is.
                Vector3 positionOffest = Vector3.Cross(leftVec, Vector3.Up);
                positionOffest.Normalize();
                position += .4f * positionOffest;
                equippedWeapon.SceneNode.Position = position;
                equippedWeapon.Show();
                ((SceneNodes.PhysicalNode)equippedWeapon.SceneNode).Body.Orientation = Matrix.CreateFromYawPitchRoll(GameManager.SceneManager.Camera.Rotation.Y - (float)Math.PI / 2f, 0, -1f * GameManager.SceneManager.Camera.Rotation.X);
            }
        }

        public override void LoadFromXml(XmlNode node)
        {
            // The camera is loaded before the weapon, which is parented to it below.
            XmlNode cameraNode = node.SelectSingleNode("camera");
            GameManager.SceneManager.Camera.LoadFromXml(cameraNode);

            XmlNode lifeNode = node.SelectSingleNode("life");
            // The value is written straight into _life, bypassing the setter, so no sound plays,
            // no event is raised and no clamping is done. That is why Dead is reset by hand.
            _life = int.Parse(lifeNode.InnerText);
            Dead = false;
            XmlNode weaponNode = node.SelectSingleNode("weapon");
            // The weapon the previous load put in the inventory goes, unless it is carried on.
            if (loadedWeapon != GameManager.LevelManager.ToBeLoadedWeapon)
            {
                itemInventory.Remove(loadedWeapon);
            }
            // A level saved with no weapon equipped loads with none.
            equippedWeapon = weaponNode == null ? null : new Weapon(GameManager);
            // Remembered so the next load can remove this weapon from the inventory.
            loadedWeapon = equippedWeapon;
            if (weaponNode == null)
                return;
            equippedWeapon.LoadFromXml(weaponNode);
            // Parenting the weapon to the camera ties its scene node to the view.
            equippedWeapon.SceneNode.Parent = GameManager.SceneManager.Camera;
            // Kept in the inventory too, where EquipWeapon looks for it when it is carried on.
            itemInventory.Add(equippedWeapon);
        }

        public override void WriteXml(TextWriter tw, IList<Entity> writtenEntities)
        {
            tw.WriteLine("<player>");
            GameManager.SceneManager.Camera.WriteXml(tw);
            // The raw _life is written, and LoadFromXml reads it back the same way.
            tw.WriteLine("<life>" + _life + "</life>");
            // Entities already written are skipped so a shared weapon is serialized only once; the
            // player is recorded afterwards. With no weapon equipped none is written.
            if (equippedWeapon != null && !writtenEntities.Contains(equippedWeapon))
            {
                equippedWeapon.WriteXml(tw, writtenEntities);
            }
            tw.WriteLine("</player>");
            writtenEntities.Add(this);
        }
    }
}
