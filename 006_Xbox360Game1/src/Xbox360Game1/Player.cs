/*
 * Holds the state of one of four seats: energy, shield count, position and facing, held item, and
 * gamepad rumble. The constructor puts the seat on one side of the arena by player number and
 * picks either an AIPlayer or gamepad control. Each Update first applies an active Repel item. It
 * then stops if energy is gone, and otherwise ticks the cannon and either copies the AI's angle or
 * turns the stick into a fire direction and fires. Other game code calls TakeHit, GotItem and the
 * vibrate methods, and changes energy, debuff colour and display fields directly.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace Xbox360Game1
{
    public class Player
    {
        private AIPlayer myAI;
        
        PlayerIndex myIndex;
        int myEnergy;
		public ScreenManager screenManager;
        private bool playerControlled;
        Buttons fireButton = Buttons.A;
		private float myOrientation;
		/// <summary>
		/// Milliseconds of rumble left. Update counts it down and calls EndVibrate when it reaches
		/// zero.
		/// </summary>
		private float vibratreTime;

		private int myplayerNumber;
        private bool swapStick;
        public ItemType myItem;
        /// <summary>
        /// For Repel this is the number of Update calls left before myItem returns to None.
        /// </summary>
        public int itemcounter;

		bool vibrating;
		public string name;

		/// <summary>
		/// -1 means no item icon; pickup code sets it to the integer value of the picked item type.
		/// </summary>
		public int itemindex;
		/// <summary>
		/// Milliseconds that the pickup icon stays shown; Update counts it down.
		/// </summary>
		public float dispTime;//for debuff display

        public Player(bool playerControlled, PlayerIndex? pIndex, int playerNumber, CannonType type, ScreenManager smanager, Buttons f, Color c, AIDifficulty difficulty)
        {
			myplayerNumber = playerNumber;
            fireButton = f;
			vibratreTime = 0;
			dispTime = 0;
			itemindex = -1;
			// Each seat sits 20.5 units from the centre on one axis at height 16, facing inward;
			// seat 1 is at +Z with orientation -pi/2.
			switch(myplayerNumber)
			{
			case 1:
				myOrientation = -MathHelper.PiOver2;
				MyPosition = new Vector3(0, 16, 20.5f);
				name = " 1";
				break;
			case 2:
				myOrientation = MathHelper.PiOver2;
				MyPosition = new Vector3(0, 16, -20.5f);
				name = " 2";
				break;
			case 3:
				myOrientation = 0;
				MyPosition = new Vector3(-20.5f, 16, 0);
				name = " 3";
				break;
			case 4:
				myOrientation = MathHelper.Pi;
				MyPosition = new Vector3(20.5f, 16, 0);
				name = " 4";
				break;
			}
			myColor = c;
			debuffColor = Color.Teal;
			myItem = ItemType.None;
            itemcounter = 0;
            if (!playerControlled)
            {
                this.playerControlled = false;
                myAI = new AIPlayer(this, smanager.Random, difficulty);
				name = "CPU" + name;
            }
            else
            {
                this.playerControlled = true;
				// With no index given, myIndex keeps its default, PlayerIndex.One.
				if (pIndex != null)
					myIndex = pIndex.Value;
				// A pad with no signed-in profile falls back to "Player 1"-style names, built from
				// the seat suffix set above.
				if (SignedInGamer.SignedInGamers.Count > 0 && SignedInGamer.SignedInGamers[myIndex] != null)
					name = SignedInGamer.SignedInGamers[myIndex].Gamertag;
				else
					name = "Player" + name;
            }
			myEnergy = 100;
			screenManager = smanager;
			// myColor must be set before this line because the cannon receives it as a vector.
			myCannon = new CannonUpgrade(this, type, myColor.ToVector3());

			// Shield cannon types start with 1 or 2 charges, and each charge absorbs one whole
			// TakeHit.
			if (type ==  CannonType.Shield1)
				Shield = 1;
			else if (type == CannonType.Shield2)
				Shield = 2;
			else
				Shield = 0;
        }


        /// <summary>
        /// The setter caps energy at 100 but not at zero. For example, 90 plus a 20-point health
        /// pickup gives 100; TakeHit does the clamping at the low end.
        /// </summary>
        public int MyEnergy 
        {
            get
            {
                return myEnergy;
            }
            set
            {
                myEnergy = value;
            	if (myEnergy > 100)
                {
					myEnergy = 100;
                }
			}
		}

        public bool PlayerControlled
        {
            get
            {

                return playerControlled;
            }
        }
        public PlayerIndex MyPlayerIndex
        {
            get
            {
                return myIndex;
            }
        }
        public AIPlayer MyAI
        {
            get
            {
                return myAI;
            }
        }
		public float Orientation
		{
			get{
				return myOrientation;
			}
		}
        public Vector3 MyPosition
        {
			get; set;
        }
		public CannonUpgrade myCannon { get; private set; }

		public Buttons myFireButton { get { return fireButton; } }


		public Color myColor { get; set; }

		public Color debuffColor { get; set; }
		public int Shield { get; set; }
        // Update - Handle the active item, the player's input and the cannon's aiming and firing.

        public void Update(GameTime gameTime, InputState input)
        {
			float dist;
			int i;
			Vector3 rep;
			// Every active star of the four within 20 units gets pushed straight away from the
			// player, faster the closer it is. A star 5 units away gains (20-5)*0.8 = 12 along
			// that direction on every Update.
			if (myItem == ItemType.Repel)
			{
				dist = 0;
				for (i = 0; i < 4; ++i)
				{
					if (screenManager.StarManager.Stars[i].PhysicsBody.IsActive)
					{
						dist = Vector3.Distance(MyPosition, screenManager.StarManager.Stars[i].PhysicsBody.Position);
						if (dist < 20)
						{
							dist = 20-dist;
							rep = screenManager.StarManager.Stars[i].PhysicsBody.Position - MyPosition;
							rep.Normalize();
							screenManager.StarManager.Stars[i].PhysicsBody.Velocity += rep*dist*0.8f;
						}
					}
				}

                // The count drops once per Update, so a counter of 180 lasts 180 frames.
                itemcounter--;

                if (itemcounter == 0)
                {
                    myItem = ItemType.None;
                }
			}
            // An eliminated player skips the cannon, AI and input, and only runs down any rumble
            // so the pad stops. Repel above still runs before this check.
            if (myEnergy <= 0)
            {
                if (vibratreTime > 0)
                {
                    vibratreTime -= gameTime.ElapsedGameTime.Milliseconds;
                    if (vibratreTime <= 0)
                    {
                        EndVibrate();
                    }
                }
                return;
            }
			if (dispTime > 0) //controls the debuff icons display
			{
				dispTime -= gameTime.ElapsedGameTime.Milliseconds;
			}
            myCannon.Update(gameTime);
            if (!playerControlled)
            {
                // AI seats take their facing from the AI's cannon angle and skip stick handling.
                myAI.Update(gameTime);
				myOrientation = MyAI.cannonAngle;
                return;
            }
			if (vibratreTime > 0)
			{
				vibratreTime -= gameTime.ElapsedGameTime.Milliseconds;
				if (vibratreTime <= 0)
				{
					EndVibrate();
				}
			}

            Vector2 cannonRotation = Vector2.Zero;
            if (!swapStick)
            {
                cannonRotation = input.CurrentGamePadStates[(int)myIndex].ThumbSticks.Left;
            }
            else
            {
                cannonRotation = input.CurrentGamePadStates[(int)myIndex].ThumbSticks.Right;
            }
            Vector3 fireDirection = Vector3.Zero;
			// The stick maps to world XZ with stick Y becoming -Z. Each seat clamps the component
			// that would point away from the centre, and the facing comes from the normalized
			// stick. For example, seat 1 with the stick straight up gives acos(0)+pi = 3pi/2, the
			// same as its resting -pi/2.
			switch(myplayerNumber)
			{
            case 1:
					if (cannonRotation != Vector2.Zero)
					{
						fireDirection = new Vector3(cannonRotation.X, 0, -MathHelper.Clamp(cannonRotation.Y,0,1));
						cannonRotation.Normalize();
						myOrientation = (float)Math.Acos(-cannonRotation.X) + MathHelper.Pi;
					}
					else
					{
						fireDirection = Vector3.Forward;
						myOrientation = -MathHelper.PiOver2;
					}
					break;
				case 2:
					if (cannonRotation != Vector2.Zero)
					{
						fireDirection = new Vector3(cannonRotation.X, 0, -MathHelper.Clamp(cannonRotation.Y,-1,0));
						cannonRotation.Normalize();
						myOrientation = (float)Math.Acos(cannonRotation.X);
					}
					else
					{
						fireDirection = Vector3.Backward;
						myOrientation = MathHelper.PiOver2;
					}
					break;
				case 3:
					if (cannonRotation != Vector2.Zero)
					{
						fireDirection = new Vector3(MathHelper.Clamp(cannonRotation.X,0,1), 0, -cannonRotation.Y);
						cannonRotation.Normalize();
						myOrientation = -(float)Math.Asin(cannonRotation.Y);
					}
					else
					{
						fireDirection = Vector3.Right;
						myOrientation = 0;
					}
					break;
				case 4:
					if (cannonRotation != Vector2.Zero)
					{
						fireDirection = new Vector3(MathHelper.Clamp(cannonRotation.X,-1,0), 0, -cannonRotation.Y);
						cannonRotation.Normalize();
						myOrientation = (float)Math.Asin(cannonRotation.Y) + MathHelper.Pi;
					}
					else
					{
						fireDirection = Vector3.Left;
						myOrientation = MathHelper.Pi;
					}
					break;
			}
			// A stick pushed fully backward clamps to zero, for example seat 1 at (0,-1). In that
			// case the shot aims at the arena centre: seat 1 gets (0,0,-20.5), which normalizes to
			// Forward.
			if (fireDirection == Vector3.Zero)
				fireDirection = new Vector3(-MyPosition.X, 0, -MyPosition.Z);
			fireDirection.Normalize();

			// A fresh press fires a single shot, while a held button calls MultiFire on every
			// Update. The out argument writes back into myIndex.
			if (input.IsNewButtonPress(fireButton, myIndex, out myIndex))
			{
				myCannon.SingleFire(fireDirection);
			}
			else if (input.ButtonPressed(fireButton, myIndex, out myIndex))
			{
				myCannon.MultiFire(fireDirection);
			}
        }

		/// <summary>
		/// Starts both motors at 0.8 for the given milliseconds. AI seats never rumble.
		/// </summary>
		public void StartVibrate(float time)
		{
			if (!playerControlled)
				return;
			vibratreTime = time;
			vibrating = true;
			GamePad.SetVibration(myIndex, 0.8f, 0.8f);
		}

		/// <summary>
		/// Turns the motors back on only if rumble time remains and they are not already marked on.
		/// </summary>
		public void ContinueVibrate()
		{
			if (!playerControlled)
				return;
			if (vibrating)
				return;
			if (vibratreTime > 0)
			{
				vibrating = true;
				GamePad.SetVibration(myIndex, 0.8f, 0.8f);
			}
		}

		public void EndVibrate()
		{
			if (!playerControlled)
				return;
			vibratreTime = 0;
			vibrating = false;
			GamePad.SetVibration(myIndex, 0,0);
		}

        /// <summary>
        /// A shield charge absorbs the whole hit; otherwise 10 energy is lost, so a full 100 drops
        /// to 0 after ten unshielded hits.
        /// </summary>
        public void TakeHit()
        {
			if (Shield > 0)
				Shield--;
			else
				myEnergy -= 10;
            if (myEnergy < 0)
                myEnergy = 0;
        }

        public void GotItem(ItemType itype, int counter)
        {
            myItem = itype;
            itemcounter = counter;
        }
    }
}
