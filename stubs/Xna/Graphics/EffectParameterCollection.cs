// Stand-in for the XNA Framework 3.1 EffectParameterCollection: any name is accepted (a parameter is made on first use).
using System.Collections;
using System.Collections.Generic;

namespace Microsoft.Xna.Framework.Graphics
{
    public sealed class EffectParameterCollection : IEnumerable<EffectParameter>
    {
        readonly List<EffectParameter> list = new List<EffectParameter>();

        internal EffectParameterCollection() { }

        /// <summary>
        /// XNA returns null for a name the effect does not declare. This stub never does, so a
        /// caller's null check after a lookup is never taken here.
        /// </summary>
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

        public IEnumerator<EffectParameter> GetEnumerator() { return list.GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return list.GetEnumerator(); }
    }
}
