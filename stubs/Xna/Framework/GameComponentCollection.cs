// Stand-in for the XNA Framework 3.1 GameComponentCollection, raising ComponentAdded/ComponentRemoved.
using System;
using System.Collections.ObjectModel;

namespace Microsoft.Xna.Framework
{
    public sealed class GameComponentCollection : Collection<IGameComponent>
    {
        public event EventHandler<GameComponentCollectionEventArgs> ComponentAdded;
        public event EventHandler<GameComponentCollectionEventArgs> ComponentRemoved;

        protected override void InsertItem(int index, IGameComponent item)
        {
            if (IndexOf(item) >= 0) throw new ArgumentException("Cannot add the same game component to a game component collection multiple times.");
            base.InsertItem(index, item);
            if (ComponentAdded != null) ComponentAdded(this, new GameComponentCollectionEventArgs(item));
        }

        protected override void RemoveItem(int index)
        {
            IGameComponent item = this[index];
            base.RemoveItem(index);
            if (ComponentRemoved != null) ComponentRemoved(this, new GameComponentCollectionEventArgs(item));
        }

        protected override void ClearItems()
        {
            IGameComponent[] items = new IGameComponent[Count];
            CopyTo(items, 0);
            base.ClearItems();
            if (ComponentRemoved != null)
                foreach (IGameComponent item in items) ComponentRemoved(this, new GameComponentCollectionEventArgs(item));
        }

        protected override void SetItem(int index, IGameComponent item)
        {
            throw new NotSupportedException();
        }
    }

    public class GameComponentCollectionEventArgs : EventArgs
    {
        public GameComponentCollectionEventArgs(IGameComponent gameComponent)
        {
            GameComponent = gameComponent;
        }

        public IGameComponent GameComponent { get; private set; }
    }
}
