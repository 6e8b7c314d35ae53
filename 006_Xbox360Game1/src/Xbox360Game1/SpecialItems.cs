/*
 * Runs the single power-up on the field by reusing one Item body. While idle the body is parked
 * inactive at x = 120. NewItem moves it to a random spot, picks a type and texture, and activates
 * it. One millisecond countdown first times the wait and then the item's lifetime; Update advances
 * it and spins the live item, and exploding the item when it expires starts the next wait. The
 * collision callback lets the four stars pass through the item. GotHit applies the item's effect
 * to the players and then deactivates it, and SuddenDeath shortens the timings.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using Microsoft.Xna.Framework.GamerServices;
using JigLibX.Collision;
using JigLibX.Geometry;
using Microsoft.Xna.Framework.Net;
using Microsoft.Xna.Framework.Content;

namespace Xbox360Game1
{
    public class SpecialItems : DrawableGameComponent
    {
		/// <summary>
		/// Particles emitted by each item explosion.
		/// </summary>
		const int numExplosionParticles = 50;
        private Item liveItem;
		private ItemType liveItemType;
		ScreenManager screenManager;
		ContentManager content;
        public Player[] players;
		/// <summary>
		/// Milliseconds left either until the next spawn or until a live item expires, depending on
		/// liveItemType.
		/// </summary>
		private float itemCountdown;
		float itemRotation;
		/// <summary>
		/// Read from the save data as the upper bound for the random item type.
		/// </summary>
		int maxitem;

		SoundEffect appear;
		SoundEffect pickup;
		SoundEffect destroy;

		ParticleSystem explosionParticles;
		private GameTime myGametime;

		private bool suddendeath;

        public SpecialItems(ScreenManager smanager, Model itemmodel, Player[] plays, ContentManager cont)
            : base(smanager.Game)
        {
			// Starts off-field at x = 50 with no gravity, and stays inactive until NewItem places
			// it.
			liveItem = new Item(smanager, itemmodel, Matrix.Identity, new Vector3(1,0,0)*50);
			liveItem.PhysicsBody.ApplyGravity = false ;
			liveItem.PhysicsBody.SetInactive();
            // an event handler is called if a collision is detected.
            // if HitSpiker returns false, no collision response happen
            liveItem.PhysicsBody.CollisionSkin.callbackFn += new CollisionCallbackFn(this.HitSpiker);
            players = plays;
			content = cont;

			explosionParticles = new ParticleSystem(smanager.Game, content, "Effects/LargeExplosionSettings");
			explosionParticles.Initialize();

			appear = content.Load<SoundEffect>("Audio/Sounds/sound18");
			pickup = content.Load<SoundEffect>("Audio/Sounds/sound45");
			destroy = content.Load<SoundEffect>("Audio/Sounds/sound18");
			
			screenManager = smanager;
			maxitem = smanager.Saver.gamesave.MaxItem;
			itemCountdown = 5000.0f;
			itemRotation = 0;
            suddendeath = false;
        }

		public Item LiveItem { get { return liveItem; } }

        public bool SuddenDeath
        {
            get
            {
                return suddendeath;
            }
            set
            {
                suddendeath = value;
                // Every set, even to false, halves whatever time is left; for example, 4000 ms
                // becomes 2000.
                itemCountdown /= 2;
            }
        }

		public override void Update(GameTime gameTime)
		{
			base.Update(gameTime);
			myGametime = gameTime;
			
			if (liveItemType != ItemType.None)
			{
				// Spins 0.05 rad per Update and wraps after passing 2pi, about 126 frames.
				itemRotation += 0.05f;
				liveItem.PhysicsBody.Orientation = Matrix.CreateRotationY(itemRotation);
				if (itemRotation > 2 * MathHelper.Pi)
					itemRotation = 0;
				liveItem.Update(gameTime);
				if (itemCountdown <= 0)
				{
					// An expired item explodes with the destroy sound rather than the pickup
					// sound.
					DeactivateItem(true, false);
				}
			}
			else 
			{
				if (itemCountdown <= 0)
						NewItem();
			}

			itemCountdown -= gameTime.ElapsedGameTime.Milliseconds ;

			explosionParticles.Update(gameTime);
			explosionParticles.Update(gameTime);
		}

		public override void Draw(GameTime gameTime)
		{
			base.Draw(gameTime);

			if(liveItemType != ItemType.None)
				liveItem.Draw(gameTime);

			// Set the particle system's camera
			explosionParticles.SetCamera(screenManager.viewMatrix, screenManager.projectionMatrix);

			explosionParticles.Draw(gameTime);

		}

		private void NewItem()
		{
			//Random will handle placement and item type
			Random r = screenManager.Random;
			// r.Next(25)-12 gives whole numbers from -12 to 12 on X and Z, at height 12.5.
			Vector3 placement = new Vector3((float)(r.Next(25)-12), 12.5f, (float)(r.Next(25)-12));
			
			itemCountdown = 2000.0f;
			itemRotation = 0;
			// r.Next(maxitem)+1 gives 1..maxitem. With maxitem 5, items run from Health to TripleShot,
			// and Repel (6) never appears.
			liveItemType = (ItemType)(r.Next(maxitem) + 1);
			appear.Play();

            // Sudden death gives a 1500 ms lifetime and halves the placement to -6..6. It also
            // turns Health into Explosion, so no healing spawns.
            if (SuddenDeath)
            {
                itemCountdown = 1500.0f;
                placement.X /= 2;
                placement.Z /= 2;
                if (liveItemType == ItemType.Health)
                    liveItemType = liveItemType + 1;
            }
			liveItem.PhysicsBody.MoveTo(placement, Matrix.Identity);
			
			string textype;
			// Chooses the texture asset for the type; any unlisted type shows the health texture.
			switch(liveItemType)
			{
				case ItemType.Explosion:
					textype = "explosion";
					break;
				case ItemType.Health:
					textype = "health";
					break;
				case ItemType.SuperBall:
					textype = "superball";
					break;
				case ItemType.ColorChange:
					textype = "colorchange";
            		break;	
				case ItemType.TripleShot:
					textype = "triple";
					break;
				case ItemType.Repel:
					textype = "repel";
					break;
				default:
					textype = "health";
					break;
			}
			liveItem.SetTexture(textype, content);
			// The body is activated only after it has been moved and textured.
			liveItem.PhysicsBody.SetActive();
		}

		public void Close()
		{
			liveItem.PhysicsBody.DisableBody();
			liveItem.Dispose();
			liveItem = null;
			explosionParticles.Dispose();
			explosionParticles = null;
		}

		/// <summary>
		/// Returning false suppresses the collision response. While no item is live nothing
		/// collides with it, and the stars at indices 0 to 3 always pass through; every other body
		/// collides normally.
		/// </summary>
		protected bool HitSpiker(CollisionSkin s1, CollisionSkin s2)
		{
			if (liveItemType == ItemType.None)
				return false;
			if (s2.Owner == screenManager.StarManager.Stars[0].PhysicsBody || s2.Owner == screenManager.StarManager.Stars[1].PhysicsBody
				|| s2.Owner == screenManager.StarManager.Stars[2].PhysicsBody || s2.Owner == screenManager.StarManager.Stars[3].PhysicsBody)
			{
				return false;
			}
			return true;
		}

		/// <summary>
		/// With exp set, 50 particles start at the item's position and velocity. The destroy sound
		/// plays at full volume with pitch -1. The body is then parked at x = 120 and deactivated.
		/// The next wait is 2000 ms in sudden death, otherwise Next(5,10)*1000, which gives 5000 to
		/// 9000 ms.
		/// </summary>
		public void DeactivateItem(bool exp, bool pikdup)
		{
            if (exp)
            {
                for (int i = 0; i < numExplosionParticles; i++)
                {
                    //create a bunch of particles from the position of this item
                    explosionParticles.AddParticle(liveItem.PhysicsBody.Position, liveItem.PhysicsBody.Velocity);
                }
            }

			if (pikdup)
				pickup.Play();
			else
				destroy.Play(1,-1,0);		

			liveItem.PhysicsBody.Position = (new Vector3(1,0,0))*120;
			liveItem.PhysicsBody.SetInactive();
			if (SuddenDeath)
			{
				itemCountdown = 2000.0f;
			}
			else
			{
				itemCountdown = screenManager.Random.Next(5,10)*1000;
			}
			liveItemType = ItemType.None;
			
		}

		public ItemType GetItemType()
		{
			return liveItemType;
		}

        /// <summary>
        /// The shot colour is matched exactly against each player's colour to find the index. When
        /// no item is live, this only plays the pickup sound and restarts the wait.
        /// </summary>
        public void GotHit(Vector3 col)
        {
            if (liveItemType == ItemType.None)
            {
                DeactivateItem(false, true);
                return;
            }
            //get player number
            int colindex = -1;
            for (int i = 0; i < 4; ++i)
            {
                if (col == players[i].myColor.ToVector3())
                {
                    colindex = i;
                    break;
                }
            }
            GotHit(colindex);
        }
		/// <summary>
		/// Health adds 20, capped at 100. ColorChange gives the other three players the picker's
		/// colour as debuffColor and sets their counter to 7, or 10 in sudden death. TripleShot
		/// uses the same 7 or 10, and Repel gets 180 Updates. Explosion has no case here, so it
		/// only shows the icon and explodes. The icon then shows for 1000 ms.
		/// </summary>
		public void GotHit(int colindex)
		{
            switch (liveItemType)
			{
				case ItemType.Health:
					players[colindex].MyEnergy += 20;
					break;
				case ItemType.ColorChange:
					for (int i = 0; i < 4; ++i)
					{
						if (i == colindex)
							continue;
						players[i].debuffColor = players[colindex].myColor;

                        if (SuddenDeath)
                        {
                            players[i].itemcounter = 10;
                        }
                        else
                        {
                            players[i].itemcounter = 7;
                        }
					}
					break;
				case ItemType.SuperBall:
					players[colindex].GotItem(ItemType.SuperBall, 0);
					break;
				case ItemType.TripleShot:
                        if (SuddenDeath)
                        {
                            players[colindex].GotItem(ItemType.TripleShot, 10);
                        }
                        else
                        {
                            players[colindex].GotItem(ItemType.TripleShot, 7);
                        }
					break;
				case ItemType.Repel:
					players[colindex].GotItem(ItemType.Repel, 180);
					break;
            }
            players[colindex].dispTime = 1000.0f;
            players[colindex].itemindex = (int)liveItemType;
			DeactivateItem(true, true);
        }
    }

}
