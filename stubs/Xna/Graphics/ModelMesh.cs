// Stand-in for the XNA Framework 3.1 ModelMesh, ModelMeshCollection and ModelEffectCollection: Draw puts "model NAME" in the screen record.
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Microsoft.Xna.Framework.Graphics
{
    public sealed class ModelMesh
    {
        readonly List<Effect> effects = new List<Effect>();

        public ModelMesh(string name, ModelBone parentBone, BoundingSphere boundingSphere, VertexBuffer vertexBuffer, IndexBuffer indexBuffer, IList<ModelMeshPart> parts)
        {
            Name = name;
            ParentBone = parentBone;
            BoundingSphere = boundingSphere;
            VertexBuffer = vertexBuffer;
            IndexBuffer = indexBuffer;
            MeshParts = new ModelMeshPartCollection(parts);
            Effects = new ModelEffectCollection(effects);
            foreach (ModelMeshPart p in parts) p.Mesh = this;
            RefreshEffects();
        }

        internal Model Model { get; set; }

        public string Name { get; private set; }
        public ModelBone ParentBone { get; private set; }
        public BoundingSphere BoundingSphere { get; private set; }
        public VertexBuffer VertexBuffer { get; private set; }
        public IndexBuffer IndexBuffer { get; private set; }
        public ModelMeshPartCollection MeshParts { get; private set; }
        public ModelEffectCollection Effects { get; private set; }

        internal void RefreshEffects()
        {
            effects.Clear();
            foreach (ModelMeshPart p in MeshParts)
                if (p.Effect != null && !effects.Contains(p.Effect)) effects.Add(p.Effect);
        }

        public void Draw()
        {
            Draw(SaveStateMode.None);
        }

        /// <summary>
        /// Draws nothing and ignores saveStateMode: unlike XNA, which renders each part with its
        /// effect, it adds one "model NAME" item to ScreenRecord, using the model's name when set
        /// and the mesh's otherwise.
        /// </summary>
        public void Draw(SaveStateMode saveStateMode)
        {
            string name = Model != null && !string.IsNullOrEmpty(Model.Name) ? Model.Name : Name;
            ScreenRecord.Add("model " + (name ?? "").Replace('\\', '/'));
        }
    }

    public sealed class ModelMeshCollection : ReadOnlyCollection<ModelMesh>
    {
        public ModelMeshCollection(IList<ModelMesh> list) : base(list) { }
    }

    public sealed class ModelEffectCollection : ReadOnlyCollection<Effect>
    {
        internal ModelEffectCollection(IList<Effect> list) : base(list) { }
    }
}
