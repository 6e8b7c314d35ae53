/*
 * Drives one enemy in the scene: it is built from an XML element, written back in the same element
 * layout, moved each frame by one of four behaviours, and on death replaced by a randomly chosen
 * pickup. LoadFromXml must run first, since it creates the physical scene node, registers the
 * entity with the scene manager and sets the behaviour that Update later passes to RunRoute.
 * RunRoute treats the camera position as the player's position and switches between aiming and
 * patrolling by distance, so the behaviour field changes at run time and WriteXml saves whatever
 * it is at that moment. TakeDamage lowers Life through the property, which raises LifeChanged, and
 * at zero or below flags the node for deletion and spawns a DropBox or HealthBox from an XML
 * string at the enemy's position.
 */
#region Using Statements

using System;
using System.IO;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using System.Xml;
using System.Globalization;
using ModShooter.GameSystem.SceneNodes;

#endregion

namespace ModShooter.GameSystem.Entities
{
    /// <summary>
    /// An enemy that stands, patrols, chases or aims at the player.
    /// </summary>
    class Enemy : Entity
    {
        #region Fields

        private const float enemyTurnSpeed = 5.0f;
        private const float patrol_velocity = 7.5f;
        /// <summary>
        /// Direction flag for the PATROL route: false while X is rising toward the upper bound of
        /// 20, true while it is falling toward the lower bound of -22.
        /// </summary>
        private bool turn;
        /// <summary>
        /// Set when the fire interval has passed and cleared right after a bullet is spawned, so at
        /// most one shot is fired per interval.
        /// </summary>
        private bool bullet_timer;
        /// <summary>
        /// Together with xVelocity, this is the current PATROL_AND_CHASE leg. Exactly one of the
        /// two is nonzero while the square walk runs, and it starts at 0 so the first leg runs
        /// along +X.
        /// </summary>
        private float zVelocity;
        private string enemyModelText;

        //This holds the enemyModel created by the scene manager.
        private PhysicalNode enemyModel;

        private EnemyType enemyType;

        private Random rand = new Random();
        private float xVelocity = patrol_velocity;
        /// <summary>
        /// Start of the current fire interval for AIMPLAYER. It is reset each time a shot becomes
        /// due.
        /// </summary>
        private DateTime timeCounter = DateTime.Now;
        /// <summary>
        /// Start of the current leg for PATROL_AND_CHASE. It is reset at each change of direction.
        /// </summary>
        private DateTime patrolTimeCounter = DateTime.Now;

        #endregion
        #region Properities
        /// <summary>
        /// Raised from the Life setter with the old and new values before the new value is stored,
        /// so a handler reading Life still sees the old value.
        /// </summary>
        public event EventHandler<ValueChangedEventArgs<int>> LifeChanged;
        private int _life;
        public int Life
        {
            get
            {
                return this._life;
            }
            set
            {
                if (LifeChanged != null)
                {
                    LifeChanged(this, new ValueChangedEventArgs<int>(this._life, value));
                }

                this._life = value;
            }
        }

        #endregion

        public Enemy(GameManager gameManager)
            : base(gameManager)
        {
        }

        /// <summary>
        /// Performs damage to the enemy and drops an item when it dies.
        /// </summary>
        /// <param name="amount">The amount of life to remove.</param>
        public void TakeDamage(int amount)
        {
            // take damage
            this.Life -= amount;

            // check for death
            if (this.Life <= 0)
            {
                // destroy the enemy
                this.SceneNode.ToBeDeleted = true;
                // random number to be used for picking what dropbox to put down: item, box of some kind or health powerup
                int randNum = rand.Next();
                // rand.Next() is never negative, so drop is 0, 1 or 2. A 0 gives an ammo box, a 1
                // a barrel box and a 2 a health box, each with about one chance in three.
                int drop = randNum % 3;

                // if the return value is zero, then we drop and item contained within a box of some kind
                if (drop == 0)
                {
                    DropBox drop_box = new DropBox(this.GameManager);

                    XmlDocument item = new XmlDocument();
                    
                    // we need to choose a random type for the ammo to drop
                    int ammoType = rand.Next() % 3;
                    ammoTypeEnum item_ammoType;
                    if (ammoType == 0)
                    {
                        item_ammoType = ammoTypeEnum.LargeBullet;
                    }
                    else if (ammoType == 1)
                    {
                        item_ammoType = ammoTypeEnum.Shotgun;
                    }
                    else
                    {
                        item_ammoType = ammoTypeEnum.SmallBullet;
                    }

                    // we need to choose a random quality for the ammo to drop
                    int qual = rand.Next() % 4;
                    itemQualityEnum item_quality;
                    if (qual == 0)
                    {
                        item_quality = itemQualityEnum.Broken;
                    }
                    else if (qual == 1)
                    {
                        item_quality = itemQualityEnum.Excellent;
                    }
                    else if (qual == 2)
                    {
                        item_quality = itemQualityEnum.Good;
                    }
                    else
                    {
                        item_quality = itemQualityEnum.Poor;
                    }

                    // here we create an action object
                    Action item_action = new Action(this.GameManager, 
                        (item_ammoType == ammoTypeEnum.Shotgun? 1 : rand.Next() % 10), // if shotgun, we only want 1 shell per action object
                        rand.Next() % 20, item_ammoType, item_quality);

                    // The box is placed at the enemy's current position at scale 0.3. LoadFromXml
                    // on the new box reads this element to build its node.
                    item.LoadXml("<dropBox><name>item</name><model>Content/Models/action</model><position>"
                        + this.SceneNode.Position.X + ","
                        + this.SceneNode.Position.Y + ","
                        + this.SceneNode.Position.Z
                        + "</position><scale>" + 0.3 + "</scale></dropBox>");

                    drop_box.LoadFromXml(item.DocumentElement);
                    // The random Action is attached after loading, so it is what the box carries.
                    // It was built with a first number of 1 for Shotgun ammo and 0 to 9 otherwise,
                    // and a second number of 0 to 19.
                    drop_box.actionOrBarrel = item_action;
                }

                // if the return value is 1, drop a barrel item
                else if(drop == 1)
                {
                    DropBox drop_box = new DropBox(this.GameManager);

                    XmlDocument item = new XmlDocument();

                    // we need to choose a random type for the barrel dropping in this game
                    int barrelLength = rand.Next() % 3;
                    // Same selection scheme as the ammo box: three barrel lengths, three ammo
                    // types and four qualities, each picked by rand.Next() modulo the count.
                    barrelLengthEnum item_barrelLength;
                    if (barrelLength == 0)
                        item_barrelLength = barrelLengthEnum.Long;
                    else if (barrelLength == 1)
                        item_barrelLength = barrelLengthEnum.Medium;
                    else
                        item_barrelLength = barrelLengthEnum.Short;

                    // we need to choose a random type for the ammo to drop from barrel dropping in this game
                    int ammoType = rand.Next() % 3;
                    ammoTypeEnum item_ammoType;
                    if (ammoType == 0)
                        item_ammoType = ammoTypeEnum.LargeBullet;
                    else if(ammoType == 1)
                        item_ammoType = ammoTypeEnum.Shotgun;
                    else
                        item_ammoType = ammoTypeEnum.SmallBullet;

                    // we need to choose a random quality for the ammo to drop from barrel dropping in this game
                    int qual = rand.Next() % 4;
                    itemQualityEnum item_quality;
                    if (qual == 0)
                        item_quality = itemQualityEnum.Broken;
                    else if (qual == 1)
                        item_quality = itemQualityEnum.Excellent;
                    else if (qual == 2)
                        item_quality = itemQualityEnum.Good;
                    else
                        item_quality = itemQualityEnum.Poor;

                    // here we create a barrel object
                    Barrel item_barrel = new Barrel(this.GameManager, item_barrelLength, item_ammoType, item_quality);

                    item.LoadXml("<dropBox><name>item</name><model>Content/Models/barrel</model><position>"
                        + this.SceneNode.Position.X + ","
                        + this.SceneNode.Position.Y + ","
                        + this.SceneNode.Position.Z
                        + "</position><scale>" + 0.3 + "</scale></dropBox>");

                    drop_box.LoadFromXml(item.DocumentElement);
                    drop_box.actionOrBarrel = item_barrel;
                }

                // else we drop a health box to be nice...
                else
                {
                    HealthBox hBox = new HealthBox(this.GameManager);

                    XmlDocument hBoxXml = new XmlDocument();

                    // The health box carries a fixed 10 in its health element and uses the same
                    // position and 0.3 scale as the other drops.
                    hBoxXml.LoadXml("<healthBox><name>item</name><model>Content/Models/cross</model><position>" 
                        + this.SceneNode.Position.X + ","
                        + this.SceneNode.Position.Y + ","
                        + this.SceneNode.Position.Z
                        +"</position><scale>" + 0.3f
                        + "</scale><health>" + 10
                        + "</health></healthBox>");

                    hBox.LoadFromXml(hBoxXml.DocumentElement);
                }
            }
        }
        #region Update
        /// <summary>
        /// Runs the enemy's route for the current frame.
        /// </summary>
        /// <param name="gameTime">The current gametime.</param>
        public override void Update(GameTime gameTime)
        {
            // The node is copied to a local, passed by ref and stored back. The route runs before
            // base.Update, so whatever RunRoute sets on the node this frame is in place when the
            // base update runs.
            SceneNode temp = this.SceneNode;
            this.RunRoute(this.enemyType, ref temp);
            this.SceneNode = temp;
            base.Update(gameTime);
        }
        #endregion
        #region Load From Xml
        /// <summary>
        /// Loads the object from xml.
        /// </summary>
        /// <param name="node">The xml node that represents the object.</param>
        public override void LoadFromXml(XmlNode node)
        {
            // The model is read first because the physical node built from it becomes SceneNode,
            // which every later step writes into. The entity is added to the scene manager before
            // SceneNode is assigned.
            XmlNode modelNode = node.SelectSingleNode("model");
            this.enemyModelText = modelNode.InnerText;
            this.enemyModel = this.GameManager.SceneManager.CreatePhysicalNode(this.enemyModelText);
            this.enemyModel.Initialize();
            this.GameManager.SceneManager.Add(this);
            this.SceneNode = this.enemyModel;
            this.SceneNode.ModelPath = this.enemyModelText;

            XmlNode nameNode = node.SelectSingleNode("name");
            this.Name = nameNode.InnerText;

            try
            {
                XmlNode positionNode = node.SelectSingleNode("position");
                String[] positionCoords = positionNode.InnerText.Split(',');

                // Coordinates are parsed with the invariant culture, the same one WriteXml uses when
                // it writes them. Any missing token or unparsable number is reported as a
                // FormatException.
                this.enemyModel.Position = new Vector3(float.Parse(positionCoords[0], CultureInfo.InvariantCulture),
                    float.Parse(positionCoords[1], CultureInfo.InvariantCulture), float.Parse(positionCoords[2], CultureInfo.InvariantCulture));
            }
            catch
            {
                // A missing position element also ends up here, since its null InnerText access
                // throws inside the try.
                throw new FormatException("Bad format of enemy position.");
            }

            XmlNode scaleNode = node.SelectSingleNode("scale");
            // Scale is parsed with the current culture. If the scale, life or enemytype element is
            // absent, SelectSingleNode returns null and the InnerText access throws.
            this.SceneNode.Scale = float.Parse(scaleNode.InnerText);

            XmlNode lifeNode = node.SelectSingleNode("life");
            int life = int.Parse(lifeNode.InnerText);
            // Life is set through the backing field, so loading does not raise LifeChanged.
            this._life = life;

            XmlNode enemyType = node.SelectSingleNode("enemytype");
            string eType = enemyType.InnerText;
            // string.Equals compares ordinally and case-sensitively, so the text must match the
            // enum names exactly as WriteXml writes them. Any other text lands on STAND.
            if (string.Equals(eType, "PATROL"))
            {
                this.enemyType = Enemy.EnemyType.PATROL;
            }
            else if (string.Equals(eType, "AIMPLAYER"))
            {
                this.enemyType = Enemy.EnemyType.AIMPLAYER;
            }
            else if (string.Equals(eType, "PATROL_AND_CHASE"))
            {
                this.enemyType = Enemy.EnemyType.PATROL_AND_CHASE;
            }
            else
            {
                this.enemyType = Enemy.EnemyType.STAND;
            }

            // constraint rotations down for the X-Z plane
            ((PhysicalNode)this.SceneNode).Controller.ConstrainRotation(Vector3.Up);
            // Storing the entity on the collision skin's owner lets code that only holds the
            // physics body get back to this Enemy.
            enemyModel.Body.CollisionSkin.Owner.ExternalData = this;
        }
        #endregion
        #region Write Xml
        /// <summary>
        /// This method writes the enemy into XML format.
        /// </summary>
        /// <param name="tw">TextWriter used to write the XML data</param>
        /// <param name="writtenEntities">List of the entities written so far</param>
        public override void WriteXml(TextWriter tw, IList<Entity> writtenEntities)
        {
            tw.WriteLine("<enemy>");

            // Elements use the names LoadFromXml selects, so the output reads back into an enemy
            // with the same name, model, position, scale, life and behaviour.
            tw.WriteLine("<name>" + this.Name + "</name>");

            tw.WriteLine("<model>" + this.SceneNode.ModelPath + "</model>");

            tw.WriteLine("<position>" + this.SceneNode.Position.X.ToString(CultureInfo.InvariantCulture) + "," +
                this.SceneNode.Position.Y.ToString(CultureInfo.InvariantCulture) + "," +
                this.SceneNode.Position.Z.ToString(CultureInfo.InvariantCulture) + "</position>");

            tw.WriteLine("<scale>" + this.SceneNode.Scale + "</scale>");

            tw.WriteLine("<life>" + this._life + "</life>");

            // The current behaviour is saved, so an enemy that has switched between AIMPLAYER and
            // PATROL_AND_CHASE reloads in the mode it was in when saved.
            tw.WriteLine("<enemytype>" + this.enemyType.ToString() + "</enemytype>");

            tw.WriteLine("</enemy>");
            // The enemy records itself in writtenEntities only after its closing tag is written.
            writtenEntities.Add(this);

        }
        #endregion

        #region Route Related Methods and Fields

        /// <summary>
        /// Sets currentAngle.X to the heading, in degrees, of faceThis as seen from position in the
        /// X-Z plane, ignoring Y. Atan2 measures from +X toward +Z, and the result is then negated
        /// and wrapped. For example, a target straight along +X gives atan2(0, 1) = 0, and the
        /// caller's +90 makes it 90. A target along +Z gives π/2, which becomes -90 degrees and
        /// then 0.
        /// </summary>
        void TurnToFace(Vector3 position, Vector3 faceThis, ref Vector3 currentAngle)
        {
            float x = faceThis.X - position.X;
            float z = faceThis.Z - position.Z;

            float angleToTarget = (float)Math.Atan2(z, x);

            float wrapped = WrapAngle(angleToTarget);
            currentAngle.X = MathHelper.ToDegrees(WrapAngle(-wrapped));
        }

        /// <summary>
        /// Brings an angle into the range -π to π by adding or subtracting whole turns. For
        /// example, 4 radians becomes about 4 - 6.283 = -2.283.
        /// </summary>
        float WrapAngle(float radians)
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

        /// <summary>
        /// Applies one frame of the given behaviour, and STAND matches no branch and leaves the
        /// node alone. AIMPLAYER and PATROL_AND_CHASE switch into each other by distance to the
        /// camera: above 75 the aimer starts patrolling, and below 25 the patroller starts aiming.
        /// Between 25 and 75, either one keeps its mode.
        /// </summary>
        private void RunRoute(EnemyType runtype, ref SceneNode enemy)
        {
            if (runtype == EnemyType.PATROL)
            {
                {
                    Vector3 enemyPosition = enemy.Position;
                    // The patrol runs between X = 20 and X = -22 at 0.1 per update, with no frame
                    // time involved. From X = 0 it takes about 200 updates to reach 20, then it
                    // turns 180 degrees and walks back for about 420 updates to reach -22.
                    float left_direction = 20f;
                    float right_direction = -22f;

                    if ((enemyPosition.X < left_direction) && (turn == false))
                    {
                        enemyPosition.X += 0.1f;
                    }
                    else if ((enemyPosition.X >= left_direction) && (turn == false))
                    {
                        // The update that turns does not move the enemy; movement in the new
                        // direction starts on the next update.
                        turn = true;
                        Vector3 temp2 = enemy.Rotation;
                        temp2.X += 180;
                        enemy.Rotation = temp2;
                    }
                    else if ((enemyPosition.X > right_direction) && (turn == true))
                    {
                        enemyPosition.X -= 0.1f;
                    }
                    else if ((enemyPosition.X <= right_direction) && (turn == true))
                    {
                        turn = false;
                        Vector3 temp2 = enemy.Rotation;
                        temp2.X -= 180;
                        enemy.Rotation = temp2;
                    }

                    SceneNode.Position = enemyPosition;
                }
            }
            else if (runtype == EnemyType.AIMPLAYER)
            {
                Vector3 temp = this.SceneNode.Rotation;
                    TurnToFace(this.SceneNode.Position,
                    GameManager.SceneManager.Camera.Position,
                    ref temp);
                // Adding 90 degrees converts TurnToFace's result to the heading convention used
                // for walking below.
                temp.X += 90;
                this.SceneNode.Rotation = temp;

                // The enemy walks at speed 2 along its heading, towards the player: Rotation.X in
                // degrees, 0 along +Z and 90 along +X, as the patrol's headings are.
                float heading = MathHelper.ToRadians(this.SceneNode.Rotation.X);
                Vector3 velocity = new Vector3((float)Math.Sin(heading), 0, (float)Math.Cos(heading)) * 2;
                ((PhysicalNode)this.SceneNode).Body.Velocity = velocity;

                // update timer.  if the timer has elapsed, make enemy fire a bullet at player
                TimeSpan elapsed = DateTime.Now - this.timeCounter;
                // Seconds is the whole-second component of the span, so a shot becomes due once at
                // least 2 seconds have passed since the last reset.
                if (elapsed.Seconds > 1)
                {
                    this.bullet_timer = true;
                    this.timeCounter = DateTime.Now;
                }
                if (this.bullet_timer)
                {
                    Bullet cannonShot = new Bullet(this.GameManager);
                    
                    XmlDocument bullet = new XmlDocument();

                    // calculate the direction of the player's position in relation to the enemy
                    Vector3 playerPosition = this.GameManager.SceneManager.Camera.Position;
                    // Unit direction from the enemy to the camera, used for both the spawn offset
                    // and the bullet's velocity of 25 along it.
                    Vector3 tempPosition = playerPosition - this.SceneNode.Position;
                    tempPosition.Normalize();

                    // calculate the position we want to fire the shot from
                    // represented by: enemyPosition + 4 * direction
                    Vector3 startPositionOfBullet = this.SceneNode.Position + (4 * tempPosition);

                    // The bullet is loaded at the offset point with scale .01 and a damage of 5.
                    bullet.LoadXml("<bullet><name>Bullet</name><model>Content/Models/lowpolybullet" +
                        "</model><position>" + startPositionOfBullet.X + "," + startPositionOfBullet.Y + 
                        "," + startPositionOfBullet.Z + "</position><scale>.01</scale>" +
                        "<damage>5</damage></bullet>");

                    cannonShot.LoadFromXml(bullet.DocumentElement);

                    // Orientation and velocity are applied only when the bullet's node is
                    // physical. Gravity is turned off, so the shot keeps the straight velocity it
                    // was given.
                    if (cannonShot.SceneNode is PhysicalNode)
                    {
                        ((PhysicalNode)cannonShot.SceneNode).Body.Orientation = 
                            Matrix.CreateFromYawPitchRoll(this.SceneNode.Rotation.Y, this.SceneNode.Rotation.X, 0f);

                        ((PhysicalNode)cannonShot.SceneNode).Body.Velocity = 
                            new Vector3(tempPosition.X * 25, tempPosition.Y * 25, tempPosition.Z * 25);
                        ((PhysicalNode)cannonShot.SceneNode).Body.ApplyGravity = false;
                    }

                    this.bullet_timer = false;
                }

                Vector3 enemyPosition = this.SceneNode.Position;
                Vector3 playerPos = this.GameManager.SceneManager.Camera.Position;

                float distance = Vector3.Distance(enemyPosition, playerPos);
                // Beyond 75 units the enemy returns to the square patrol, keeping whatever leg
                // velocities it had before it started aiming.
                if (distance > 75)
                {
                    this.enemyType = EnemyType.PATROL_AND_CHASE;
                }
            }
            else if (this.enemyType == EnemyType.PATROL_AND_CHASE)
            {
                TimeSpan elapsed = DateTime.Now - this.patrolTimeCounter;
                // A leg ends once at least 4 whole seconds have passed, because Seconds must
                // exceed 3.
                if (elapsed.Seconds > 3)
                {
                    // change direction
                    if (this.xVelocity > 0 && this.zVelocity == 0)
                    {
                        this.xVelocity = 0;
                        this.zVelocity = patrol_velocity;
                        Vector3 temp = new Vector3(0, 0, 0);
                        this.SceneNode.Rotation = temp;
                    }
                    else if (this.zVelocity > 0 && this.xVelocity == 0)
                    {
                        this.zVelocity = 0;
                        this.xVelocity = -patrol_velocity;
                        Vector3 temp = new Vector3(-90, 0, 0);
                        this.SceneNode.Rotation = temp;
                    }
                    else if (this.xVelocity < 0 && this.zVelocity == 0)
                    {
                        this.xVelocity = 0;
                        this.zVelocity = -patrol_velocity;
                        Vector3 temp = new Vector3(-180, 0, 0);
                        this.SceneNode.Rotation = temp;
                    }
                    else if (this.zVelocity < 0 && this.xVelocity == 0)
                    {
                        this.zVelocity = 0;
                        this.xVelocity = patrol_velocity;
                        Vector3 temp = new Vector3(90, 0, 0);
                        this.SceneNode.Rotation = temp;
                    }
                    else
                    {
                        // Reached when both velocities are zero or both are nonzero. It zeroes
                        // both, so every later switch comes back to this branch and the enemy
                        // stays still.
                        this.xVelocity = 0;
                        this.zVelocity = 0;
                        Vector3 temp = new Vector3(0, 0, 0);
                        this.SceneNode.Rotation = temp;
                    }

                    this.patrolTimeCounter = DateTime.Now;
                }

                // The leg velocity is applied on every update, which also replaces any velocity
                // set while aiming.
                Vector3 desired_velocity = new Vector3(this.xVelocity, 0, this.zVelocity);

                ((PhysicalNode)this.SceneNode).Body.Velocity = desired_velocity;

                Vector3 enemyPosition = this.SceneNode.Position;
                Vector3 playerPos = this.GameManager.SceneManager.Camera.Position;

                float distance = Vector3.Distance(enemyPosition, playerPos);
                // Within 25 units the enemy switches to aiming, and the next update runs the
                // AIMPLAYER branch.
                if (distance < 25)
                {
                    this.enemyType = EnemyType.AIMPLAYER;
                }
            }
        }

        /// <summary>
        /// Private to Enemy, so only this class reads or sets the behaviour. WriteXml stores it as
        /// the member name, which LoadFromXml matches.
        /// </summary>
        private enum EnemyType
        {
            STAND,
            PATROL,
            AIMPLAYER,
            PATROL_AND_CHASE
        } 

        #endregion
    }
}
