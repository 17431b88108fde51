/*
 * Shows a Tip of the Day dialog that displays one tip at a time from the application's display
 * info in an embedded browser, with previous and next buttons that cycle through the list.
 * InitializeForm picks the tips, style sheet and starting index, and InitializeControls builds the
 * controls top to bottom and then calls UpdateTipIndex to render. Every change to Tips or TipIndex
 * goes through UpdateTipIndex, which wraps the index into range, redraws the browser and sets
 * button state, and tolerates being called before the controls exist. The startup checkbox writes
 * to the configuration the moment it is toggled.
 */
namespace VeldaTia.Forms {
    #region imports
    using System;
    using System.Drawing;
    using System.Windows.Forms;
    using VeldaTia.Util;
    using NLog;
    #endregion
    
    /// <summary>
    /// This form displays tips about the application.
    /// </summary>
    public class ApplicationTipsForm : DialogBox {
        private static Logger g_logger = LogManager.GetLogger(typeof(ApplicationTipsForm).FullName);
        /// <summary>
        /// Placeholder that the Tips setter substitutes for a null or empty list, so the dialog
        /// always has something to show.
        /// </summary>
        private static readonly ApplicationTip g_noTip = new ApplicationTip("No Tips",
                "<b>There are no tips available at this time.</b>");
        
        private ApplicationTipCollection m_tips;
        private string m_tipStyle;
        /// <summary>
        /// Normalized by UpdateTipIndex into the range from zero to Tips.Count minus one, and zero
        /// when there are no tips.
        /// </summary>
        private int m_tipIndex;
        
        private PictureBox m_tipImagePictureBox;
        private Label m_titleLabel;
        private Panel m_tipPanel;
        private WebBrowser m_tipControl;
        private CheckBox m_showTipsCheckBox;
        private Button m_previousTipButton;
        private Button m_nextTipButton;
        private Button m_closeButton;

        /// <summary>
        /// Creates a new <see cref="ApplicationTipsForm"/> instance.
        /// </summary>
        public ApplicationTipsForm() : base() {
        }
        
        
        /// <summary>
        /// Initializes form properties.
        /// </summary>
        protected override void InitializeForm() {
            base.InitializeForm();
            this.ControlBox = true;
            // Tips is set before TipIndex so that the starting index below is wrapped against the
            // real list.
            this.Tips = (this.Application.DisplayInfo != null) ? this.Application.DisplayInfo.Tips : null;
            this.TipStyle = (this.Application.DisplayInfo != null) ? this.Application.DisplayInfo.TipStyle : "";
            // Starts with the tip after the last one recorded; with 5 tips and LastTipIndex 4 this
            // gives 5, which UpdateTipIndex wraps to 0.
            this.TipIndex = Configuration.LastTipIndex + 1;
            
            this.Text = "Tip of the Day";
        }
        
        
        /// <summary>
        /// Initializes controls.
        /// </summary>
        protected override void InitializeControls() {
            base.InitializeControls();
            this.SuspendLayout();
            // x0 is the left edge of the title, and y0 is the title height, at least 20 and raised
            // to the icon height.
            int x0 = this.ControlSpacing;
            int y0 = 20;
            
            // Falls back to the system information icon when the resource is missing.
            Image tipIcon = (Image)ResourceManager.GetObject("Images.TipOfTheDay");
            if (tipIcon == null) {
                tipIcon = SystemIcons.Information.ToBitmap();
            }
            if (tipIcon != null) {
                this.m_tipImagePictureBox = new PictureBox();
                this.m_tipImagePictureBox.Location = new Point(this.ControlSpacing, this.ControlSpacing);
                this.m_tipImagePictureBox.Size = new Size(tipIcon.Width, tipIcon.Height);
                this.m_tipImagePictureBox.Image = tipIcon;
                this.Controls.Add(this.m_tipImagePictureBox);
                
                // Example: with spacing 8 and a 32-pixel icon, the title starts at x = 48 and is
                // 32 pixels tall.
                x0 += tipIcon.Width + this.ControlSpacing;
                y0 = Math.Max(y0, tipIcon.Height);
            }
            
            this.m_titleLabel = new Label();
            this.m_titleLabel.Text = "Did you know...?";
            this.m_titleLabel.Location = new Point(x0, this.ControlSpacing);
            // The title stretches to one spacing short of the client area's right edge.
            this.m_titleLabel.Size = new Size(this.ClientRectangle.Width - x0 - this.ControlSpacing, y0);
            this.m_titleLabel.Font = new Font(this.m_titleLabel.Font.FontFamily, 14);
            this.m_titleLabel.TextAlign = ContentAlignment.MiddleLeft;
            this.Controls.Add(this.m_titleLabel);
            
            this.m_tipPanel = new Panel();
            this.m_tipPanel.Location = new Point(this.ControlSpacing, this.m_titleLabel.Bottom + this.ControlSpacing);
            // The tip area has a fixed height of 175; the form height is derived from the controls
            // below it.
            this.m_tipPanel.Size = new Size(this.ClientRectangle.Width - 2 * this.ControlSpacing, 175);
            this.m_tipPanel.BorderStyle = BorderStyle.Fixed3D;
            this.Controls.Add(this.m_tipPanel);
            
            this.m_tipControl = new WebBrowser();
            this.m_tipControl.Dock = DockStyle.Fill;
            this.m_tipPanel.Controls.Add(this.m_tipControl);
            
            this.m_showTipsCheckBox = new CheckBox();
            this.m_showTipsCheckBox.Text = "Show Tips at Startup";
            this.m_showTipsCheckBox.Location = new Point(this.ControlSpacing, this.m_tipPanel.Bottom + this.ControlSpacing);
            this.m_showTipsCheckBox.Checked = Configuration.ShowTipsAtStartup;
            this.m_showTipsCheckBox.CheckedChanged += new EventHandler(this.handleShowTipsCheckedChanged);
            this.Controls.Add(this.m_showTipsCheckBox);
            
            this.m_closeButton = new Button();
            this.m_closeButton.Text = "&Close";
            // Buttons are laid out right to left, Close then Next then Previous, all on the
            // checkbox's row.
            this.m_closeButton.Location = new Point(this.ClientRectangle.Width - this.ControlSpacing - this.m_closeButton.Width,
                this.m_showTipsCheckBox.Top);
            this.m_closeButton.Click += new EventHandler(this.handleCloseButtonClicked);
            
            this.m_nextTipButton = new Button();
            this.m_nextTipButton.Text = "&Next Tip";
            this.m_nextTipButton.Location = new Point(this.m_closeButton.Left - this.m_nextTipButton.Width, this.m_closeButton.Top);
            this.m_nextTipButton.Click += new EventHandler(this.handleNextTipButtonClicked);
            
            this.m_previousTipButton = new Button();
            this.m_previousTipButton.Text = "&Prevous Tip";
            this.m_previousTipButton.Location = new Point(this.m_nextTipButton.Left - this.m_previousTipButton.Width, this.m_closeButton.Top);
            this.m_previousTipButton.Click += new EventHandler(this.handlePreviousTipButtonClicked);
            // With the checkbox at x = ControlSpacing, this width makes its right edge meet the
            // Previous button's left edge.
            this.m_showTipsCheckBox.Width = this.m_previousTipButton.Left - this.ControlSpacing;
            
            this.Controls.Add(this.m_previousTipButton);
            this.Controls.Add(this.m_nextTipButton);
            this.Controls.Add(this.m_closeButton);
            // Enter advances to the next tip and Escape closes the dialog.
            this.AcceptButton = this.m_nextTipButton;
            this.CancelButton = this.m_closeButton;
            // Height minus ClientRectangle.Height is the title bar and border size, so the client
            // area ends one spacing below the Close button.
            this.Height = this.m_closeButton.Bottom + this.ControlSpacing + (this.Height - this.ClientRectangle.Height);
            
            // Now that the browser and buttons exist, this renders the first tip and sets the
            // button states that earlier calls skipped.
            this.UpdateTipIndex();
            this.ResumeLayout();
        }
        
        protected WebBrowser TipControl {
            get { return this.m_tipControl; }
        }
        protected CheckBox ShowTipsCheckBox {
            get { return this.m_showTipsCheckBox; }
        }        
        protected Button PreviousTipButton {
            get { return this.m_previousTipButton; }
        }        
        protected Button NextTipButton {
            get { return this.m_nextTipButton; }
        }        
        protected Button CloseButton {
            get { return this.m_closeButton; }
        }
        public ApplicationTipCollection Tips {
            get { return this.m_tips; }
            set {
                // Assigning null or an empty list installs a one-item list holding the placeholder
                // tip; either way the index is re-wrapped against the new list.
                if (value != null && value.Count > 0) {
                    this.m_tips = value;
                } else {
                    this.m_tips = new ApplicationTipCollection();
                    this.m_tips.Add(g_noTip);
                }
                
                this.UpdateTipIndex();
            }
        }
        public string TipStyle {
            get { return this.m_tipStyle; }
            set { this.m_tipStyle = value; }
        }
        
        public int TipIndex {
            get { return this.m_tipIndex; }
            // Any integer is accepted; UpdateTipIndex then brings it into range.
            set {
                this.m_tipIndex = value;
                this.UpdateTipIndex();
            }
        }
        public ApplicationTip CurrentTip {
            get {
                // The fallback is reached only while m_tips is still unassigned, because the
                // setter never stores an empty list.
                return (this.Tips != null && this.Tips.Count > 0) ? this.Tips[this.TipIndex] : g_noTip;
            }
        }
        protected override System.Drawing.Size DefaultSize {
            get {
                return new Size(400, 300);
            }
        }
        public void IncrementTipIndex() {
            this.TipIndex += 1;
        }
        public void DecrementTipIndex() {
            this.TipIndex -= 1;            
        }
        
        private void UpdateTipIndex() {
            // A negative index jumps to the last tip rather than wrapping by modulus: with 5 tips,
            // -1 and -3 both become 4, while 7 becomes 2.
            if (this.m_tipIndex < 0) {
                this.m_tipIndex = (this.Tips != null && this.Tips.Count > 0) ? this.Tips.Count - 1 : 0;
                
            } else {
                this.m_tipIndex = (this.Tips != null && this.Tips.Count > 0) ? this.m_tipIndex % this.Tips.Count : 0;
            }
            
            if (this.TipControl != null) {
                this.UpdateTipControl();
            }
            
            // Navigation is disabled for a single tip, which includes the placeholder case.
            bool tipsEnabled = this.Tips != null && this.Tips.Count > 1;
            if (this.PreviousTipButton != null) {
                this.PreviousTipButton.Enabled = tipsEnabled;
            }
            if (this.NextTipButton != null) {
                this.NextTipButton.Enabled = tipsEnabled;
            }
        }
        private void UpdateTipControl() {
            string content = "";
            
            if (!string.IsNullOrEmpty(this.TipStyle)) {
                // TipStyle is placed in a style element and tip content is inserted as raw HTML,
                // so tips may carry markup such as the placeholder's bold text.
                content = "<html><head><style type='text/css'>" + this.TipStyle + "</style></head>" +
                    "<body>" + this.CurrentTip.Content + "</body></html>";
                
            } else {
                content = "<html><body>" + this.CurrentTip.Content + "</body></html>";
            }
            
            this.TipControl.DocumentText = content;
        }
        
        private void handleShowTipsCheckedChanged(object sender, EventArgs e) {
            // Written to the configuration at once, not when the dialog closes.
            Configuration.ShowTipsAtStartup = this.ShowTipsCheckBox.Checked;
        }
        private void handlePreviousTipButtonClicked(object sender, EventArgs e) {
            this.DecrementTipIndex();
        }
        
        private void handleNextTipButtonClicked(object sender, EventArgs e) {
            this.IncrementTipIndex();
        }
        
        private void handleCloseButtonClicked(object sender, EventArgs e) {
            this.Close();
        }
        
    }
}
