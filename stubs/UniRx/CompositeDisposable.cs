// Stand-in for UniRx.CompositeDisposable: a bag of disposables disposed together; adding to a disposed bag disposes at once.
using System;
using System.Collections.Generic;

namespace UniRx
{
    public sealed class CompositeDisposable : IDisposable
    {
        readonly List<IDisposable> items = new List<IDisposable>();
        public bool IsDisposed { get; private set; }
        public int Count { get { return items.Count; } }

        public void Add(IDisposable item)
        {
            // A null item is ignored here; UniRx throws ArgumentNullException.
            if (item == null) return;
            if (IsDisposed) { item.Dispose(); return; }
            items.Add(item);
        }

        public bool Remove(IDisposable item)
        {
            if (!items.Remove(item)) return false;
            item.Dispose();
            return true;
        }

        public void Clear()
        {
            var copy = items.ToArray();
            items.Clear();
            foreach (var d in copy) d.Dispose();
        }

        public void Dispose()
        {
            if (IsDisposed) return;
            IsDisposed = true;
            Clear();
        }
    }
}
