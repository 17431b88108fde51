#region Using Directives

using System;
using System.ComponentModel;
using System.Resources;
using System.Text;
using System.Windows.Forms;

using VeldaTia.Util;

#endregion

namespace VeldaTia.Forms
{
  /// <summary>
  /// Summary description for BaseForm.
  /// </summary>
  public class BaseForm : Form
  {
    #region Initialization Methods

    /// <summary>
    /// The constructor calls the virtual init(), so every Initialize* override runs before the
    /// derived constructor body. Anything those overrides need, such as Name or the
    /// Show*ToolStripInitially flags, must be set in an earlier step, not in the derived
    /// constructor. InitializeForm runs first.
    /// </summary>
    public BaseForm()
    {
      // Necessary for proper layout
      SuspendLayout();

      // Initialize the various features of the form
      init();

      // Resume form logic
      ResumeLayout();
    }

    /// <summary>
    ///   This should be a convenient mechanism for setting up all parts of the 
    ///   form. It does so by calling a series of methods which should be 
    ///   implemented by all derived classes.
    ///   
    ///   The implementation should not be modified in derived classes because 
    ///   the intent of it is to simply initialize the form in a consistent way 
    ///   for all derived classes.
    /// </summary>
    protected virtual void init()
    {
      // The container is created before any other step because InitializeHelp adds the help
      // provider and tool-tip to Components, and Dispose relies on it to release them.
      m_components = CreateContainer();

      // Order matters. InitializeControls creates the ToolTip that InitializeHelp uses.
      // InitializeToolStrips reads flags that an InitializeForm override may set. InitializeHelp
      // runs last so it sees every control already added, including the tool-strip panels.
      InitializeForm();
      InitializeControls();
      InitializeMenus();
      InitializeToolStrips();
      InitializeHelp();
    }

    /// <summary>
    ///   Abstract from the <code>init()</code> method, this is intended to initialize all
    ///   of the features of form.
    /// </summary>
    protected virtual void InitializeForm()
    {
      g_logger.Debug("Initializing Form...");
    }

    #endregion

    #region Tool-Strip Properties

    /// <summary>
    ///   Provides the left <code>ToolStrip</code> instance for the form.
    /// </summary>
    /// <returns>The instance of a <code>ToolStrip</code></returns>
    /// <remarks>
    ///   This specifically works along with the <code>ToolStripCoordinator</code> to manage
    ///   the <code>ToolStrip</code> instance as the user moves and rearranges the tool-bars
    ///   throughout the application. This also allows for persistence of the configuration
    ///   of the tool-strips for future re-initialization of the form state.
    /// </remarks>
    protected ToolStripPanel LeftToolStrip
    {
      // Null unless the matching Show*ToolStripInitially flag was true when InitializeToolStrips
      // ran, or a derived class assigned a panel.
      get
      {
        return m_leftToolStrip;
      }
      set
      {
        m_leftToolStrip = value;
      }
    }

    /// <summary>
    ///   Provides the top <code>ToolStrip</code> instance for the form.
    /// </summary>
    /// <returns>The instance of a <code>ToolStrip</code></returns>
    /// <remarks>
    ///   This specifically works along with the <code>ToolStripCoordinator</code> to manage
    ///   the <code>ToolStrip</code> instance as the user moves and rearranges the tool-bars
    ///   throughout the application. This also allows for persistence of the configuration
    ///   of the tool-strips for future re-initialization of the form state.
    /// </remarks>
    protected ToolStripPanel TopToolStrip
    {
      get
      {
        return m_topToolStrip;
      }
      set
      {
        m_topToolStrip = value;
      }
    }

    /// <summary>
    ///   Provides the right <code>ToolStrip</code> instance for the form.
    /// </summary>
    /// <returns>The instance of a <code>ToolStrip</code></returns>
    /// <remarks>
    ///   This specifically works along with the <code>ToolStripCoordinator</code> to manage
    ///   the <code>ToolStrip</code> instance as the user moves and rearranges the tool-bars
    ///   throughout the application. This also allows for persistence of the configuration
    ///   of the tool-strips for future re-initialization of the form state.
    /// </remarks>
    protected ToolStripPanel RightToolStrip
    {
      get
      {
        return m_rightToolStrip;
      }
      set
      {
        m_rightToolStrip = value;
      }
    }

    /// <summary>
    ///   Provides the bottom <code>ToolStrip</code> instance for the form.
    /// </summary>
    /// <returns>The instance of a <code>ToolStrip</code></returns>
    /// <remarks>
    ///   This specifically works along with the <code>ToolStripCoordinator</code> to manage
    ///   the <code>ToolStrip</code> instance as the user moves and rearranges the tool-bars
    ///   throughout the application. This also allows for persistence of the configuration
    ///   of the tool-strips for future re-initialization of the form state.
    /// </remarks>
    protected ToolStripPanel BottomToolStrip
    {
      get
      {
        return m_bottomToolStrip;
      }
      set
      {
        m_bottomToolStrip = value;
      }
    }

    #endregion

    #region Tool-Strip Initialization Methods

    /// <summary>
    ///   Provides whether the left tool-strip should be displayed. The default value
    ///   is <code>false</code>.
    /// </summary>
    protected bool ShowLeftToolStripInitially
    {
      get
      {
        return m_showLeftToolStripInitially;
      }
      set
      {
        m_showLeftToolStripInitially = value;
      }
    }

    /// <summary>
    ///   Provides whether the top tool-strip should be displayed. The default value
    ///   is <code>false</code>.
    /// </summary>
    protected bool ShowTopToolStripInitially
    {
      get
      {
        return m_showTopToolStripInitially;
      }
      set
      {
        m_showTopToolStripInitially = value;
      }
    }

    /// <summary>
    ///   Provides whether the right tool-strip should be displayed. The default value
    ///   is <code>false</code>.
    /// </summary>
    protected bool ShowRightToolStripInitially
    {
      get
      {
        return m_showRightToolStripInitially;
      }
      set
      {
        m_showRightToolStripInitially = value;
      }
    }

    /// <summary>
    ///   Provides whether the bottom tool-strip should be displayed. The default value
    ///   is <code>false</code>.
    /// </summary>
    protected bool ShowBottomToolStripInitially
    {
      get
      {
        return m_showBottomToolStripInitially;
      }
      set
      {
        m_showBottomToolStripInitially = value;
      }
    }

    /// <summary>
    ///   This is a convenience property for enabling (or disabling) all tool-strips.
    /// </summary>
    protected bool ShowAllToolStripsInitially
    {
      get
      {
        // True only when all four flags are true. With only the top flag set this returns false,
        // even though one strip will show.
        return ShowLeftToolStripInitially
            && ShowTopToolStripInitially
            && ShowRightToolStripInitially
            && ShowBottomToolStripInitially;
      }
      set
      {
        // Writes all four flags, and only has an effect if set before InitializeToolStrips runs.
        ShowLeftToolStripInitially = value;
        ShowTopToolStripInitially = value;
        ShowRightToolStripInitially = value;
        ShowBottomToolStripInitially = value;
      }
    }

    /// <summary>
    ///   This is a convenience property for enabling (or disabling) all other tool-strips (not the top tool-strip).
    /// </summary>
    protected bool ShowOtherToolStripsInitially
    {
      get
      {
        // Ignores the top flag, so this can read true while the top strip stays hidden.
        return ShowLeftToolStripInitially
            && ShowRightToolStripInitially
            && ShowBottomToolStripInitially;
      }
      set
      {
        ShowLeftToolStripInitially = value;
        ShowRightToolStripInitially = value;
        ShowBottomToolStripInitially = value;
      }
    }

    #endregion

    #region Menu Initialization Methods

    /// <summary>
    ///   Abstract from the <code>init()</code> method, this is intended to initialize all
    ///   of the menus on the form.
    /// </summary>
    protected virtual void InitializeMenus()
    {
    }

    #endregion

    #region Control Initialization Methods

    /// <summary>
    ///   Abstract from the <code>init()</code> method, this is intended to initialize all
    ///   of the controls on the form.
    /// </summary>
    protected virtual void InitializeControls()
    {
      // Log
      g_logger.Debug("Initializing Controls for '{0}' ({1})...", Text, Name);

      // Initialize the tool-tip
      m_toolTip = new ToolTip();
    }

    #endregion

    #region Tool-Strip Initialization Methods

    /// <summary>
    ///   Abstract from the <code>init()</code> method, this is intended to initialize the 
    ///   tool-strips on the display. It also handles the storing of these instances with
    ///   the the <code>ToolStripOverlayManager</code> in order to make sure the State of 
    ///   the tool-strip and buttons are configured properly.
    /// </summary>
    protected virtual void InitializeToolStrips()
    {
      // Right
      if (ShowRightToolStripInitially)
      {
        // A panel is created only when its flag is true. WinForms docks controls according to
        // their position in the Controls collection, so the add order Right, Left, Bottom, Top
        // decides which panel takes the corners. Reordering these blocks changes the layout.
        RightToolStrip = new ToolStripPanel();
        RightToolStrip.Dock = DockStyle.Right;
        Controls.Add(RightToolStrip);
      }

      // Left
      if (ShowLeftToolStripInitially)
      {
        LeftToolStrip = new ToolStripPanel();
        LeftToolStrip.Dock = DockStyle.Left;
        Controls.Add(LeftToolStrip);
      }

      // Bottom
      if (ShowBottomToolStripInitially)
      {
        BottomToolStrip = new ToolStripPanel();
        BottomToolStrip.Dock = DockStyle.Bottom;
        Controls.Add(BottomToolStrip);
      }

      // Top
      if (ShowTopToolStripInitially)
      {
        TopToolStrip = new ToolStripPanel();
        TopToolStrip.Dock = DockStyle.Top;
        Controls.Add(TopToolStrip);
      }
    }

    /// <summary>
    ///   This hides all tool-strips.
    /// </summary>
    public virtual void HideToolStrips()
    {
      SetToolStripVisibility(false);
    }

    /// <summary>
    ///   This shows all tool-strips.
    /// </summary>
    public virtual void ShowToolStrips()
    {
      SetToolStripVisibility(true);
    }

    /// <summary>
    /// Strips that were never created are null and are skipped, so hiding or showing does nothing
    /// for them.
    /// </summary>
    private void SetToolStripVisibility(bool visible)
    {
      if (LeftToolStrip != null)
      {
        LeftToolStrip.Visible = visible;
      }

      if (TopToolStrip != null)
      {
        TopToolStrip.Visible = visible;
      }

      if (RightToolStrip != null)
      {
        RightToolStrip.Visible = visible;
      }

      if (BottomToolStrip != null)
      {
        BottomToolStrip.Visible = visible;
      }

    }

    #endregion

    #region Help Initialization Methods

    /// <summary>
    ///   This initializes the help and tool-tips to be used on the form and all of its controls. 
    ///   This does so while also registering those instances with the <code>Container</code> in 
    ///   order to properly manage the lifecycle.
    /// </summary>
    protected virtual void InitializeHelp()
    {
      // The IsDebugEnabled check skips building the log arguments when debug logging is off.
      if (g_logger.IsDebugEnabled)
      {
        g_logger.Debug("Initializing Help for '{0}'...", Name != null ? Name : Text);
      }

      // Create the help-provider
      m_helpProvider = new HelpProvider();

      // Initialize other elements of the help environment
      HelpProvider.HelpNamespace = HelpNamespace;

      // Check for Display Info
      FormDisplayInfo displayInfo = DisplayInfo;
      // DisplayInfo is null when the form has no Name or the application has no display info. In
      // that case no control gets a keyword or message, but the provider and tool-tip are still
      // registered below.
      if (displayInfo != null)
      {
        if (g_logger.IsDebugEnabled)
        {
          g_logger.Debug("DisplayInfo: {0}", displayInfo);
        }

        // Determine base help keyword and navigator
        HelpNavigator baseHelpNavigator = displayInfo.HelpNavigator; // Form-level navigator (if defined) -- top priority
        // A navigator of 0 means none was configured. The lookup order is form, then application,
        // then HelpNavigator.Topic, so the base navigator passed down is never 0.
        if (baseHelpNavigator == 0)
        {
          // With the default DisplayInfo getter, Application.DisplayInfo is non-null here, because
          // displayInfo could only be found through it.
          baseHelpNavigator = Application.DisplayInfo.HelpNavigator; // ResourceManager navigator (if defined) -- 2nd priority
          if (baseHelpNavigator == 0)
          {
            baseHelpNavigator = HelpNavigator.Topic; // Default to HelpNavigator.Topic 3rd priority
          }
        }

        // Register help for this control
        InitializeControlDisplay(this, displayInfo, displayInfo.HelpKeyword, baseHelpNavigator);

        // Iterate through the controls registering help if available
        foreach (Control control in Controls)
        {
          InitializeControlDisplay(control, displayInfo, displayInfo.HelpKeyword, baseHelpNavigator);
        }
      }

      // Register the help and tool-tip information with the container
      Components.Add(HelpProvider);
      // Adding both to Components ties their disposal to the form's Dispose. ReinitializeHelp
      // removes them from the container before disposing them.
      Components.Add(ToolTip);
    }

    /// <summary>
    ///   This method initializes the <code>Control</code> to make use of its <code>FormDisplayInfo</code>
    ///   in regards to defining its help keyword, navigator and message.
    /// </summary>
    /// 
    /// <param name="control">The instance of the control being initialized.</param>
    /// <param name="formDisplayInfo">The instance of the <code>FormDisplayInfo</code>.</param>
    /// <param name="baseHelpKeyword">The base help keyword to be used if the <code>ControlDisplayInfo</code> for
    ///                               the <code>Control</code> does not specify a help keyword.</param>
    /// <param name="baseHelpNavigator">The base help navigator to be used if the <code>ControlDisplayInfo</code> for
    ///                                 the <code>Control</code> does not specify a help navigator.</param>
    private void InitializeControlDisplay(Control control, FormDisplayInfo formDisplayInfo, string baseHelpKeyword, HelpNavigator baseHelpNavigator)
    {
      // A null keyword and a navigator of 0 mean "not configured"; both fall back to the inherited
      // values further down.
      string helpKeyword = null;
      HelpNavigator helpNavigator = 0;

      // Unnamed controls cannot be looked up in formDisplayInfo. They register nothing and pass
      // the inherited keyword and navigator unchanged to their children.
      if (control.Name != null && control.Name != "")
      {
        if (g_logger.IsDebugEnabled)
        {
          g_logger.Debug("Initializing Help for control '{0}'...", control.Name);
        }

        // Control Display Info exists for control
        ControlDisplayInfo controlDisplayInfo = formDisplayInfo[control.Name];
        // A named control without an entry still receives the inherited keyword and navigator.
        if (controlDisplayInfo != null)
        {
          if (g_logger.IsDebugEnabled)
          {
            g_logger.Debug("DisplayInfo: {0}", controlDisplayInfo);
          }

          helpKeyword = controlDisplayInfo.HelpKeyword;
          helpNavigator = controlDisplayInfo.HelpNavigator;

          // Check for message
          if (controlDisplayInfo.HelpMessage != null && controlDisplayInfo.HelpMessage.Trim() != "")
          {
            // Get Help Message
            String helpMessage = controlDisplayInfo.HelpMessage.Trim();
            // The help string and tool-tip are set only when the message is non-blank after
            // trimming, and both come from the same trimmed text.
            HelpProvider.SetHelpString(control, helpMessage);

            // Get Tool Tip
            String toolTipMessage = GetToolTipMessage(helpMessage);
            ToolTip.SetToolTip(control, toolTipMessage);
          }
        }

        // Adjust the help keyword if necessary
        if (helpKeyword == null || helpKeyword == "")
        {
          // Default to the 'bubbled' help if no defined help keyword exists.
          helpKeyword = baseHelpKeyword;
        }

        // Adjust the navigator if necessary
        if (helpNavigator == 0)
        {
          // Default to the 'bubbled' navigator if no defined navigator exists.
          helpNavigator = baseHelpNavigator;
        }

        // Register the keyword and navigator with the control -- if possible
        if (helpKeyword != null && helpKeyword != "")
        {
          // The navigator is registered only together with a keyword. A control with no keyword
          // anywhere up its chain gets neither.
          HelpProvider.SetHelpKeyword(control, helpKeyword);
          HelpProvider.SetHelpNavigator(control, helpNavigator);
        }
      }
      else
      {
        // Bubble the help for children
        helpKeyword = baseHelpKeyword;
        helpNavigator = baseHelpNavigator;
      }

      // Perform for on all child controls
      foreach (Control childControl in control.Controls)
      {
        // Children inherit this control's resolved keyword and navigator. The nearest named
        // ancestor that has a keyword therefore wins over the form-level one.
        InitializeControlDisplay(childControl, formDisplayInfo, helpKeyword, helpNavigator);
      }
    }

    /// <summary>
    ///   This method should be invoked to reinitialize the help and tool-tip instances with the most
    ///   up-to-date resources in the event that the display resource has changed while the program is 
    ///   running and/or that the <code>Container</code> has been manually manipulated. Currently, this
    ///   only uses <code>HelpProvider.SetHelpString(control, helpMessage)</code> if a help-message is
    ///   specified.
    /// </summary>
    protected virtual void ReinitializeHelp()
    {
      // Order matters here. The old ToolTip leaves the container before it is disposed. A new one
      // is created before InitializeHelp uses it, because InitializeControls, which normally
      // creates it, is not rerun.
      g_logger.Debug("Reinitializing help for '{0}'...", Name != null ? Name : Text);

      // Reinitialize the tool tip
      ToolTip.RemoveAll();
      Components.Remove(ToolTip);
      ToolTip.Dispose();
      m_toolTip = new ToolTip();

      // Remove any help started for each control
      foreach (Control control in Controls)
      {
        // RemoveHelp goes through the current HelpProvider, so it must run before that provider is
        // disposed below.
        RemoveHelp(control);
      }

      // Reinitialize the help provider
      Components.Remove(HelpProvider);
      // InitializeHelp then creates a fresh HelpProvider and adds both components back to the
      // container.
      HelpProvider.Dispose();

      // Reinitialize the help provider
      InitializeHelp();
    }

    /// <summary>
    ///   Converts the provided help message into a tool-tip string by thereby breaking up
    ///   lines along system word boundaries. The original line breaks are honored and
    ///   preserved. Furthermore, lines will be broken up with a maximum line-width defined
    ///   by <code>MAX_TOOLTIP_LINE_LENGTH</code>.
    /// </summary>
    /// 
    /// <param name="helpMessage">The help message to convert.</param>
    /// 
    /// <returns>The converted string.</returns>
    protected virtual String GetToolTipMessage(String helpMessage)
    {
      // Input is split on CR and LF with empty entries dropped, so "\r\n" pairs and blank lines
      // vanish. Each remaining source line is separated from the next by one empty line. Example:
      // "A\r\n\r\nB" becomes "A", an empty line, then "B".
      StringBuilder buffer = new StringBuilder();

      // Iterate through the lines of <code>helpMessage</code>
      foreach (string line in helpMessage.Split("\r\n".ToCharArray(), StringSplitOptions.RemoveEmptyEntries))
      {
        // Determine if a line is already intialized, and if so add a line delimiter
        if (buffer.Length > 0)
        {
          buffer.AppendLine();
          buffer.AppendLine();
        }

        // Split based upon 'space'
        int lineLength = 0;
        // A null separator splits on any whitespace, so runs of spaces and tabs collapse into
        // single spaces.
        foreach (string s in line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries))
        {
          // Check for line break
          if (lineLength + s.Length > MAX_TOOLTIP_LINE_LENGTH)
          {
            // Add line break
            lineLength = 0;
            // lineLength counts only word characters, not the separating spaces, so an output line
            // can be longer than MAX_TOOLTIP_LINE_LENGTH. Example: ten 8-letter words give
            // lineLength 80 but 89 printed characters. An eleventh word would reach 88 and start a
            // new line.
            buffer.AppendLine();
          }

          // Delimit words with a single space
          if (lineLength > 0)
          {
            buffer.Append(' ');
          }

          // Add the word to the buffer
          buffer.Append(s);

          // Adjust the line length
          lineLength += s.Length;
        }
      }

      // Return the created string
      return buffer.ToString();
    }

    /// <summary>
    /// Walks the whole control tree, as InitializeControlDisplay does when registering.
    /// </summary>
    private void RemoveHelp(Control control)
    {
      // Remove help from the current control
      HelpProvider.SetShowHelp(control, false);

      // Remove help for each child control
      foreach (Control childControl in control.Controls)
      {
        RemoveHelp(childControl);
      }
    }

    #endregion

    #region Container (IContainer)
    /// <summary>
    ///   This is the finally point at which the container can be defined and instantiated by inheriting clsses.
    /// </summary>
    protected virtual IContainer CreateContainer()
    {
      // Called first from init(), before any Initialize* step, so an override cannot use state
      // those steps set.
      return new System.ComponentModel.Container();
    }

    /// <summary>
    ///   Provides the instance of the <code>Container</code> that contains all of the components used on the
    ///   form. The <code>Container</code> is the actual instance that manages all of the components and is
    ///   the entity that manages the overall lifecycle of those components. Auto disposal upon closing of 
    ///   the form is included by default.
    /// </summary>
    /// <returns>The instance of the <code>Container</code>.</returns>
    protected IContainer Components
    {
      get
      {
        return m_components;
      }
    }
    #endregion

    #region ApplicationContext Properties
    /// <summary>
    ///   Provides the concrete instance of the <code>Application</code> (<code>ApplicationContext</code>) object
    ///   that is being used in the context of the application.
    /// </summary>
    protected virtual VeldaTia.Forms.Application Application
    {
      get
      {
        // Defaults to the shared Application.Instance. Configuration, HelpNamespace, DisplayInfo
        // and ResourceManager all go through this property.
        return VeldaTia.Forms.Application.Instance;
      }
    }

    /// <summary>
    ///   Provides the singleton <code>Configuration</code> acquired from the <code>Application</code>.
    /// </summary>
    protected virtual VeldaTia.Util.Configuration Configuration
    {
      get
      {
        return Application.Configuration;
      }
    }
    #endregion

    #region Help/Tool-Tip
    /// <summary>
    ///   Provides the singleton instance of the <code>HelpProvider</code> that this form is using
    ///   to manage its help entities.
    /// </summary>
    public HelpProvider HelpProvider
    {
      get
      {
        return m_helpProvider;
      }
    }

    /// <summary>
    ///   Provides the singleton instance of the <code>ToolTip</code> that this form is using
    ///   to manage its tool-tip entities.
    /// </summary>
    public ToolTip ToolTip
    {
      get
      {
        return m_toolTip;
      }
    }

    /// <summary>
    ///   Provides the control spacing to be used for display elements within the window.
    /// </summary>
    protected virtual int ControlSpacing
    {
      get
      {
        return DEFAULT_CONTROL_SPACING;
      }
    }

    /// <summary>
    ///   Provides the namespace to use for help.
    /// </summary>
    protected virtual string HelpNamespace
    {
      get
      {
        return Application.HelpNamespace;
      }
    }

    /// <summary>
    ///   Provides access to the <code>FormDisplayInfo</code> acquired from the <code>ResourceManager</code>.
    /// </summary>
    protected virtual FormDisplayInfo DisplayInfo
    {
      get
      {
        // Name must already be set when InitializeHelp runs during construction, or no display
        // info is found.
        if (Name != null && Name != "" && Application.DisplayInfo != null)
        {
          return Application.DisplayInfo[Name];
        }
        return null;
      }
    }

    /// <summary>
    ///   Provides the singleton instance of the <code>ResourceManager</code>.
    /// </summary>
    protected virtual ResourceManager ResourceManager
    {
      get
      {
        return Application.ResourceManager;
      }
    }
    #endregion

    #region Convenience Functions

    protected void StartWaitCursor()
    {
      Cursor.Current = Cursors.WaitCursor;
    }

    protected void EndWaitCursor()
    {
      Cursor.Current = Cursors.Default;
    }

    #endregion

    #region Finalization

    // Clean up any resources allocated.
    protected override void Dispose(bool disposing)
    {
      // Components holds the HelpProvider, the ToolTip and anything else added to it, so disposing
      // it releases them with the form. Only the disposing path touches them.
      if (disposing)
      {
        if (Components != null)
        {
          Components.Dispose();
        }
      }
      base.Dispose(disposing);
    }

    #endregion

    #region Static Variables

    /// <summary>
    /// One static logger is shared by all derived forms and is named after BaseForm rather than the
    /// derived type.
    /// </summary>
    private static NLog.Logger g_logger = NLog.LogManager.GetLogger(typeof(BaseForm).ToString());

    #endregion

    #region Constants

    // Defined for default control spacing on the display surface
    public const int DEFAULT_CONTROL_SPACING = 10;

    // Defines the maximum line length for tool-tip lines
    private const int MAX_TOOLTIP_LINE_LENGTH = 80;

    #endregion

    #region Instance Variables
    /// <summary>
    ///   A container that is used to track all components used on the window, which also
    ///   provides the life-cycle management capability to facilitate automatic disposal of 
    ///   the components when the window is closed.
    /// </summary>
    private IContainer m_components;

    /// <summary>
    ///   The <code>HelpProvider</code> instance associated with this display
    /// </summary>
    private HelpProvider m_helpProvider;

    /// <summary>
    ///   The <code>ToolTip</code> instance associated with this display
    /// </summary>
    private ToolTip m_toolTip;

    /// <summary>
    ///   The <code>ToolStripPanel</code> instance for managing the area across the top of the form
    /// </summary>
    private ToolStripPanel m_topToolStrip;

    /// <summary>
    ///   The <code>ToolStripPanel</code> instance for managing the area acros tse left side of the form
    /// </summary>
    private ToolStripPanel m_leftToolStrip;

    /// <summary>
    ///   The <code>ToolStripPanel</code> instance for managing the area across the right side of the form
    /// </summary>
    private ToolStripPanel m_rightToolStrip;

    /// <summary>
    ///   The <code>ToolStripPanel</code> instance for managing the area across the bottom of the form
    /// </summary>
    private ToolStripPanel m_bottomToolStrip;

    /// <summary>
    ///   Whether the left tool-strip should be displayed
    /// </summary>
    private bool m_showLeftToolStripInitially = false;

    /// <summary>
    ///   Whether the top tool-strip should be displayed
    /// </summary>
    private bool m_showTopToolStripInitially = false;

    /// <summary>
    ///   Whether the right tool-strip should be displayed
    /// </summary>
    private bool m_showRightToolStripInitially = false;

    /// <summary>
    ///   Whether the bottom tool-strip should be displayed
    /// </summary>
    private bool m_showBottomToolStripInitially = false;

    #endregion
  }
}
