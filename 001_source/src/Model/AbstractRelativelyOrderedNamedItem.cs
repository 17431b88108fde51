using System;
using NLog;

namespace VeldaTia.Model {
  /// <summary>
  /// <code>AbstractRelativelyOrderedNamedItem</code> is a relatively ordered item that
  /// carries a name. Items compare by name, then by ID, so two items compare
  /// equal only when they are the same item.
  /// </summary>
  [Serializable]
  public abstract class AbstractRelativelyOrderedNamedItem : AbstractRelativelyOrderedItem {
    #region initialization (Constructors)
    protected AbstractRelativelyOrderedNamedItem() {
    }

    protected AbstractRelativelyOrderedNamedItem(String name) {
      m_name = name;
    }
    #endregion

    #region Properties
    public String Name {
      get {
        return m_name;
      }
      set {
        m_name = value;
      }
    }
    #endregion

    #region Comparison Methods
    /// <summary>
    /// Orders by ordinal name, then by ordinal ID. For example "B" sorts before "a" because 'B'
    /// (66) is below 'a' (97). A null or non-named argument throws ArgumentException.
    /// </summary>
    public override int CompareTo(Object obj) {
      AbstractRelativelyOrderedNamedItem other = obj as AbstractRelativelyOrderedNamedItem;
      if (other == null) {
        throw new ArgumentException("Cannot compare to " + obj, "obj");
      }
      // CompareOrdinal ranks null below every string, so unnamed items sort first.
      int result = String.CompareOrdinal(Name, other.Name);
      return result != 0 ? result : String.CompareOrdinal(ID, other.ID);
    }

    public override String ToString() {
      return base.ToString() + "[Name='" + Name + "']";
    }
    #endregion

    #region Instance Variables
    private String m_name;
    #endregion

    #region static Variables
    private static Logger g_logger = LogManager.GetLogger(typeof(AbstractRelativelyOrderedNamedItem).FullName);
    #endregion
  }
}
