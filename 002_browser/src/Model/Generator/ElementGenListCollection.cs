using System;
using VeldaTia.Collections;

namespace VeldaTia.FormBuilder.Model.Generator
{
	/// <summary>
	/// A typed list of the lists of element generators of a group, one per repeat.
	/// </summary>
	public class ElementGenListCollection : TypedCollection
	{
		/// <summary>
		/// Only ElementGenList items are accepted.
		/// </summary>
		protected override Type ValidType
		{
			get { return typeof(ElementGenList); }
		}

		public ElementGenList this[int index]
		{
			get { return (ElementGenList) List[index]; }
			set { List[index] = value; }
		}

		public int Add(ElementGenList elementGenList)
		{
			return List.Add(elementGenList);
		}

		/// <summary>
		/// It takes only another collection of this type, so every item stays an ElementGenList.
		/// </summary>
		public void AddRange(ElementGenListCollection elementGenLists)
		{
			base.AddRange(elementGenLists);
		}
	}
}
