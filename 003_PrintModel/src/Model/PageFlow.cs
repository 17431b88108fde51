using System.Windows.Forms;
using VeldaTia.FormBuilder.Model.Themes;

namespace VeldaTia.FormBuilder.Model {
	/// <summary>
	/// Chooses how successive Elements are placed across the printed pages.
	/// </summary>
	public enum PageFlow {
        /// <summary>
        /// Arrange Elements Left to right and top to bottom
        /// </summary>
		Column,
        /// <summary>
        /// Start each successive Element on a new Page
        /// </summary>
		Page
	}
}
