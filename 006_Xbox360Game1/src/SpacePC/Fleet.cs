/*
 * Groups up to 75 ships into one selectable, movable unit whose health is the sum of its members'
 * health. Ships join through AddShip, which takes the first empty slot, grows the selection ring
 * and lowers the fleet speed to its slowest member. Update then recomputes health each frame,
 * drops dead ships, steers toward the destination and turns mouse clicks into selection, move or
 * attack orders. Orders are passed to every member ship with a random spread that widens with
 * fleet size, while the fleet marker stops on reaching its destination or once its attack box
 * touches the target. Death empties the fleet so the same object can be refilled.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace SpacePC
{
    public class Fleet : Obj
    {

        /// <summary>
        /// Member ships; null marks an empty slot. Its length bounds the slot search in AddShip and
        /// the health sum in Update.
        /// </summary>
        public Ship[] Slot = new Ship[75];
        /// <summary>
        /// Set by AddShip to the first empty slot found, then advanced and wrapped back to 0 at
        /// Slot.Length.
        /// </summary>
        public int nextSlot;
        /// <summary>
        /// Raised when a player right-click issues a move order; sendAttackCommand is raised the
        /// same way for attack orders.
        /// </summary>
        public bool sendMoveCommand;
        public bool sendAttackCommand;
        public bool selected;
        /// <summary>
        /// Raised by AddShip and reset to 0 only by Death; it drives the ring scale, the order
        /// spread and whether an order starts the fleet moving.
        /// </summary>
        public int shipsInFleet = 0;
        /// <summary>
        /// World-space point the fleet steers toward. It is stored without the camera offset, so
        /// Update adds Items.Camera back before testing it against destCollisionBox.
        /// </summary>
        public Vector2 destination;
        /// <summary>
        /// 25x25 box kept centered on the fleet; the fleet halts when the camera-adjusted
        /// destination falls inside it.
        /// </summary>
        public Rectangle destCollisionBox;
        /// <summary>
        /// range-by-range square (300x300 by default) centered on the fleet; a target counts as
        /// reached when its collision box touches this box.
        /// </summary>
        public Rectangle attackBox;
        public Obj target;
        /// <summary>
        /// Per-ship growth of the sprite scale: scale = ships * 0.2 + 1, so a 3-ship fleet draws at
        /// 1.6.
        /// </summary>
        public float ringScaleModifier = 0.2f;
        public bool enemySelected;
        public Texture2D bar;
        public Rectangle healthRectangle;
        public Rectangle healthOutlineRectangle;
        public int maxHealth;
        public int healthOutlineHeight = 5;
        /// <summary>
        /// Last living ship found by Damage; it keeps its previous value when no living ship is
        /// found.
        /// </summary>
        public Ship tank;
        public bool attacking;
        /// <summary>
        /// Cruising speed: the lowest defaultSpeed among added ships, capped at 5; orders copy it
        /// into speed to start movement.
        /// </summary>
        public float spd = 5;
        /// <summary>
        /// Spread per ship for move targets; attackBubble does the same for attack ranges. With 4
        /// ships and 10, offsets fall in -40..39.
        /// </summary>
        public int moveBubble = 10;
        public int attackBubble = 10;
        public int range = 300;

        /// <summary>
        /// A new fleet has zero health, so the first Update that finds it alive calls Death.
        /// </summary>
        public Fleet(Vector2 pos, string sprName)
            : base(pos, sprName)
        {
            destCollisionBox = new Rectangle(0, 0, 25, 25);
            color = Color.LightGreen;
            nextSlot = 0;
            alive = true;
            attackBox = new Rectangle(0, 0, range, range);
            maxHealth = 0;
            health = 0;
        }

        public override void Update(GameTime gameTime)
        {
            if (selected)
            {
                color = Color.MediumBlue;
            }
            else
            {
                if (controller == Items.enemy) { color = Color.Maroon; }
                else { color = Color.LightGreen; }
            }
            // Only health below zero ends the attack; a target at exactly zero stays attacked.
            if (target != null)
            {
                if (target.health < 0)
                {
                    attacking = false;
                }
            }
            if (alive)
            {
                if (shipsInFleet == 0)
                {
                    speed = 0;
                }
                // Health is rebuilt from scratch each frame. A ship's health is added before its
                // slot is cleared, so a ship that died this frame is still counted once.
                health = 0;
                for (int I = 0; I < Slot.Length; I++)
                {
                    if (Slot[I] != null)
                    {
                        health += Slot[I].health;

                        if (!Slot[I].alive)
                        {
                            Slot[I] = null;
                        }
                    }
                }
                // Death runs before the clamp, so an emptied fleet skips nothing else but still
                // finishes this frame's update.
                if (health <= 0) { Death(); }
                if (health > maxHealth) { health = maxHealth; }

                // The bar's left edge is placed using the outline width, so the bar stays
                // left-aligned under the outline and shrinks from the right as health drops.
                healthRectangle.Width = health / healthDivider;
                healthRectangle.X = (int)location.X - healthOutlineRectangle.Width / 2;
                healthRectangle.Y = (int)location.Y - 40;

                healthOutlineRectangle.X = (int)location.X - healthOutlineRectangle.Width / 2;
                healthOutlineRectangle.Y = (int)location.Y - 40;

                attackBox.X = (int)location.X - attackBox.Width / 2;
                attackBox.Y = (int)location.Y - attackBox.Height / 2;

                // Heading is taken from position toward destination, and pushTo is given the
                // current speed, which is zero while idle or arrived.
                rotation = PointDirection(position.X, position.Y, destination.X, destination.Y);
                pushTo(speed, rotation);
                destCollisionBox.X = (int)location.X - destCollisionBox.Width / 2;
                destCollisionBox.Y = (int)location.Y - destCollisionBox.Height / 2;

                // Runs after attackBox is re-centered so the in-range test uses this frame's box.
                Attacking(target, attacking);

                if (spd > 0)
                {
                    if (destCollisionBox.Contains((int)(destination.X + Items.Camera.X), (int)(destination.Y + Items.Camera.Y)))
                    {
                        speed = 0;
                    }
                }

                // Any left click by the player selects this fleet if the cursor is over it and
                // deselects it otherwise.
                if (Cursor.leftClicked && controller == Items.player)
                {
                    if (collisionBox.Contains((int)Cursor.cursorPosition.X, (int)Cursor.cursorPosition.Y))
                    {
                        selected = true;
                    }
                    else
                    {
                        selected = false;
                    }

                }
                // The attack cursor takes priority; otherwise a right click moves the fleet unless
                // the add cursor is active. The cursor point is turned into world space by
                // subtracting Camera.
                if (Cursor.rightClicked && selected && Cursor.attackCursor)
                {
                    FleetAttackCommand(Cursor.target);
                    sendAttackCommand = true;
                }
                else if (Cursor.rightClicked && selected && !Cursor.addCursor)
                {
                    attacking = false;
                    FleetMoveCommand(new Vector2(Cursor.cursorPosition.X - Items.Camera.X, Cursor.cursorPosition.Y - Items.Camera.Y));
                    sendMoveCommand = true;
                }
                base.Update(gameTime);
            }
        }
        /// <summary>
        /// The health bar is drawn at layer depth 0.1 before the fleet sprite, and neither is drawn
        /// once the fleet is dead.
        /// </summary>
        public override void Draw(SpriteBatch spriteBatch)
        {
            if (alive)
            {
                spriteBatch.Draw(bar, healthRectangle, null, Color.Green, 0, new Vector2(0, 0), SpriteEffects.None, 0.1f);
                base.Draw(spriteBatch);
            }
        }
        /// <summary>
        /// Sets the bar height; both widths are overwritten later by AddShip and by each Update.
        /// </summary>
        public override void LoadContent(ContentManager content)
        {
            bar = content.Load<Texture2D>("bar");
            healthRectangle = new Rectangle(0, 0, maxHealth / healthDivider, healthOutlineHeight);
            healthOutlineRectangle = new Rectangle(0, 0, maxHealth / healthDivider, healthOutlineHeight);
            base.LoadContent(content);
        }

     
        //Commands
        public void AddShip(Ship newShip)
        {
            // Adding to an empty fleet first drops totals left from earlier use.
            if (shipsInFleet == 0) { health = 0; maxHealth = 0; }
            shipsInFleet++;
            health += newShip.health;
            maxHealth += newShip.maxHealth;
            healthOutlineRectangle = new Rectangle(0, 0, (maxHealth) / healthDivider, healthOutlineHeight);

            // The fleet takes the controller of the most recently added ship.
            controller = newShip.controller;

            scale = (shipsInFleet * ringScaleModifier) + 1;
            alive = true;

            for (int I = 0; I < Slot.Length; I++)
            {
                if (Slot[I] == null)
                {
                    nextSlot = I;
                    I = Slot.Length;
                }
            }

            Slot[nextSlot] = newShip;
            // Keeps spd at the slowest member so the fleet marker does not outrun its ships.
            if (newShip.defaultSpeed < spd) { spd = newShip.defaultSpeed; }
            nextSlot++;
            if (nextSlot == Slot.Length)
            {
                nextSlot = 0;
            }
        }
        public void FleetMoveCommand(Vector2 newDestination)
        {
            destination = newDestination;
            for (int I = 0; I < Slot.Length; I++)
            {
                if (Slot[I] != null)
                {
                    // Clears each ship's own targeting so the move order is not overridden by an
                    // earlier attack.
                    Slot[I].moveToTargetOn = false;
                    Slot[I].attackOn = false;
                    // Each ship gets its own point near the destination; with 3 ships and
                    // moveBubble 10 both offsets fall in -30..29.
                    Slot[I].MoveCommand(new Vector2(destination.X + Items.Roll(-moveBubble * shipsInFleet, moveBubble * shipsInFleet), destination.Y + Items.Roll(-moveBubble * shipsInFleet, moveBubble * shipsInFleet)));
                }
            }
            // An empty fleet records the destination but does not move.
            if (shipsInFleet != 0) { speed = spd; }
        }
        public void FleetAttackCommand(Obj enemy)
        {
            destination = enemy.position;
            target = enemy;
            attacking = true;
            for (int I = 0; I < Slot.Length; I++)
            {
                if (Slot[I] != null)
                {
                    Slot[I].Attack(enemy);
                    // Ranges are randomized per ship so members stop at different distances from
                    // the target.
                    Slot[I].attackBox.Width = Slot[I].range + Items.Roll(-attackBubble * shipsInFleet, attackBubble * shipsInFleet);
                    Slot[I].attackBox.Height = Slot[I].range + Items.Roll(-attackBubble * shipsInFleet, attackBubble * shipsInFleet);
                }
            }
            // The fleet only starts moving if the target is not already inside its attack box.
            if (!attackBox.Intersects(enemy.collisionBox) && shipsInFleet != 0)
            {
                speed = spd;
            }
        }

        //extra
        public void Attacking(Obj enemy, bool on)
        {
            // Stops the fleet once the target's collision box touches the attack box; movement is
            // not resumed here.
            if (on)
            {
                if (attackBox.Intersects(enemy.collisionBox))
                {
                    speed = 0;
                }
            }
        }
        public void Damage(int damage, Obj enemy)
        {
            // Exact type comparison, so only objects whose runtime type is Ship trigger a
            // counterattack.
            if (enemy.GetType() == typeof(Ship))
            {
                Ship enemyShip = (Ship)enemy;
                // A ship inside a fleet draws the counterattack onto its whole fleet.
                if (enemyShip.inFleetOn)
                {
                    FleetAttackCommand(enemyShip.fleet);
                }
                else
                {

                    FleetAttackCommand(enemy);
                }
            }
            // The loop keeps overwriting tank, so the last living slot takes the hit.
            for (int I = 0; I < Slot.Length; I++)
            {
                if (Slot[I] != null)
                {
                    if (Slot[I].alive)
                    {
                        tank = Slot[I];
                    }
                }
            }
            if (tank != null)
            {
                tank.Damage(damage, enemy);
            }
        }
        public void Death()
        {
            shipsInFleet = 0;
            alive = false;
            // Parks the collision box at (-300, -300) and restores the default speed cap of 5 so
            // AddShip can refill the object.
            collisionBox.X = -300;
            collisionBox.Y = -300;
            maxHealth = 0;
            health = 0;
            spd = 5;
            for (int I = 0; I < Slot.Length; I++)
            {
                Slot[I] = null;
            }
        }

    }
}
