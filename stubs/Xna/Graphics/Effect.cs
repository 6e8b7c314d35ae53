// Stand-in for the XNA Framework 3.1 Effect: keeps parameter values and the technique chosen; Begin/End draw nothing.
using System;

namespace Microsoft.Xna.Framework.Graphics
{
    public class Effect : GraphicsResource
    {
        EffectTechnique currentTechnique;

        /// <summary>
        /// The compiled code is only kept here. XNA reads the techniques and parameters out of it,
        /// but this stub starts every effect with a single technique named Technique1 and no
        /// parameters. Parameters then come into being as they are looked up by name.
        /// </summary>
        public Effect(GraphicsDevice graphicsDevice, byte[] effectCode, CompilerOptions options, EffectPool pool)
            : this(graphicsDevice, "Technique1")
        {
            EffectCode = effectCode;
            EffectPool = pool;
        }

        protected Effect(GraphicsDevice graphicsDevice, Effect cloneSource)
            : this(graphicsDevice, cloneSource == null ? "Technique1" : cloneSource.Techniques[0].Name)
        {
            if (cloneSource == null) return;
            EffectCode = cloneSource.EffectCode;
            EffectPool = cloneSource.EffectPool;
            Name = cloneSource.Name;
            foreach (EffectParameter p in cloneSource.Parameters)
            {
                EffectParameter copy = Parameters[p.Name];
                copy.Semantic = p.Semantic;
                CopyValue(p, copy);
            }
            foreach (EffectTechnique t in cloneSource.Techniques)
                { EffectTechnique made = Techniques[t.Name]; }
            CurrentTechnique = Techniques[cloneSource.CurrentTechnique.Name];
        }

        internal Effect(GraphicsDevice graphicsDevice, string firstTechnique)
        {
            GraphicsDevice = graphicsDevice;
            Parameters = new EffectParameterCollection();
            Techniques = new EffectTechniqueCollection(firstTechnique);
            currentTechnique = Techniques[0];
        }

        static void CopyValue(EffectParameter from, EffectParameter to)
        {
            object v = from.Value;
            if (v == null) return;
            if (v is bool) to.SetValue((bool)v);
            else if (v is int) to.SetValue((int)v);
            else if (v is float) to.SetValue((float)v);
            else if (v is Vector2) to.SetValue((Vector2)v);
            else if (v is Vector3) to.SetValue((Vector3)v);
            else if (v is Vector4) to.SetValue((Vector4)v);
            else if (v is Matrix) to.SetValue((Matrix)v);
            else if (v is Quaternion) to.SetValue((Quaternion)v);
            else if (v is Texture) to.SetValue((Texture)v);
            else if (v is string) to.SetValue((string)v);
            else if (v is Matrix[]) to.SetValue((Matrix[])((Matrix[])v).Clone());
            else if (v is float[]) to.SetValue((float[])((float[])v).Clone());
            else if (v is Vector2[]) to.SetValue((Vector2[])((Vector2[])v).Clone());
            else if (v is Vector3[]) to.SetValue((Vector3[])((Vector3[])v).Clone());
            else if (v is Vector4[]) to.SetValue((Vector4[])((Vector4[])v).Clone());
            else if (v is int[]) to.SetValue((int[])((int[])v).Clone());
            else if (v is bool[]) to.SetValue((bool[])((bool[])v).Clone());
        }

        /// <summary>The compiled code the effect was made from (stand-in: kept only).</summary>
        public byte[] EffectCode { get; private set; }
        public EffectPool EffectPool { get; private set; }
        public EffectParameterCollection Parameters { get; private set; }
        public EffectTechniqueCollection Techniques { get; private set; }

        public EffectTechnique CurrentTechnique
        {
            get { return currentTechnique; }
            set { currentTechnique = value; }
        }

        public void Begin() { }
        public void End() { }

        public virtual Effect Clone(GraphicsDevice device)
        {
            return new Effect(device, this);
        }
    }

    public sealed class EffectPool : IDisposable
    {
        public void Dispose() { }
    }

    [Flags]
    public enum CompilerOptions
    {
        None = 0
    }
}
