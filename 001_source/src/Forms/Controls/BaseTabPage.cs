/*
 * A tab page base class whose constructor suspends layout and calls init, which runs
 * InitializeTabPage and then InitializeControls. Subclasses override these hooks to build their
 * contents, and the defaults only write debug log entries. It also has overridable spacing and
 * resource lookups, plus helpers that switch the current cursor to the wait cursor and back.
 */
using System.Resources;
using NLog;

namespace VeldaTia.Forms.Controls
{
    /// <summary>
    /// BaseTabPage inherits from TabPage and logs its initialization.
    /// This class also provide some methods that can help display Cursor
    /// while doing long operation
    /// </summary>

    public class BaseTabPage : System.Windows.Forms.TabPage
    {
        public BaseTabPage()
            : base()
        {
            // Suspending layout means controls added by overriding hooks are laid out once, at
            // ResumeLayout.
            this.SuspendLayout();
            // Overrides run before the subclass's own constructor body, so they cannot rely on
            // state set there.
            this.init();
            this.ResumeLayout();
        }

        #region "Initialization methods"

        virtual protected void init()
        {
            this.InitializeTabPage();
            this.InitializeControls();
        }

        virtual protected void InitializeTabPage()
        {
            g_logger.Debug("Initializing Tab Page...");
        }

        virtual protected void InitializeControls()
        {
            if (g_logger.IsDebugEnabled)
                g_logger.Debug("Initializing Controls for '{0}'...", this.Name != null ? this.Name : this.Text);
        }

        #endregion


        #region Virtual Accessors

        virtual protected int ControlSpacing
        {
            get { return BaseForm.DEFAULT_CONTROL_SPACING; }
        }


        virtual protected ResourceManager ResourceManager
        {
            get
            {
                return Application.Instance.ResourceManager;
            }
        }
        #endregion Virtual Accessors

        #region protected method

        protected void StartWaitCursor()
        {
            System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
        }

        protected void EndWaitCursor()
        {
            System.Windows.Forms.Cursor.Current =
                            System.Windows.Forms.Cursors.Default;
        }


        #endregion protected method



        static private Logger g_logger = LogManager.GetLogger(typeof(BaseTabPage).FullName);
    }
}
