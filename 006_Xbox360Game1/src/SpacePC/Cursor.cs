/*
 * A thumbstick-driven on-screen pointer that, near the screen edges, pans the shared camera
 * instead of moving. Each Update does four things in order: it reads the gamepad, moves the
 * pointer or the camera, and copies the position into the static cursorPosition. It then sets
 * one-frame click flags from newly pressed buttons, and finally clears and recomputes addCursor,
 * attackCursor and target by hit-testing ships, planets and fleets against the current selection.
 * The sprite frame is picked at the top of Update, so it shows the flags left by the previous
 * Update. CameraStick is a separate entry point that pans the camera from WASD keys and
 * middle-button drags.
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
    class Cursor : Obj
    {
        /// <summary>
        /// Pixels moved per Update at full stick deflection; a partial tilt scales this linearly.
        /// </summary>
        public int Xspeed = 11;
        public int Yspeed = 11;
        /// <summary>
        /// Camera units panned per call to CameraStick while a WASD key is held.
        /// </summary>
        public int keySpeed = 15;
        /// <summary>
        /// Both click flags are true only during the single Update in which the button went from
        /// released to pressed (X for right, A for left), not while it is held.
        /// </summary>
        public static bool rightClicked;
        public static bool leftClicked;
        /// <summary>
        /// Static mirror of position, refreshed every Update, so other code and the hit tests can
        /// read the pointer location without the instance.
        /// </summary>
        public static Vector2 cursorPosition;
        public static bool addCursor;
        public static bool attackCursor;
        /// <summary>
        /// Object under the pointer chosen by the last hover check; it is not cleared when nothing
        /// matches, so it is only meaningful while addCursor or attackCursor is true.
        /// </summary>
        public static Obj target;
        /// <summary>
        /// Set when any ship is selected, which makes the attack check skip the fleet-selection
        /// pass.
        /// </summary>
        public bool CursorReset;
        /// <summary>
        /// Anchor captured when a middle-button drag starts; mouseStuck marks that a drag is in
        /// progress.
        /// </summary>
        public Vector2 oldPosition;
        public bool mouseStuck;
        public GamePadState prevGamePad;

        public Cursor(Vector2 pos, string sprName)
            : base(pos, sprName)
        {
            position = pos;
            sprName = spriteName;
            depth = .95f;
            // The start position is always (100,100), replacing the value taken from pos.
            position = new Vector2(100,100);
            cursorPosition.X = position.X;
            cursorPosition.Y = position.Y;
        }

        public override void Update(GameTime gameTime)
        {
            GamePadState gamePadState = GamePad.GetState(Items.controller);

            #region frame choosing

            // Add takes priority over attack when both flags are set.
            if (addCursor == true)
                frameRow = 34;
            else if (attackCursor == true)
                frameRow = 68;
            else
                frameRow = 0;

            // The click flags tested here come from the previous Update, so the pressed frame
            // appears one Update after the press.
            if (rightClicked == true || leftClicked == true)
                currentFrame = 1;
            else
                currentFrame = 0;
            #endregion

            // A 0.01 dead zone ignores stick noise. Stick Y is positive when pushed up, hence the
            // negated speed: Y = 0.5 moves the pointer 5.5 pixels up the screen.
            if ((gamePadState.ThumbSticks.Left.Y > 0.01f || gamePadState.ThumbSticks.Left.Y < -0.01f))
            {
                // The pointer moves only while it stays strictly inside 20..700; a step that would
                // leave that band pans the camera instead, within (-1560, 240).
                if (position.Y + (-Yspeed * gamePadState.ThumbSticks.Left.Y) > 20 && position.Y + (-Yspeed * gamePadState.ThumbSticks.Left.Y) < 700)
                    position.Y += -Yspeed * gamePadState.ThumbSticks.Left.Y;
                else if (Items.Camera.Y + (Yspeed * gamePadState.ThumbSticks.Left.Y) < 240 && Items.Camera.Y + (Yspeed * gamePadState.ThumbSticks.Left.Y) > -1560)
                    Items.Camera.Y += Yspeed * gamePadState.ThumbSticks.Left.Y;

            }
            if ((gamePadState.ThumbSticks.Left.X > 0.01f || gamePadState.ThumbSticks.Left.X < -0.01f))
            {
                // Same pattern horizontally, with a 20..1260 band and camera bounds (-2310, 490),
                // the camera moving opposite to the stick. Example: at X = 1255 with full right
                // tilt, 1266 fails the band, so Camera.X drops by 11.
                if (position.X + (Xspeed * gamePadState.ThumbSticks.Left.X) > 20 && position.X + (Xspeed * gamePadState.ThumbSticks.Left.X) < 1260)
                    position.X += Xspeed * gamePadState.ThumbSticks.Left.X;
                else if (Items.Camera.X + (-Xspeed * gamePadState.ThumbSticks.Left.X) < 490 && Items.Camera.X + (-Xspeed * gamePadState.ThumbSticks.Left.X) > -2310)
                    Items.Camera.X += -Xspeed * gamePadState.ThumbSticks.Left.X;

            }

            cursorPosition.X = position.X;
            cursorPosition.Y = position.Y;

            // Comparing with prevGamePad makes this fire only on the press edge.
            if (GamePad.GetState(Items.controller).Buttons.A == ButtonState.Pressed && prevGamePad.Buttons.A != ButtonState.Pressed)
            {
                leftClicked = true;
            }
            else
            {
                leftClicked = false;
            }
            if (GamePad.GetState(Items.controller).Buttons.X == ButtonState.Pressed && prevGamePad.Buttons.X != ButtonState.Pressed)
            {
                rightClicked = true;
            }
            else
            {
                rightClicked = false;
            }

            // Must be stored after both edge checks, or they would compare against the current
            // state.
            prevGamePad = gamePadState;
            // Cleared so the flags describe only what lies under the pointer this frame.
            addCursor = false;
            attackCursor = false;

            SeeIfAddOptionEnabled();
            // Runs after the add check and may overwrite target if an enemy is also under the
            // pointer.
            SeeIfAttackOptionEnabled();
            base.Update(gameTime);
        }

        public override void LoadContent(ContentManager content)
        {
            base.LoadContent(content);
            UpdateSprite(39, 34, 0, 0, color, 0, 0, effect);
        }

        public override void Draw(SpriteBatch spriteBatch)
        {
            if (alive && !hidden)
            {
                // Rotating about the frame centre also places the centre at position, so the
                // hit-test point is the middle of the sprite.
                Vector2 rotationPoint = new Vector2(frameWidth / 2, frameHeight / 2);
                spriteBatch.Draw(texture, position, spriteRectangle, color, MathHelper.ToRadians(rotation), rotationPoint, scale, effect, depth);
            }
        }

        /// <summary>
        /// Items.Ships holds indexes into objList. For each selected ship, it looks for a different
        /// player-owned ship whose ring contains the pointer, then a player fleet's collision box.
        /// The first match sets target and returns at once.
        /// </summary>
        public void SeeIfAddOptionEnabled()
        {
            for (int i = 0; i < Items.Ships.Length; i++)
            {
                Ship ship = (Ship)Items.objList[Items.Ships[i]];
                if (ship.selected == true)
                {
                    for (int j = 0; j < Items.Ships.Length; j++)
                    {
                        Ship potentialFleetMate = (Ship)Items.objList[Items.Ships[j]];
                        if (i != j && potentialFleetMate.ringRectangle.Contains((int)cursorPosition.X, (int)cursorPosition.Y) && potentialFleetMate.controller == Items.player)
                        {
                            target = potentialFleetMate;
                            addCursor = true;
                            return;
                        }
                        else
                            addCursor = false;
                    }
                    if (addCursor != true)
                    {
                        for (int j = 0; j < Items.playerFleet.Length; j++)
                        {
                            Fleet potentialFleetMate = Items.playerFleet[j];
                            if (potentialFleetMate.collisionBox.Contains((int)cursorPosition.X, (int)cursorPosition.Y) && potentialFleetMate.controller == Items.player)
                            {
                                target = potentialFleetMate;
                                addCursor = true;
                                return;
                            }
                        }
                    }
                }
                else
                    addCursor = false;
            }
        }

        /// <summary>
        /// Only living objects not controlled by the player count. Each category loop stops at its
        /// first hit, but the categories run in the order planets, ships, fleets, so a later hit
        /// overwrites target: a fleet beats a ship, which beats a planet. Ships are tested by ring
        /// rectangle; planets and fleets by collision box.
        /// </summary>
        public void SeeIfAttackOptionEnabled()
        {
            CursorReset = false;
            for (int i = 0; i < Items.Ships.Length; i++)
            {
                Ship ship = (Ship)Items.objList[Items.Ships[i]];
                if (ship.selected == true)
                {
                    CursorReset = true;
                    for (int j = 0; j < Items.Planets.Length; j++)
                    {
                        Planet planet = (Planet)Items.objList[Items.Planets[j]];
                        if (planet.collisionBox.Contains((int)cursorPosition.X, (int)cursorPosition.Y) && planet.controller != Items.player && planet.alive == true)
                        {
                            target = planet;
                            attackCursor = true;
                            break;
                        }
                    }
                    for (int j = 0; j < Items.Ships.Length; j++)
                    {
                        Ship targetShip = (Ship)Items.objList[Items.Ships[j]];
                        if (targetShip.ringRectangle.Contains((int)cursorPosition.X, (int)cursorPosition.Y) && targetShip.controller != Items.player && targetShip.alive == true)
                        {
                            target = targetShip;
                            attackCursor = true;
                            break;
                        }
                    }
                    for (int j = 0; j < Items.fleetList.Count; j++)
                    {
                        Fleet targetFleet = Items.fleetList[j];
                        if (targetFleet.collisionBox.Contains((int)cursorPosition.X, (int)cursorPosition.Y) && targetFleet.controller != Items.player && targetFleet.alive == true)
                        {
                            target = targetFleet;
                            attackCursor = true;
                            break;
                        }
                    }
                }
            }
            // Selected fleets are considered only when no ship is selected; the same three checks
            // are repeated.
            if(CursorReset != true)
            {
                for (int i = 0; i < Items.fleetList.Count; i++)
                {
                    Fleet fleet = Items.fleetList[i];
                    if (fleet.selected == true)
                    {
                        for (int j = 0; j < Items.Planets.Length; j++)
                        {
                            Planet planet = (Planet)Items.objList[Items.Planets[j]];
                            if (planet.collisionBox.Contains((int)cursorPosition.X, (int)cursorPosition.Y) && planet.controller != Items.player && planet.alive == true)
                            {
                                target = planet;
                                attackCursor = true;
                                break;
                            }
                        }
                        for (int j = 0; j < Items.Ships.Length; j++)
                        {
                            Ship targetShip = (Ship)Items.objList[Items.Ships[j]];
                            if (targetShip.ringRectangle.Contains((int)cursorPosition.X, (int)cursorPosition.Y) && targetShip.controller != Items.player && targetShip.alive == true)
                            {
                                target = targetShip;
                                attackCursor = true;
                                break;
                            }
                        }
                        for (int j = 0; j < Items.fleetList.Count; j++)
                        {
                            Fleet targetFleet = Items.fleetList[j];
                            if (targetFleet.collisionBox.Contains((int)cursorPosition.X, (int)cursorPosition.Y) && targetFleet.controller != Items.player && targetFleet.alive == true)
                            {
                                target = targetFleet;
                                attackCursor = true;
                                break;
                            }
                        }
                    }
                }
            }
        }

        public void CameraStick(MouseState mouse)
        {
            KeyboardState keyboard = Keyboard.GetState();
            // The bound is checked before the step, so the camera can pass it by up to keySpeed: Y
            // = 249 becomes 264.
            if (keyboard.IsKeyDown(Keys.W) && Items.Camera.Y < 250)
                Items.Camera.Y += keySpeed;
            if (keyboard.IsKeyDown(Keys.S) && Items.Camera.Y > -1550)
                Items.Camera.Y -= keySpeed;
            if (keyboard.IsKeyDown(Keys.D) && Items.Camera.X > -2300)
                Items.Camera.X -= keySpeed;
            if (keyboard.IsKeyDown(Keys.A) && Items.Camera.X < 500)
                Items.Camera.X += keySpeed;


            // The first pressed call hides the pointer and records the anchor. Later calls pan
            // each frame by one thirtieth of the pointer's offset from that anchor, so a 300-pixel
            // offset pans 10 units per call, continuously, within X (-2300, 500) and Y (-1550,
            // 250).
            if (mouse.MiddleButton == ButtonState.Pressed)
            {
                if (mouseStuck == false)
                {
                    hidden = true;
                    oldPosition = position;
                    mouseStuck = true;
                }
                else
                {
                    if (Items.Camera.X - ((position.X - oldPosition.X) / 30) < 500 && Items.Camera.X - ((position.X - oldPosition.X) / 30) > -2300)
                        Items.Camera.X -= (position.X - oldPosition.X) / 30;
                    if (Items.Camera.Y - ((position.Y - oldPosition.Y) / 30) > -1550 && Items.Camera.Y - ((position.Y - oldPosition.Y) / 30) < 250)
                        Items.Camera.Y -= (position.Y - oldPosition.Y) / 30;
                }
            }
            else
            {
                // Releasing the button ends the drag and shows the pointer again.
                mouseStuck = false;
                hidden = false;
            }
        }
    }
}
