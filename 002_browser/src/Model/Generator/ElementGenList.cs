using System;
using VeldaTia.Collections;

namespace VeldaTia.FormBuilder.Model.Generator
{
	/// <summary>
	/// A typed list of the element generators of one line of a group (one repeat of its elements).
	/// </summary>
	public class ElementGenList : TypedCollection
	{
		/// <summary>
		/// Only ElementGen items are accepted.
		/// </summary>
		protected override Type ValidType
		{
			get { return typeof(ElementGen); }
		}

		public ElementGen this[int index]
		{
			get { return (ElementGen) List[index]; }
			set { List[index] = value; }
		}

		public int Add(ElementGen elementGen)
		{
			return List.Add(elementGen);
		}

		/// <summary>
		/// It takes only another ElementGenList, so every item stays an ElementGen.
		/// </summary>
		public void AddRange(ElementGenList elementGens)
		{
			base.AddRange(elementGens);
		}
	}
}
