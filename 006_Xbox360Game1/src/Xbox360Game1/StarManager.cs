using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using JigLibX.Physics;

namespace Xbox360Game1
{
    /// <summary>
    /// Keeps a fixed pool of stars, in the same way BallManager keeps its balls. A body that is
    /// Immovable is a free slot; AddStar takes a free slot and Reset parks them all again. The pool
    /// holds at least four stars, because the collision callbacks look at Stars[0] to Stars[3].
    /// </summary>
    public class StarManager : DrawableGameComponent
    {
        private Star[] stars;
        private ScreenManager screenManager;
        private Model starModel;

        /// <summary>
        /// Parked stars wait here, below the board and out of play.
        /// </summary>
        private static readonly Vector3 parkPosition = new Vector3(0.0f, -15.0f, 0.0f);

        public Star[] Stars
        {
            get { return stars; }
        }

        public StarManager(ScreenManager smanager, int size, Model model) : base(smanager.Game)
        {
            screenManager = smanager;
            starModel = model;
            stars = new Star[Math.Max(size, 4)];
        }

        /// <summary>
        /// Builds the pool. Every star starts parked: disabled, inactive and immovable.
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();
            for (int i = 0; i < stars.Length; i++)
            {
                stars[i] = new Star(screenManager, starModel, Matrix.Identity, parkPosition);
                Park(stars[i]);
            }
        }

        /// <summary>
        /// Puts the first parked star into play at the given position, grey and at rest. When every
        /// star is in play the call is ignored.
        /// </summary>
        public void AddStar(Vector3 pos)
        {
            for (int i = 0; i < stars.Length; i++)
            {
                if (stars[i].PhysicsBody.Immovable == true)
                {
                    stars[i].PhysicsBody.EnableBody();
                    stars[i].PhysicsBody.Immovable = false;
                    stars[i].PhysicsBody.MoveTo(pos, Matrix.Identity);
                    stars[i].PhysicsBody.Velocity = Vector3.Zero;
                    stars[i].PhysicsBody.SetActive();
                    stars[i].SetColor(Vector3.One * 0.75f);
                    return;
                }
            }
        }

        /// <summary>
        /// Parks every star, so the next board or menu starts with none in play.
        /// </summary>
        public void Reset()
        {
            for (int i = 0; i < stars.Length; i++)
            {
                Park(stars[i]);
            }
        }

        /// <summary>
        /// A star that has fallen off the board is put back at the centre, so a round never runs
        /// out of stars.
        /// </summary>
        public override void Update(GameTime gameTime)
        {
            base.Update(gameTime);
            for (int i = 0; i < stars.Length; i++)
            {
                if (stars[i].PhysicsBody.Immovable == false)
                {
                    stars[i].Update(gameTime);
                    if (stars[i].PhysicsBody.Position.Y < 5)
                    {
                        stars[i].PhysicsBody.MoveTo(new Vector3(0, 12, 0), Matrix.Identity);
                        stars[i].PhysicsBody.Velocity = Vector3.Zero;
                    }
                }
            }
        }

        /// <summary>
        /// Only stars in play are drawn.
        /// </summary>
        public override void Draw(GameTime gameTime)
        {
            base.Draw(gameTime);
            for (int i = 0; i < stars.Length; i++)
            {
                if (stars[i].PhysicsBody.Immovable == false)
                {
                    stars[i].Draw(gameTime);
                }
            }
        }

        private void Park(Star star)
        {
            star.PhysicsBody.MoveTo(parkPosition, Matrix.Identity);
            star.PhysicsBody.Velocity = Vector3.Zero;
            star.PhysicsBody.DisableBody();
            star.PhysicsBody.SetInactive();
            star.PhysicsBody.Immovable = true;
        }
    }
}
