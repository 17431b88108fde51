/*
 * Base user control whose constructor runs a two-step virtual initialization: the control itself
 * first, then its child controls. The whole initialization happens inside a layout suspension.
 * Subclasses also get shared resources, control spacing and wait-cursor helpers.
 */
using System.Resources;
using System.Windows.Forms;

namespace VeldaTia.Forms.Controls
{
	public class BaseUserControl : UserControl
	{
        private static NLog.Logger g_logger = NLog.LogManager.GetLogger(typeof (BaseUserControl).FullName);

        /// <summary>
        /// Default constructor
        /// </summary>
		public BaseUserControl()
        {
            // Layout is suspended so that controls added by the overrides are laid out once, at
            // ResumeLayout. These virtual calls reach subclass overrides before the subclass
            // constructor body has run.
            SuspendLayout();
            init();
            ResumeLayout();			
        }

        protected virtual void init()
        {
            InitializeUserControl();
            InitializeControls();
        }


        protected virtual void InitializeUserControl()
        {
            g_logger.Debug("Initializing User Control...");
        }

        protected virtual void InitializeControls()
        {
            // The check avoids building the message argument when debug logging is off. Text is
            // logged when Name is null.
            if (g_logger.IsDebugEnabled)
            {
                g_logger.Debug("Initializing Controls for '{0}'...", Name != null ? Name : Text);
            }
        }

        protected virtual int ControlSpacing
        {
            get { return BaseForm.DEFAULT_CONTROL_SPACING; }
        }

        protected virtual ResourceManager ResourceManager
        {
            get { return Application.Instance.ResourceManager; }
        }

        protected void StartWaitCursor()
        {
            // This changes only Cursor.Current; EndWaitCursor puts the default cursor back.
            Cursor.Current = Cursors.WaitCursor;
        }

        protected void EndWaitCursor()
        {
            Cursor.Current = Cursors.Default;
        }
    }
}
