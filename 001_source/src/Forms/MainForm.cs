using System;
using System.Drawing;
using System.Windows.Forms;

using VeldaTia.Forms;
using VeldaTia.Forms.SplashScreen;
using VeldaTia.Util;

namespace VeldaTia.Forms {
  /// <summary>
  ///   The <code>MainForm</code> defines a specialized form that is intended to be used as the 
  ///   primary application form. It adds the capability to support auto-model loading, 
  ///   hiding instead of minimizing, support for ToolStrip overlays, support for a notify 
  ///   icon in the system tray, and support for state management.
  /// </summary>
  /// <remarks>
  ///   The <code>MainForm</code> extends the <code>VeldaTia.Forms.BaseForm</code> to fully
  ///   support the features for this form type.
  /// </remarks>
  public class MainForm : BaseForm {
    #region Constructors
    public MainForm() {
    }

    protected override void init() {
      // Perform all other init requirements
      base.init();

      // Must be done after all other components are initialized
      InitializeNotifyIcon();
    }

    protected override void InitializeForm() {
      // Call the base
      base.InitializeForm();

      // Reset the text on the form
      ResetText();

      // Location
      Location = Configuration.ApplicationBounds.Location;
      // Manual placement makes the form use the configured Location instead of a position chosen
      // by Windows.
      StartPosition = FormStartPosition.Manual;
      SizeGripStyle = SizeGripStyle.Show;

      // Whether using a maximized window is valid for startup
      if (Configuration.ApplicationMaximized) {
        WindowState = FormWindowState.Maximized;
      }
    }

    protected override void InitializeToolStrips() {
      // This is set before the base call, so the base already sees the value.
      ShowAllToolStripsInitially = true;
      base.InitializeToolStrips();
    }
    #endregion

    #region Notify Icon

    /// <summary>
    /// Performs initialization of the notify icon in the system-tray. First it looks to the Configuration
    /// to determine what is wanted. Then, it will 'hide' or 'show' the current icon, assuming it is non-null,
    /// and it will create a new instance if and only if the icon is initially non-hidden.
    /// </summary>
    protected virtual void InitializeNotifyIcon() {
      // Determine what is wanted
      if (Configuration.ShowInNotificationArea) {
        // Looking for a notify icon
        if (NotifyIcon == null) {
          // Creating the icon with Components ties its disposal to the form's.
          NotifyIcon = new NotifyIcon(Components);
          NotifyIcon.Text = System.Windows.Forms.Application.ProductName;
          // This uses the form's Icon, which is one reason the icon is set up only after the rest
          // of init.
          NotifyIcon.Icon = Icon;
          NotifyIcon.Visible = true;
          NotifyIcon.DoubleClick += new EventHandler(handleNotifyIconRestore);
        }
      } else {
        // Looking to hide
        if (NotifyIcon != null) {
          // The icon is removed and disposed so that it leaves the tray. Setting it to null lets a
          // later call, with the setting turned back on, create a new one.
          Components.Remove(m_notifyIcon);
          NotifyIcon.Dispose();
          NotifyIcon = null;
        }
      }
    }
    public NotifyIcon NotifyIcon {
      get {
        return m_notifyIcon;
      }
      set {
        m_notifyIcon = value;
      }
    }
    #endregion

    #region Tips

    /// <summary>
    ///   Provides whether or not the main form should offer the Tips dialog from the 
    ///   Help-menu and also whether the tips should be shown at startup. The value is
    ///   acquired from the <code>Application</code> and can be overridden by subclasses. 
    /// </summary>
    public virtual bool HasTips {
      get {
        // Application here is not System.Windows.Forms.Application, which is why ProductName below
        // is fully qualified.
        return Application.HasTips;
      }
    }

    /// <summary>
    ///   Provides a singleton instance of the <code>ApplicationTipsForm</code> that is
    ///   being used to provide the Tips dialog at startup and through the help-menu.
    /// </summary>
    protected ApplicationTipsForm TipsForm {
      get {
        return m_tipsForm;
      }
    }
    #endregion

    #region Overridden Members

    /// <summary>
    /// This is overridden to provide the size for the form that is being acquired from the
    /// <code>Configuration</code> for the <code>Application</code>.
    /// </summary>
    protected override Size DefaultSize {
      get {
        // The first size comes from the last bounds saved in the configuration.
        return Configuration.ApplicationBounds.Size;
      }
    }

    public override void ResetText() {
      // The title is the product name, a space, and then the product version.
      Text = string.Format("{0} {1}", System.Windows.Forms.Application.ProductName, System.Windows.Forms.Application.ProductVersion);
    }

    protected void Restore() {
      // Nothing happens unless the form is minimized. Visible is set first because OnResize may
      // have hidden the form.
      if (WindowState == FormWindowState.Minimized) {
        // The following will force the form to re-appear -- in the event that it got hidden
        Visible = true;

        if (Configuration.ApplicationMaximized) {
          WindowState = FormWindowState.Maximized;
        } else {
          WindowState = FormWindowState.Normal;
        }
      }
    }
    #endregion

    #region Event Handlers
    // OVERRIDE
    protected override void OnResize(EventArgs e) {
      // Provide base
      base.OnResize(e);

      // INTERCEPT: If minimized, then check for 'HideWhenMinimized'
      if (WindowState == FormWindowState.Minimized) {
        // A hidden minimized form is no longer in the taskbar. The notify icon's double-click,
        // when that icon exists, brings it back through Restore.
        if (Configuration.HideWhenMinimized) {
          // Hide the main window to ensure its always hidden. This does not
          // seem to get toggled correctly with the ToolStrips, the order of
          // them, or any of the docking properties.
          Visible = false;
        }
      } else {
        // INTERCEPT: Adjust the visibility of the form (display in taskbar) if
        // needed.
        this.Visible = true;

        // Make sure the configuration is kept up-to-date whenever this form changes its window state
        bool maximized = (WindowState == FormWindowState.Maximized);

        // Determine maximized-state
        Configuration.ApplicationMaximized = maximized;

        // Bounds are saved only for a normal window, so the maximized size never replaces the size
        // used to restore.
        if (!maximized) {
          // Make sure the configuration is kept up-to-date with the last window configuration
          Configuration.ApplicationBounds = Bounds;
        }
      }
    }

    // OVERRIDE
    protected override void OnMove(EventArgs e) {
      // Provide base
      base.OnMove(e);

      // Make sure the configuration is kept up-to-date whenever this form changes its window state
      if (WindowState == FormWindowState.Normal) {
        // For the same reason as in OnResize, a move is saved only while the window is in the
        // normal state.
        Configuration.ApplicationBounds = Bounds;
      }
    }

    // OVERRIDE
    protected override void OnLoad(EventArgs e) {
      // Provide base
      base.OnLoad(e);

      // INTERCEPT: Check to see if this is minimized and if hide when minimized is true.  In this instance,
      //   we need to make sure that the Form is actually hidden.
      if (WindowState == FormWindowState.Minimized && Configuration.HideWhenMinimized) {
        // Hide the main window to ensure its always hidden. This does not
        // seem to get toggled correctly with the ToolStrips, the order of
        // them, or any of the docking properties.
        Visible = false;
      }

      // INTERCEPT: Determine if the tips-form should be shown at startup
      if (Visible && Configuration.ShowTipsAtStartup && HasTips) {
        // Show the tips
        ShowTips();

        // INTERCEPT: Close the splash-screen when the tips-form is shown
        SplashScreen.SplashScreen.CloseForm(TipsForm);
      } else {
        // INTERCEPT: Close the splash-screen
        SplashScreen.SplashScreen.CloseForm(this);
      }
    }
    #endregion

    #region Tips

    /// <summary>
    ///   This is the method that should be invoked in order to create the tips-form if it hasn't already been 
    ///   created and then to instantiate it. The user will then have the option of closing or leaving open the 
    ///   tips-form window.
    /// </summary>
    public virtual void ShowTips() {
      // Check for existing form
      if (TipsForm == null) {
        // The tips form is created lazily, and at most one is open at a time. m_tipsForm is
        // cleared when it closes.
        ApplicationTipsForm tipsForm = new ApplicationTipsForm();
        tipsForm.StartPosition = FormStartPosition.Manual;
        // This centres the tips form over the main form. For example, a main form 800 wide at left
        // 100 and a tips form 400 wide gives 100 + (800 - 400) / 2 = 300.
        tipsForm.Location = new Point(this.Bounds.Left + (this.Bounds.Width - tipsForm.Bounds.Width) / 2, this.Bounds.Top + (this.Bounds.Height - tipsForm.Bounds.Height) / 2);
        tipsForm.FormClosed += new FormClosedEventHandler(handleTipsFormClosed);
        tipsForm.Show(this);
        m_tipsForm = tipsForm;
      } else {
        // Already showing, bring to front
        TipsForm.BringToFront();
      }
    }
    #endregion

    #region Event Handlers
    private void handleNotifyIconRestore(Object sender, EventArgs e) {
      Restore();
    }

    /// <summary>
    /// This method performs the general processing required when the tips dialog has 
    /// been closed, to include updating the <code>LastTipIndex</code> property of the
    /// <code>Configuration</code> and then creating a new instance of the tips form the
    /// next time the user requests it.
    /// </summary>
    private void handleTipsFormClosed(object sender, FormClosedEventArgs e) {
      // Update the 'LastTipIndex'
      Configuration.LastTipIndex = TipsForm.TipIndex;

      // Allow a new instance of the tips to be created in the future
      m_tipsForm = null;
    }
    #endregion

    #region Instance Variables
    private NotifyIcon m_notifyIcon;
    private ApplicationTipsForm m_tipsForm;
    #endregion
  }
}
