/*
 * Fires an instant ray through the JigLibX collision system, damages and pushes the entity it
 * hits, and briefly draws a yellow line to the hit point. The constructor adds the bullet to
 * Game.Components, Fire is called once to resolve the hit, and Update and Draw then run the line's
 * lifetime until the component removes itself. Start, End, Fired and the timer are the state these
 * steps share.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using JigLibX.Math;
using JigLibX.Collision;
using JigLibX.Geometry;
using ModShooter.GameSystem.Entities;
using ModShooter.GameSystem.SceneNodes;

namespace ModShooter.GameSystem.PhysicsHelpers
{
    class HitscanBullet : DrawableGameComponent
    {
        protected BasicEffect effect;
        public int Damage { get; set; }
        /// <summary>
        /// Spread in percent per axis: with Accuracy 10, r.Next(-10, 10) yields -10 to 9, so each
        /// axis factor falls between 0.90 and 1.09; Accuracy 0 gives factors of exactly 1.
        /// </summary>
        public int Accuracy { get; set; }
        /// <summary>
        /// With a unit direction the tested segment is 100000 units long, so the ray behaves as
        /// unbounded.
        /// </summary>
        const float intersectionModifier = 100000;

        protected GameManager GameManager { get; private set; }

        public int LaserGraphicDuration = 100;

        protected Vector3 Start, End;

        float lineThickness = .08f;
        private double timer;

        public HitscanBullet(GameManager gameManager, int damage)
            : base(gameManager.Game)
        {
            this.GameManager = gameManager;
            Damage = damage;
            Accuracy = 0;
            Fired = false;
            // Self-registration means the caller only constructs the bullet and calls Fire; the
            // component list drives Update and Draw.
            Game.Components.Add(this);
        }

        protected override void LoadContent()
        {
            effect = new BasicEffect(GraphicsDevice, null);
            base.LoadContent();
        }

        public bool Fired
        {
            get; private set;
        }

        public void Fire(Vector3 position, Vector3 direction)
        {
            CollisionSystem collSystem = GameManager.Collision.PhysicsSystem.CollisionSystem;
            float fraction;
            CollisionSkin skin;
            Vector3 pos, normal;
            Random r = new Random();
            // Vector3 multiplication is per component, so the random factor bends the ray instead
            // of only changing its length.
            Vector3 randomMod = Vector3.One + .01f * new Vector3(r.Next(-Accuracy, Accuracy), r.Next(-Accuracy, Accuracy), r.Next(-Accuracy, Accuracy));
            Segment bulletSegment = new Segment(position, direction * intersectionModifier * randomMod);
            // Fills skin with the struck skin, or null on a miss, and pos with the hit point.
            collSystem.SegmentIntersect(out fraction, out skin, out pos, out normal, bulletSegment, new NotCameraPredicate());

            // On a miss Fired stays false, so nothing is drawn and the component removes itself
            // at once.
            if (skin != null)
            {
                // Only skins whose body carries an Entity as ExternalData are damaged or pushed;
                // other hits still draw the tracer.
                var entity = skin.Owner.ExternalData as Entity;
                if (entity != null)
                {
                    Enemy enemy = entity as Enemy;
                    if (enemy != null)
                    {
                        enemy.TakeDamage(Damage);
                    }
                    ((PhysicalNode)entity.SceneNode).AddWorldPointForce(direction * 1000, pos);
                }

                Start = position;
                End = pos;
                Fired = true;
            }
            else
            {
                Game.Components.Remove(this);
            }
        }

        public override void Update(GameTime gameTime)
        {
            if (this.Fired)
            {
                // The first frame seeds the timer with its own elapsed time and the addition below
                // adds it again, so that frame counts twice. At about 16.7 ms per frame the checks
                // read 16.7, 33.3, 50, 66.7, 83.3, then about 100, so the tracer lasts five or six
                // updates.
                if (timer == 0)
                {
                    timer = gameTime.ElapsedGameTime.TotalMilliseconds;
                }

                if (timer >= LaserGraphicDuration)
                {
                    Game.Components.Remove(this);
                }

                timer += (gameTime.ElapsedGameTime.TotalMilliseconds);
            }

            base.Update(gameTime);
        }

        public override void Draw(GameTime gameTime)
        {
            if (this.Fired)
            {
                // The start is offset two units along world -X and -Y, so the line seems to leave
                // from below and beside the eye point; these are world axes, not camera-relative
                // ones.
                this.DrawLine(Start + Vector3.Left * 2 + Vector3.Down * 2, this.End, Color.Yellow);
            }
            
            
            base.Draw(gameTime);
        }

        public void DrawLine(Vector3 point1, Vector3 point2, Color color)
        {
            //prim is drawn as two surfaces over two triangles
            //2-3 
            //|/|
            //0-1
            short[] indices = new short[]{
                0, 1, 2,
                1, 3, 2,
                4, 5, 6, 
                5, 7, 6
            };
            // Two crossing quads, one widened along X and one along Y, keep the line visible from
            // most angles; the far end is half as wide, 0.16 across at point1 and 0.08 at point2.
            VertexPositionColor[] vertices = new VertexPositionColor[8] { 
                new VertexPositionColor(point1 + lineThickness * Vector3.Left, color),
                new VertexPositionColor(point1 + lineThickness * Vector3.Right, color),
                new VertexPositionColor(point2 + lineThickness * Vector3.Left / 2, color),
                new VertexPositionColor(point2 + lineThickness * Vector3.Right / 2, color),
                new VertexPositionColor(point1 + lineThickness * Vector3.Up, color),
                new VertexPositionColor(point1 + lineThickness * Vector3.Down, color),
                new VertexPositionColor(point2 + lineThickness * Vector3.Up / 2, color),
                new VertexPositionColor(point2 + lineThickness * Vector3.Down / 2, color),
            };

            effect.VertexColorEnabled = true;

            effect.View = GameManager.SceneManager.Camera.ViewMatrix;
            effect.Projection = GameManager.SceneManager.Camera.ProjectionMatrix;

            this.GraphicsDevice.RenderState.CullMode = CullMode.None;
            this.GraphicsDevice.RenderState.FillMode = FillMode.Solid;

            effect.DiffuseColor = color.ToVector3();
            effect.Begin();
            effect.CurrentTechnique.Passes[0].Begin();

            GraphicsDevice.VertexDeclaration = new VertexDeclaration(GraphicsDevice, VertexPositionColor.VertexElements);

            GraphicsDevice.DrawUserIndexedPrimitives<VertexPositionColor>(PrimitiveType.TriangleList, vertices, 0, 8, indices, 0, 4);

            effect.CurrentTechnique.Passes[0].End();
            effect.End();
        }
        
    }
}

internal class NotCameraPredicate : CollisionSkinPredicate1
{
    
    #region CollisionSkinPredicate1 Members

    public override bool ConsiderSkin(CollisionSkin skin0)
    {
        if (skin0.Owner.ExternalData is ModShooter.GameSystem.FPSCamera)
        {
            return false;
        }

        return true;
    }

    #endregion
}
