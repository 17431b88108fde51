/*
 * Defines a collection of distinct objects whose Add and AddRange report whether anything new was
 * stored.
 */
using System.Collections;

namespace VeldaTia.Collections
{
	public interface ISet : ICollection, IEnumerable
	{
		bool Add(object value);
		bool AddRange(ICollection values);
		void Clear();
		bool Contains(object value);
		bool IsFixedSize
		{
			get;
		}
		bool IsReadOnly
		{
			get;
		}
		void Remove(object value);
		void RemoveRange(ICollection values);
	}
} // namespace
