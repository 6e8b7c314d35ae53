/*
 * Builds a 3D scene in which a turning Lucy model and a normal-mapped floor are lit and shadowed
 * by a small sphere whose parent node turns and bobs. The constructor creates the camera, the
 * interpolators, the effects and the node tree. Each node's OnUpdate handler then sets its local
 * transform from the elapsed time. One sphere handler copies the sphere's world position into the
 * Phong, shadow-map and normal-mapping effects on every update, so light and shadows follow the
 * sphere.
 */
using Engine.SceneGraph;
using Microsoft.Xna.Framework;
using Engine.Graphics.Effects;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Engine.Scene;
using Engine.Graphics;
using Engine.Util;
using Engine.Input;
using Engine.Anim;
using Engine.Graphics.Effects2D;

using App.Entity;

namespace App.Scenes
{
    public class LucyScene : Scene
    {
        private readonly GraphicsDevice _dev = Renderer.Singleton.Device;    
        
        /// <summary>
        /// The scene's own camera; it is added to the root node and made active again in Render.
        /// </summary>
        Camera cam;

        private readonly Billboard _billboard;
        private readonly Billboard _billboard2;

        readonly OverlayTextureEffect _textureEffect2;
        readonly ShadowMapEffect _shadowMap;
        private RadialNeHeEffect _nehe;
        private readonly OverlayTextureEffect _sceneTextureEffect;
        private SoftShadowEffect _softShadow;
        private GraphicsEntity _floorPlane;
        private NormalMappingEffect _normalEffect;

        public LucyScene()
            : base(15)
        {
            // Looks from (0, 400, 650) down at the origin, where the floor and Lucy sit, with a
            // 45° field of view.
            cam = new Camera()
            {
                FieldOfView = MathHelper.ToRadians(45f),
                AspectRatio = 1.625f,
                NearPlane = 1f,
                FarPlane = 2000,
                LookAt = new Vector3(0,0,0),
                Position = new Vector3(0, 400, 650)
            };

            Renderer.Singleton.ActiveCamera = cam;

            // This is only the starting light position: it seeds the effects and the
            // TranslationController, and after that the sphere's world position takes over on each
            // update.
            var lightSource = new Vector3(100, 100, 30);

            // Rotation lucy
            Interpolator<Vector3> boardRotation0 = Interpolators.CreateVector3Interpolator(
                Interpolation.PowerIn,
                Behaviour.Cycle,
                Behaviour.Cycle)
                 .Add(0, new Vector3(0))
                 .Add(10.0f, new Vector3(0, MathHelper.TwoPi, 0));

            // Floor turn from 0 to −2π about Y over 20 time units, so it runs the opposite way to
            // Lucy's turn at half its rate.
            Interpolator<Vector3> boardRotation1 = Interpolators.CreateVector3Interpolator(
                Interpolation.PowerIn,
                Behaviour.Cycle, Behaviour.Cycle)
                    .Add(0, new Vector3(0))
                    .Add(20.0f, new Vector3(0, -MathHelper.TwoPi, 0));        

            Interpolator<Vector3> boardRotation2 = Interpolators.CreateVector3Interpolator(
                Interpolation.PowerIn,
                Behaviour.Cycle, 
                Behaviour.Cycle)
                .Add(0, new Vector3(0))
                .Add(7.0f, new Vector3(0, MathHelper.TwoPi, 0));

            // Vertical offset for the sphere's parent, from 0 to 200 on Y over 15 time units with
            // Oscillate behaviour.
            Interpolator<Vector3> bobOffset = Interpolators.CreateVector3Interpolator(
               Interpolation.PowerIn,
               Behaviour.Oscillate, Behaviour.Oscillate)
                   .Add(0, new Vector3(0))
                   .Add(15.0f, new Vector3(0, 200f, 0));

            Interpolator<Vector3> boardRotation4 = Interpolators.CreateVector3Interpolator(
                Interpolation.PowerIn,
                Behaviour.Cycle, 
                Behaviour.Cycle)
                .Add(0, new Vector3(0))
                .Add(10.0f, new Vector3(MathHelper.TwoPi, -MathHelper.TwoPi, MathHelper.TwoPi));

            _nehe = new RadialNeHeEffect();

            new CubeEntity();

            // z.B. sphere als Lichtquelle
            var sphere = new GraphicsEntity("sphere");
            var textureEffect = new SolidTextureEffect(
                Renderer.Singleton.Content.Load<Texture2D>("Textures/white"));

            var vertexColorEffect = new SolidVertexColorEffect();

            var phongEffect = new PhongEffectProper()
            {
                LightSource = lightSource,
                MaterialDiffuse = Color.Sienna.ToVector4(),
                MaterialSpecular = new Vector4(1),
                SpecularPower = 90
            };
            var sphereNode = new GeometryNode(sphere, textureEffect);
            // Scale and spin are set on every update; at appTime 0.5 the sphere is turned 10
            // radians about Y.
            sphereNode.OnUpdate += (sender, appTime) =>
            {
                sender.Local.Scale = new Vector3(5);
                sender.Local.Rotation = new Vector3(0, appTime * 20, 0);
            };

            //--Lucy Start

            _shadowMap = new ShadowMapEffect()
            {
                LightSource = lightSource
            };

            // Built on _shadowMap. The same instance is given to both the Lucy node and the floor
            // node, so both use one shadow map.
            _softShadow = new SoftShadowEffect(_shadowMap);

            var lucy = new LucyEntity();
            // Replaces the Phong effect created above. The sphere's light handler captures this
            // variable, so it updates this instance, the one Lucy is drawn with.
            phongEffect = new PhongEffectProper()
            {
                LightSource = lightSource,
                SpecularPower = 20
            };

            var lucyNode = new GeometryNode(lucy, _shadowMap, phongEffect, _softShadow);
            lucyNode.OnUpdate += (sender, appTime) =>
            {
                sender.Local.Scale = new Vector3(1.3f);
                // Lucy is scaled by 1.3 and makes one 2π turn about Y every 10 time units.
                sender.Local.Rotation = boardRotation0.Update(appTime);
            };

            //--Lucy End

            //floor

            var contentManager = Renderer.Singleton.Content;
            _floorPlane = new GraphicsEntity("plane");
            _normalEffect = new NormalMappingEffect(
                contentManager.Load<Texture2D>("Textures/tiles_floor004_COLOR"),
                contentManager.Load<Texture2D>("Textures/tiles_floor004_NRM"));

            var floorNode = new GeometryNode(_floorPlane, _normalEffect, _softShadow);
            
            floorNode.OnUpdate += (sender, appTime) =>
            {
                sender.Local.Rotation = boardRotation1.Update(appTime);
            };

            new TranslationController(sphereNode, lightSource);

            var kugelNode = new Node();
            // The sphere sits under kugelNode, so its world matrix includes this node's turn and
            // bob. That is why the light position is read from WorldMatrix and not from Local.
            kugelNode.AddChild(sphereNode);
            kugelNode.OnUpdate += (sender, appTime) =>
            {
                sender.Local.Rotation = boardRotation2.Update(appTime);
                // Local was reset to identity before this handler runs, so this sets the offset
                // itself; the offsets do not build up over time.
                sender.Local.Translation = sender.Local.Translation + bobOffset.Update(appTime);
            };

            // Scales the sphere's world position per effect. With the sphere at world (100, 100,
            // 30), the shadow map gets (400, 400, 120) and the normal mapping gets (200, 200, 60).
            sphereNode.OnUpdate += (sender, appTime) =>
            {
                phongEffect.LightSource = sender.WorldMatrix.Translation;

                _shadowMap.LightSource = sender.WorldMatrix.Translation * 4;
                _normalEffect.LightPos = sender.WorldMatrix.Translation * 2;
            };

            // Floor and Lucy share this parent, so any transform set on this node applies to both
            // on top of their own rotations.
            var rotationNode = new Node();
            rotationNode.AddChild(floorNode);
            rotationNode.AddChild(lucyNode);

            new RotationController(rotationNode);

            RootNode.AddChild(cam);

            RootNode.AddChild(rotationNode);

            RootNode.AddChild(kugelNode);
        }

        /// <summary>
        /// Per-frame motion lives in the nodes' OnUpdate handlers, so the scene-level update has
        /// nothing to do.
        /// </summary>
        protected override void OnUpdate(float totalTime)
        {
           
        }


        public override void Render()
        {
            // Set again before every render so this scene draws through its own camera even if a
            // different camera became active after construction.
            Renderer.Singleton.ActiveCamera = cam;

            base.Render();
        }

        public override void Dispose()
        {
        }
    }
}
