/*
 * Keeps an MDI child window's size and maximized flag in the shared Configuration: a new window
 * opens maximized or at the stored size, and each resize writes the current state back.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace VeldaTia.Forms
{
    /// <summary>
    /// An MDI child form that remembers its size and maximized state.
    /// </summary>
    public class MDIChildForm : BaseForm
    {
        #region Protected Methods

        protected override void InitializeForm()
        {
            if (Configuration.ChildMaximized)
            {
                WindowState = FormWindowState.Maximized;
            }
        }

        #endregion

        #region Protected Properties

        protected override Size DefaultSize => Configuration.ChildSize;

        #endregion

        #region Protected Event Handlers

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);

            if (WindowState != FormWindowState.Minimized)
            {
                // Minimized windows are skipped above, so minimizing never overwrites the stored
                // state. The size is saved only in the normal state, so maximized dimensions never
                // replace the remembered normal size.
                bool maximized = (WindowState == FormWindowState.Maximized);
                Configuration.ChildMaximized = maximized;
                if (!maximized)
                {
                    Configuration.ChildSize = Size;
                }
            }
        }

        #endregion
    }
}
