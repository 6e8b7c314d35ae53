using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using ModShooter.GameSystem.SceneNodes;
using ModShooter.ScreenSystem;
using JigLibX.Collision;
using JigLibX.Geometry;
using System.Xml;
using System.IO;
using System.Globalization;
using JigLibX.Math;
using Microsoft.Xna.Framework.Audio;
using XnaConsole;

namespace ModShooter.GameSystem
{
    /// <summary>
    /// Component defining a first-person view camera with mouse/keyboard controls
    /// </summary>
    public class FPSCamera : PhysicalNode
    {
        
        /// <summary>
        /// Standing capsule length. Half of it, 2.5, is the scaled floor distance StandUp compares
        /// against.
        /// </summary>
        private const float playerHeight = 5.0f;        //Height of capsule representing player
        /// <summary>
        /// Crouched capsule length is 5 * 0.5 = 2.5.
        /// </summary>
        private const float playerCrouchRatio = 0.5f;   //Relative height player will crouch

        /// <summary>
        /// Also used as the body's Mass in LoadContent, so it scales both the walking velocity and
        /// the jump force.
        /// </summary>
        private const float movementConstant = 10.0f;    //Movement multiplier to move position of bounding volume
        private const float mouseMovementConstant = .15f; //Mouse movement multiplier to camera's orientation
        private const float sprintConstant = 1.75f;

        // Range of distance walked between footstep sounds
        private const float footstepDistanceMin = 6f;
        private const float footstepDistanceMax = 8f;

        // Ray to intersect to determine if player can stand up
        private const float intersectionModifier = 100000.0f;
        /// <summary>
        /// Added to the scaled ray distance when crouched, so a crouched player measures 0.225
        /// closer to the floor.
        /// </summary>
        private const float crouchModifier = -.225f;

        // Constants for jumping/hovering
        private const float jumpModifier = 100.0f;
        /// <summary>
        /// CalculateJump returns a force only when the scaled floor distance is at or below this.
        /// </summary>
        private const float jumpMinimumDistance = 2.75f;

        public Matrix ViewMatrix { get; protected set; }
        public Matrix ProjectionMatrix { get; protected set; }

        public Vector3 CameraTarget;        // Point camera is looking at

        private Vector3 cameraReference;    // The target and positon are offset by this (local position/target)
        private float aspectRatio;              // Camera aspect ratio

        private float nearPlane;                // Near plane of the view frustum for the camera
        private float farPlane;                 // Far plane of the view frustum for the camera
        private float fieldOfView;              // Field of View

        /// <summary>
        /// Mouse position cached right after centering the cursor; every frame's look delta is
        /// measured from it.
        /// </summary>
        private MouseState mStateCache;
        private MouseState lastMouseState;
        private KeyboardState lastKeyboardState;

        private Random r = new Random();

        private SoundEffect footstep1, footstep2;

        private float footstepDistance;
        private float currentFootstepDistance;

        /// <summary>
        /// Constructor for camera
        /// </summary>
        /// <param name="gameManager"></param>
        public FPSCamera(GameManager gameManager) : base(gameManager, null) { }

        /// <summary>
        /// Initializes the camera, doesn't need physics body
        /// </summary>
        public override void Initialize()
        {
            // Initialize view matrix, target, rotation, etc
            nearPlane = 1.0f;
            farPlane = 10000.0f;
            fieldOfView = 45.0f;

            Position = Vector3.Zero;
            Rotation = Vector3.Zero;

            // Put target in front of player in relation to their position
            cameraReference = new Vector3(0.0f, 0.0f, 1.0f);
            CameraTarget = cameraReference + Position;

            Rotation = Vector3.Zero;

            // Each footstep sound comes after a random 6 to 8 units of walking, re-picked after
            // every step.
            footstepDistance = MathHelper.Lerp(footstepDistanceMin, footstepDistanceMax, (float) r.NextDouble());
            currentFootstepDistance = 0f;

            base.Initialize();
        }

        public void Resized()
        {
            aspectRatio = (float)this.GraphicsDevice.Viewport.Width / (float)this.GraphicsDevice.Viewport.Height;
            // Recenter and recache the cursor because the center moves with the viewport size;
            // Update measures mouse deltas from mStateCache.
            Mouse.SetPosition(this.GraphicsDevice.Viewport.Width / 2, this.GraphicsDevice.Viewport.Height / 2);
            mStateCache = Mouse.GetState();
            // Clearing the last states makes a key held through the resize look newly pressed on
            // the next Update, so a held LeftControl crouches again.
            lastMouseState = new MouseState();
            lastKeyboardState = new KeyboardState();
            ProjectionMatrix = Matrix.CreatePerspectiveFieldOfView(MathHelper.ToRadians(fieldOfView),
                aspectRatio, nearPlane, farPlane);
            GameManager.HUD.Initialize();
        }

        /// <summary>
        /// Same view setup as Resized, without the HUD reset, plus sounds and physics.
        /// </summary>
        protected override void LoadContent()
        {
            aspectRatio = (float)this.GraphicsDevice.Viewport.Width / (float)this.GraphicsDevice.Viewport.Height;
            Mouse.SetPosition(this.GraphicsDevice.Viewport.Width / 2, this.GraphicsDevice.Viewport.Height / 2);
            mStateCache = Mouse.GetState();
            lastMouseState = new MouseState();
            lastKeyboardState = new KeyboardState();
            ProjectionMatrix = Matrix.CreatePerspectiveFieldOfView(MathHelper.ToRadians(fieldOfView),
                aspectRatio, nearPlane, farPlane);

            footstep1 = GameManager.Content.Load<SoundEffect>("Content/Audio/concreteFootstep");
            footstep2 = GameManager.Content.Load<SoundEffect>("Content/Audio/concreteFootstep2");

            // Setup physics
            Mass = movementConstant;
            MaterialProperties = new MaterialProperties(0.1f, 0.7f, 0.8f);
            // Turned a quarter turn about X so the capsule's axis is vertical; radius 2, length
            // playerHeight.
            BoundingVolumeShape = new Capsule(Vector3.Zero, Matrix.CreateRotationX((float)(Math.PI / 2.0)), 2f, playerHeight);

            // Player shouldn't be able to roll/turn around weirdly
            Controller.ConstrainRotation(Vector3.Up);
			Controller.ConstrainRotation(Vector3.Forward);

            base.LoadContent();
        }

        public bool IsCrouching { get; private set; }

        /// <summary>
        /// Attempt to have player crouch
        /// </summary>
        public void CrouchDown()
        {
            // Save velocity, setting it in BV doesn't seem to work
            Vector3 currentVelocity = Body.Velocity;

            // Make capsule length relative to crouching percentage
            ((Capsule) BoundingVolumeShape).Length = playerHeight * playerCrouchRatio;
            // Rebuilds the body from the shape just edited; the saved velocity is put back
            // afterwards.
            LoadBoundingVolume();

            Body.Velocity = currentVelocity;

            IsCrouching = true;
        }

        /// <summary>
        /// For standing back up, we need to check if we are able to stand up completely
        /// </summary>
        public void StandUp()
        {
            // Save velocity, setting it in BV doesn't seem to work
            Vector3 currentVelocity = Body.Velocity;

            CollisionSystem cSystem = GameManager.Collision.PhysicsSystem.CollisionSystem;

            // Make a ray that is directly underneath the camera using the current length of the capsule
            float intersectionPoint;
            CollisionSkin collisionSkin;
            Vector3 normal;
            Vector3 pointOnCollisionSkin;
            // JigLibX segments take an origin and a delta, so this probes 100000 units straight
            // down; a hit comes back as a fraction of that length.
            Segment ray = new Segment(Position, Vector3.Down * intersectionModifier);

            // Check if ray collides with something
            cSystem.SegmentIntersect(out intersectionPoint, out collisionSkin, out normal, out pointOnCollisionSkin, ray, new NotCameraPredicate());

            // Fraction times 50000, which is half the world distance: a hit 5 units below
            // (fraction 0.00005) gives 2.5, then 0.225 is taken off.
            intersectionPoint *= intersectionModifier / 2;
            intersectionPoint += crouchModifier;

            // If moving camera by the height of the original capsule (playerHeight / 2f), we will not intersect, then convert back to a capsule
            // With original length
            if (intersectionPoint >= playerHeight / 2f)
            {
                // A fresh capsule of length 5 replaces the crouched one, keeping the current
                // material.
                SetBoundingVolume(new Capsule(Vector3.Zero, Matrix.CreateRotationX((float)(Math.PI / 2.0)), 2f, playerHeight), MaterialProperties);
            }

            // Looks like we can't stand up all the way, extend our camera by the up to "original standing height" - (current intersection dist) - boundary constant
            // and extend our bounding volume out by the length will account for crouch
            else if (intersectionPoint < playerHeight / 2f && intersectionPoint >= 0f)
            {
                Position += new Vector3(0, playerHeight / 2f - intersectionPoint, 0);
                ((Capsule) BoundingVolumeShape).Length = playerHeight;
                LoadBoundingVolume();
            }

            Body.Velocity = currentVelocity;

            IsCrouching = false;
        }

        /// <summary>
        /// Calculate depending on the height and if we are crouching
        /// </summary>
        /// <returns></returns>
        public Vector3 CalculateJump()
        {
            CollisionSystem cSystem = GameManager.Collision.PhysicsSystem.CollisionSystem;

            // Make a ray that is directly underneath the camera using the current length of the capsule
            float intersectionPoint;
            CollisionSkin collisionSkin;
            Vector3 normal;
            Vector3 pointOnCollisionSkin;
            Segment ray = new Segment(Position, Vector3.Down * intersectionModifier);

            // Check if ray collides with something
            cSystem.SegmentIntersect(out intersectionPoint, out collisionSkin, out normal, out pointOnCollisionSkin, ray, new NotCameraPredicate());

            // Same probe and scaling as StandUp; the crouch offset applies only while crouched.
            intersectionPoint *= intersectionModifier / 2;

            if (IsCrouching)
            {
                intersectionPoint += crouchModifier;
            }

            // Jump if on the ground
            if (intersectionPoint <= jumpMinimumDistance)
            {
                // A force, not a velocity: 10 * 100 = 1000 upward, added after Update has set the
                // velocity.
                return Vector3.Up * Mass * jumpModifier;
            }

            return Vector3.Zero;
        }

        /// <summary>
        /// No ground check; in debug view it adds 1000 upward every frame Space is held.
        /// </summary>
        public Vector3 CalculateHover()
        {
            return Vector3.Up * Mass * jumpModifier;
        }

        public override void Update(GameTime gameTime)
        {
            KeyboardState ks = Keyboard.GetState();
            MouseState mstate = Mouse.GetState();

            float OldYRot = Rotation.Y;
            float OldXRot = Rotation.X;

            float Time = (float)gameTime.ElapsedGameTime.TotalSeconds;

            //Directions for the FPSCam
            Vector3 move = Vector3.Zero;
            Vector3 MoveForward = Vector3.Zero;
            Vector3 MoveHorizontal = Vector3.Zero;

            //If console is not open, check for keyboard inputs...
            if (this.GameManager.Console.Console.State == ConsoleState.Closed
                && !GameManager.Paused
                && !GameManager.SceneManager.Player.Dead)
            {
                // Movement keys count only with the console closed, the game unpaused and the
                // player alive; otherwise move stays zero.
                if (ks.IsKeyDown(Keys.W))
                {
                    move.Z += movementConstant * Time;
                }

                if (ks.IsKeyDown(Keys.S))
                {
                    move.Z -= movementConstant * Time;
                }
                if (ks.IsKeyDown(Keys.A))
                {
                    move.X += movementConstant * Time;
                }
                if (ks.IsKeyDown(Keys.D))
                {
                    move.X -= movementConstant * Time;
                }
                if (ks.IsKeyDown(Keys.LeftShift) || ks.IsKeyDown(Keys.RightShift))
                {
                    // Sprint scales both axes before the diagonal check, so a diagonal sprint
                    // keeps the 1.75 factor.
                    move *= sprintConstant;
                }
            }

            MoveHorizontal = new Vector3(move.X, 0, 0);
            MoveForward = new Vector3(0, 0, move.Z);

            // Diagonal input is scaled by about √2/2 so its length matches one key: (10t, 10t)
            // becomes about 7.07t per axis. Each axis must exceed 0.01, so from 1000 frames a
            // second (10 * 0.001 = 0.01) the scaling is skipped.
            if (Math.Abs(move.X) > 0.01f && Math.Abs(move.Z) > 0.01f)
            {
                //Normalize the magnitude of the velocity vector...
                move *= 0.707f; //<- 0.707 =~ (√2)/2,, for magnitude reduction
            }

            // Delta from the cached center, which holds only because the cursor is recentered
            // every frame below.
            float XdirRot = mstate.X - mStateCache.X;
            float YdirRot = mstate.Y - mStateCache.Y;

            //Update rotations if we are not in the console (and the console isn't coming up) or paused
            if (this.GameManager.Console.Console.State == ConsoleState.Closed
                && !GameManager.Paused)
            {
                // Turn per pixel depends on frame time: 10 pixels at 60 fps gives 10 * 0.15 / 60 =
                // 0.025 radians.
                OldYRot -= XdirRot * mouseMovementConstant * Time;
                OldXRot += YdirRot * mouseMovementConstant * Time;
            }

            //Stop rotations from doing a barrel roll
            OldXRot = MathHelper.Clamp(OldXRot, MathHelper.ToRadians(-89.9f), MathHelper.ToRadians(89.9f));
            Console.WriteLine(OldXRot + ", " + OldYRot);

            //set rotation vector
            Rotation = new Vector3(OldXRot, OldYRot, 0);

            // Recentered even when paused or in the console, so no delta builds up while rotation
            // is frozen.
            Mouse.SetPosition(this.GraphicsDevice.Viewport.Width / 2, this.GraphicsDevice.Viewport.Height / 2);

            //Camera Rotations
            Matrix cameraRotation = Matrix.CreateRotationX(Rotation.X) * Matrix.CreateRotationY(Rotation.Y);
            // Movement uses yaw only, so pitch neither lifts nor slows walking.
            Matrix horizontalRotation = Matrix.CreateRotationY(Rotation.Y);

            //Calculate CameraTarget and eye vector
            Vector3 transformedReference = Vector3.Transform(cameraReference, cameraRotation);

            // Footsteps count input distance, not body motion, so walking into a wall still plays
            // steps.
            Vector3 horizontalMove = Vector3.Transform(move, horizontalRotation);

            // Accumulate distance walked for footstep sounds
            currentFootstepDistance += Math.Abs(horizontalMove.Length());

            // This is the force to add
            Vector3 moveVector = horizontalMove * Mass * jumpModifier;
            Vector3 totalForce = Vector3.Zero;

            // Allow player to jump/crouch unless the console is open or the player is dead
            if (GameManager.Console.Console.State == ConsoleState.Closed
                && !GameManager.SceneManager.Player.Dead)
            {
                // Jumping is prevented if we are not on the ground
                // Can calculate where we are standing using bounding volume shape and the space we are currently in?
                // Shoot ray out of the bottom of the boundingvolume and check for a collision within a certain distance that is still
                // Consistent with the type of jump (i.e. if we are jumping we can only stand on the ground (allow for rare error of unevenness of surface like stairs)
                // If are crouching we are only allowed to stand up crouched a certain amount, else we can stand up normally

                if (ks.IsKeyDown(Keys.Space))
                { 
                    if (this.GameManager.Screen.DebugViewEnabled)
                    {
                        totalForce += CalculateHover();
                    }
                    else totalForce += CalculateJump();
                }
                // Edge-triggered: crouch only on the frame LeftControl goes down, stand only on
                // the frame it comes up.
                if (ks.IsKeyDown(Keys.LeftControl) && lastKeyboardState.IsKeyUp(Keys.LeftControl))
                {
                    // Smack it into a capsule bounding volume
                    CrouchDown();
                }
                if (ks.IsKeyUp(Keys.LeftControl) && lastKeyboardState.IsKeyDown(Keys.LeftControl))
                {
                    StandUp();
                }
            }

            // Calculate Y velocity of player
            float YVelocity = Body.Velocity.Y;
            moveVector /= 8f;
            // At 60 fps holding W: 10/60 * 10 * 100 / 8 ≈ 20.8 units a second. Time is part of
            // this velocity, so speed grows as the frame rate drops. Y is kept from physics so
            // gravity and jumps survive the override.
            moveVector.Y = YVelocity;

            // Add forces and adjust camera
            Body.Velocity = moveVector;
            // Velocity is replaced every frame, so horizontal motion stops as soon as keys are
            // released; the jump goes in as a force on top.
            AddForce(totalForce);

            if (currentFootstepDistance > footstepDistance)
            {
                footstep2.Play();
                currentFootstepDistance = 0.0f;
                footstepDistance = MathHelper.Lerp(footstepDistanceMin, footstepDistanceMax, (float) r.NextDouble());
            }

            lastMouseState = mstate;
            lastKeyboardState = ks;

            // The target is rebuilt from position and rotation every frame, so a target loaded
            // from XML lasts only until the next Update.
            CameraTarget = transformedReference + Position;
            ViewMatrix = Matrix.CreateLookAt(Position, CameraTarget, Vector3.Up);
        }

        //Load FPSCamera settings from Xml node... Position, CameraTarget, xrot, yrot
        public  void LoadFromXml(XmlNode node)
        {
            //Load Position
            try
            {
                // Expects "x,y,z". A missing node or fewer than three parts becomes a
                // FormatException, and extra parts are ignored. Parsing uses the invariant culture,
                // matching WriteXml.
                XmlNode child = node.SelectSingleNode("position");
                String[] arr = child.InnerText.Split(',');
                Position = new Vector3(float.Parse(arr[0], CultureInfo.InvariantCulture), float.Parse(arr[1], CultureInfo.InvariantCulture), float.Parse(arr[2], CultureInfo.InvariantCulture));
            }
            catch
            {
                throw new FormatException("Bad format of camera position.");
            }

            //Load target
            try
            {
                XmlNode child = node.SelectSingleNode("target");
                String[] arr = child.InnerText.Split(',');
                CameraTarget = new Vector3(float.Parse(arr[0], CultureInfo.InvariantCulture), float.Parse(arr[1], CultureInfo.InvariantCulture), float.Parse(arr[2], CultureInfo.InvariantCulture));
            }
            catch
            {
                throw new FormatException("Bad format of camera target position.");
            }

            //xRotation
            XmlNode child2 = node.SelectSingleNode("xRotation");
            // Rotations aren't wrapped: a missing node throws NullReferenceException, a bad number
            // the parse's own FormatException. Values are radians as WriteXml writes them.
            float xr = float.Parse(child2.InnerText);
            XmlNode child3 = node.SelectSingleNode("yRotation");
            float yr = float.Parse(child3.InnerText);
            Rotation = new Vector3(xr, yr, 0);
            // Lets collision callbacks such as DropBox's recognise the player through
            // ExternalData; Body must already exist.
            this.Body.CollisionSkin.Owner.ExternalData = this;
        }

        /// <summary>
        /// Writes the layout LoadFromXml reads; vectors use the invariant culture, rotations the current culture.
        /// </summary>
        public void WriteXml(TextWriter tw)
        {
            tw.WriteLine("<camera>");
            tw.WriteLine("<position>" + this.Position.X.ToString(CultureInfo.InvariantCulture) + "," + this.Position.Y.ToString(CultureInfo.InvariantCulture) + "," + this.Position.Z.ToString(CultureInfo.InvariantCulture) + "</position>");
            tw.WriteLine("<target>" + this.CameraTarget.X.ToString(CultureInfo.InvariantCulture) + "," + this.CameraTarget.Y.ToString(CultureInfo.InvariantCulture) + "," + this.CameraTarget.Z.ToString(CultureInfo.InvariantCulture) + "</target>");
            tw.WriteLine("<xRotation>" + Rotation.X + "</xRotation>");
            tw.WriteLine("<yRotation>" + Rotation.Y + "</yRotation>");
            tw.WriteLine("</camera>");
        }
    }
}
