using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace Xbox360Game1
{
    /// <summary>
    /// Drives one Player's cannon: it picks a star by difficulty, turns toward it at a capped rate
    /// and fires on a randomized timer.
    /// </summary>
    public class AIPlayer
    {

        //the angle the cannon will be facing
        public float cannonAngle;
        Player myPlayer;
        float timer;
        Random r;

        enum CannonAiState
        { 
            Attack,
            Normal,
            Defend
        }

        /// <summary>
        /// Maximum turn in radians per Update. Medium and Hard raise it.
        /// </summary>
        float CannonTurnSpeed = 0.025f;
        






        Vector3 cannonPosition = new Vector3();
        CannonAiState cannonState = CannonAiState.Defend;

        public AIPlayer(Player me, Random rand, AIDifficulty difficulty)
        {
            myPlayer = me;
            r = rand;
            cannonPosition = myPlayer.MyPosition;
            // Starts at 400 ms instead of 0 so the first shot comes early. With Defend, time < 75,
            // so the threshold is under 275 and the first Update fires.
            timer = 400;
            // The starting angle faces the arena centre. The angle maps to (cos, 0, sin), so 0
            // points along +X from X = -20. Positions are truncated to int, so only exact ±20
            // match. The Z switch runs second and overrides the X result.
            switch ((int)cannonPosition.X)
            {
                case -20:
                    {
                        cannonAngle = 0;
                        break;

                    }
                case 20:
                    {
                        cannonAngle = MathHelper.Pi;
                        break;
                    }
            }

            switch ((int)cannonPosition.Z)
            {
                case -20:
                    {
                        cannonAngle = MathHelper.PiOver2;
                        break;
                    }
                case 20:
                    {
                        cannonAngle = -MathHelper.PiOver2;
                        break;
                    }
            }


            // An unlisted difficulty keeps Defend at the base turn speed.
            switch(difficulty)
            {
                case AIDifficulty.Easy:
                    {
                        cannonState = CannonAiState.Normal;
                        break;
                    }
                case AIDifficulty.Medium:
                    {
                        cannonState = CannonAiState.Attack;
                        CannonTurnSpeed = 0.035f;
                        break;
                    }
                case AIDifficulty.Hard:
                    {
                        cannonState = CannonAiState.Defend;
                        CannonTurnSpeed = 0.055f;
                        break;
                    }
            }


        }

        public void Update(GameTime gameTime)
        {
            // A cannon with no energy neither turns nor fires.
            if (myPlayer.MyEnergy <= 0)
                return;

            // A far sentinel point: in Defend, any movable star is closer and replaces it. If
            // every star is immovable, the cannon aims here.
            Vector3 starpos = Vector3.One * 50;
            float time = 0;
            float spread = 0;
            //pick the star to target
            switch (cannonState)
            {
                case CannonAiState.Normal:
                    {
                        // Easy always targets the first star and ignores Immovable, so Stars must
                        // not be empty.
                        starpos = myPlayer.screenManager.StarManager.Stars[0].PhysicsBody.Position;
                        time = r.Next(100) + 250;
                        spread = .002f * (r.Next(50) - 25);
                        break;
                    }
                case CannonAiState.Defend:
                    {
                        foreach (Star starAux in myPlayer.screenManager.StarManager.Stars)
                        {
                            if (Vector3.Distance(cannonPosition, starAux.PhysicsBody.Position) < Vector3.Distance(cannonPosition, starpos)
                                && !starAux.PhysicsBody.Immovable)
                            {
                                starpos = starAux.PhysicsBody.Position;
                            }
                        }
                        time = r.Next(75);
                        spread = .002f * (r.Next(30) - 15);
                        break;
                    }
                case CannonAiState.Attack:
                    {
                        // Starting from the cannon itself (distance 0), the farthest movable star
                        // wins. If none is movable, the target is its own position, and Atan2(0,
                        // 0) gives 0.
                        starpos = cannonPosition;
                        foreach (Star starAux in myPlayer.screenManager.StarManager.Stars)
                        {
                            if (Vector3.Distance(cannonPosition, starAux.PhysicsBody.Position) > Vector3.Distance(cannonPosition, starpos)
                                && !starAux.PhysicsBody.Immovable)
                            {
                                starpos = starAux.PhysicsBody.Position;
                            }
                        }
                        time = r.Next(100) + 150;
                        spread = .002f * (r.Next(40) - 20);
                        break;
                    }
            }
            
            
            

            //turn the cannon to face the star.
            cannonAngle = TurnToFace(cannonPosition, starpos,
                                            cannonAngle, CannonTurnSpeed);

            // Jitter is added after turning, so it stays in the angle until the next turn pulls it
            // back. For Normal, 0.002 * (-25..24) gives -0.05..0.048 rad.
            cannonAngle += spread;
            


            //and figure out what direction the cannon is pointing in.
            Vector3 shootDirection = new Vector3((float)Math.Cos(cannonAngle), 
                                                  0, (float)Math.Sin(cannonAngle));

            shootDirection.Normalize();

            //last, fire the cannon
            if (myPlayer.myCannon.myType != CannonType.Rapid)
            {
                // time is re-rolled every Update, so the threshold moves each frame. For example,
                // with time 300 the cannon fires once timer passes 500 ms, and timer restarts at
                // 30.
                if (timer > 200 + time)
                {
                    myPlayer.myCannon.SingleFire(shootDirection);
                    timer = time / 10;
                }
                else
                    timer += gameTime.ElapsedGameTime.Milliseconds;
            }
            else
            {    
                // A rapid cannon is asked to fire on every Update. Any rate limit is left to
                // MultiFire.
                myPlayer.myCannon.MultiFire(shootDirection);
            }


        }

        /// <summary>
        /// Returns currentAngle moved toward the target by at most turnSpeed radians. For example,
        /// current 0.9, desired 1.0 and speed 0.025 give 0.925.
        /// </summary>
        static float TurnToFace(Vector3 position, Vector3 faceThis,
                                       float currentAngle, float turnSpeed)
        {
            // consider this diagram:
            //         C 
            //        /|
            //      /  |
            //    /    | y
            //  / o    |
            // S--------
            //     x
            //
            // where S is the position of the cannon, 
            // C is the position of the target, and 'o' is the angle that the
            // cannon should be facing in order to aim at the target.  we need
            // to know what o is.  using trig, we know that tan(theta) = y/x,
            // if we have x and y, we can solve for o by taking the inverse 
            // tangent, or arctan, of y/x.  
            //
            //  to get x and y, we just subtract the positions of the target
            // and the cannon.  we use the Atan2 function instead of aTan,
            // since Atan2 returns values between -pi and pi (-180 degrees to 
            // 180 degrees), whereas aTan only returns values between -pi/2
            // and pi/2.
            float x = faceThis.X - position.X;
            // Aiming happens in the XZ ground plane, so Z plays the role of y.
            float y = faceThis.Z - position.Z;

            float desiredAngle = (float)Math.Atan2(y, x);

            // Wrapping makes the cannon turn the short way. Current 3.0 and desired -3.0 give a
            // raw -6.0, which wraps to about 0.283, a small positive turn.
            float difference = WrapAngle(desiredAngle - currentAngle);

            difference = MathHelper.Clamp(difference, -turnSpeed, turnSpeed);

            return WrapAngle(currentAngle + difference);
        }

        /// <summary>
        /// Brings any angle into [-π, π]. The loops handle inputs several turns away.
        /// </summary>
        static float WrapAngle(float radians)
        {
            while (radians < -MathHelper.Pi)
            {
                radians += MathHelper.TwoPi;
            }
            while (radians > MathHelper.Pi)
            {
                radians -= MathHelper.TwoPi;
            }
            return radians;
        }



    }

}
