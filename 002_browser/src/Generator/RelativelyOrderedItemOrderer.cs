/*
 * Reorders a list of items that say where they belong relative to other items (first, last,
 * before, after, or immediately before or after a named element). Items joined by an "immediately"
 * relation are first grouped into chains, the chains are ordered against each other, and the
 * chains are then concatenated back into the caller's list. The same before/after comparison also
 * finds the first or last single item of a collection. The class is used through its shared
 * Instance and keeps no state between calls apart from the logger.
 */
using System;
using System.Collections;
using System.Text;

using VeldaTia.Collections;
using VeldaTia.Model;

using NLog;

namespace VeldaTia.FormBuilder.Generator
{
	/// <summary>
	/// Orders relatively ordered items according to their relative ordering properties.
	/// </summary>
	public class RelativelyOrderedItemOrderer
	{
		/// <summary>
		/// Constructor is private to ensure a Singleton.
		/// </summary>
		private RelativelyOrderedItemOrderer() {}

		/// <summary>
		/// Orders the given list of items according to their ordering properties.
		/// </summary>
		/// <param name="items">The items to be ordered.</param>
		public void OrderItems(IList items)
		{
			// The guard keeps the item names text from being built when debug logging is off.
			if (g_logger.IsDebugEnabled)
			{
				g_logger.Debug("OrderItems: Start with Unordered Item List ({0})", GetItemNamesText(items));
			}

			// The list is read here before it is cleared below, and the chains keep the item
			// references. Every entry must be an IRelativelyOrderedItem, or the casts in the loops
			// fail.
			IList chains = BreakIntoChains(items);
			OrderItemChains(chains);
			// The caller's list is rewritten in place, so the ordered result comes back through
			// the same object rather than a new one.
			items.Clear();

			g_logger.Debug("Combine Items from all Chains");
			// Items keep their order inside their chain, so an "immediately" neighbour is never
			// separated from its partner when the chains are joined.
			foreach (IList chain in chains)
			{
				foreach (IRelativelyOrderedItem orderedItem in chain)
				{
					items.Add(orderedItem);
				}
			}

			if (g_logger.IsDebugEnabled)
			{
				g_logger.Debug("OrderItems: End with Ordered Item List ({0})", GetItemNamesText(items));
			}
		}

		/// <summary>
		/// Gets a list of ordered items that contains the given item
		/// by grouping the given list of unordered items into chains of
		/// items and then finding the chain which contains the given item.
		/// </summary>
		/// <param name="item">The item to be ordered.</param>
		/// <param name="items">The item list to be grouped into chains.</param>
		/// <returns>The ordered item list that contains the given item.</returns>
		public IList GetChain(IRelativelyOrderedItem item, IList items)
		{
			// The chains are rebuilt on every call. The returned chain is ordered only by its
			// immediate relations, and no ordering between chains is applied.
			IList chains = BreakIntoChains(items);

			foreach (IList chain in chains)
			{
				foreach (IRelativelyOrderedItem orderedItem in chain)
				{
					// Items are matched by reference, not by ID. Null is returned when the item is
					// not in the list.
					if (item == orderedItem)
					{
						return chain;
					}
				}
			}
			return null;
		}

		private void OrderItemChains(IList chains)
		{
			g_logger.Debug("OrderItemChains: Start with Unordered List of Chains");

			// Chains are moved one at a time from a working copy into orderedChains, so both lists
			// always together hold each chain exactly once.
			IList orderedChains = new ArrayList();
			IList unorderedChains = new ArrayList(chains);

			while (unorderedChains.Count > 0)
			{
				g_logger.Debug("Get First Item's Chain");
				// GetFirstChain always returns a member of a non-empty list, so each pass removes
				// one chain and the loop ends after as many passes as there are chains.
				IList firstChain = GetFirstChain(unorderedChains);

				if (g_logger.IsDebugEnabled)
				{
					g_logger.Debug("Add First Item's Chain to Ordered List: {0}", GetItemNamesText(firstChain));
				}
				orderedChains.Add(firstChain);

				g_logger.Debug("Remove First Item's Chain from Original List");
				unorderedChains.Remove(firstChain);
			}
			// Writing back into the passed list, rather than returning a new one, is how
			// OrderItems sees the new order. The counts match because each chain was moved exactly
			// once.
			for (int i = 0; i < chains.Count; i++)
			{
				chains[i] = orderedChains[i];
			}

			g_logger.Debug("OrderItemChains: End with Ordered List of Chains");
			return;
		}

		private IList BreakIntoChains(IList items)
		{
			g_logger.Debug("Break Unordered Item List Into Chains: Start with Single Unordered Item List");
			IList chains = new ArrayList();

			g_logger.Debug("More Items in Original List?");
			// A fresh set is used so that items can be consumed as they join chains without
			// touching the caller's list.
			ISet itemSet = new SortedSet(items);
			while (itemSet.Count > 0)
			{
				g_logger.Debug("Yes");
				g_logger.Debug("Create New Chain");
				IList chain = new ArrayList();

				g_logger.Debug("Get Next Item as item1");
				// The set is non-empty here, so MoveNext succeeds and the first enumerated item
				// seeds the new chain.
				IEnumerator enumerator = itemSet.GetEnumerator();
				enumerator.MoveNext();
				IRelativelyOrderedItem item = (IRelativelyOrderedItem)enumerator.Current;

				if (g_logger.IsDebugEnabled)
				{
					g_logger.Debug("Add item1 to Chain: {0}", GetItemName(item));
				}
				chain.Add(item);

				g_logger.Debug("Remove item1 from Original List");
				itemSet.Remove(item);

				bool found = true;
				// After each successful join the scan starts again from the beginning, because a
				// newly added item can be the link that lets an earlier-rejected item join. The
				// chain is complete only after a full pass adds nothing.
				while (found)
				{
					found = false;

					foreach (IRelativelyOrderedItem otherItem in itemSet)
					{
						if (g_logger.IsDebugEnabled)
						{
							g_logger.Debug("Get Next Item as itemN: {0}", GetItemName(otherItem));
						}
						if (AddToChain(chain, otherItem))
						{
							found = true;
							// The set is changed while it is being enumerated, so the break is
							// needed to leave the foreach before the enumerator is advanced again.
							itemSet.Remove(otherItem);
							g_logger.Debug("Remove itemN from Original List");
							break;
						}
					}
				}

				chains.Add(chain);

				g_logger.Debug("More Items in Original List?");
			}
			g_logger.Debug("No");
			g_logger.Debug("Break Unordered Item List Into Chains: End with List of Chains");
			return chains;
		}

		private bool AddToChain(IList chain, IRelativelyOrderedItem otherItem)
		{
			if (g_logger.IsDebugEnabled)
			{
				g_logger.Debug("itemN part of Chain?: {0}", GetItemName(otherItem));
			}

			// Only ImmediatelyBefore and ImmediatelyAfter join an item to a chain. First, Last,
			// Before and After are left for the ordering between chains. The relation is checked
			// from both sides, first through the chain member's entries and then through the
			// candidate's.
			for (int i = 0; i < chain.Count; i++)
			{
				IRelativelyOrderedItem item = (IRelativelyOrderedItem)chain[i];

				foreach (OrderingItem orderItem in item.Ordering)
				{
					if (orderItem.ElementID == otherItem.ID)
					{
						if (orderItem.Method == OrderingItem.OrderingMethod.ImmediatelyAfter)
						{
							g_logger.Debug("Yes: otherItem is ImmediatelyAfter");
							// The chain member must come right after the candidate, so the
							// candidate takes index i and the member shifts up by one.
							chain.Insert(i, otherItem);
							g_logger.Debug("Add itemN to Chain before otherItem");
							return true;
						}
						else if (orderItem.Method == OrderingItem.OrderingMethod.ImmediatelyBefore)
						{
							g_logger.Debug("Yes: otherItem is ImmediatelyBefore");
							// Example: chain [A, B] and B is ImmediatelyBefore C, at i = 1. Count
							// 2 is not greater than 2, so C is appended, giving [A, B, C]. When i
							// is not the last index, the candidate goes directly after the member.
							if (chain.Count > i + 1)
							{
								chain.Insert(i + 1, otherItem);
								g_logger.Debug("Add itemN to Chain after otherItem");
							}
							else
							{
								chain.Add(otherItem);
								g_logger.Debug("Add itemN to Chain at end");
							}
							return true;
						}
					}
				}
				
				foreach (OrderingItem orderItem in otherItem.Ordering)
				{
					if (orderItem.ElementID == item.ID)
					{
						if (orderItem.Method == OrderingItem.OrderingMethod.ImmediatelyBefore)
						{
							g_logger.Debug("Yes: itemN is ImmediatelyBefore");
							// Example: chain [A, B] and candidate C says ImmediatelyBefore B.
							// Nothing matches at i = 0, but at i = 1 C is inserted at index 1,
							// giving [A, C, B].
							chain.Insert(i, otherItem);
							g_logger.Debug("Add itemN to Chain before otherItem");
							return true;
						}
						else if (orderItem.Method == OrderingItem.OrderingMethod.ImmediatelyAfter)
						{
							g_logger.Debug("Yes: itemN is ImmediatelyAfter");
							if (chain.Count > i + 1)
							{
								chain.Insert(i + 1, otherItem);
								g_logger.Debug("Add itemN to Chain after otherItem");
							}
							else
							{
								chain.Add(otherItem);
								g_logger.Debug("Add itemN to Chain at end");
							}
							return true;
						}
					}
				}
			}

			g_logger.Debug("No");
			return false;
		}

		private IList GetFirstChain(IList chains)
		{
			// The walk runs on a copy so the caller's list of unordered chains is untouched.
			IList otherChains = new ArrayList(chains);
			IList firstChain = null;
			IEnumerator enumerator = otherChains.GetEnumerator();

			if (enumerator.MoveNext())
			{
				IList nextChain = (IList)enumerator.Current;

				// The walk starts at the first chain and moves to any remaining chain that must
				// come before it. Each visited chain is removed from the copy, so the walk cannot
				// loop even when the ordering properties contradict each other. Example: chains X
				// and Y, with Y before X. X is removed, Y is found before it, then Y is removed,
				// nothing remains before Y, and Y is returned.
				while (otherChains.Count > 0 && firstChain == null) 
				{
					otherChains.Remove(nextChain);
					IList beforeChain = GetChainBefore(nextChain, otherChains);
					if (beforeChain != null)
					{
						nextChain = beforeChain;
					}
					else
					{
						firstChain = nextChain;
					}
				}
			
				if (firstChain == null)
				{
					firstChain = nextChain;
				}
			}

			return firstChain;
		}

		private IList GetChainBefore(IList chain, IList otherChains)
		{
			// The first qualifying chain in list order wins, so unrelated chains do not change the
			// result.
			foreach (IList otherChain in otherChains)
			{
				if (IsChainBefore(otherChain, chain))
				{
					return otherChain;
				}
			}

			return null;
		}

		private bool IsChainBefore(IList chain, IList otherChain)
		{
			// One chain is before another as soon as any one of its items is before any one item
			// of the other chain.
			foreach (IRelativelyOrderedItem item in chain)
			{
				foreach (IRelativelyOrderedItem otherItem in otherChain)
				{
					if (IsItemBefore(item, otherItem))
					{
						return true;
					}
				}
			}

			return false;
		}

		/// <summary>
		/// Gets the IRelativelyOrderedItem in a list that comes first, comparing items directly
		/// and checking ordering properties.
		/// </summary>
		/// <param name="items">The items to check.</param>
		/// <returns>The first item.</returns>
		public IRelativelyOrderedItem GetFirstItem(ICollection items)
		{
			return GetFirstLastItem(items, true);
		}

		/// <summary>
		/// Gets the IRelativelyOrderedItem in a list that comes last, comparing items directly
		/// and checking ordering properties.
		/// </summary>
		/// <param name="items">The items to check.</param>
		/// <returns>The last item.</returns>
		public IRelativelyOrderedItem GetLastItem(ICollection items)
		{
			return GetFirstLastItem(items, false);
		}

		private IRelativelyOrderedItem GetFirstLastItem(ICollection items, bool isFirst)
		{
			// The item search mirrors GetFirstChain. It walks from item to item toward the front
			// (or the back when isFirst is false), removing each visited item so that the walk
			// ends. An empty collection yields null.
			ISet itemSet = new SortedSet(items);
			IRelativelyOrderedItem lastItem = null;
			IEnumerator enumerator = itemSet.GetEnumerator();

			if (enumerator.MoveNext())
			{
				IRelativelyOrderedItem nextItem = (IRelativelyOrderedItem)enumerator.Current;

				while (itemSet.Count > 0 && lastItem == null) 
				{
					itemSet.Remove(nextItem);
					IRelativelyOrderedItem beforeItem = GetItemBeforeAfter(nextItem, itemSet, isFirst);
					if (beforeItem != null)
					{
						nextItem = beforeItem;
					}
					else
					{
						lastItem = nextItem;
					}
				}
			
				if (lastItem == null)
				{
					lastItem = nextItem;
				}
			}

			return lastItem;
		}

		private IRelativelyOrderedItem GetItemBefore(IRelativelyOrderedItem item, ISet otherItems)
		{
			return GetItemBeforeAfter(item, otherItems, true);
		}

		private IRelativelyOrderedItem GetItemBeforeAfter(IRelativelyOrderedItem item, ISet otherItems, bool isBefore)
		{
			foreach (IRelativelyOrderedItem otherItem in otherItems)
			{
				if (IsItemBeforeAfter(otherItem, item, isBefore))
				{
					return otherItem;
				}
			}

			return null;
		}

		private bool IsItemBefore(IRelativelyOrderedItem item, IRelativelyOrderedItem other)
		{
			// chains keep the order of their first items unless the ordering properties relate them
			return CompareOrdering(item, other) < 0 || CompareOrdering(other, item) > 0;
		}

		private bool IsItemBeforeAfter(IRelativelyOrderedItem item, IRelativelyOrderedItem other, bool isBefore)
		{
			// CompareTo is used only as a tie-breaker, when neither item's ordering properties say
			// anything about the other.
			bool before = isBefore ? (item.CompareTo(other) < 0) : (item.CompareTo(other) > 0);
			int orderComparison = CompareOrdering(item, other);
			int otherOrderComparison = CompareOrdering(other, item);
			// Both directions are checked because CompareOrdering is one-sided: it reads only the
			// first item's entries, so CompareOrdering(a, b) need not be the negation of
			// CompareOrdering(b, a).
			return (isBefore ? (orderComparison < 0 || otherOrderComparison > 0) : (orderComparison > 0 || otherOrderComparison < 0))
				|| (orderComparison == 0 && otherOrderComparison == 0 && before);
		}

		private int CompareOrdering(IRelativelyOrderedItem item, IRelativelyOrderedItem other)
		{
			// The result comes from the first of the item's entries that decides something.
			// Entries that neither name the other item nor share an element with one of its
			// entries fall through to the next entry.
			foreach (OrderingItem orderItem in item.Ordering)
			{
				// First and Last decide at once, whatever the other item is. So two items that
				// both say First each count as before the other.
				if (orderItem.Method == OrderingItem.OrderingMethod.First)
				{
					return -1;
				}
				else if (orderItem.Method == OrderingItem.OrderingMethod.Last)
				{
					return 1;
				}
					
				else if (orderItem.Method == OrderingItem.OrderingMethod.ImmediatelyBefore)
				{
					// The remaining checks apply only when the entry names an element (ElementID
					// neither null nor empty) and the other item has an entry for that same
					// element. For example, if this item is ImmediatelyBefore X and the other item
					// is Before X, this item sorts after the other, because the immediate
					// neighbour of X is closer to X.
					if (orderItem.ElementID == other.ID)
					{
						return -1;
					}
					else if (orderItem.ElementID != null && orderItem.ElementID != "")
					{
						foreach (OrderingItem otherOrderItem in other.Ordering)
						{
							if (orderItem.ElementID == otherOrderItem.ElementID)
							{
								if (otherOrderItem.Method == OrderingItem.OrderingMethod.Before)
								{
									return 1;
								}
								else if (otherOrderItem.Method == OrderingItem.OrderingMethod.After
									|| otherOrderItem.Method == OrderingItem.OrderingMethod.ImmediatelyAfter)
								{
									return -1;
								}
							}
						}
					}
				}
				else if (orderItem.Method == OrderingItem.OrderingMethod.Before)
				{
					// With both items before the same element X, the one that is ImmediatelyBefore
					// X sorts after the one that is merely Before X, which matches the
					// ImmediatelyBefore case above.
					if (orderItem.ElementID == other.ID)
					{
						return -1;
					}
					else if (orderItem.ElementID != null && orderItem.ElementID != "")
					{
						foreach (OrderingItem otherOrderItem in other.Ordering)
						{
							if (orderItem.ElementID == otherOrderItem.ElementID)
							{
								if (otherOrderItem.Method == OrderingItem.OrderingMethod.ImmediatelyBefore)
								{
									return -1;
								}
								else if (otherOrderItem.Method == OrderingItem.OrderingMethod.After
										 || otherOrderItem.Method == OrderingItem.OrderingMethod.ImmediatelyAfter)
								{
									return -1;
								}
							}
						}
					}
				}
				else if (orderItem.Method == OrderingItem.OrderingMethod.ImmediatelyAfter)
				{
					if (orderItem.ElementID == other.ID)
					{
						return 1;
					}
					else if (orderItem.ElementID != null && orderItem.ElementID != "")
					{
						foreach (OrderingItem otherOrderItem in other.Ordering)
						{
							if (orderItem.ElementID == otherOrderItem.ElementID)
							{
								if (otherOrderItem.Method == OrderingItem.OrderingMethod.ImmediatelyAfter)
								{
									return -1;
								}
								else if (otherOrderItem.Method == OrderingItem.OrderingMethod.Before
										 || otherOrderItem.Method == OrderingItem.OrderingMethod.ImmediatelyBefore)
								{
									return 1;
								}
							}
						}
					}
				}
				else if (orderItem.Method == OrderingItem.OrderingMethod.After)
				{
					// When both items are after the same element X, an item that is After X sorts
					// after one that is ImmediatelyAfter X, because the immediate neighbour stays
					// next to X.
					if (orderItem.ElementID == other.ID)
					{
						return 1;
					}
					else if (orderItem.ElementID != null && orderItem.ElementID != "")
					{
						foreach (OrderingItem otherOrderItem in other.Ordering)
						{
							if (orderItem.ElementID == otherOrderItem.ElementID)
							{
								if (otherOrderItem.Method == OrderingItem.OrderingMethod.ImmediatelyAfter)
								{
									return 1;
								}
								else if (otherOrderItem.Method == OrderingItem.OrderingMethod.Before
										 || otherOrderItem.Method == OrderingItem.OrderingMethod.ImmediatelyBefore)
								{
									return 1;
								}
							}
						}
					}
				}
			}

			// Zero means this item's entries do not relate it to the other item. The callers then
			// try the reverse direction or fall back to CompareTo.
			return 0;
		}

		private bool HasFirst(IRelativelyOrderedItem item)
		{
			bool hasFirst = false;

			foreach (OrderingItem orderItem in item.Ordering)
			{
				if (orderItem.Method == OrderingItem.OrderingMethod.First)
				{
				}
			}

			return hasFirst;
		}

		private String GetItemName(IRelativelyOrderedItem item)
		{
			string itemName;
			// Named items log their Name, and any other item logs its ToString text.
			if (item is AbstractRelativelyOrderedNamedItem)
			{
				itemName = ((AbstractRelativelyOrderedNamedItem)item).Name;
			}
			else
			{
				itemName = item.ToString();
			}

			return itemName;
		}

		private String GetItemNamesText(IList items)
		{
			StringBuilder itemNames = new StringBuilder();
			foreach (IRelativelyOrderedItem item in items)
			{
				// The "; " separator is added only between names, so an empty list gives an empty
				// string.
				if (itemNames.Length > 0)
				{
					itemNames.Append("; ");
				}
				itemNames.Append(GetItemName(item));
			}

			return itemNames.ToString();
		}

		/// <summary>
		/// Gets the text description of this object.
		/// </summary>

		/// <summary>
		/// The single instance of the ItemOrderer.
		/// </summary>
		public static readonly RelativelyOrderedItemOrderer Instance = new RelativelyOrderedItemOrderer();

		/// <summary>
		/// The logger is named after the class's full name, so its debug output can be switched on
		/// by that name.
		/// </summary>
		private static Logger g_logger = LogManager.GetLogger(typeof(RelativelyOrderedItemOrderer).FullName);
	}
}
