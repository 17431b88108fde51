using System.Windows.Forms;

namespace VeldaTia.Forms
{
    /// <summary>
    /// A main form that acts as an MDI container.
    /// </summary>
    public class MDIMainForm : MainForm
    {
        #region Protected Methods

        protected override void InitializeForm()
        {
            // Base setup runs first; this form only adds MDI container behaviour.
            base.InitializeForm();

            IsMdiContainer = true;
        }

        #endregion
    }
}
