/*
 * Holds one ordering rule: an ordering method, None by default, and an optional element ID. The
 * class is marked serializable and can be copied with Clone.
 */
using NLog;

namespace  VeldaTia.Model {
    [System.Serializable]
	public class OrderingItem {

        /// <summary>
        /// The values are explicit, so the numbers 0 to 6 stay fixed even if the members are
        /// reordered.
        /// </summary>
        public enum OrderingMethod {
			None				=0,
			First				=1,
			Before				=2,
			ImmediatelyBefore	=3,
			ImmediatelyAfter	=4,
			After				=5,
			Last				=6
        }

	    private static Logger g_logger = LogManager.GetLogger(typeof(OrderingItem).FullName);

	    public OrderingItem() {}

		public OrderingItem(OrderingMethod method) { m_method = method; }

		public OrderingItem(OrderingMethod method, string elementID) {
			m_method = method;
			m_elementID = elementID;
		}

		public OrderingMethod Method {
			get { return m_method; }
			set { m_method = value;}
		}

		private OrderingMethod m_method = OrderingMethod.None;

		public string ElementID {
			get { return m_elementID; }
			set { m_elementID = value; }
		}

		private string m_elementID = null;

		/// <summary>
		/// The copy shares the ElementID string, which is immutable, so later changes to either
		/// item's properties never affect the other.
		/// </summary>
		public OrderingItem Clone() {
			return new OrderingItem(Method, ElementID);
		}

		public override string ToString() {
			return base.ToString() +
				"[Method=" + Method +
				"][ElementID=" + ElementID +"]";
		}
	}
}
