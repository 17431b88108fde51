using System;
using System.Xml.Serialization;
using NLog;

using VeldaTia.Model;

namespace VeldaTia.Model {
  /// <summary>
  /// <code>AbstractRelativelyOrderedItem</code> is a base class for all relatively ordered items
  /// in the VeldaTia Framework. This provides the storage mechanism for items to provide a
  /// relative ordering and also several utility methods for managing that order.
  /// </summary>
  [Serializable]
  public abstract class AbstractRelativelyOrderedItem : AbstractIdentifiedObject, IRelativelyOrderedItem {
    #region Properties

    [XmlArrayItem(ElementName = "OrderingItem", Type = typeof(OrderingItem), IsNullable = true)]
    public OrderingItemCollection Ordering {
      get {
        return m_ordering;
      }
    }
    #endregion

    #region Comparison Methods
    /// <summary>
    /// Hashed collections need items that compare equal to also hash equal, so keep the subclass
    /// CompareTo consistent with the base hash code.
    /// </summary>
    public override int GetHashCode() {
      // Lets be nice by using our super's hashCode
      return base.GetHashCode();
    }

    public override bool Equals(Object obj) {
      // Equality is whatever the subclass CompareTo decides; anything that is not an ordered item
      // is never equal, and the type test keeps other types away from CompareTo.
      return (obj is AbstractRelativelyOrderedItem && CompareTo(obj) == 0);
    }

    public override String ToString() {
      return base.ToString() + "[Ordering=" + Ordering + "]";
    }
    #endregion

    #region Definition Methods
    // ABSTRACT
    public abstract int CompareTo(Object obj);
    #endregion

    #region Instance Variables
    /// <summary>
    /// Created once per instance and exposed without a setter, so the XML serializer fills this
    /// collection in place rather than replacing it.
    /// </summary>
    private OrderingItemCollection m_ordering = new OrderingItemCollection();
    #endregion

    #region static Variables
    private static Logger g_logger = LogManager.GetLogger(typeof(AbstractRelativelyOrderedItem).FullName);
    #endregion
  }
}
