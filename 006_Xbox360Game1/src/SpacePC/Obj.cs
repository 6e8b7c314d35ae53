/*
 * A base game object that combines a world position, a sprite-sheet frame and a collision
 * rectangle. LoadContent loads the texture and makes the whole texture one frame. Update resizes
 * the collision box, selects the frame rectangle, and then sets the screen location as camera
 * offset plus position. Draw renders the current frame centred on that location, but only while
 * the object is alive and not hidden.
 */
using System;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;

namespace SpacePC
{
	public class Obj
	{
		public Vector2 location;
		
		//Control
		public Player controller;
		public Vector2 position;
		public int health;
		public int healthDivider = 3;
		
		public float rotation;
		public float scale = 1f;
		public float speed;
		public bool alive = false;
		public bool hidden = false;

		public Texture2D texture;
		public string spriteName;
		public Rectangle spriteRectangle;
		public Rectangle collisionBox;
		public int collisionBoxXBuffer;
		public int collisionBoxYBuffer;
		public float depth;
		public Color color = Color.White;
		public int currentFrame;
		public int frameRow;
		public int frames;
		public int frameWidth;
		public int frameHeight;
		public int interval;
		public SpriteEffects effect;
		
		public Obj(Vector2 pos, string sprName)
		{
			position = pos;
			spriteName = sprName;
		}
		
		public virtual void LoadContent(ContentManager content) {
			texture = content.Load<Texture2D>(spriteName);
			//SIZE THE COLLISION BOX
			UpdateSprite(texture.Width, texture.Height, 0, 0, color, 0, 0, SpriteEffects.None);
		}
		
		public virtual void Draw(SpriteBatch spriteBatch)
		{
			if (alive && hidden == false)
			{
				// The origin is the frame centre, so location marks the sprite's centre and
				// rotation and scale pivot there. Integer division drops half a pixel on odd
				// sizes.
				Vector2 origin = new Vector2(frameWidth / 2, frameHeight / 2);
				spriteBatch.Draw(
					texture,
					location,
					spriteRectangle,
					color,
					MathHelper.ToRadians(rotation),
					origin,
					scale,
					effect,
					depth
				);	
			}
		}
		
		public virtual void Update(GameTime gameTime) {
			//UPDATE COLLLISION BOX
			collisionBox.X 		= (int)(location.X - frameWidth * scale / 2 			+ collisionBoxXBuffer);
			collisionBox.Y 		= (int)(location.Y - frameHeight * scale / 2 			+ collisionBoxYBuffer);
			collisionBox.Width 	= (int)(frameWidth * scale)  							- collisionBoxXBuffer * 2;
			collisionBox.Height = (int)(frameHeight * scale) 							- collisionBoxYBuffer * 2;
			
			//HANDLE SPRITE FRAMES HERE
			spriteRectangle = new Rectangle(currentFrame * frameWidth, frameRow, frameWidth, frameHeight);
			
			// The camera offset is added to position, giving location in screen space.
			location.X = Items.Camera.X + position.X;
			location.Y = Items.Camera.Y + position.Y;
		}
		
		public virtual void pushTo(float pix, float dir)
		{
			// dir is in degrees, with 0 along +X and 90 along +Y. For example, pix 10 at dir 90
			// adds 10 to position.Y.
			float lx = (float)Math.Cos(MathHelper.ToRadians(dir));
			float ly = (float)Math.Sin(MathHelper.ToRadians(dir));
			
			position.X += pix * lx;
			position.Y += pix * ly;
		}

		public float PointDirection(float x, float y, float x2, float y2)
		{
			float AX = x - x2;
			float AY = y - y2;

			float direction = MathHelper.ToDegrees((float)System.Math.Atan2(AY, AX));
			// This returns the angle from (x,y) toward (x2,y2) in [0,360). For example, from (0,0)
			// to (10,0): Atan2(0,-10) gives 180, and subtracting 180 gives 0.
			direction = (direction - 180) % 360;
			if (direction < 0) direction = direction + 360;
			return direction;
		}
		
		public void UpdateSprite(int newFrameWidth, int newFrameHeight, int newFrameRow, int newInterval, Color newColor, int newCurrentFrame, int newFrames, SpriteEffects newEffect)
		{
			frames = newFrames;
			interval = newInterval;
			color = newColor;
			frameRow = newFrameRow;
			frameWidth = newFrameWidth;
			frameHeight = newFrameHeight;
			currentFrame = newCurrentFrame;
			effect = newEffect;
			spriteRectangle = new Rectangle(currentFrame * frameWidth, frameRow, frameWidth, frameHeight);
		}
		
	}
}
