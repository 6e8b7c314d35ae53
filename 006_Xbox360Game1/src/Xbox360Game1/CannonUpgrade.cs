using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Audio;
using JigLibX.Physics;

namespace Xbox360Game1
{
    /// <summary>
    /// Upgrade version of the default cannon, this cannon 
    /// fires at normal power and has several different ''firerates''
    /// </summary>
    public class CannonUpgrade
    {
        
        Player myPlayer;
        // The timer time till the next fire
        float shotDelay ;
        // The amount to reload after fire, used to have the differenet firerates
        float resetDelay ;
        BallManager ballManager;
        // to keep track if the player can fire.
        bool CanFire = true;
        // Sound used when a regular shot is fired
        SoundEffect shot;
        SoundEffect bang;
        
        public Vector3 color;

        /// <summary>
        /// Default constructor
        /// </summary>
        /// <param name="me">player that owns this cannon</param>
        /// <param name="type">the firerate</param>
        /// <param name="color">cannon color</param>
        public CannonUpgrade(Player me,CannonType type, Vector3 color)
        {
            // Save the player,color, and balls
            myPlayer = me;
            this.color = color;
            ballManager = myPlayer.screenManager.BallManager;
            myType = type;
            // Different firerates
            if (myType == CannonType.Rapid)
                resetDelay = 200;
            else if (myType==CannonType.Double) resetDelay=600;
            else resetDelay=500;
            // Delays are in milliseconds: Rapid 200, Double 600, everything else 500. Starting at
            // the full delay means a new cannon must wait one cooldown before MultiFire shoots.
            shotDelay = resetDelay;
            shot = me.screenManager.Game.Content.Load<SoundEffect>("Audio/Sounds/gunshot");
            bang = me.screenManager.Game.Content.Load<SoundEffect>("Audio/Sounds/CANNON_F");
        }
        /// <summary>
        /// Property used to get the current cannontype
        /// </summary>
        public CannonType myType
        {
            get;
            private set;
        }

        /// <summary>
        /// Update function for the cannon, 
        /// mainly used to update the shot timer.
        /// </summary>
        /// <param name="gametime"></param>
        public void Update(GameTime gametime)
        {
            if (shotDelay > 0)
            {
                // The Milliseconds component is used rather than total milliseconds, so a frame of
                // a second or longer loses its whole seconds.
                shotDelay -= gametime.ElapsedGameTime.Milliseconds;
                if (shotDelay <= 0)
                    CanFire = true;
            }
        }
        /// <summary>
        /// Single fire a shot in specified direction
        /// </summary>
        /// <param name="dir">direction to be fired</param>
        public void SingleFire(Vector3 dir)
        {
            bool playsound=true;
            Vector3 col;
            // Debuff checks, If we currently have a debuff color,
            // Fire that so the player knows he has gotten debuff
            if (myPlayer.debuffColor != Color.Teal)
            {
                col = myPlayer.debuffColor.ToVector3();
                // The same itemcounter also counts TripleShot charges, so a debuff and a triple
                // shot held together use up one shared count.
                myPlayer.itemcounter--;
                // if we ran out of debuff shot, switch back to normal color
                if (myPlayer.itemcounter <= 0)
                    myPlayer.debuffColor = Color.Teal;
            }
            else
                // fire this player normal color
                col = color;
            // Multiply the direction so it moves faster
            if (myType == CannonType.Power)
                dir *= 75f;
            else dir *= 55f;
            switch (myPlayer.myItem)
            {
                // If we have a superball
                case ItemType.SuperBall:
                    ballManager.FireSuperBall(myPlayer.MyPosition, dir*2.75f, col);
                    myPlayer.myItem = ItemType.None;
                    // The superball plays the louder bang at low pitch instead of the normal shot
                    // sound.
                    bang.Play(1f, -1f, 0.0f);
                    playsound = false;
                    break;
                    // if we have a triple shot
                case ItemType.TripleShot:
                    float len = dir.Length();
                    
                    // fire normal shot
                    ballManager.FireBall(myPlayer.MyPosition, dir, col);
                    dir.Normalize();
                    // Each side shot's direction is the normalised aim plus a unit vector 30
                    // degrees (0.5236 radians) to one side, then scaled to the original speed.
                    Vector3 newdir = dir + new Vector3((float)Math.Cos(myPlayer.Orientation -0.52359877559829882 ), 0, (float)Math.Sin(myPlayer.Orientation - 0.52359877559829882));
                    // fire left shot
                    ballManager.FireBall(myPlayer.MyPosition+dir*2+newdir*2, newdir * len, col);
                    newdir = dir + new Vector3((float)Math.Cos(myPlayer.Orientation + 0.52359877559829882), 0, (float)Math.Sin(myPlayer.Orientation + 0.52359877559829882));
                    // fire right shot
                    ballManager.FireBall(myPlayer.MyPosition + dir * 2 + newdir * 2, newdir * len, col);
                    // keep track of shots fired and remove triple shot item if it runs out of charges
                    if (myPlayer.itemcounter > 0)
                    {
                        myPlayer.itemcounter--;
                    }
                    if (myPlayer.itemcounter <= 0)
                        myPlayer.myItem = ItemType.None;
                        
                    break;
                default:
                    // if it is a double cannon, shoot from both places
                    if (myType == CannonType.Double)
                    {
                        // The offsets are perpendicular to Orientation, one on each side of the
                        // player, and are scaled by 1.15 twice in X but once in Z.
                        ballManager.FireBall(myPlayer.MyPosition + new Vector3(-(float)Math.Sin(myPlayer.Orientation) * 1.15f, 0, (float)Math.Cos(myPlayer.Orientation)) * 1.15f, dir, col);
                        ballManager.FireBall(myPlayer.MyPosition + new Vector3((float)Math.Sin(myPlayer.Orientation) * 1.15f, 0, -(float)Math.Cos(myPlayer.Orientation)) * 1.15f, dir, col);
                    }
                    else
                        //fire normal shot.
                        ballManager.FireBall(myPlayer.MyPosition, dir, col);
                    break;
            }
            if (playsound)
                shot.Play(0.3f, 0.0f, 0.0f);
            // reset timers
            shotDelay = resetDelay;
            CanFire = false;
        }
        /// <summary>
        /// Keep fireing until the cooldown has not passed yet, 
        /// used when the button is held down.
        /// </summary>
        /// <param name="dir">direction to be fired</param>
        public void MultiFire(Vector3 dir)
        {
            // Dont shoot if we havent waited long enough.
            if (!CanFire) return;
            SingleFire(dir);
        }
    }
}
