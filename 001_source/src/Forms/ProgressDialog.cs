using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Media;

using VeldaTia.Forms;

namespace VeldaTia.Forms {
  /// <summary>
  /// Summary description for ProgressDialog.
  /// </summary>
  public class ProgressDialog : DialogBox {
    #region Initialization Methods
    protected override void InitializeForm() {
      base.InitializeForm();

      Text = "Please Wait...";
    }

    protected override void InitializeControls() {
      base.InitializeControls();

      // Initialize Controls
      m_progressBar = new ProgressBar();
      m_closeButton = new Button();
      m_autoClose = false;

      // Progress Bar
      m_progressBar.Location = new Point(ControlSpacing, ControlSpacing);
      // The bar's height leaves room for the close button plus three spacings: above the bar,
      // between bar and button, and below the button. The button is created above so that its
      // default Height is known here.
      m_progressBar.Size = new Size(ClientRectangle.Width - ControlSpacing * 2, ClientRectangle.Height - m_closeButton.Height - ControlSpacing * 3);
      m_progressBar.Style = ProgressBarStyle.Marquee;
      m_progressBar.Minimum = 1;
      m_progressBar.Maximum = 10;
      m_progressBar.Value = 1;
      m_progressBar.Step = 1;
      Controls.Add(m_progressBar);

      // Close Button
      m_closeButton.Text = "Close";
      m_closeButton.Location = new Point(ClientRectangle.Width / 2 - m_closeButton.Width / 2, ClientRectangle.Height - m_closeButton.Height - ControlSpacing);
      // The button stays disabled until a BackgroundWorker is assigned.
      m_closeButton.Enabled = false;
      m_closeButton.Click += new EventHandler(handleCloseButtonClick);
      Controls.Add(m_closeButton);
    }
    #endregion

    #region Properties
    /// <summary>
    ///   Provides the <code>ProgressBar</code> that defines the view of the progress-dialog
    ///   view.
    /// </summary>
    public ProgressBar ProgressBar {
      get {
        return m_progressBar;
      }
    }

    /// <summary>
    ///   Provides the <code>Button</code> that provides the closing functionality on the 
    ///   progress-dialog window.
    /// </summary>
    public Button CloseButton {
      get {
        return m_closeButton;
      }
    }

    /// <summary>
    ///   Provides whether the dialog window should be closed after all tasks are complete.
    ///   The default is <code>false</code>.
    /// </summary>
    public bool AutoClose {
      get {
        return m_autoClose;
      }
      set {
        m_autoClose = value;
      }
    }

    /// <summary>
    ///   Provides whether the dialog-window can be closed.
    /// </summary>
    public bool CanClose {
      get {
        return m_canClose;
      }
    }

    /// <summary>
    ///   Provides the <code>BackgroundWorker</code> instance that implements the work to be
    ///   performed within this window.
    /// </summary>
    public BackgroundWorker BackgroundWorker {
      get {
        return m_backgroundWorker;
      }
      set {
        // De-register from current instance, if any
        if (m_backgroundWorker != null) {
          // The unsubscribe uses the same WorkerReportsProgress test as the subscribe below.
          if (m_backgroundWorker.WorkerReportsProgress) {
            m_backgroundWorker.ProgressChanged -= new ProgressChangedEventHandler(handleBackgroundWorkerProgressChanged);
          }
          m_backgroundWorker.RunWorkerCompleted -= new RunWorkerCompletedEventHandler(handleBackgroundWorkerRunWorkerCompleted);
        }

        // Store new instance
        m_backgroundWorker = value;

        // Register with new instance, if any
        if (m_backgroundWorker != null) {
          if (m_backgroundWorker.WorkerReportsProgress) {
            m_backgroundWorker.ProgressChanged += new ProgressChangedEventHandler(handleBackgroundWorkerProgressChanged);
          }
          m_backgroundWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(handleBackgroundWorkerRunWorkerCompleted);

          // Adjust controls accordingly
          m_canClose = !m_backgroundWorker.IsBusy;
          if (CanClose) {
            CloseButton.Text = "Close";
            CloseButton.Enabled = true;
          } else {
            CloseButton.Text = "Cancel";
            CloseButton.Enabled = m_backgroundWorker.WorkerSupportsCancellation;
          }
        } else {
          // Set the close button
          CloseButton.Text = "Close";
          CloseButton.Enabled = true;
          m_canClose = true;
        }
      }
    }

    /// <summary>
    ///   Provides the default size for the <code>ProgressDialog</code>. This is currently the
    ///   size of <code>new Size(300, 100)</code>.
    /// </summary>
    protected override Size DefaultSize {
      get {
        return new Size(300, 100);
      }
    }
    #endregion

    #region Event Handlers
    /// <summary>
    /// This looks to the BackgroundWorker, if any, to determine whether the closing and should be 
    /// delayed until the background processing has been cancelled or if it is invalid.
    /// </summary>
    /// <param name="e"></param>
    protected override void OnClosing(CancelEventArgs e) {
      // Check for background task cancellation if necessary
      if (BackgroundWorker != null) {
        // While the worker is busy, closing only asks for cancellation if the worker supports it
        // and still lets the window close. Otherwise the close is refused and the dialog stays
        // open until the worker completes.
        if (!CanClose) {
          if (BackgroundWorker.WorkerSupportsCancellation) {
            BackgroundWorker.CancelAsync();
          } else {
            // Cancelling is not supported, so inform of inability to close
            e.Cancel = true;
          }
        }
      }

      // Perform the base close function if desired
      base.OnClosing(e);
    }

    /// <summary>
    /// The first progress report switches from marquee to a 0..100 block bar. ProgressPercentage
    /// must stay in that range, or the Value setter throws.
    /// </summary>
    private void handleBackgroundWorkerProgressChanged(Object sender, ProgressChangedEventArgs e) {
      m_progressBar.Style = ProgressBarStyle.Blocks;
      m_progressBar.Minimum = 0;
      m_progressBar.Maximum = 100;
      m_progressBar.Value = e.ProgressPercentage;
    }

    /// <summary>
    /// Clearing the worker first unhooks both handlers and sets m_canClose to true, so the Close()
    /// below is not refused by OnClosing. Keep this before the close.
    /// </summary>
    private void handleBackgroundWorkerRunWorkerCompleted(Object sender, RunWorkerCompletedEventArgs e) {
      // Make sure our reference to the BackgroundWorker is reset
      BackgroundWorker = null;

      // Check for AutoClose option
      if (m_autoClose) {
        Close();
      } else {
        Text = "Processing Complete";
        CloseButton.Text = "Close";
        CloseButton.Enabled = true;
        m_canClose = true;
        m_progressBar.Style = ProgressBarStyle.Blocks;
        // This fills the bar to whatever range is active: 100 after any progress report, otherwise
        // 10.
        m_progressBar.Value = m_progressBar.Maximum;
        CloseButton.Focus();
      }
      // The beep plays on completion whether or not the dialog auto-closes.
      SystemSounds.Beep.Play();
    }

    /// <summary>
    /// This is the event handler that handles the user request to either close or cancel the
    /// execution of the task by closing the dialog.
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void handleCloseButtonClick(object sender, EventArgs e) {
      // The button is only enabled in the busy state when the worker supports cancellation, so
      // this cancels rather than closes.
      if (CanClose) {
        Close();
      } else {
        BackgroundWorker.CancelAsync();
      }
    }
    #endregion


    #region Instance Variables
    private ProgressBar m_progressBar;
    private Button m_closeButton;
    private BackgroundWorker m_backgroundWorker;
    private bool m_autoClose;
    private Boolean m_canClose;
    #endregion

    #region static Variables
    private static NLog.Logger g_logger = NLog.LogManager.GetLogger(typeof(ProgressDialog).FullName);
    #endregion
  }
}
