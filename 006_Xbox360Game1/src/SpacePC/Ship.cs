/*
 * Models one ship that steers, fights, joins fleets and takes poison damage, built on Obj's
 * position and drawing. Each Update refreshes health and the health bar and picks a tint from the
 * owning controller. While the ship is alive, Update then runs the steering and order steps in a
 * fixed order before pushing the ship along its heading. Right-click orders come from the shared
 * Cursor state in DefaultCharacteristics. Each ship owns one reusable laser object added to
 * Items.objList at construction, and Death parks the ship and its laser off-screen.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
namespace SpacePC
{
    public class Ship : Obj
    {
        //nums
        public float poisonInterval = 200;
        /// <summary>
        /// Every 200 poisoned updates remove 15 health, which is more than maxHealth, so a ship at
        /// full health dies at its first poison tick.
        /// </summary>
        public int poisonDamage = 15;
        /// <summary>
        /// True while the ship's location is inside the 1320x750 area checked in Update; laser
        /// sounds are played only then.
        /// </summary>
        public bool soundOn = false;

        public int animationInterval = 5;
        public int healthOutlineHeight = 5;
        /// <summary>
        /// Also the starting health set in the constructor; Update clamps health to it.
        /// </summary>
        public int maxHealth = 10;

        public bool RotationLimiterOn = true;
        public bool RingOn = true;

        /// <summary>
        /// Number of in-range updates between hits: a hit lands when attackTimer exceeds it, so
        /// every 51st update.
        /// </summary>
        public int attackTimerInterval = 50;

        public int damage = 2;
        /// <summary>
        /// Headings in degrees used by RotationSpeedLimiter; rotationSpeed is the most the heading
        /// may change per update.
        /// </summary>
        public float oldRotation = 0;
        public float newRotation = 0;
        public float rotationSpeed = 3;
        public float defaultSpeed = 2;
        /// <summary>
        /// Side length of the square attackBox centered on the ship; targets touching it are in
        /// range.
        /// </summary>
        public int range = 300;

        public Cue cue;
        public bool poisoned = false;
        public float poisonTimer;

        //Texture2D
        Texture2D poison;

        //Rectangle
        Rectangle poisonRectangle;

        public int animationTimer = 0;


        //position
        public Vector2 posionCenter;
        /// <summary>
        /// These send flags and fields are set in this class but never cleared or read here.
        /// </summary>
        public bool sendMoveData = false;

        public bool sendAddData = false;
        public int sendAddFleet;
        public Obj sendShipAdd;
        public bool sendMoveTarget = false;
        public bool sendAttackCommand = false;
        public bool sendDamageDealt = false;
        public Texture2D bar;
        public Rectangle healthRectangle;
        public Rectangle healthOutlineRectangle;
        public bool creating = false;

        /// <summary>
        /// Order state: MovementOn drives speed, moveToTargetOn keeps the destination on the
        /// target, AddToFleetOn joins the target on contact, inFleetOn hides the ring and bars and
        /// takes speed from the fleet, and attackOn chases the target and fires at it.
        /// </summary>
        public bool MovementOn = false;
        public bool AddToFleetOn = false;
        public bool moveToTargetOn = false;
        public bool inFleetOn = false;
        public bool attackOn = false;

        public int attackTimer = 0;

        public Obj target;

        public bool selected = false;
        public Texture2D ring;
        public Color ringColor;
        public Rectangle ringRectangle;
        public Rectangle ringSource;
        public Fleet fleet;
        /// <summary>
        /// Stored with the camera offset removed; collision tests add Items.Camera back before
        /// comparing it with collisionBox.
        /// </summary>
        public Vector2 destination;

        /// <summary>
        /// The ship's single projectile, reused for every shot; laserFiring stays true until the
        /// laser hits or leaves attackBox.
        /// </summary>
        public Obj laser;
        public bool laserFiring = false;

        public Rectangle attackBox;

        /// <summary>
        /// Chooses weapon behavior in Attacking, which compares it against "small", "medium",
        /// "large", "alien1" and "alien2".
        /// </summary>
        public string type;
        public Ship(Vector2 pos, string sprName)
            : base(pos,sprName)
        {
            position = pos;
            sprName = spriteName;
            depth = .5f;

            // Creates this ship's laser and adds it to Items.objList; the field then takes the
            // list's last element, which is that same new laser.
            Obj tempLaser = new Obj(new Vector2(0, 0), "laser");
            Items.objList.Add(tempLaser);
            tempLaser.depth = .1f;
            laser = Items.objList[Items.objList.Count - 1];
            attackBox = new Rectangle(0, 0, range, range);
            health = maxHealth;
        }

        public override  void LoadContent(ContentManager content)
        {
 	        base.LoadContent(content);
            ring = content.Load<Texture2D>("select");
            // The 75x75 ring also serves as the left-click hit area in DefaultCharacteristics.
            ringRectangle = new Rectangle((int)position.X, (int)position.Y, 75, 75);
            ringSource = new Rectangle(0, 0, ring.Width, ring.Height);
            bar = content.Load<Texture2D>("bar");
            // Both bars start at the full width maxHealth / healthDivider (integer division);
            // Update later narrows only the green one.
            healthRectangle = new Rectangle(0, 0, maxHealth / healthDivider, healthOutlineHeight);
            healthOutlineRectangle = new Rectangle(0, 0, maxHealth / healthDivider, healthOutlineHeight);
            poison = content.Load<Texture2D>("poision");
            // The origin is the center of a 60x60 frame, so the poison effect is centered on
            // location when drawn at 1.5x scale.
            posionCenter = new Vector2(30, 30);
            poisonRectangle = new Rectangle(0, 0, 60, 60);

            // Loaded up front so Attacking can test cue.IsPlaying before the first shot.
            this.cue = Items.soundBank.GetCue("FavLaser");
        }

        public override void Draw(SpriteBatch spriteBatch)
        {
            if (!alive || hidden) return;
            base.Draw(spriteBatch);
            // The ring is repositioned at draw time, so it follows location.
            RingUpdates(RingOn);
            // Ships inside a fleet show no ring or health bars.
            if (!inFleetOn)
            {
                spriteBatch.Draw(ring, ringRectangle, ringSource, ringColor, 0, Vector2.Zero, SpriteEffects.None, .100f);
                spriteBatch.Draw(bar, healthRectangle, null, Color.Green, 0, new Vector2(0, 0), SpriteEffects.None, 0.2f);
                spriteBatch.Draw(bar, healthOutlineRectangle, null, Color.Red, 0, new Vector2(0, 0), SpriteEffects.None, 0.1f);
            }
            if (poisoned)
            {
                spriteBatch.Draw(poison, location, poisonRectangle, Color.DarkOrchid, 0, posionCenter, 1.5f, SpriteEffects.None, .89f);
            }
        }

        public override void Update(GameTime gameTime)
        {
            // Sound is enabled only when location is strictly inside 0..1320 by 0..750.
            if (location.X > 0 && location.X < 1320 && location.Y > 0 && location.Y < 750)
            {
                soundOn = true;
            }
            else
            {
                soundOn = false;
            }
            if (poisoned)
            {
                animationTimer++;
                poisonTimer++;
                // Poison animation: every 5 updates the source rectangle steps 60 pixels, cycling
                // through frames at x = 0, 60, 120, 180 and 240.
                if (animationTimer >= animationInterval)
                {
                    poisonRectangle.X += 60;
                    if (poisonRectangle.X >= 300)
                    {
                        poisonRectangle.X = 0;
                    }
                    animationTimer = 0;
                }
                // Example: with poisonInterval 200 and poisonDamage 15, health 10 drops to -5 on
                // the 200th update, and the check below calls Death in the same update.
                if (poisonTimer >= poisonInterval)
                {
                    health -= poisonDamage;
                    poisonTimer = 0;
                }

            }
            if (health <= 0)
            {
                Death();
            }
            if (health > maxHealth)
            {
                health = maxHealth;
            }


            // Integer division, so the green bar's width shrinks in steps as health falls.
            healthRectangle.Width = health / healthDivider;

            // Both bars use the outline's half width, so the green bar stays left-aligned with the
            // red one as it shrinks; both sit 40 pixels above the ship.
            healthRectangle.X = (int)location.X - healthOutlineRectangle.Width / 2;
            healthRectangle.Y = (int)location.Y - 40;

            healthOutlineRectangle.X = (int)location.X - healthOutlineRectangle.Width / 2;
            healthOutlineRectangle.Y = (int)location.Y - 40;


            if (alive)
            {
                if (controller == Items.player)
                {
                    color = Color.Yellow;
                }
                else if (controller == Items.enemy)
                {
                    color = Color.Red;
                }
                else
                {
                    if (controller == Items.alien)
                    {
                        color = Color.Green;
                    }
                }
                // The attack square is re-centered on the ship each update, before any range
                // checks.
                attackBox.X = (int)location.X - attackBox.Width / 2;
                attackBox.Y = (int)location.Y - attackBox.Height / 2;
                // The heading aims at destination, then RotationSpeedLimiter may replace it with a
                // limited step toward it.
                rotation = PointDirection(position.X, position.Y, destination.X, destination.Y);
                RotationSpeedLimiter(RotationLimiterOn);
                // Order matters: Movement sets speed from MovementOn, then Attacking may override
                // it (0 in range, defaultSpeed out of range) before pushTo moves the ship.
                // MoveToTarget and DefaultCharacteristics run after Movement, so MovementOn
                // changes they make affect speed from the next update.
                Movement(MovementOn);
                MoveToTarget(target, moveToTargetOn);
                Attacking(target, attackOn);
                DefaultCharacteristics();
                pushTo(speed, rotation);
            }
            else
            {
                // A dead ship's laser is switched off every update.
                laser.alive = false;
            }
            base.Update(gameTime);
        }
        public void DefaultCharacteristics()
        {
            // Right-click orders apply only to a selected ship, in this priority: attack a live
            // target under an attack cursor, then move to a target to join it under an add cursor,
            // else move to the clicked point with the camera offset removed.
            if (Cursor.rightClicked && selected && Cursor.attackCursor && Cursor.target.alive)
            {
                AddToFleetOn = false;
                Attack(Cursor.target);
                sendAttackCommand = true;
            }
            else if (Cursor.rightClicked && selected && Cursor.addCursor)
            {
                AddToFleetOn = true;
                moveToTargetOn = true;
                attackOn = false;
                MoveToTarget(Cursor.target,moveToTargetOn);
                sendMoveTarget = true;
            }
            else if (Cursor.rightClicked && selected)
            {
                AddToFleetOn = false;
                moveToTargetOn = false;
                attackOn = false;
                MoveCommand(new Vector2(Cursor.cursorPosition.X - Items.Camera.X, Cursor.cursorPosition.Y - Items.Camera.Y));
                sendMoveData = true;
            }

            // A move ends once the destination point falls within the ship's collision box.
            if (MovementOn)
            {
                if (collisionBox.Contains((int)(destination.X + Items.Camera.X), (int)(destination.Y + Items.Camera.Y)))
                {
                    MovementOn = false;
                }
            }

            // A left-click selects a player ship outside a fleet if the cursor is inside its ring
            // and deselects it otherwise, so clicking elsewhere clears the selection.
            if (Cursor.leftClicked && !inFleetOn && controller == Items.player)
            {
                if (ringRectangle.Contains((int)Cursor.cursorPosition.X, (int)Cursor.cursorPosition.Y))
                {
                    selected = true;
                }
                else
                {
                    selected = false;
                }
            }
        }
        /// <summary>
        /// Turns the heading toward the wanted rotation by at most rotationSpeed degrees per
        /// update, taking the shorter way round. Example: with oldRotation 350 and a wanted 10, 10
        /// is not between 170 and 350, so the step is +3: 353, 356, 359, then 362 wraps to 2, then
        /// 5 and 8. Within rotationSpeed of the target, newRotation keeps its last value (8), and
        /// that becomes the heading.
        /// </summary>
        private void RotationSpeedLimiter(bool on)
        {
            if (on)
            {
                if (rotation - oldRotation > rotationSpeed || rotation - oldRotation < -rotationSpeed)
                {
                    if (oldRotation >= 180)
                    {
                        if (rotation < oldRotation && rotation > oldRotation - 180)
                            newRotation = oldRotation - rotationSpeed;
                        if (rotation >= oldRotation || rotation <= oldRotation - 180)
                            newRotation = oldRotation + rotationSpeed;
                    }
                    if (oldRotation < 180)
                    {
                        if (rotation > oldRotation && rotation < oldRotation + 180)
                            newRotation = oldRotation + rotationSpeed;
                        if (rotation <= oldRotation || rotation >= oldRotation + 180)
                            newRotation = oldRotation - rotationSpeed;
                    }
                    if (newRotation < 0)
                        newRotation += 360;
                    if (newRotation > 360)
                        newRotation -= 360;
                }
                rotation = newRotation;
                oldRotation = rotation;
            }
        }

        /// <summary>
        /// Inside a fleet, speed comes from the fleet's spd; with MovementOn off, the ship stops.
        /// </summary>
        private void Movement(bool on)
        {
            if (on)
            {
                if (!inFleetOn)
                {
                    speed = defaultSpeed;
                }
                else
                {
                    speed = fleet.spd;
                }
            }
            else
                speed = 0;
        }

        public void MoveCommand(Vector2 newDestination)
        {
            destination = newDestination;
            MovementOn = true;
        }

        public void RingUpdates(bool on)
        {
            if (on)
            {
                ringRectangle.X = (int)location.X - ringRectangle.Width / 2;
                ringRectangle.Y = (int)location.Y - ringRectangle.Height / 2;

                if (selected)
                {
                    ringColor = Color.MediumBlue;
                }
                else
                {
                    if (controller == Items.enemy)
                    {
                        ringColor = Color.Maroon;
                    }
                    else
                    {
                        ringColor = Color.LightGreen;
                    }
                }
            }
        }

        /// <summary>
        /// While on, the destination is re-copied from the target every update, so the ship follows
        /// a moving target; target must not be null here. On contact with AddToFleetOn set, the
        /// ship joins the target.
        /// </summary>
        public void MoveToTarget(Obj newTarget, bool on)
        {
            if (on)
            {
                this.target = newTarget;
                destination = target.position;
                MovementOn = true;

                if (collisionBox.Contains((int)(destination.X + Items.Camera.X), (int)(destination.Y + Items.Camera.Y)) && AddToFleetOn)
                {
                    AddToFleet(target);
                }
            }
        }

        /// <summary>
        /// newFleet is the target passed from MoveToTarget, either a ship or a fleet; nothing
        /// happens if this ship is already in a fleet.
        /// </summary>
        public void AddToFleet(Obj newFleet)
        {
            if (!inFleetOn)
            {
                if (newFleet.GetType() == typeof(Ship))
                {
                    // Casts the target field, the same object MoveToTarget passed in. If that ship
                    // already has a fleet, newFleet is swapped for it and the Fleet branch below
                    // performs the join.
                    Ship newTarget = (Ship)target;
                    if (newTarget.fleet != null)
                    {
                        newFleet = newTarget.fleet;
                    }
                    else
                    {
                        // Two player ships form a new fleet in the first Items.playerFleet entry
                        // that is not alive, and setting i to the length ends the search. If no
                        // entry is free, nothing changes and AddToFleetOn stays set, so the join
                        // is retried on later updates.
                        if (newTarget.controller == Items.player)
                        {
                            for (int i = 0; i < Items.playerFleet.Length; i++)
                            {
                                if (!Items.playerFleet[i].alive)
                                {
                                    Items.playerFleet[i].AddShip(this);
                                    Items.playerFleet[i].AddShip(newTarget);
                                    Items.playerFleet[i].position = position;
                                    fleet = Items.playerFleet[i];
                                    newTarget.fleet = Items.playerFleet[i];
                                    newTarget.inFleetOn = true;
                                    newTarget.selected = false;
                                    inFleetOn = true;
                                    target = null;
                                    moveToTargetOn = false;
                                    AddToFleetOn = false;
                                    sendAddData = true;
                                    sendShipAdd = newTarget;
                                    sendAddFleet = i;
                                    i = Items.playerFleet.Length;
                                    selected = false;
                                }
                            }
                        }
                    }
                }
                // An exact type match joins an existing fleet and records its index in
                // Items.playerFleet as sendAddFleet.
                if (newFleet.GetType() == typeof(Fleet))
                {
                    Fleet temp = (Fleet)newFleet;
                    this.fleet = temp;
                    temp.AddShip(this);
                    inFleetOn = true;
                    target = null;
                    moveToTargetOn = false;
                    AddToFleetOn = false;
                    sendAddData = true;
                    sendShipAdd = newFleet;
                    sendAddFleet = Items.WhichOneIsIt("playerFleet", newFleet);
                    selected = false;
                }

            }
        }

        /// <summary>
        /// Runs every update whether or not attackOn is set, so a laser already in flight keeps
        /// moving and is checked against the enemy.
        /// </summary>
        public void Attacking(Obj enemy, bool on)
        {
            laser.pushTo(laser.speed, laser.rotation);
            if (laser.alive && enemy != null)
            {
                // The laser ends when it reaches the enemy or leaves this ship's attack square.
                if (laser.collisionBox.Intersects(enemy.collisionBox) || !laser.collisionBox.Intersects(attackBox))
                {
                    laser.alive = false;
                    laserFiring = false;
                }
            }
            if (on)
            {
                // An order against a friendly or dead target is dropped.
                if (enemy.controller == controller || !enemy.alive)
                {
                    MovementOn = false;
                    attackOn = false;
                }
                else
                {
                    destination = enemy.position;
                    if (attackBox.Intersects(enemy.collisionBox))
                    {
                        // A hit lands on the update when attackTimer passes attackTimerInterval.
                        // The GetType comparisons below match only these exact classes.
                        attackTimer++;
                        if (attackTimer > attackTimerInterval)
                        {
                            attackTimer = 0;
                            sendDamageDealt = true;
                            if (enemy.GetType() == typeof(Fleet))
                            {
                                Fleet temp = (Fleet)enemy;
                                temp.Damage(damage, this);
                                // An alien1 hit poisons every live ship in the struck fleet.
                                if (type == ("alien1"))
                                {
                                    for (int i = 0; i < temp.Slot.Length; i++)
                                    {
                                        if (temp.Slot[i] != null)
                                        {
                                            if (temp.Slot[i].alive)
                                            {
                                                temp.Slot[i].poisoned = true;
                                            }
                                        }
                                    }
                                }
                            }
                            else if (enemy.GetType() == typeof(Ship))
                            {
                                Ship temp = (Ship)enemy;
                                temp.Damage(damage, this);
                                // An alien1 hit poisons the struck ship and, if it is in a fleet,
                                // every live ship of that fleet.
                                if (type == "alien1")
                                {
                                    temp.poisoned = true;
                                    if (temp.inFleetOn)
                                    {
                                        for (int i = 0; i < temp.fleet.Slot.Length; i++)
                                        {
                                            if (temp.fleet.Slot[i] != null)
                                            {
                                                if (temp.fleet.Slot[i].alive)
                                                {
                                                    temp.fleet.Slot[i].poisoned = true;
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                            else if (enemy.GetType() == typeof(Planet))
                            {
                                // Planets lose health directly and remember the attacker; only
                                // alien2 poisons them.
                                Planet temp = (Planet)enemy;
                                temp.lastDamagingShip = this;
                                enemy.health -= damage;
                                if (type == "alien2")
                                {
                                    temp.poisoned = true;
                                    temp.poisonShip = this;
                                }
                            }
                        }
                        // The ship halts while the target is in range.
                        speed = 0;
                        if (!laserFiring)
                        {
                            // Types other than large and the aliens fire as soon as no laser is in
                            // flight, at speed 8. A sound plays only when the ship is on screen
                            // and the previous cue has finished.
                            if (type != "large" && type != "alien1" && type != "alien2")
                            {
                                if (type == "medium")
                                {
                                    laser.color = Color.Green;
                                }
                                else
                                {
                                    laser.color = Color.Red;
                                }
                                if (soundOn && !cue.IsPlaying)
                                {
                                    if (type == "small")
                                    {
                                        cue = Items.soundBank.GetCue("FavLaser");
                                    }
                                    if (type == "medium")
                                    {
                                        cue = Items.soundBank.GetCue("Laser3");
                                    }
                                    if (cue != null)
                                    {
                                        cue.Play();
                                    }
                                }
                                laser.position = position;
                                laser.alive = true;
                                laser.rotation = PointDirection(laser.position.X, laser.position.Y, enemy.position.X, enemy.position.Y);
                                laser.speed = 8;
                                laserFiring = true;
                            }
                            else
                            {
                                // large, alien1 and alien2 fire only late in the attack cycle,
                                // when attackTimer is 45 to 50 with the default interval, at speed
                                // 13.
                                if (type == "large" && attackTimer >= attackTimerInterval - 5)
                                {
                                    cue = Items.soundBank.GetCue("Laser2");
                                    if (soundOn)
                                    {
                                        cue.Play();
                                    }
                                    laser.color = Color.Blue;
                                    laser.position = position;
                                    laser.alive = true;
                                    laser.rotation = PointDirection(laser.position.X, laser.position.Y, enemy.position.X, enemy.position.Y);
                                    laser.speed = 13;
                                    laserFiring = true;
                                }
                                else
                                {
                                    if ((type == "alien1" && attackTimer >= attackTimerInterval - 5) || (type == "alien2" && attackTimer >= attackTimerInterval - 5))
                                    {
                                        cue = Items.soundBank.GetCue("Laser1");
                                        if (soundOn)
                                        {
                                            cue.Play();
                                        }
                                        laser.color = Color.DarkOrchid;

                                        laser.position = position;
                                        laser.alive = true;
                                        laser.rotation = PointDirection(laser.position.X, laser.position.Y, enemy.position.X, enemy.position.Y);
                                        laser.speed = 13;
                                        laserFiring = true;
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        // Out of range, the ship closes in at defaultSpeed, even inside a fleet.
                        speed = defaultSpeed;
                    }
                }
            }
        }

        /// <summary>
        /// Starts a chase: MoveCommand aims at the enemy's current position, and Attacking keeps
        /// updating the destination.
        /// </summary>
        public void Attack(Obj enemy)
        {
            attackOn = true;
            MoveCommand(enemy.position);
            target = enemy;
        }

        public void Damage(int damage, Obj enemy)
        {
            // The condition reduces to neither moveToTargetOn nor AddToFleetOn being set, since
            // the first clause implies the second. A ship that is not heading to a target
            // therefore turns on whoever hit it, even if it was attacking something else.
            if ((!moveToTargetOn && !AddToFleetOn && !attackOn && controller == Items.player) || !(moveToTargetOn || AddToFleetOn))
            {
                Attack(enemy);
            }
            health -= damage;
            // Health stops at 0, which Update treats as dead.
            if (health < 0)
            {
                health = 0;
            }
        }

        /// <summary>
        /// Parks the ship and its laser at (-1000, -1000) and its collision box at (-300, -300),
        /// and clears every order and this ship's fleet reference; nothing is removed from
        /// Items.objList.
        /// </summary>
        public void Death()
        {
            alive = false;
            attackOn = false;
            AddToFleetOn = false;
            MovementOn = false;
            moveToTargetOn = false;
            inFleetOn = false;
            fleet = null;
            laserFiring = false;
            collisionBox.X = -300;
            collisionBox.Y = -300;
            laser.position = new Vector2(-1000, -1000);
            position = new Vector2(-1000, -1000);
            poisoned = false;
        }
    }
}
