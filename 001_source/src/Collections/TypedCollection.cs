/*
 * Provides a CollectionBase that routes inserts, removals, replacements and validations through
 * CheckArgument. CheckArgument rejects null and rejects values that do not match ValidType;
 * AllowSubTypes decides whether a subtype counts as a match. Subclasses narrow these two
 * properties to make typed collections. Join builds the text used by ToString.
 */
using System;
using System.Collections;
using System.Security.Permissions;
using System.Text;

namespace VeldaTia.Collections
{
[Serializable()]
public abstract class TypedCollection : System.Collections.CollectionBase
{
	protected TypedCollection()
	{		
	}

	/// <summary>
	/// AddRange goes through List, so the OnInsert and OnValidate hooks check each element.
	/// Subclass overrides of ValidType and AllowSubTypes already apply here, before the subclass
	/// constructor body runs.
	/// </summary>
	protected TypedCollection(ICollection coll)
	{
		AddRange(coll);
	}

	protected virtual Type ValidType
	{
		get { return typeof(object); }
	}

	protected virtual bool AllowSubTypes
	{
		get { return true; }
	}

	protected virtual void CheckArgument(string paramName, object value)
	{
		// check the type of value to be inserted
		if (value == null)
		{
			throw new ArgumentNullException(paramName, paramName + " cannot be null");
		}

		// When subtypes are allowed, any instance of ValidType or of a type derived from it, or
		// implementing it, passes. Otherwise only an exact type match passes, so a subclass
		// instance is rejected.
		if (AllowSubTypes)
		{
			if (!ValidType.IsInstanceOfType(value))
			{
				throw new ArgumentException(paramName + " must be of a type that inherits from " + ValidType.FullName, paramName);
			}
		} else
		{
			if (value.GetType() != ValidType)
			{
				throw new ArgumentException(paramName + " must be of type " + ValidType.FullName, paramName);
			}
		}
	}

	protected virtual void AddRange(ICollection coll)
	{		
		foreach (object o in coll)
		{
			List.Add(o);
		}
	}

	protected override void OnInsert(int index, object value)
	{
		CheckArgument("value", value);
	}

	protected override void OnRemove(int index, object value)
	{
		CheckArgument("value", value);
	}

	protected override void OnSet(int index, object oldValue, object newValue)
	{
		CheckArgument("oldValue", oldValue);
		CheckArgument("newValue", newValue);
	}

	protected override void OnValidate(object value)
	{
		CheckArgument("value", value);
	}

	public static string Join(ICollection coll, string separator)
	{
		StringBuilder sb = new StringBuilder();
		foreach (object o in coll)
		{
			// The separator goes only between items. For example, 1, 2, 3 with "," gives "1,2,3",
			// and an empty collection gives an empty string.
			if (sb.Length > 0) sb.Append(separator);
			sb.Append(o);
		}
		return sb.ToString();
	}


	public virtual string Join(string separator)
	{
		return Join(InnerList, separator);
	}
	
	public override string ToString()
	{
		return base.ToString() + "{" + this.Join(",") + "}";
	}
}
}
