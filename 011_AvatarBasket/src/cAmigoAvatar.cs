/*
 * A spectator avatar with a random look turns to face the ball and plays a celebration animation
 * for a set number of seconds after it is triggered. Update copies the player avatar's camera, so
 * it must run before Draw, or Draw uses identity matrices. ActivarCelebracion(true) restarts the
 * celebration animation and its timer. Update then plays that animation until the timer reports
 * zero, and plays the looping idle animation otherwise.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;

namespace AvatarBasket
{
    /// <summary>
    /// Un avatar espectador: mira al balon y celebra las canastas.
    /// </summary>
    public class cAmigoAvatar
    {
        private const float ESCALA = 5f;

        private AvatarRenderer avatarRenderer;
        private AvatarAnimation animacionQuieto;
        private AvatarAnimation animacionCelebrar;
        private Vector3 position;
        private float angulo = 0;
        private float segundosCelebracion;
        private bool celebrando = false;
        private cTimer temporizadorCelebracion = new cTimer();
        private Matrix view = Matrix.Identity;
        private Matrix projection = Matrix.Identity;

        /// <param name="segundosCelebracion">segundos que dura la celebracion de una canasta</param>
        public cAmigoAvatar(Game game, Random random, List<Entity> scene, Vector3 position, int segundosCelebracion)
        {
            this.position = position;
            this.segundosCelebracion = segundosCelebracion;
            avatarRenderer = new AvatarRenderer(AvatarDescription.CreateRandom());
            animacionQuieto = new AvatarAnimation(AvatarAnimationPreset.Stand0);
            // random.Next(0, 2) returns 0 or 1, so each spectator gets either animation with even
            // odds.
            animacionCelebrar = new AvatarAnimation(random.Next(0, 2) == 0 ? AvatarAnimationPreset.Celebrate : AvatarAnimationPreset.Clap);
            // cada espectador empieza su animacion en un momento distinto
            animacionQuieto.CurrentPosition = TimeSpan.FromMilliseconds(random.Next(0, (int)animacionQuieto.Length.TotalMilliseconds));
        }

        /// <summary>
        /// Passing false stops the celebration at once, without resetting the timer or the
        /// animation.
        /// </summary>
        public void ActivarCelebracion(bool activar)
        {
            celebrando = activar;
            if (activar)
            {
                temporizadorCelebracion.ActualTime = segundosCelebracion;
                animacionCelebrar.CurrentPosition = TimeSpan.Zero;
            }
        }

        public void Update(GameTime gameTime, cAvatar avatar, Vector3 posicionBalon)
        {
            view = avatar.CameraView;
            projection = avatar.CameraProjection;

            // mirar hacia el balon
            Vector3 haciaBalon = (posicionBalon - position) * new Vector3(1, 0, 1);
            // The Y part is zeroed so the spectator only turns about the vertical axis. If the
            // ball is almost straight above, the previous angle is kept. For example, ball offset
            // (3, y, 4) gives Atan2(3, 4) ≈ 0.64 rad.
            if (haciaBalon.LengthSquared() > 0.0001f)
                angulo = (float)Math.Atan2(haciaBalon.X, haciaBalon.Z);

            if (celebrando)
            {
                animacionCelebrar.Update(gameTime.ElapsedGameTime, true);
                temporizadorCelebracion.Update(gameTime);
                if (temporizadorCelebracion.GetZero())
                    celebrando = false;
            }
            else
                animacionQuieto.Update(gameTime.ElapsedGameTime, true);
        }

        public void Draw()
        {
            AvatarAnimation animacion = celebrando ? animacionCelebrar : animacionQuieto;
            // Scale, then rotate, then translate, so the avatar turns about its own origin before
            // being moved to its spot.
            avatarRenderer.World = Matrix.CreateScale(ESCALA) * Matrix.CreateRotationY(angulo) * Matrix.CreateTranslation(position);
            avatarRenderer.View = view;
            avatarRenderer.Projection = projection;
            avatarRenderer.Draw(animacion.BoneTransforms, animacion.Expression);
        }
    }
}
