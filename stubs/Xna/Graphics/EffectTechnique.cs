// Stand-in for the XNA Framework 3.1 EffectTechnique, EffectTechniqueCollection, EffectPass and EffectPassCollection: passes draw nothing.
using System.Collections;
using System.Collections.Generic;

namespace Microsoft.Xna.Framework.Graphics
{
    public sealed class EffectTechnique
    {
        internal EffectTechnique(string name)
        {
            Name = name;
            Passes = new EffectPassCollection();
            Annotations = new EffectParameterCollection();
        }

        public string Name { get; private set; }
        public EffectPassCollection Passes { get; private set; }
        public EffectParameterCollection Annotations { get; private set; }
    }

    public sealed class EffectTechniqueCollection : IEnumerable<EffectTechnique>
    {
        readonly List<EffectTechnique> list = new List<EffectTechnique>();

        internal EffectTechniqueCollection(string firstName)
        {
            list.Add(new EffectTechnique(firstName));
        }

        public EffectTechnique this[int index] { get { return list[index]; } }

        /// <summary>Any name is accepted: a technique is made on first use.</summary>
        public EffectTechnique this[string name]
        {
            // XNA returns null for a technique name the effect lacks. Here the lookup adds the
            // technique instead.
            get
            {
                foreach (EffectTechnique t in list)
                    if (t.Name == name) return t;
                EffectTechnique made = new EffectTechnique(name);
                list.Add(made);
                return made;
            }
        }

        public IEnumerator<EffectTechnique> GetEnumerator() { return list.GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return list.GetEnumerator(); }
    }

    public sealed class EffectPass
    {
        internal EffectPass(string name)
        {
            Name = name;
            Annotations = new EffectParameterCollection();
        }

        public string Name { get; private set; }
        public EffectParameterCollection Annotations { get; private set; }

        public void Begin() { }
        public void End() { }
    }

    public sealed class EffectPassCollection : IEnumerable<EffectPass>
    {
        readonly List<EffectPass> list = new List<EffectPass>();

        /// <summary>
        /// Each technique here holds one pass named P0, whatever the effect. In XNA the passes come
        /// from the compiled effect.
        /// </summary>
        internal EffectPassCollection()
        {
            list.Add(new EffectPass("P0"));
        }

        public EffectPass this[int index] { get { return list[index]; } }

        public IEnumerator<EffectPass> GetEnumerator() { return list.GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return list.GetEnumerator(); }
    }
}
