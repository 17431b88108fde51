/*
 * Stores named data adapters in a hash table and runs every one of them against a single DataSet,
 * adding up the counts each returns. Fill and Update visit the adapters in the hash table's own
 * order, not the order they were added.
 */
using System;
using System.Data;
using System.Collections;

namespace VeldaTia.Data
{
  /// <summary>
  /// Summary description for DataAdapterCollection.
  /// </summary>
  public class DataAdapterCollection
  {
    #region IDataAdapter Properties
    public IDataAdapter this[String name]
    {
      get
      {
        return m_dataAdapters[name] as IDataAdapter;
      }
      set
      {
        // Setting a name that already exists replaces that adapter, so Add never fails on a
        // duplicate name.
        m_dataAdapters[name] = value;
      }
    }

    public ICollection DataAdapters
    {
      get
      {
        return m_dataAdapters.Values;
      }
    }
    #endregion

    #region IDataAdapter Methods
    public virtual void Add(String name, IDataAdapter dataAdapter)
    {
      this[name] = dataAdapter;
    }

    public virtual void Clear()
    {
      m_dataAdapters.Clear();
    }

    public virtual bool Contains(String name)
    {
      return m_dataAdapters.Contains(name);
    }

    public virtual void Remove(String name)
    {
      m_dataAdapters.Remove(name);
    }
    #endregion

    #region Input/Output Methods
    public virtual int Fill(DataSet dataSet)
    {
      int fillAmount = 0;

      // Turn off constraint checks
      bool enforceState = dataSet.EnforceConstraints;
      // Constraints stay off while the adapters fill tables in no set order. The finally block
      // restores the earlier setting even when a fill throws. Turning checks back on can itself
      // throw if the combined data breaks a constraint.
      dataSet.EnforceConstraints = false;

      // Fill
      try
      {
        foreach (IDataAdapter adapter in DataAdapters)
        {
          fillAmount += adapter.Fill(dataSet);
        }
      }
      finally
      {
        dataSet.EnforceConstraints = enforceState;
      }

      // Done
      return fillAmount;
    }

    public virtual int Update(DataSet dataSet)
    {
      int updateAmount = 0;

      // Update each adapter
      foreach (IDataAdapter adapter in DataAdapters)
      {
        updateAmount += adapter.Update(dataSet);
      }

      // Done
      return updateAmount;
    }
    #endregion

    #region Instance Variables
    private IDictionary m_dataAdapters = new Hashtable();
    #endregion
  }
}
