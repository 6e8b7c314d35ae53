// Stand-in for the XNA Framework 3.1 EffectParameterCollection: any name is accepted (a parameter is made on first use).
using System.Collections;
using System.Collections.Generic;

namespace Microsoft.Xna.Framework.Graphics
{
    public sealed class EffectParameterCollection : IEnumerable<EffectParameter>
    {
        readonly List<EffectParameter> list = new List<EffectParameter>();

        internal EffectParameterCollection() { }

        public int Count { get { return list.Count; } }

        public EffectParameter this[int index] { get { return list[index]; } }

        public EffectParameter this[string name]
        {
            get
            {
                foreach (EffectParameter p in list)
                    if (p.Name == name) return p;
                EffectParameter made = new EffectParameter(name);
                list.Add(made);
                return made;
            }
        }

        public EffectParameter GetParameterBySemantic(string semantic)
        {
            foreach (EffectParameter p in list)
                if (string.Equals(p.Semantic, semantic, System.StringComparison.OrdinalIgnoreCase)) return p;
            EffectParameter made = new EffectParameter(semantic);
            made.Semantic = semantic;
            list.Add(made);
            return made;
        }

        public IEnumerator<EffectParameter> GetEnumerator() { return list.GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return list.GetEnumerator(); }
    }
}
