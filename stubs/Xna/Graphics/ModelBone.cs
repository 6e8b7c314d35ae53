// Stand-in for the XNA Framework 3.1 ModelBone and ModelBoneCollection.
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Microsoft.Xna.Framework.Graphics
{
    public sealed class ModelBone
    {
        /// <summary>
        /// Public here; in XNA, bones come only from loaded models.
        /// </summary>
        public ModelBone(string name, int index, Matrix transform)
        {
            Name = name;
            Index = index;
            Transform = transform;
            Children = new ModelBoneCollection(new List<ModelBone>());
        }

        public string Name { get; private set; }
        public int Index { get; private set; }
        public Matrix Transform { get; set; }
        public ModelBone Parent { get; internal set; }
        public ModelBoneCollection Children { get; internal set; }

        /// <summary>Makes child a child of this bone (stand-in only, for readers that build a model).</summary>
        public void AddChild(ModelBone child)
        {
            child.Parent = this;
            Children.Items.Add(child);
        }
    }

    public sealed class ModelBoneCollection : ReadOnlyCollection<ModelBone>
    {
        public ModelBoneCollection(IList<ModelBone> list) : base(list) { }

        internal new IList<ModelBone> Items { get { return base.Items; } }

        public bool TryGetValue(string boneName, out ModelBone value)
        {
            foreach (ModelBone b in this)
                if (b.Name == boneName) { value = b; return true; }
            value = null;
            return false;
        }
    }
}
