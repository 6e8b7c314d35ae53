#region Using Statements
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
#endregion

namespace Xbox360Game1
{
    /// <summary>
    /// The water plane under the board. Its look (amount, colours, waves) is kept in public fields
    /// that the board changes as the game goes, and is handed to the water effect on each Draw;
    /// the wave time runs on in Update.
    /// </summary>
    public class WaterI : DrawableGameComponent
    {
        ScreenManager screenManager;
        ContentManager content;
        string cubeMapName;

        Effect waterEffect;
        Texture reflectionCubeMap;

        float time;

        /// <summary>
        /// How much of the water's own colour shows: 0 is clear, 1 fully coloured.
        /// </summary>
        public float WaterAmount;
        public Color ShallowWaterColor;
        public Color DeepWaterColor;
        public Color ReflectionColor;
        public float WaveFrequency;
        public float WaveAmplitude;
        public float BumpHeight;

        /// <summary>
        /// Centre of the plane, just under the board.
        /// </summary>
        public Vector3 Position;

        public WaterI(ScreenManager smanager, string cubemap)
            : base(smanager.Game)
        {
            screenManager = smanager;
            cubeMapName = cubemap;
            SetDefault();
        }

        /// <summary>
        /// Restores the calm blue water the board starts with.
        /// </summary>
        public void SetDefault()
        {
            WaterAmount = 1f;
            ShallowWaterColor = Color.Blue;
            DeepWaterColor = Color.Black;
            ReflectionColor = Color.White;
            WaveFrequency = 0.6f;
            WaveAmplitude = 0.5f;
            BumpHeight = 1.5f;
            Position = new Vector3(0, 8, 0);
        }

        protected override void LoadContent()
        {
            content = new ContentManager(screenManager.Game.Services, "Content");

            waterEffect = content.Load<Effect>("Shaders/Water");
            reflectionCubeMap = content.Load<Texture>(cubeMapName);

            base.LoadContent();
        }

        protected override void UnloadContent()
        {
            content.Unload();
            base.UnloadContent();
        }

        public override void Update(GameTime gameTime)
        {
            time += (float)gameTime.ElapsedGameTime.TotalSeconds;

            base.Update(gameTime);
        }

        public override void Draw(GameTime gameTime)
        {
            waterEffect.Parameters["World"].SetValue(Matrix.CreateScale(100) * Matrix.CreateTranslation(Position));
            waterEffect.Parameters["View"].SetValue(screenManager.viewMatrix);
            waterEffect.Parameters["Projection"].SetValue(screenManager.projectionMatrix);
            waterEffect.Parameters["Time"].SetValue(time);
            waterEffect.Parameters["WaterAmount"].SetValue(WaterAmount);
            waterEffect.Parameters["ShallowWaterColor"].SetValue(ShallowWaterColor.ToVector4());
            waterEffect.Parameters["DeepWaterColor"].SetValue(DeepWaterColor.ToVector4());
            waterEffect.Parameters["ReflectionColor"].SetValue(ReflectionColor.ToVector4());
            waterEffect.Parameters["WaveFrequency"].SetValue(WaveFrequency);
            waterEffect.Parameters["WaveAmplitude"].SetValue(WaveAmplitude);
            waterEffect.Parameters["BumpHeight"].SetValue(BumpHeight);
            waterEffect.Parameters["CubeMap"].SetValue(reflectionCubeMap);

            base.Draw(gameTime);
        }
    }
}
