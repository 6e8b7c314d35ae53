/*
 * Runs an animated menu backdrop: it loads a fixed board and four immovable green boxes into the
 * physics world, places the camera and one star, then keeps firing balls at that star while
 * drawing the scene with a title image on top. LoadContent must run before Update and Draw, which
 * use the board, model and texture it creates, and UnloadContent disables and disposes those same
 * bodies and resets the star manager. Balls and stars live in managers shared through
 * ScreenManager, and they are fired and updated only while ScreenManager.ActivatePhysics is set.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using JigLibX.Physics;
using JigLibX.Collision;
using JigLibX.Geometry;
using Particle3DSample;

namespace Xbox360Game1
{
    class BackgroundScreen : GameScreen
    {
        ContentManager content;

        Board backgroundBoard;
        Model boardModel;
        Model boxModel;
        BoxObject[] boxes;
        Texture2D titletex;

        /// <summary>
        /// Milliseconds left before the next ball; the first shot waits 1000 ms, later ones 500 ms.
        /// </summary>
        float timeToNextShot = 1000; 
        /// <summary>
        /// Fixed seed, so each new screen repeats the same sequence of launch points.
        /// </summary>
        Random r = new Random(917);

        public BackgroundScreen()
        {
            TransitionOnTime = TimeSpan.FromSeconds(0.5);
            TransitionOffTime = TimeSpan.FromSeconds(0.5);

        }

        public override void LoadContent()
        {
            if (content == null)
                content = new ContentManager(ScreenManager.Game.Services, "Content");

            boardModel = content.Load<Model>("Models/board");
            boxModel = content.Load<Model>("Models/box");
            titletex =
                content.Load<Texture2D>("Images/MenuTextures/cannoblast3");

            backgroundBoard = new Board(ScreenManager, boardModel, Matrix.Identity, new Vector3(0, 10, 0), "menuboard");
            backgroundBoard.PhysicsBody.AllowFreezing = true;
            backgroundBoard.PhysicsBody.ApplyGravity = false;
            backgroundBoard.PhysicsBody.Immovable = true;

            // Boxes 0 and 1 run along X at z = 12 and -12, and boxes 3 and 2 run along Z at x = 18
            // and -18, framing the board at height 14.
            boxes = new BoxObject[4];

            boxes[0] = new BoxObject(ScreenManager, boxModel, new Vector3(35, 3, 3), Matrix.Identity, new Vector3(0, 14, 12));
            boxes[0].PhysicsBody.Immovable = true;
            boxes[0].SetColor(0, 1, 0);

            boxes[1] = new BoxObject(ScreenManager, boxModel, new Vector3(35, 3, 3), Matrix.Identity, new Vector3(0, 14, -12));
            boxes[1].PhysicsBody.Immovable = true;
            boxes[1].SetColor(0, 1, 0);

            boxes[3] = new BoxObject(ScreenManager, boxModel, new Vector3(3, 3, 35), Matrix.Identity, new Vector3( 18, 14, 0));
            boxes[3].PhysicsBody.Immovable = true;
            boxes[3].SetColor(0, 1, 0);

            boxes[2] = new BoxObject(ScreenManager, boxModel, new Vector3(3, 3, 35), Matrix.Identity, new Vector3(-18, 14, 0));
            boxes[2].PhysicsBody.Immovable = true;
            boxes[2].SetColor(0, 1, 0);

            // The board and every box are marked non-collidable with each other in both
            // directions, so these overlapping static pieces make no contacts among themselves.
            for (int i = 0; i < boxes.Length; i++)
            {
                boxes[i].PhysicsSkin.NonCollidables.Add(backgroundBoard.PhysicsSkin);
                backgroundBoard.PhysicsSkin.NonCollidables.Add(boxes[i].PhysicsSkin);
                foreach (BoxObject box in boxes)
                {
                    if (boxes[i] != box)
                    {
                        boxes[i].PhysicsSkin.NonCollidables.Add(box.PhysicsSkin);
                        box.PhysicsSkin.NonCollidables.Add(boxes[i].PhysicsSkin);
                    }
                }
            }

            ScreenManager.CameraPosition = new Vector3(0f, 37f, 0f);
            ScreenManager.SetCamera();
            ScreenManager.StarManager.AddStar(new Vector3(0, 15, 0));

            // Without this reset, the time spent loading would reach the next update as one long
            // frame.
            ScreenManager.Game.ResetElapsedTime();
        }

        public override void UnloadContent()
        {
            content.Unload();

            backgroundBoard.PhysicsBody.DisableBody();
            backgroundBoard.Dispose();

            ScreenManager.StarManager.Reset();

            for (int i = 0; i < boxes.Length; i++)
            {
                boxes[i].PhysicsBody.DisableBody();
                boxes[i].Dispose();
            }
        }


        public override void Update(GameTime gameTime, bool otherScreenHasFocus,
            bool coveredByOtherScreen)
        {
            // Passes false for the covered flag, so the base screen logic treats this backdrop as
            // uncovered even under other screens.
            base.Update(gameTime, otherScreenHasFocus, false);

            if (ScreenManager.ActivatePhysics)
            {
                if (timeToNextShot <= 0)
                {
                    timeToNextShot =
                        500;

                    Vector3 pos, velocity;

                    // r.Next(1, 3) yields 1 or 2, so each direction is -1 or 0 and the ball starts
                    // at one of (-16,14,-10), (-16,14,0), (0,14,-10) or (0,14,0).
                    int xDir = r.Next(1, 3) - 2;
                    int zDir = r.Next(1, 3) - 2;


                    pos = new Vector3(xDir * 16, 14, zDir * 10);                    

                    // Aims from the launch point at the first star with speed 45, then adds 1
                    // upward. With the star at (0,15,0) and the ball at (-16,14,-10), the
                    // difference (16,1,10) has length about 18.9, giving roughly (38.1, 2.4, 23.8)
                    // and then Y about 3.4.
                    velocity = ScreenManager.StarManager.Stars[0].PhysicsBody.Position - pos;
                    velocity.Normalize();
                    velocity *= 45;
                    velocity.Y += 1;

                    Vector3 windDir = Vector3.Zero;

                    // Uses the shared ScreenManager.Random rather than the seeded r, so the wind
                    // choice does not follow the fixed sequence.
                    switch (ScreenManager.Random.Next(4))
                    {
                        case 0:
                            windDir = Vector3.Up;
                            break;
                        case 1:
                            windDir = Vector3.Right;
                            break;
                        case 2:
                            windDir = Vector3.Backward;
                            break;
                        case 3:
                            windDir = Vector3.Up + Vector3.Right;
                            break;
                    }
                    ScreenManager.BallManager.FireBall(pos, velocity, windDir);
                }
                else
                    timeToNextShot -=
                        gameTime.ElapsedGameTime.Milliseconds;

                ScreenManager.BallManager.Update(gameTime);
                ScreenManager.StarManager.Update(gameTime);
            }
        }

        public override void Draw(GameTime gameTime)
        {
            SpriteBatch spriteBatch = ScreenManager.SpriteBatch;

            // Wrap addressing is set before the 3D draws that follow.
            ScreenManager.GraphicsDevice.SamplerStates[0].AddressU =
                TextureAddressMode.Wrap;
            ScreenManager.GraphicsDevice.SamplerStates[0].AddressV =
                TextureAddressMode.Wrap;

            backgroundBoard.Draw(gameTime);
            ScreenManager.BallManager.Draw(gameTime);
            ScreenManager.StarManager.Draw(gameTime);

            // SaveState restores the device state after End, so the sprite pass does not leave
            // changed state behind for the 3D drawing.
            spriteBatch.Begin(SpriteBlendMode.AlphaBlend, SpriteSortMode.Immediate,
                              SaveStateMode.SaveState, Matrix.Identity);

            // The origin (256,128) is the texture point placed at screen position (640,192).
            spriteBatch.Draw(titletex, new Vector2(640, 192), null,
                        Color.White, 0,
                        new Vector2(256, 128), 1, SpriteEffects.None, 
                        0);
            
            spriteBatch.End();
        }
    }
}
