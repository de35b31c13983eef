/*
 * Observable collection that carries a Key beside its items; the constructor adds items through
 * the inner Items list, so no change notifications fire while it fills.
 */
using System.Collections.Generic;

namespace dorvira.Clases
{
    public class GroupColonias<TKey, TItem> : System.Collections.ObjectModel.ObservableCollection<TItem>
    {
        public TKey Key { get; private set; }

        public GroupColonias(TKey Key, IEnumerable<TItem> items)
        {
            this.Key = Key;
            foreach (var item in items)
                this.Items.Add(item);
        }
    }
}
