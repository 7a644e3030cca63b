using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace Garvotix.Collections
{
    /// <summary>
    /// An observable collection that XmlSerializer and BinaryFormatter can store, which can also
    /// remove a whole selection of its items at once.
    /// </summary>
    [Serializable]
    public class ObservableList<T> : ObservableCollection<T>
    {
        /// <summary>
        /// The items are collected first, so a query over this list itself may be passed.
        /// </summary>
        public void Remove(IEnumerable<T> items)
        {
            foreach (T item in items.ToList())
                Remove(item);
        }
    }
}
