// Stand-in for the XNA Framework 3.1 SamplerState and SamplerStateCollection: keep the values set.
namespace Microsoft.Xna.Framework.Graphics
{
    /// <summary>
    /// Only stores the values; unlike XNA, setting them changes no device sampling.
    /// </summary>
    public sealed class SamplerState
    {
        internal SamplerState()
        {
            AddressU = TextureAddressMode.Wrap;
            AddressV = TextureAddressMode.Wrap;
            AddressW = TextureAddressMode.Wrap;
            MagFilter = TextureFilter.Linear;
            MinFilter = TextureFilter.Linear;
            MipFilter = TextureFilter.Linear;
            MaxAnisotropy = 1;
        }

        public TextureAddressMode AddressU { get; set; }
        public TextureAddressMode AddressV { get; set; }
        public TextureAddressMode AddressW { get; set; }
        public TextureFilter MagFilter { get; set; }
        public TextureFilter MinFilter { get; set; }
        public TextureFilter MipFilter { get; set; }
        public int MaxAnisotropy { get; set; }
    }

    public sealed class SamplerStateCollection
    {
        readonly SamplerState[] states = new SamplerState[16];

        internal SamplerStateCollection()
        {
            for (int i = 0; i < states.Length; i++) states[i] = new SamplerState();
        }

        public SamplerState this[int index] { get { return states[index]; } }
    }

    public sealed class TextureCollection
    {
        readonly Texture[] textures = new Texture[16];

        internal TextureCollection() { }

        public Texture this[int index]
        {
            get { return textures[index]; }
            set { textures[index] = value; }
        }
    }
}
