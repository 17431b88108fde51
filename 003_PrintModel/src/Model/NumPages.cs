using System;

namespace VeldaTia.FormBuilder.Model {
	/// <summary>
	/// Constraints on the number of pages layed out for this document
	/// </summary>
	[Serializable]
	public class NumPages {
		/// <summary>
		/// The different possible constraints this model supports
		/// </summary>
		public enum NumPagesMethods {
			/// <summary>
			/// Member order fixes the integers that IntPagesMethod accepts.
			/// </summary>
			Minimum,
			Approximately,
			Exactly
		}

		/// <summary>
		/// Defaults to at least one page. The setters do not check that Minimum is no more than
		/// Maximum, or that any count is positive.
		/// </summary>
		private NumPagesMethods m_pagesMethod = NumPagesMethods.Minimum;
		private bool m_hasMax = false;
		private int m_minimum = 1;
		private int m_maximum = 2;
		private int m_exactly = 1;

		public NumPages() {
		}

		/// <summary>
		/// Which of the constraints apply
		/// </summary>
		public NumPagesMethods PagesMethod {
			get { return m_pagesMethod; }
			set { m_pagesMethod = value; }
		}

		/// <summary>
		/// Write-only. The cast accepts integers outside 0 to 2 without error.
		/// </summary>
		public int IntPagesMethod {
			set { m_pagesMethod = (NumPagesMethods) value; }
		}

		/// <summary>
		/// True if the model has a maximum restriction
		/// </summary>
		public bool HasMaximum {
			set { m_hasMax = value; }
			get { return m_hasMax; }
		}

		/// <summary>
		/// The minimum number of pages the model requires.
		/// </summary>
		public int Minimum {
			get { return m_minimum; }
			set { m_minimum = value; }
		}

		/// <summary>
		/// The maximum number of pages the model can take.
		/// </summary>
		public int Maximum {
			get { return m_maximum; }
			set { m_maximum = value; }
		}

		/// <summary>
		/// The exact number of pages the model must be.
		/// </summary>
		public int Exactly {
			get { return m_exactly; }
			set { m_exactly = value; }
		}
	}
}
