/*
 * Base panel whose constructor runs a two-step virtual setup, InitializePanel then
 * InitializeControls, while layout is suspended, so subclasses can build their child controls in
 * overrides without a layout pass for each added control. It also supplies overridable control
 * spacing and resource lookup, plus a pair of wait-cursor helpers.
 */
using System.Resources;
using System.Windows.Forms;
using NLog;

namespace VeldaTia.Forms.Controls
{
	#region BasePanel class
	public class BasePanel : Panel
	{
		#region private static Logger g_logger = LogManager.GetLogger(typeof(BasePanel).FullName);
		private static Logger g_logger = LogManager.GetLogger(typeof(BasePanel).FullName);
		#endregion private static Logger g_logger = LogManager.GetLogger(typeof(BasePanel).FullName);

		#region public BasePanel()
		public BasePanel()
		{
			this.SuspendLayout();
			
			// Overrides run from the base constructor, before any derived constructor body, so
			// they can rely on derived field initializers but not on fields set in derived
			// constructors.
			init();

			this.ResumeLayout();
		}
		#endregion public BasePanel()

		#region protected virtual void init()
		protected virtual void init()
		{
			InitializePanel();
			InitializeControls();
		}
		#endregion protected virtual void init()

		#region protected virtual void InitializePanel()
		protected virtual void InitializePanel()
		{
			g_logger.Debug("Initializing Panel...");
		}
		#endregion protected virtual void InitializePanel()
		#region protected virtual void InitializeControls()
		protected virtual void InitializeControls()
		{
			if (g_logger.IsDebugEnabled)
			{
				g_logger.Debug("Initializing Controls for '{0}'...", Name != null ? Name : Text);
			}
		}
		#endregion protected virtual void InitializeControls()

		#region protected virtual int ControlSpacing
		protected virtual int ControlSpacing
		{
			get { return BaseForm.DEFAULT_CONTROL_SPACING; }
		}
		#endregion protected virtual int ControlSpacing
		#region protected virtual ResourceManager ResourceManager
		protected virtual ResourceManager ResourceManager
		{
			get { return Application.Instance.ResourceManager; }
		}
		#endregion protected virtual ResourceManager ResourceManager

		#region protected void StartWaitCursor()
		protected void StartWaitCursor()
		{
			// Pair with EndWaitCursor, ideally in a finally block, which sets the cursor back to
			// Default.
			System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
		}
		#endregion protected void StartWaitCursor()
		#region protected void EndWaitCursor()
		protected void EndWaitCursor()
		{
			System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
		}
		#endregion protected void EndWaitCursor()
	}
	#endregion BasePanel class
}
