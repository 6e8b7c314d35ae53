// Stand-in for the XNA Framework 3.1 BasicEffect: its properties are kept; it draws nothing.
namespace Microsoft.Xna.Framework.Graphics
{
    /// <summary>
    /// BasicEffect only stores its settings: World, View, Projection, material colours, fog,
    /// texture and three directional lights. It has no shader behind it, so setting these values
    /// changes no output, unlike XNA, where they drive how geometry is drawn. Clone copies every
    /// stored value and gives the copy lights of its own, so changing a light on one effect leaves
    /// the other effect's lights unchanged.
    /// </summary>
    public class BasicEffect : Effect
    {
        public BasicEffect(GraphicsDevice device, EffectPool effectPool)
            : base(device, "BasicEffect")
        {
            World = Matrix.Identity;
            View = Matrix.Identity;
            Projection = Matrix.Identity;
            DiffuseColor = Vector3.One;
            SpecularPower = 16f;
            Alpha = 1f;
            FogEnd = 1f;
            DirectionalLight0 = new BasicDirectionalLight();
            DirectionalLight1 = new BasicDirectionalLight();
            DirectionalLight2 = new BasicDirectionalLight();
        }

        protected BasicEffect(GraphicsDevice device, BasicEffect clone)
            : base(device, clone)
        {
            World = clone.World;
            View = clone.View;
            Projection = clone.Projection;
            DiffuseColor = clone.DiffuseColor;
            AmbientLightColor = clone.AmbientLightColor;
            EmissiveColor = clone.EmissiveColor;
            SpecularColor = clone.SpecularColor;
            SpecularPower = clone.SpecularPower;
            Alpha = clone.Alpha;
            LightingEnabled = clone.LightingEnabled;
            PreferPerPixelLighting = clone.PreferPerPixelLighting;
            TextureEnabled = clone.TextureEnabled;
            Texture = clone.Texture;
            VertexColorEnabled = clone.VertexColorEnabled;
            FogEnabled = clone.FogEnabled;
            FogColor = clone.FogColor;
            FogStart = clone.FogStart;
            FogEnd = clone.FogEnd;
            DirectionalLight0 = clone.DirectionalLight0.Copy();
            DirectionalLight1 = clone.DirectionalLight1.Copy();
            DirectionalLight2 = clone.DirectionalLight2.Copy();
        }

        public Matrix World { get; set; }
        public Matrix View { get; set; }
        public Matrix Projection { get; set; }
        public Vector3 DiffuseColor { get; set; }
        public Vector3 AmbientLightColor { get; set; }
        public Vector3 EmissiveColor { get; set; }
        public Vector3 SpecularColor { get; set; }
        public float SpecularPower { get; set; }
        public float Alpha { get; set; }
        public bool LightingEnabled { get; set; }
        public bool PreferPerPixelLighting { get; set; }
        public bool TextureEnabled { get; set; }
        public Texture2D Texture { get; set; }
        public bool VertexColorEnabled { get; set; }
        public bool FogEnabled { get; set; }
        public Vector3 FogColor { get; set; }
        public float FogStart { get; set; }
        public float FogEnd { get; set; }
        public BasicDirectionalLight DirectionalLight0 { get; private set; }
        public BasicDirectionalLight DirectionalLight1 { get; private set; }
        public BasicDirectionalLight DirectionalLight2 { get; private set; }

        /// <summary>Turns on lighting with a three-light rig (key, fill and back light).</summary>
        public void EnableDefaultLighting()
        {
            LightingEnabled = true;
            AmbientLightColor = new Vector3(0.1f, 0.1f, 0.15f);
            DirectionalLight0.Direction = Vector3.Normalize(new Vector3(-1f, -1f, -1f));
            DirectionalLight0.DiffuseColor = new Vector3(1f, 0.95f, 0.8f);
            DirectionalLight0.SpecularColor = new Vector3(1f, 0.95f, 0.8f);
            DirectionalLight0.Enabled = true;
            DirectionalLight1.Direction = Vector3.Normalize(new Vector3(1f, 0.5f, 1f));
            DirectionalLight1.DiffuseColor = new Vector3(0.9f, 0.75f, 0.4f);
            DirectionalLight1.SpecularColor = Vector3.Zero;
            DirectionalLight1.Enabled = true;
            DirectionalLight2.Direction = Vector3.Normalize(new Vector3(0.5f, -1f, 0.5f));
            DirectionalLight2.DiffuseColor = new Vector3(0.3f, 0.35f, 0.4f);
            DirectionalLight2.SpecularColor = new Vector3(0.3f, 0.35f, 0.4f);
            DirectionalLight2.Enabled = true;
        }

        public override Effect Clone(GraphicsDevice device)
        {
            return new BasicEffect(device, this);
        }
    }

    public sealed class BasicDirectionalLight
    {
        internal BasicDirectionalLight()
        {
            Direction = new Vector3(0f, 0f, -1f);
            DiffuseColor = Vector3.One;
        }

        public bool Enabled { get; set; }
        public Vector3 Direction { get; set; }
        public Vector3 DiffuseColor { get; set; }
        public Vector3 SpecularColor { get; set; }

        internal BasicDirectionalLight Copy()
        {
            return (BasicDirectionalLight)MemberwiseClone();
        }
    }
}
