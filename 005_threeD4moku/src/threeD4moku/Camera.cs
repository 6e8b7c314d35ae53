/*
 * Drives an orbit-style view from three values: arc (tilt about X), rotation (turn about Y) and
 * distance. Reset sets the starting values and builds both matrices. cameraUpdate then reads the
 * keyboard and one player's gamepad each frame, clamps or wraps the values and rebuilds the
 * matrices. Until one of the two methods runs, ProjectionMatrix and ViewMatrix return all-zero
 * default matrices.
 */
namespace threeD4moku
{
    using Microsoft.Xna.Framework;
    using Microsoft.Xna.Framework.Graphics;
    using Microsoft.Xna.Framework.Input;
    public class Camera : DrawableGameComponent
    {
        private const float fieldOfView = MathHelper.PiOver4;

        private const float nearPlaneDistance = 1f;

        private const float farPlaneDistance = 10000f;

        private Matrix projection;

        private Matrix view;

        private Vector3 position;

        private Vector3 target;

        private float aspectRatio;

        private float cameraArc;

        private float cameraDistance;

        private float cameraRotation;

        public Matrix ProjectionMatrix
        {
            get { return projection; }
        }

        public Matrix ViewMatrix
        {
            get { return view; }
        }

        public Vector3 Position
        {
            get { return position; }
        }

        public Vector3 Target
        {
            get { return target; }
        }

        public float Rotation
        {
            get { return cameraRotation; }
        }
        public Camera(Microsoft.Xna.Framework.Game game)
            : base(game)
        {
            // 1.77 is close to 16:9 (16 / 9 ≈ 1.778). Reset replaces it and every other value set
            // here.
            aspectRatio = 1.77f;
            cameraArc = 45;
            cameraDistance = 10;
            cameraRotation = 0;
            position = new Vector3(0, 10, cameraDistance);
            target = new Vector3(0, 0, 0);
        }

        public void Reset(float aspectRatio)
        {
            this.aspectRatio = aspectRatio;
            // -45 is also the lower limit that cameraUpdate enforces on the arc.
            cameraArc = -45;
            cameraRotation = 180;
            // 40 lies above the 7..20 range that cameraUpdate enforces, so the first update pulls
            // the distance down to 20.
            cameraDistance = 40;
            position = new Vector3(0, 0, cameraDistance);
            target = new Vector3(0, 10, 0);
            projection = Matrix.CreatePerspectiveFieldOfView(
                fieldOfView, aspectRatio, nearPlaneDistance, farPlaneDistance);
            view = Matrix.CreateRotationY(
                    MathHelper.ToRadians(cameraRotation))
                    * Matrix.CreateRotationX(
                    MathHelper.ToRadians(cameraArc))
                    * Matrix.CreateLookAt(position,
                    target, Vector3.Up);
        }

        public void cameraUpdate(GameTime gameTime, InputState inputState, PlayerIndex nowplayer)
        {
            if (inputState == null)
            {
                // With no input state, the matrices keep the values from the previous call or from
                // Reset.
                return;
            }
            // All rates are per millisecond. With a 16 ms frame and Up held, the arc grows by 16 ×
            // 0.08 = 1.28 degrees.
            float time = (float)gameTime.ElapsedGameTime.TotalMilliseconds;

            if (inputState.IsKeyPress(Keys.Up))
            {
                cameraArc += time * 0.08f;
            }
            else if (inputState.IsKeyPress(Keys.Down))
            {
                cameraArc -= time * 0.08f;
            }
            // Stick Y ranges from -1 to 1 and is added on top of any key input. nowplayer selects
            // which pad is read.
            cameraArc += inputState.CurrentGamePadStates[(int)nowplayer].ThumbSticks.Right.Y * time * 0.25f;
            if (cameraArc > 75)
            {
                cameraArc = 75;
            }
            else if (cameraArc < -45)
            {
                cameraArc = -45;
            }

            if (inputState.IsKeyPress(Keys.Right))
            {
                cameraRotation += time * 0.5f;
            }
            else if (inputState.IsKeyPress(Keys.Left))
            {
                cameraRotation -= time * 0.5f;
            }
            cameraRotation += inputState.CurrentGamePadStates[(int)nowplayer].ThumbSticks.Right.X * time * 0.3f;
            // Wraps the rotation into 0..360: 370 becomes 10 and -5 becomes 355. Exactly 360 is
            // left unchanged.
            while (cameraRotation > 360)
            {
                cameraRotation -= 360;
            }
            while (cameraRotation < 0)
            {
                cameraRotation += 360;
            }

            if (inputState.IsKeyPress(Keys.Z))
            {
                // Distance changes by one unit per millisecond, so a 16 ms frame moves it 16
                // units, more than the whole 7..20 range.
                cameraDistance += time;
            }
            else if (inputState.IsKeyPress(Keys.X))
            {
                cameraDistance -= time;
            }
            // Each trigger ranges from 0 to 1, and the left and right triggers push in opposite
            // directions.
            cameraDistance += inputState.CurrentGamePadStates[(int)nowplayer].Triggers.Left * time;
            cameraDistance -= inputState.CurrentGamePadStates[(int)nowplayer].Triggers.Right * time;
            if (cameraDistance > 20)
            {
                cameraDistance = 20;
            }
            else if (cameraDistance < 7)
            {
                cameraDistance = 7;
            }
            // Only Z follows the distance; X and Y keep the values set by Reset or the
            // constructor.
            position.Z = cameraDistance;

            projection = Matrix.CreatePerspectiveFieldOfView(
                fieldOfView, aspectRatio,
                nearPlaneDistance, farPlaneDistance);
            // With XNA's row vectors, points are first turned about world Y, then about X, then
            // seen through the look-at. The scene therefore rotates about the world origin in
            // front of a fixed eye.
            view = Matrix.CreateRotationY(
                    MathHelper.ToRadians(cameraRotation))
                    * Matrix.CreateRotationX(
                    MathHelper.ToRadians(cameraArc))
                    * Matrix.CreateLookAt(position,
                    target, Vector3.Up);
        }
    }
}
