/*
 * Defines identified, comparable items that expose an ordering collection.
 */
using System;


namespace VeldaTia.Model
{
	public interface IRelativelyOrderedItem : IIdentifiedObject, IComparable
	{
		OrderingItemCollection Ordering
		{
			get;
		}


	}
}
