using System;
using System.Linq;

namespace ZenreRel
{
    /// <summary>
    /// A delegate that is called when a new item is added or removed from the collection.
    /// </summary>
    /// <param name="item">The item that has just been added.</param>
    public delegate void ItemAddedDelegate(Object item);

    /// <summary>
    /// A delegate that is called when a the collection has been reset.
    /// </summary>
    public delegate void ResetDelegate();

    /// <summary>
    /// A simple interface to allow notifications of dynamically added or removed items in a collection.
    /// </summary>
    public interface INotifyCollectionChanged
    {
        /// <summary>
        /// Event that is fired when a new item is added.
        /// </summary>
        event ItemAddedDelegate OnItemAdd;

        /// <summary>
        /// Event that is fired when an item is removed.
        /// </summary>
        event ItemAddedDelegate OnItemRemoved;

        /// <summary>
        /// Event that is fired when the collection has been reset.
        /// </summary>
        event ResetDelegate OnReset;
    }
}
