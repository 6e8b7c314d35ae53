// Stand-in for the XNA Game Studio 3.1 content pipeline (Microsoft.Xna.Framework.Content.Pipeline.Graphics):
// vertex channels (one value per vertex), their names and the bone weights of skinning.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace Microsoft.Xna.Framework.Content.Pipeline.Graphics
{
    /// <summary>
    /// Keeps one value per vertex in each channel and keeps channels in step with their vertices:
    /// the collection accepts a channel only when its length equals the owning VertexContent's
    /// vertex count, filling default values when no data is given, and VertexContent.Add appends a
    /// default to every channel for each new vertex. VertexChannelNames builds names such as
    /// "Normal0" and splits them back into base name and index, and NormalizeWeights keeps a
    /// vertex's largest bone weights and rescales them to sum to one.
    /// </summary>
    public abstract class VertexChannel : IEnumerable
    {
        protected VertexChannel(string name)
        {
            Name = name;
        }

        public string Name { get; set; }
        public abstract Type ElementType { get; }
        public abstract int Count { get; }
        public abstract object this[int index] { get; set; }
        internal abstract void AddDefault();
        internal abstract void Truncate(int count);
        public abstract IEnumerator GetEnumerator();
    }

    public sealed class VertexChannel<T> : VertexChannel, IList<T>
    {
        private readonly List<T> items = new List<T>();

        internal VertexChannel(string name, IEnumerable<T> data) : base(name)
        {
            if (data != null)
                items.AddRange(data);
        }

        public override Type ElementType { get { return typeof(T); } }
        public override int Count { get { return items.Count; } }

        public override object this[int index]
        {
            get { return items[index]; }
            set { items[index] = (T)value; }
        }

        T IList<T>.this[int index]
        {
            get { return items[index]; }
            set { items[index] = value; }
        }

        internal override void AddDefault() { items.Add(default(T)); }
        internal override void Truncate(int count) { items.RemoveRange(count, items.Count - count); }
        public override IEnumerator GetEnumerator() { return items.GetEnumerator(); }
        IEnumerator<T> IEnumerable<T>.GetEnumerator() { return items.GetEnumerator(); }
        public int IndexOf(T item) { return items.IndexOf(item); }
        public bool Contains(T item) { return items.Contains(item); }
        public void CopyTo(T[] array, int arrayIndex) { items.CopyTo(array, arrayIndex); }
        bool ICollection<T>.IsReadOnly { get { return true; } }
        void IList<T>.Insert(int index, T item) { throw new NotSupportedException(); }
        void IList<T>.RemoveAt(int index) { throw new NotSupportedException(); }
        void ICollection<T>.Add(T item) { throw new NotSupportedException(); }
        void ICollection<T>.Clear() { throw new NotSupportedException(); }
        bool ICollection<T>.Remove(T item) { throw new NotSupportedException(); }
    }

    public sealed class VertexChannelCollection : IEnumerable<VertexChannel>
    {
        private readonly VertexContent vertices;
        private readonly List<VertexChannel> channels = new List<VertexChannel>();

        internal VertexChannelCollection(VertexContent vertices)
        {
            this.vertices = vertices;
        }

        public VertexChannel this[string name] { get { return channels[IndexOf(name)]; } }

        public int IndexOf(string name)
        {
            return channels.FindIndex(c => c.Name == name);
        }

        public bool Contains(string name)
        {
            return IndexOf(name) >= 0;
        }

        /// <summary>
        /// Adds a channel; without data it gets a default value per vertex.
        /// </summary>
        public VertexChannel<T> Add<T>(string name, IEnumerable<T> channelData)
        {
            return Insert<T>(channels.Count, name, channelData);
        }

        public VertexChannel<T> Insert<T>(int index, string name, IEnumerable<T> channelData)
        {
            if (Contains(name))
                throw new ArgumentException("A vertex channel named " + name + " already exists.");
            VertexChannel<T> channel = new VertexChannel<T>(name, channelData);
            if (channelData == null)
                for (int i = 0; i < vertices.VertexCount; i++)
                    channel.AddDefault();
            if (channel.Count != vertices.VertexCount)
                throw new ArgumentException("Channel " + name + " has " + channel.Count + " values for " + vertices.VertexCount + " vertices.");
            channels.Insert(index, channel);
            return channel;
        }

        public IEnumerator<VertexChannel> GetEnumerator() { return channels.GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return channels.GetEnumerator(); }
    }

    /// <summary>
    /// Channel names are a usage followed by a usage index, e.g. "TextureCoordinate0".
    /// </summary>
    public static class VertexChannelNames
    {
        public static string Binormal(int usageIndex) { return "Binormal" + usageIndex; }
        public static string Normal() { return Normal(0); }
        public static string Normal(int usageIndex) { return "Normal" + usageIndex; }
        public static string Tangent(int usageIndex) { return "Tangent" + usageIndex; }
        public static string TextureCoordinate(int usageIndex) { return "TextureCoordinate" + usageIndex; }
        public static string Weights() { return Weights(0); }
        public static string Weights(int usageIndex) { return "Weights" + usageIndex; }

        public static string DecodeBaseName(string encodedName)
        {
            return encodedName.TrimEnd('0', '1', '2', '3', '4', '5', '6', '7', '8', '9');
        }

        public static int DecodeUsageIndex(string encodedName)
        {
            string digits = encodedName.Substring(DecodeBaseName(encodedName).Length);
            return digits.Length == 0 ? 0 : int.Parse(digits);
        }
    }

    public struct BoneWeight
    {
        private readonly string boneName;
        private readonly float weight;

        public BoneWeight(string boneName, float weight)
        {
            this.boneName = boneName;
            this.weight = weight;
        }

        public string BoneName { get { return boneName; } }
        public float Weight { get { return weight; } }
    }

    public sealed class BoneWeightCollection : Collection<BoneWeight>
    {
        /// <summary>
        /// Keeps the maxWeights largest weights, largest first, and scales them to sum to one.
        /// </summary>
        public void NormalizeWeights(int maxWeights)
        {
            List<BoneWeight> sorted = this.OrderByDescending(w => w.Weight).Take(maxWeights).ToList();
            float total = sorted.Sum(w => w.Weight);
            Clear();
            foreach (BoneWeight w in sorted)
                Add(new BoneWeight(w.BoneName, total > 0 ? w.Weight / total : 1.0f / sorted.Count));
        }
    }
}
