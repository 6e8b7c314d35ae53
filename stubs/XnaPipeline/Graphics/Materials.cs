// Stand-in for the XNA Game Studio 3.1 content pipeline (Microsoft.Xna.Framework.Content.Pipeline.Graphics):
// materials, textures, effects and animation content.
using System;
using System.Collections.ObjectModel;
using Microsoft.Xna.Framework.Graphics;

namespace Microsoft.Xna.Framework.Content.Pipeline.Graphics
{
    public sealed class TextureReferenceDictionary : NamedValueDictionary<ExternalReference<TextureContent>>
    {
    }

    public class MaterialContent : ContentItem
    {
        private readonly TextureReferenceDictionary textures = new TextureReferenceDictionary();

        public TextureReferenceDictionary Textures { get { return textures; } }

        protected ExternalReference<TextureContent> GetTexture(string key)
        {
            ExternalReference<TextureContent> texture;
            textures.TryGetValue(key, out texture);
            return texture;
        }

        protected void SetTexture(string key, ExternalReference<TextureContent> value)
        {
            if (value == null)
                textures.Remove(key);
            else
                textures[key] = value;
        }
    }

    /// <summary>
    /// Only the texture exists here; XNA's basic material also has alpha, diffuse, emissive and
    /// specular colours, specular power and a vertex colour switch.
    /// </summary>
    public class BasicMaterialContent : MaterialContent
    {
        public ExternalReference<TextureContent> Texture
        {
            get { return GetTexture("Texture"); }
            set { SetTexture("Texture", value); }
        }
    }

    public class EffectMaterialContent : MaterialContent
    {
        /// <summary>
        /// The effect source.
        /// </summary>
        public ExternalReference<EffectContent> Effect { get; set; }

        /// <summary>
        /// The built effect, set by MaterialProcessor.
        /// </summary>
        public ExternalReference<CompiledEffect> CompiledEffect { get; set; }
    }

    public class TextureContent : ContentItem
    {
    }

    public class EffectContent : ContentItem
    {
        public string EffectCode { get; set; }
    }

    public sealed class AnimationKeyframe
    {
        public AnimationKeyframe(TimeSpan time, Matrix transform)
        {
            Time = time;
            Transform = transform;
        }

        public TimeSpan Time { get; private set; }
        public Matrix Transform { get; set; }
    }

    /// <summary>
    /// The keyframes of one bone, in time order.
    /// </summary>
    public sealed class AnimationChannel : Collection<AnimationKeyframe>
    {
    }

    public sealed class AnimationChannelDictionary : NamedValueDictionary<AnimationChannel>
    {
    }

    public class AnimationContent : ContentItem
    {
        private readonly AnimationChannelDictionary channels = new AnimationChannelDictionary();

        public AnimationChannelDictionary Channels { get { return channels; } }
        public TimeSpan Duration { get; set; }
    }

    public sealed class AnimationContentDictionary : NamedValueDictionary<AnimationContent>
    {
    }
}
