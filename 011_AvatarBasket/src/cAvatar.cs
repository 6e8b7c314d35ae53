using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;

namespace AvatarBasket
{
    /// <summary>
    /// El avatar del jugador: se mueve con el mando, el teclado y el raton, apunta a la canasta y
    /// lanza el balon al soltar X. Lleva la camara detras de el.
    /// </summary>
    public class cAvatar
    {
        // el avatar empieza en el centro de la cancha mirando a la canasta
        private static readonly Vector3 POSICION_INICIAL = Vector3.Zero;
        private static readonly Vector3 DIRECCION_INICIAL = Vector3.Left;
        // unidades por segundo al andar
        private const float VELOCIDAD = 15f;
        // radianes por segundo al girar
        private const float VELOCIDAD_GIRO = 2f;
        // radianes por pixel al girar con el raton
        private const float GIRO_RATON = 0.005f;
        // el avatar se pinta a la escala de la cancha
        private const float ESCALA = 5f;
        // segundos que dura el gesto de lanzar: acaba antes que la espera entre tiros del juego
        // (0.5 s), para que en muy facil un tiro durante la espera se rechace
        private const float TIEMPO_LANZAMIENTO = 0.25f;

        private AvatarRenderer avatarRenderer;
        private AvatarAnimation animacion;

        private Vector3 position;
        private Vector3 direction;
        private Matrix cameraView;
        private Matrix cameraProjection;
        private int ultimaXRaton;
        private bool autoApuntadoPermitido = true;
        private bool balonLanzado = false;
        private cTimer temporizadorLanzamiento = new cTimer();

        public cAvatar(Game game, Random random, List<Entity> scene, SoundManager soundManager)
        {
            avatarRenderer = new AvatarRenderer(AvatarDescription.CreateRandom());
            animacion = new AvatarAnimation(AvatarAnimationPreset.Stand0);
            cameraProjection = Matrix.CreatePerspectiveFieldOfView(MathHelper.PiOver4,
                game.GraphicsDevice.Viewport.AspectRatio, 1f, 5000f);
            ultimaXRaton = Mouse.GetState().X;
            ResetAvatarPosition();
        }

        public Vector3 AvatarPosition
        {
            get { return position; }
        }

        /// <summary>
        /// Hacia donde mira el avatar (horizontal y de longitud 1)
        /// </summary>
        public Vector3 Direction
        {
            get { return direction; }
        }

        public Matrix CameraView
        {
            get { return cameraView; }
        }

        public Matrix CameraProjection
        {
            get { return cameraProjection; }
        }

        /// <summary>
        /// Si esta permitido, el avatar siempre mira a la canasta; si no, se gira a mano
        /// </summary>
        public bool AutoApuntadoPermitido
        {
            get { return autoApuntadoPermitido; }
            set { autoApuntadoPermitido = value; }
        }

        /// <summary>
        /// Cierto solo en la actualizacion en la que se suelta el balon
        /// </summary>
        public bool BalonLanzado
        {
            get { return balonLanzado; }
        }

        /// <summary>
        /// Falso mientras dura el gesto del ultimo lanzamiento
        /// </summary>
        public bool SePuedeLanzarOtra
        {
            get { return temporizadorLanzamiento.GetZero(); }
        }

        /// <summary>
        /// El balon sale 2.5 unidades por delante del avatar y 5 por encima del suelo
        /// </summary>
        public Vector3 GetPosicionBalonRespectoAMano()
        {
            return position + 2.5f * direction + 5 * Vector3.Up;
        }

        public void ResetAvatarPosition()
        {
            position = POSICION_INICIAL;
            direction = DIRECCION_INICIAL;
            temporizadorLanzamiento.ActualTime = 0;
            ActualizarCamara();
        }

        public void Update(GameTime gameTime, PlayerIndex playerIndex, bool jugando, float power,
                           bool hayQueMoverseOEsperar, Vector3 posicionCanasta,
                           KeyboardState keyState, KeyboardState keyLastState,
                           GamePadState gamepadState, GamePadState gamepadLastState,
                           MouseState mouseState, cTextWriter debug)
        {
            float segundos = (float)gameTime.ElapsedGameTime.TotalSeconds;
            balonLanzado = false;
            temporizadorLanzamiento.Update(gameTime);

            if (jugando)
            {
                #region girar
                if (autoApuntadoPermitido)
                {
                    // mirar siempre a la canasta
                    Vector3 haciaCanasta = (posicionCanasta - position) * new Vector3(1, 0, 1);
                    if (haciaCanasta.LengthSquared() > 0.0001f)
                        direction = Vector3.Normalize(haciaCanasta);
                }
                else
                {
                    float giro = -gamepadState.ThumbSticks.Right.X * VELOCIDAD_GIRO * segundos
                                 - (mouseState.X - ultimaXRaton) * GIRO_RATON;
                    if (keyState.IsKeyDown(Keys.Q))
                        giro += VELOCIDAD_GIRO * segundos;
                    if (keyState.IsKeyDown(Keys.E))
                        giro -= VELOCIDAD_GIRO * segundos;
                    direction = Vector3.Normalize(Vector3.Transform(direction, Matrix.CreateRotationY(giro)));
                }
                #endregion

                #region andar
                Vector2 movimiento = gamepadState.ThumbSticks.Left;
                if (keyState.IsKeyDown(Keys.W) || keyState.IsKeyDown(Keys.Up))
                    movimiento.Y += 1;
                if (keyState.IsKeyDown(Keys.S) || keyState.IsKeyDown(Keys.Down))
                    movimiento.Y -= 1;
                if (keyState.IsKeyDown(Keys.D) || keyState.IsKeyDown(Keys.Right))
                    movimiento.X += 1;
                if (keyState.IsKeyDown(Keys.A) || keyState.IsKeyDown(Keys.Left))
                    movimiento.X -= 1;
                // con el boton derecho del raton se anda hacia delante
                if (mouseState.RightButton == ButtonState.Pressed)
                    movimiento.Y += 1;
                if (movimiento.LengthSquared() > 1)
                    movimiento.Normalize();

                Vector3 derecha = Vector3.Cross(direction, Vector3.Up);
                position += (direction * movimiento.Y + derecha * movimiento.X) * VELOCIDAD * segundos;
                #endregion

                #region lanzar
                // se lanza al soltar X despues de cargar fuerza, si no hay que moverse o esperar
                if (!hayQueMoverseOEsperar
                    && gamepadState.Buttons.X == ButtonState.Released
                    && gamepadLastState.Buttons.X == ButtonState.Pressed
                    && power > 1)
                {
                    balonLanzado = true;
                    temporizadorLanzamiento.ActualTime = TIEMPO_LANZAMIENTO;
                }
                #endregion
            }
            ultimaXRaton = mouseState.X;

            animacion.Update(gameTime.ElapsedGameTime, true);
            ActualizarCamara();
        }

        /// <summary>
        /// La camara va detras y por encima del avatar, mirando hacia donde mira el
        /// </summary>
        private void ActualizarCamara()
        {
            Vector3 ojo = position - 25 * direction + 14 * Vector3.Up;
            Vector3 objetivo = position + 10 * direction + 6 * Vector3.Up;
            cameraView = Matrix.CreateLookAt(ojo, objetivo, Vector3.Up);
        }

        public void Draw()
        {
            avatarRenderer.World = Matrix.CreateScale(ESCALA)
                * Matrix.CreateRotationY((float)Math.Atan2(direction.X, direction.Z))
                * Matrix.CreateTranslation(position);
            avatarRenderer.View = cameraView;
            avatarRenderer.Projection = cameraProjection;
            avatarRenderer.Draw(animacion.BoneTransforms, animacion.Expression);
        }
    }
}
