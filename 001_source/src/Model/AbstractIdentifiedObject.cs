using System;
using System.Xml.Serialization;
using NLog;

namespace VeldaTia.Model {
  /// <summary>
  /// This is the base class for all model objects in the PM Synchronizer. Please
  /// be aware of the following IMPORTANT IMPLEMENTATION DETAILS:
  /// 
  /// 1) The primary key (id) is assumed to be an immutable property -- once the id
  /// is initialized it should not be changed.
  /// 2) The hashCode is implemented as the hashCode of the String id -- therefore 
  /// it has a maximum limit of Int32.MaxValue (approximately 2 x 10^9)
  /// </summary>
  [Serializable]
  public abstract class AbstractIdentifiedObject {
    #region initialization (Constructors)
    protected AbstractIdentifiedObject() {
    }
    #endregion

    #region Properties
    // The ID is the primary key for instances of this class including
    //   for purposes of hashcode generation
    [XmlAttribute("id", DataType = "ID")]
    public String ID {
      get {
        return m_id;
      }
      set {
        // Null is rejected because GetHashCode dereferences ID and Equals compares it.
        if (value == null) {
          throw new ArgumentNullException("ID cannot be null");
        }
        m_id = value;
      }
    }
    #endregion

    #region Id Methods
    public virtual void RegenerateIDs() {
      // A new ID changes the hash code. Remove the object from any hashed collection before
      // calling this.
      ID = Guid.NewGuid().ToString();
    }
    #endregion

    #region ToString
    /// <summary>
    /// Override <code>ToString()</code> to include <code>superString() + "[ID=" + ID + "]"</code>.
    /// </summary>
    /// <returns>A String representation of this IdentifiedObject.</returns>
    public override String ToString() {
      return base.ToString() + "[ID=" + ID + "]";
    }
    #endregion

    #region equals / hashCode
    // OVERRIDES
    public override int GetHashCode() {
      // Hash and equality use only ID. Two instances with the same ID are equal whatever their
      // other state or subclass.
      return ID.GetHashCode();
    }

    // OVERRIDES
    public override bool Equals(Object obj) {
      return ((obj is AbstractIdentifiedObject) && ((AbstractIdentifiedObject)obj).ID == ID);
    }
    #endregion

    #region Instance Variables
    /// <summary>
    /// Every instance starts with a fresh GUID, so ID is never null before a value is set.
    /// </summary>
    private String m_id = Guid.NewGuid().ToString();
    #endregion

    #region static Variables
    private static Logger g_logger = LogManager.GetLogger(typeof(AbstractIdentifiedObject).FullName);
    #endregion
  }
}
