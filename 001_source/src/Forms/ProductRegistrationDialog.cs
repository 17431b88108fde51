/*
 * Shows a modal dialog stating whether the product is registered, with the trial days left and a
 * purchase link, and a box for a product key. Continue validates the key through SerialNumberUtils
 * against the SerialNumberCheckKey resource; a valid key is saved to the common configuration
 * through Application.Instance and to the current Configuration, and the dialog closes with OK. An
 * empty key closes with OK only while trial days remain, and Close returns Cancel.
 * Application.CheckSerialNumberAndTrialDays turns that result into its return value.
 */
namespace VeldaTia.Forms {
    #region imports
    using System;
    using System.Text.RegularExpressions;
    using System.Diagnostics;
    using System.Drawing;
    using System.Windows.Forms;
    using NLog;
    using VeldaTia.Util;
    using VeldaTia.Forms.SplashScreen;
    #endregion

    public class ProductRegistrationDialog : DialogBox
    {
        static Logger g_logger = LogManager.GetLogger(typeof(ProductRegistrationDialog).FullName);
        /// <summary>
        /// Matches any character outside letters, digits, '+', '/' and '='; the text-changed
        /// handler deletes those matches.
        /// </summary>
        static Regex s_invalidProductKeyRegex = new Regex("[^\\+\\/\\=A-Za-z0-9]");

        LinkLabel m_registrationTextLinkLabel;
        Label m_productKeyLabel;
        TextBox m_productKeyTextBox;
        Button m_continueButton;
        Button m_closeButton;

        /// <summary>
        /// Filled in by InitializeControls and read by the Continue handler to decide whether an
        /// empty key may pass.
        /// </summary>
        int m_trialDaysLeft = 0;


        public ProductRegistrationDialog()
        {
        }


        protected override void InitializeForm()
        {
            base.InitializeForm();
            this.Name = "ProductRegistration";

            this.Text = ResourceManager.GetString("ProductRegistration.Title");
            this.Width = 400;

            // Without the title-bar close box, the user has to leave through the buttons or
            // Escape.
            this.ControlBox = false;
            this.StartPosition = FormStartPosition.CenterScreen;
        }

        protected override void InitializeControls()
        {
            base.InitializeControls();

            bool registered = SerialNumberUtils.CheckSerialNumber(Configuration.RegistrationKey,
				ResourceManager.GetString("SerialNumberCheckKey"));

            this.m_registrationTextLinkLabel = new LinkLabel();
            
            this.m_trialDaysLeft = SerialNumberUtils.GetNumDaysLeft(this.Application.ProductKey, 30);
            
            if (!registered) {
                string messageTemplate = ResourceManager.GetString("ProductRegistration.NotRegistered.Text.Template");
                string url = ResourceManager.GetString("ProductRegistration.Purchase.URL");
                // The template receives the days left as {0} and the purchase URL as {1}; the
                // URL's position is then found so that only that span is a link.
                this.m_registrationTextLinkLabel.Text = string.Format(
                    messageTemplate, m_trialDaysLeft, url);
                int urlIdx = this.m_registrationTextLinkLabel.Text.IndexOf(url);
                // If the template does not contain the URL, the LinkArea is left at its default.
                if (urlIdx >= 0) {
                    this.m_registrationTextLinkLabel.LinkArea = new LinkArea(urlIdx, url.Length);
                }
                this.m_registrationTextLinkLabel.LinkClicked += this.handlePurchaseURLClicked;
                this.m_registrationTextLinkLabel.Size = new Size(this.Width - 50, 75);
            } else {
                this.m_registrationTextLinkLabel.Text = ResourceManager.GetString("ProductRegistration.Registered.Text.Template");
                // An empty link area keeps the registered message as plain text.
                this.m_registrationTextLinkLabel.LinkArea = new LinkArea(0, 0);
                this.m_registrationTextLinkLabel.Width = this.Width - 50;
            }
            this.m_registrationTextLinkLabel.Location = new Point(this.ControlSpacing, this.ControlSpacing);

            this.m_productKeyLabel = new Label();
            this.m_productKeyLabel.Text = ResourceManager.GetString("ProductRegistration.ProductKey.Label");
            this.m_productKeyLabel.Location = new Point(this.m_registrationTextLinkLabel.Left,
				this.m_registrationTextLinkLabel.Bottom + this.ControlSpacing);
            this.m_productKeyLabel.Width = this.Width - 50;

            this.m_productKeyTextBox = new TextBox();
            // Prefilled with the current key; setting Text raises TextChanged, so the filtering
            // handler runs on it too.
            this.m_productKeyTextBox.Text = Configuration.RegistrationKey;
            this.m_productKeyTextBox.Location = new Point(this.m_productKeyLabel.Left, this.m_productKeyLabel.Bottom);
            this.m_productKeyTextBox.Size = new Size(this.Width - 50, 100);
            this.m_productKeyTextBox.Multiline = true;
            this.m_productKeyTextBox.TextChanged += this.handleProductKeyTextChanged;

            this.m_continueButton = new Button();
            this.m_continueButton.Text = ResourceManager.GetString("ProductRegistration.Continue.Label");
            this.m_continueButton.Click += this.handleContinueClick;

            this.m_closeButton = new Button();
            this.m_closeButton.Text = ResourceManager.GetString("ProductRegistration.Close.Label");
            // Close ends the modal dialog with Cancel on its own, while Continue has no
            // DialogResult and the dialog stays open until its handler sets one.
            this.m_closeButton.DialogResult = DialogResult.Cancel;

			// Despite the local names, cancelButton is the slot left of centre and okButton the
			// slot right of it: registered users always get Continue on the left and Close on the
			// right, and unregistered users get that order or its reverse at random.
			bool cancelButtonRight = registered || new Random().Next() % 2 == 1;
			Button cancelButton = cancelButtonRight ? this.m_continueButton : this.m_closeButton;
			Button okButton = cancelButtonRight ? this.m_closeButton : this.m_continueButton;
			
			// The two slots leave a gap of one ControlSpacing centred on the dialog.
			cancelButton.Location = new Point(this.Width / 2 - this.ControlSpacing / 2 - cancelButton.Width,
            	this.m_productKeyTextBox.Bottom + this.ControlSpacing);
            okButton.Location = new Point(this.Width / 2 + this.ControlSpacing / 2,
            	this.m_productKeyTextBox.Bottom + this.ControlSpacing);

			this.Controls.Add( this.m_registrationTextLinkLabel );
			this.Controls.Add( this.m_productKeyLabel );
			this.Controls.Add( this.m_productKeyTextBox );
			this.Controls.Add( cancelButton );
			this.Controls.Add( okButton );
            // Escape always maps to Close, wherever that button ended up.
            this.CancelButton = m_closeButton;
            this.Height = cancelButton.Bottom + 4 * this.ControlSpacing;
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            SplashScreen.SplashScreen.CloseForm(this);
        }        

        private void handlePurchaseURLClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // Opens the purchase URL through the shell's default handler.
            Process.Start(ResourceManager.GetString("ProductRegistration.Purchase.URL"));
        }

        private void handleContinueClick(object sender, EventArgs e)
        {
            string productKey = this.m_productKeyTextBox.Text;
            
            if (productKey != null && productKey != "") {
                // validate the key
                if (!SerialNumberUtils.CheckSerialNumber(productKey, ResourceManager.GetString("SerialNumberCheckKey"))) {
                    MessageBox.Show(ResourceManager.GetString("ProductRegistration.InvalidProductKey.Text"),
                        ResourceManager.GetString("ProductRegistration.InvalidProductKey.Title"),
                        MessageBoxButtons.OK, MessageBoxIcon.Error);
                } else {
                    // save the common configuration
                    try {
                        // Any failure reading or writing the common file is only logged, and the
                        // key still goes into the current Configuration below.
                        Configuration commonConfig = VeldaTia.Forms.Application.Instance.LoadCommonConfigurationFile();
                        commonConfig.RegistrationKey = productKey;
                        VeldaTia.Forms.Application.Instance.SaveCommonConfiguration(commonConfig);
                    } catch (Exception ex) {
                        g_logger.Warn("Error saving common config: {0}", ex);
                    }
                    
                    // Only the in-memory configuration changes here; the per-user file is not
                    // written.
                    Configuration.RegistrationKey = productKey;
                    this.DialogResult = DialogResult.OK;
                }
            } else if (m_trialDaysLeft > 0) {
                this.DialogResult = DialogResult.OK;
            } else {
                MessageBox.Show(ResourceManager.GetString("ProductRegistration.InvalidProductKey.Text"),
                    ResourceManager.GetString("ProductRegistration.InvalidProductKey.Title"),
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void handleProductKeyTextChanged(object sender, EventArgs e)
        {
            int selIdx = this.m_productKeyTextBox.SelectionStart;
            // Example: pasting "AB-CD" leaves "ABCD"; reassigning Text re-enters this handler,
            // whose second pass finds nothing to remove.
            this.m_productKeyTextBox.Text = s_invalidProductKeyRegex.Replace(this.m_productKeyTextBox.Text, "");
            
            // The caret is clamped when removed characters left it past the end; for the example
            // with the caret at 5, it moves to 4.
            if (selIdx > this.m_productKeyTextBox.Text.Length)
            {
                this.m_productKeyTextBox.SelectionStart = this.m_productKeyTextBox.Text.Length;
            }
        }

        public override string ToString()
        {
            return base.ToString();
        }
    }
}
