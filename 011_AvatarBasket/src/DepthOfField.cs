using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace AvatarBasket
{
    /// <summary>
    /// Profundidad de campo: se pinta un mapa de profundidad de la escena y al final se desenfoca
    /// lo que queda lejos del foco. El foco se acerca mientras se carga un tiro.
    /// </summary>
    public class DepthOfField
    {
        // limites de la distancia del foco
        private const float FOCO_MINIMO = 10;
        private const float FOCO_MAXIMO = 100;
        // unidades que se mueve el foco por milisegundo
        private const float VELOCIDAD_FOCO = 0.02f;

        private Effect efecto;
        private RenderTarget2D mapaDeProfundidad;
        private ResolveTexture2D escena;
        private VertexPositionTexture[] pantallaCompleta;
        private VertexDeclaration declaracion;
        private float distanciaFoco = FOCO_MAXIMO;

        public void Initialize(GraphicsDevice device, ContentManager content)
        {
            efecto = content.Load<Effect>("DepthOfField");
            PresentationParameters pp = device.PresentationParameters;
            mapaDeProfundidad = new RenderTarget2D(device, pp.BackBufferWidth, pp.BackBufferHeight, 1, SurfaceFormat.Single);
            escena = new ResolveTexture2D(device, pp.BackBufferWidth, pp.BackBufferHeight, 1, pp.BackBufferFormat);
            declaracion = new VertexDeclaration(device, VertexPositionTexture.VertexElements);
            pantallaCompleta = new VertexPositionTexture[]
            {
                new VertexPositionTexture(new Vector3(-1, 1, 0), new Vector2(0, 0)),
                new VertexPositionTexture(new Vector3(1, 1, 0), new Vector2(1, 0)),
                new VertexPositionTexture(new Vector3(-1, -1, 0), new Vector2(0, 1)),
                new VertexPositionTexture(new Vector3(1, -1, 0), new Vector2(1, 1)),
            };
        }

        public void IncrementarDepth(float milisegundos)
        {
            distanciaFoco = MathHelper.Clamp(distanciaFoco + milisegundos * VELOCIDAD_FOCO, FOCO_MINIMO, FOCO_MAXIMO);
        }

        public void DecrementarDepth(float milisegundos)
        {
            distanciaFoco = MathHelper.Clamp(distanciaFoco - milisegundos * VELOCIDAD_FOCO, FOCO_MINIMO, FOCO_MAXIMO);
        }

        /// <summary>
        /// Pinta las entidades de la escena en el mapa de profundidad con la camara del avatar
        /// </summary>
        public void GetDepthMap(List<Entity> scene, cAvatar avatar)
        {
            GraphicsDevice device = mapaDeProfundidad.GraphicsDevice;
            device.SetRenderTarget(0, mapaDeProfundidad);
            device.Clear(Color.White);
            efecto.Parameters["View"].SetValue(avatar.CameraView);
            efecto.Parameters["Projection"].SetValue(avatar.CameraProjection);
            efecto.Parameters["DistanciaFoco"].SetValue(distanciaFoco);
            foreach (Entity entidad in scene)
                entidad.DrawDepth(efecto);
        }

        /// <summary>
        /// Mezcla la escena ya pintada con su version desenfocada segun el mapa de profundidad
        /// </summary>
        public void PostProcessing(GraphicsDevice device)
        {
            device.ResolveBackBuffer(escena);
            efecto.Parameters["Escena"].SetValue(escena);
            efecto.Parameters["MapaDeProfundidad"].SetValue(mapaDeProfundidad.GetTexture());
            device.VertexDeclaration = declaracion;
            efecto.Begin();
            foreach (EffectPass pass in efecto.CurrentTechnique.Passes)
            {
                pass.Begin();
                device.DrawUserPrimitives(PrimitiveType.TriangleStrip, pantallaCompleta, 0, 2);
                pass.End();
            }
            efecto.End();
        }
    }
}
