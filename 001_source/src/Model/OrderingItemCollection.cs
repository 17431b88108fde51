using System;
using VeldaTia.Collections;

namespace VeldaTia.Model {
  /// <summary>
  /// A typed collection of <see cref="OrderingItem"/>s: the relative ordering
  /// rules of an <see cref="IRelativelyOrderedItem"/>.
  /// </summary>
  [Serializable]
  public class OrderingItemCollection : TypedCollection {
    #region Properties
    /// <summary>
    /// Names OrderingItem as the element type for the base TypedCollection.
    /// </summary>
    protected override Type ValidType {
      get { return typeof(OrderingItem); }
    }

    /// <summary>
    /// The cast throws InvalidCastException if the list holds anything other than an OrderingItem.
    /// </summary>
    public OrderingItem this[int index] {
      get { return (OrderingItem) List[index]; }
      set { List[index] = value; }
    }
    #endregion

    #region Methods
    public int Add(OrderingItem item) {
      return List.Add(item);
    }
    #endregion
  }
}
