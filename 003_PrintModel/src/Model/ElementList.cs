using System;
using VeldaTia.Collections;

namespace VeldaTia.FormBuilder.Model {
	/// <summary>
	/// A typed list of the <see cref="Element"/>s of a group.
	/// </summary>
	[Serializable]
	public class ElementList : TypedCollection {
		protected override Type ValidType {
			get { return typeof(Element); }
		}

		public Element this[int index] {
			get { return (Element) List[index]; }
			set { List[index] = value; }
		}

		public int Add(Element element) {
			return List.Add(element);
		}

		public void AddRange(ElementList elements) {
			base.AddRange(elements);
		}
	}
}
