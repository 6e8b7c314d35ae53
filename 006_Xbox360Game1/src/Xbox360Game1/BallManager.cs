/*
 * Runs a fixed pool of small balls and one larger super ball as JigLibX physics bodies, and their
 * explosion particles. FireBall and FireSuperBall take a parked body out of the pool; Update caps
 * its upward speed, ages it and parks it again through RemoveBall or RemoveSuperBall once it
 * falls, leaves the arena, slows or lives too long. Every body shares the HitSpiker collision
 * callback. That callback recolours a hit star, counts hits per entry of Colors in colorCounter
 * while GameOn is set, and sends hits on the live special item to HitItem. Reset parks moving
 * bodies and clears the counts between games.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using JigLibX.Geometry;
using JigLibX.Physics;
using JigLibX.Collision;
using JigLibX.Math;
using JigLibX;
using ParticleEmitter1.ParticleSystemCode;
namespace Xbox360Game1
{
    public class BallManager : DrawableGameComponent 
    {
        
        /// <summary>
        /// Pool of small balls; balls[i] and Life[i] describe the same ball, with Life in
        /// milliseconds since it was fired.
        /// </summary>
        private Blist BallList;
        /// <summary>
        /// Holds exactly one ball, the super ball, in the same layout as BallList.
        /// </summary>
        private Blist SuperBall;
        private ScreenManager screenManager;
        public SpecialItems specialItems;
        private const int numExplosionParticles = 50;
        /// <summary>
        /// One hit count per entry of Colors, with the same index; HitSpiker increments it while
        /// GameOn is true.
        /// </summary>
        private int[] colorCounter;

        public Blist Balls
        {
            get { return BallList; }
        }
        public Blist Superball
        {
            get { return SuperBall; }
        }

        public bool GameOn { get; set; }
        public Color[] Colors { get; set; }
        private ParticleSystem explosionParticles;
        /// <summary>
        /// Last frame time seen by Update, reused by Reset to step the particle system.
        /// </summary>
        GameTime myGametime;

        public BallManager(ScreenManager smanager, int size, Model ballmodel, ParticleSystem explosions) : base(smanager.Game)
        {
            // Both arrays get the same length so one index reaches a ball and its age.
            BallList.balls = new SphereObject[size];
            BallList.Life = new float[size];
            colorCounter = new int[4];
            Colors = new Color[4];
            GameOn = false;
            SuperBall.balls = new SphereObject[1];
            SuperBall.Life = new float[1];

            explosionParticles = explosions;
            explosionParticles.Initialize();

            for (int i = 0; i < size; i++)
            {
                // Every ball starts parked below the arena at y = -15, disabled and immovable;
                // FireBall treats Immovable as the "free slot" marker.
                BallList.balls[i] = new SphereObject(smanager, ballmodel, 1.0f, Matrix.Identity, new Vector3(0.0f, -15f, 0.0f));
                BallList.balls[i].SetColor(0.75f, 0.75f, 0.75f);
                BallList.balls[i].PhysicsBody.Mass = 10.0f;
                BallList.balls[i].PhysicsBody.AllowFreezing = true;
                BallList.balls[i].PhysicsBody.Immovable = true;
                BallList.balls[i].PhysicsBody.SetInactive();
                BallList.balls[i].PhysicsBody.DisableBody();
                BallList.Life[i] = 0.0f;
                //physics callback
                BallList.balls[i].PhysicsSkin.callbackFn += HitSpiker;
                
            }
            // The super ball has radius 3 against 1 and mass 100 against 10, but is parked and
            // flagged the same way.
            SuperBall.balls[0] = new SphereObject(smanager,ballmodel,3.0f,Matrix.Identity,new Vector3(0.0f,-15.0f,0.0f));
            SuperBall.balls[0].SetColor(0.75f , 0.75f , 0.75f );
            SuperBall.balls[0].PhysicsBody.Mass = 100.0f;
            SuperBall.balls[0].PhysicsBody.AllowFreezing = true;
            SuperBall.balls[0].PhysicsBody.Immovable = true;
            SuperBall.balls[0].PhysicsBody.SetInactive();
            SuperBall.balls[0].PhysicsBody.DisableBody();
            SuperBall.Life[0] = 0.0f;
            SuperBall.balls[0].PhysicsSkin.callbackFn += HitSpiker;
            screenManager = smanager;
                

         }

        public override void  Update(GameTime gameTime)
        {

            base.Update(gameTime);
            // Stored so Reset can later step the particles without a GameTime argument.
            myGametime = gameTime;
            for (int i = 0; i < BallList.balls.Length; i++)
            {
                if (BallList.balls[i].PhysicsBody.IsActive)
                {
                    // Upward speed is capped at 1, so a fired ball can only creep upward; sideways
                    // speed is left as it is.
                    if (BallList.balls[i].PhysicsBody.Velocity.Y > 1.0f)
                        BallList.balls[i].PhysicsBody.Velocity = new Vector3(BallList.balls[i].PhysicsBody.Velocity.X,1.0f,BallList.balls[i].PhysicsBody.Velocity.Z);
                    
                    BallList.balls[i].Update(gameTime);
                    // Age grows by the millisecond part of the frame time; at about 16 ms per
                    // frame a ball passes 800 ms after roughly 50 frames.
                    BallList.Life[i] += gameTime.ElapsedGameTime.Milliseconds;
                    //check if a ball is past a certain point
                    if (BallList.balls[i].PhysicsBody.Position.Y < 10 || this.IsOutOfBounds(BallList.balls[i].PhysicsBody.Position) || BallList.balls[i].PhysicsBody.Velocity == Vector3.Zero || BallList.Life[i] > 800.0f || BallList.balls[i].PhysicsBody.Velocity.Length() < 45.0f)
                    {
                        // Reached when the ball drops below y = 10, leaves the 21-unit square,
                        // stops, is older than 800 ms or slows under 45 units per second; it
                        // explodes and goes back to the pool.
                        this.RemoveBall(i, true);
                    }
                    
                }

            }
            
            if (SuperBall.balls[0].PhysicsBody.IsActive)
            {
                if (SuperBall.balls[0].PhysicsBody.Velocity.Y > 1.0f)
                    SuperBall.balls[0].PhysicsBody.Velocity = new Vector3(SuperBall.balls[0].PhysicsBody.Velocity.X, 1.0f, SuperBall.balls[0].PhysicsBody.Velocity.Z);

                SuperBall.balls[0].Update(gameTime);
                SuperBall.Life[0] += gameTime.ElapsedGameTime.Milliseconds;
                //check if a ball is past a certain point
                if (SuperBall.balls[0].PhysicsBody.Position.Y < 10 || this.IsOutOfBounds(SuperBall.balls[0].PhysicsBody.Position) || SuperBall.balls[0].PhysicsBody.Velocity == Vector3.Zero || SuperBall.Life[0] > 800.0f || SuperBall.balls[0].PhysicsBody.Velocity.Length() < 15.0f)
                {
                    // Same checks as the small balls, except the super ball may slow down to 15
                    // before it is removed.
                    this.RemoveSuperBall(true);
                }

            }
            //update the particles
            explosionParticles.Update(gameTime);
            explosionParticles.Update(gameTime);

        }

        public override void Draw(GameTime gameTime)
        {

            base.Draw(gameTime);
            // The particle camera is refreshed every frame from the screen manager's current view
            // and projection.
            explosionParticles.SetCamera(screenManager.viewMatrix, screenManager.projectionMatrix);
            explosionParticles.Draw(gameTime);
            for (int i = 0; i < BallList.balls.Length; i++)
            {
                // Parked balls are immovable and inactive, so only balls in flight are drawn.
                if (BallList.balls[i].PhysicsBody.IsActive && BallList.balls[i].PhysicsBody.Immovable == false)
                {
                    BallList.balls[i].Draw(gameTime);
                }
            }
            if (SuperBall.balls[0].PhysicsBody.IsActive && SuperBall.balls[0].PhysicsBody.Immovable == false)
            {
                SuperBall.balls[0].Draw(gameTime);
            }
        }

        public void FireBall(Vector3 pos, Vector3 dir, Vector3 color)
        {
            // Linear scan for the first parked ball; if every ball is in flight, the shot is
            // dropped without notice.
            for (int i = 0; i < BallList.balls.Length; i++)
            {
                if (BallList.balls[i].PhysicsBody.Immovable == true)
                {
                    // The body is enabled before it is made movable and active, and only then are
                    // position, velocity, age and colour set.
                    BallList.balls[i].PhysicsBody.EnableBody();
                    BallList.balls[i].PhysicsBody.Immovable = false;
                    BallList.balls[i].PhysicsBody.SetActive();
                    BallList.balls[i].PhysicsBody.Position = pos;
                    BallList.balls[i].PhysicsBody.Velocity = dir;
                    BallList.Life[i] = 0.0f;
                    BallList.balls[i].SetColor(color);
                    return;
                }
            }
        }

        public void FireSuperBall(Vector3 pos, Vector3 dir, Vector3 color)
        {
            // With one super ball, a second shot while it flies does nothing.
            if (SuperBall.balls[0].PhysicsBody.Immovable == true)
            {
                SuperBall.balls[0].PhysicsBody.EnableBody();
                SuperBall.balls[0].PhysicsBody.Immovable = false;
                SuperBall.balls[0].PhysicsBody.SetActive();
                SuperBall.balls[0].PhysicsBody.Position = pos;
                SuperBall.balls[0].PhysicsBody.Velocity = dir;
                SuperBall.Life[0] = 0.0f;
                SuperBall.balls[0].SetColor(color);
            }
        }

        public void Reset()
        {
            for (int i = 0; i < BallList.balls.Length; i++)
            {
                // Only balls that are moving are parked, with no explosion; the super ball below
                // gets the same test.
                if (BallList.balls[i].PhysicsBody.Velocity != Vector3.Zero)
                    this.RemoveBall(i, false);

            }
            if (SuperBall.balls[0].PhysicsBody.Velocity != Vector3.Zero)
                this.RemoveSuperBall(false);
            for (int i = 0; i < 4; i++)
            {
                colorCounter[i] = 0;

            }
            // Steps the particle system 80 times with the last frame's time, so explosions already
            // spawned move on by 80 steps.
            for (int i = 0; i < 80; i++)
            {
                explosionParticles.Update(myGametime);

            }
            // Turns off colour counting and item handling in HitSpiker until GameOn is set again.
            GameOn = false;
        }

        /// <summary>
        /// Collision callback shared by every ball; s1 is expected to be the ball's skin and s2 the
        /// other body's skin.
        /// </summary>
        protected bool HitSpiker(CollisionSkin s1, CollisionSkin s2)
        {
            //called when two physics object collide
            if (s2.Owner == screenManager.StarManager.Stars[0].PhysicsBody || s2.Owner == screenManager.StarManager.Stars[1].PhysicsBody || s2.Owner == screenManager.StarManager.Stars[2].PhysicsBody || s2.Owner == screenManager.StarManager.Stars[3].PhysicsBody)
            {
                // The other body is one of the first four stars: find which small ball hit it,
                // then which star.
                for (int i = 0; i < BallList.balls.Length; i++)
                {
                    if (s1.Owner == BallList.balls[i].PhysicsBody)
                    {
                        //find the star hit
                        for (int j = 0; j < screenManager.StarManager.Stars.Length; j++)
                        {
                            // A star already wearing the ball's colour is left alone and not
                            // counted, so one colour scores once per change.
                            if (s2.Owner == screenManager.StarManager.Stars[j].PhysicsBody && BallList.balls[i].GetColor() != screenManager.StarManager.Stars[j].GetColor())
                            {

                                //set the color of the spiker
                                screenManager.StarManager.Stars[j].SetColor(BallList.balls[i].GetColor());
                                if (GameOn)
                                {
                                    Vector3 col = BallList.balls[i].GetColor();
                                    for (int k = 0; k < 4; k++)
                                    {
                                        // Colours are matched exactly against Colors; a ball
                                        // colour not in that table changes the star but adds no
                                        // count.
                                        if (col == Colors[k].ToVector3())
                                        {
                                            colorCounter[k]++;
                                            break;
                                        }
                                    }

                                }
                                break;

                            }

                        }
                        break;

                    }

                }
                // Super ball hits on stars change and count colour only while a game is running.
                if (GameOn)
                {
                //check if the super ball hit the player
                if (s1.Owner == SuperBall.balls[0].PhysicsBody)
                {
                    
                        for (int j = 0; j < screenManager.StarManager.Stars.Length; j++)
                        {
                            if (s2.Owner == screenManager.StarManager.Stars[j].PhysicsBody && SuperBall.balls[0].GetColor() != screenManager.StarManager.Stars[j].GetColor())
                            {
                                //set the color of the player
                                screenManager.StarManager.Stars[j].SetColor(SuperBall.balls[0].GetColor());
                                Vector3 col = SuperBall.balls[0].GetColor();
                                for (int k = 0; k < 4; k++)
                                {
                                    if (col == Colors[k].ToVector3())
                                    {
                                        colorCounter[k]++;
                                        break;
                                    }
                                }

                                break;
                            }

                        }
                       
                }
                }
                
            }
            else if (GameOn && specialItems != null && specialItems.LiveItem.PhysicsBody.IsActive && specialItems.GetItemType() != ItemType.None)
            {
                //item collide
                if (s2.Owner == specialItems.LiveItem.PhysicsBody)
                {
                    //find ball color
                    for (int i = 0; i < BallList.balls.Length; i++)
                    {
                        // When the special item is live and has a type, a small ball that hits it
                        // is mapped to its Colors index; that index picks the player in HitItem.
                        if (s1.Owner == BallList.balls[i].PhysicsBody)
                        {
                            int col = -1;
                            Vector3 ballcolor = BallList.balls[i].GetColor();
                            for (int j = 0; j < 4; j++)
                            {
                                if (ballcolor == Colors[j].ToVector3())
                                {
                                    col = j;
                                    break;
                                }
                            }
                            //give item specific action
                            this.HitItem(col);
                            break;
                           
                        }
                    }

                }

            }
            //special items
            else if (GameOn && specialItems != null && specialItems.GetItemType() == ItemType.None)
            {
                // With item type None, contacts with the item return false, while every other pair
                // reaches the final return true.
                if (s2.Owner == specialItems.LiveItem.PhysicsBody)
                {
                    return false;
                }

            }
            return true;
           
           
        }

        private void RemoveBall(int index, bool explode)
        {
            //reset the ball
            if (explode)
            {
                for (int i = 0; i < numExplosionParticles; i++)
                {
                    // Each of the 50 particles starts at the ball's position with the ball's
                    // velocity.
                    explosionParticles.AddParticle(BallList.balls[index].PhysicsBody.Position, BallList.balls[index].PhysicsBody.Velocity);
                }
            }
            // Parks the ball at (0, -10, 0), disables and deactivates it, then makes it immovable
            // so FireBall can reuse the slot; the grey colour matches the constructor's.
            BallList.balls[index].PhysicsBody.MoveTo(Vector3.Down * 10, BallList.balls[index].PhysicsBody.Orientation);
            BallList.balls[index].PhysicsBody.DisableBody();
            BallList.balls[index].PhysicsBody.SetInactive();
            BallList.balls[index].PhysicsBody.Immovable = true;
            BallList.balls[index].SetColor(Vector3.One * 0.75f);

        }
        private void RemoveSuperBall(bool explode)
        {
            //reset the ball
            if (explode)
            {
                for (int i = 0; i < numExplosionParticles; i++)
                {
                    // Same burst of 50 particles as RemoveBall, taken from the super ball's
                    // position and velocity.
                    explosionParticles.AddParticle(SuperBall.balls[0].PhysicsBody.Position, SuperBall.balls[0].PhysicsBody.Velocity);
                }
            }
            SuperBall.balls[0].PhysicsBody.MoveTo(Vector3.Down * 10, SuperBall.balls[0].PhysicsBody.Orientation);
            SuperBall.balls[0].PhysicsBody.DisableBody();
            SuperBall.balls[0].PhysicsBody.SetInactive();
            SuperBall.balls[0].PhysicsBody.Immovable = true;
            SuperBall.balls[0].SetColor(Vector3.One * 0.75f);

        }
        private bool IsOutOfBounds(Vector3 p)
        {
            // The arena is a square with half-width 21 on X and Z, with no limit on height; for
            // example (22, 5, 0) is out and (-21, 5, 21) is still in.
            if (Math.Abs(p.X) > 21 || Math.Abs(p.Z) > 21)
                return true;
            else
                return false;

        }

        public int [] GetColorCounter()
        {
            // Returns the live array, so callers see later changes and can change the counts.
            return colorCounter;
        }

        /// <summary>
        /// Turns each colour component into 0 or 1; (0.75, 1, 2) becomes (0, 1, 1), because the
        /// cast to int drops the fraction first.
        /// </summary>
        private Vector3 GetColorOnes(Vector3 col)
        {
            col.X = Ones((int)col.X);
            col.Y = Ones((int)col.Y);
            col.Z = Ones((int)col.Z);
            return col;
        }

        private int Ones(int var)
        {
            // Any value of 1 or more becomes 1, and anything smaller, negative included, becomes
            // 0.
            if (var >= 1)
            {
                var = 1;
            }
            else
            {
                var = 0;
            }
            return var;
        }

        private void HitItem(int col)
        {
            if (specialItems.GetItemType() == ItemType.Explosion)
            {
                double tradeg = 0;
                Vector3 dirnout = Vector3.Zero;
                // Fires 8 balls in the XZ plane, 45 degrees apart; at 90 degrees the direction is
                // about (0, 0, 1), so the ball starts 2 units along +Z from the item and flies at
                // 60.
                for (int i = 0; i < 8; i++)
                {

                    dirnout = new Vector3((float)(Math.Cos(MathHelper.ToRadians((float)tradeg))), 0, (float)(Math.Sin(MathHelper.ToRadians((float)tradeg))));
                    // Uses the normal pool, so fewer than 8 balls fly when few slots are free;
                    // each takes the colour of the player whose ball hit the item.
                    this.FireBall(specialItems.LiveItem.PhysicsBody.Position + (dirnout * 2), dirnout * 60.0f, Colors[col].ToVector3());
                    tradeg += 45.0;

                }
                // The hitting player's item index and display time are set before the item is
                // deactivated.
                specialItems.players[col].itemindex = 2;
                specialItems.players[col].dispTime = 1000;
                specialItems.DeactivateItem(true, true);

            }
            else
            {
                // Any other item type is handled by the item manager for the player index col.
                specialItems.GotHit(col);
            }
            
        }

    }
}
