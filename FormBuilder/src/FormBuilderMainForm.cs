/*
 * Builds the main window's menus and status label, and holds the open form document together with
 * its generated pages. OpenDocument reads the XML file, gives the document a theme from the
 * application's master list and generates its pages. Only when that succeeds are the document,
 * window title, status text and menus updated. Preview, printing and PDF saving all work from the
 * generated pages. Saving builds the PDF on the calling thread and writes it on a background
 * worker behind a modal progress dialog.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using System.Windows.Forms;
using NLog;
using VeldaTia.Forms;
using VeldaTia.FormBuilder.Generator;
using VeldaTia.FormBuilder.Model;
using VeldaTia.FormBuilder.Model.Generator;
using VeldaTia.FormBuilder.Model.Themes;

namespace VeldaTia.FormBuilder {
    /// <summary>
    /// The main window of FormBuilder: opens a form document, previews and
    /// prints it, and saves it as a fillable PDF form.
    /// </summary>
    public class FormBuilderMainForm : MainForm {
        private static Logger g_logger = LogManager.GetLogger(typeof(FormBuilderMainForm).FullName);

        #region Instance Variables
        private VeldaTia.Forms.Controls.MenuStrip m_menuStrip;
        private ToolStripMenuItem m_printPreviewMenuItem;
        private ToolStripMenuItem m_printMenuItem;
        private ToolStripMenuItem m_saveAsPdfMenuItem;
        private ToolStripMenuItem m_tipsMenuItem;
        private Label m_statusLabel;
        private Document m_document;
        private DocumentGen m_documentGen;
        #endregion

        #region Initialization Methods
        protected override void InitializeForm() {
            Name = "MainForm";
            base.InitializeForm();
        }

        protected override void InitializeControls() {
            base.InitializeControls();

            m_statusLabel = new Label();
            m_statusLabel.Name = "StatusLabel";
            m_statusLabel.Dock = DockStyle.Fill;
            m_statusLabel.TextAlign = ContentAlignment.MiddleCenter;
            // Shown until a document is opened, which replaces it with the document's name and
            // page count.
            m_statusLabel.Text = ResourceManager.GetString("Status.NoDocument.Text");
            Controls.Add(m_statusLabel);
        }

        protected override void InitializeMenus() {
            base.InitializeMenus();

            m_menuStrip = new VeldaTia.Forms.Controls.MenuStrip();
            m_menuStrip.Name = "MainMenu";

            ToolStripMenuItem fileMenu = new ToolStripMenuItem(ResourceManager.GetString("Menu.File.Text"));
            // Open is enabled at all times, so no field keeps it; the three items below are kept
            // for UpdateMenus.
            fileMenu.DropDownItems.Add(new ToolStripMenuItem(ResourceManager.GetString("Menu.Open.Text"), null, handleOpenClick, Keys.Control | Keys.O));
            m_printPreviewMenuItem = new ToolStripMenuItem(ResourceManager.GetString("Menu.PrintPreview.Text"), null, handlePrintPreviewClick);
            m_printMenuItem = new ToolStripMenuItem(ResourceManager.GetString("Menu.Print.Text"), null, handlePrintClick, Keys.Control | Keys.P);
            m_saveAsPdfMenuItem = new ToolStripMenuItem(ResourceManager.GetString("Menu.SaveAsPdf.Text"), null, handleSaveAsPdfClick);
            fileMenu.DropDownItems.Add(m_printPreviewMenuItem);
            fileMenu.DropDownItems.Add(m_printMenuItem);
            fileMenu.DropDownItems.Add(m_saveAsPdfMenuItem);
            fileMenu.DropDownItems.Add(new ToolStripSeparator());
            fileMenu.DropDownItems.Add(new ToolStripMenuItem(ResourceManager.GetString("Menu.Exit.Text"), null, handleExitClick));

            ToolStripMenuItem helpMenu = new ToolStripMenuItem(ResourceManager.GetString("Menu.Help.Text"));
            m_tipsMenuItem = new ToolStripMenuItem(ResourceManager.GetString("Menu.Tips.Text"), null, handleTipsClick);
            m_tipsMenuItem.Enabled = HasTips;
            helpMenu.DropDownItems.Add(m_tipsMenuItem);

            m_menuStrip.Items.Add(fileMenu);
            m_menuStrip.Items.Add(helpMenu);
            MainMenuStrip = m_menuStrip;
            Controls.Add(m_menuStrip);

            // No document is open yet, so this starts the preview, print and save items disabled.
            UpdateMenus();
        }
        #endregion

        #region Properties
        /// <summary>The open form document, or null.</summary>
        public Document Document {
            get { return m_document; }
        }

        /// <summary>The pages of the open form document, or null.</summary>
        public DocumentGen DocumentGen {
            get { return m_documentGen; }
        }

        private ThemeList Themes {
            // The cast requires the running application to be a FormBuilderApplication. That class
            // loads the list on first use and falls back to the base theme, so the list is never
            // empty.
            get { return ((FormBuilderApplication) Application).Themes; }
        }
        #endregion

        #region Document Methods
        /// <summary>
        /// Opens a form document: a document without a theme gets the first theme of the
        /// master list, and its theme is refreshed from the list. A file that is not a
        /// form document is refused with a message.
        /// </summary>
        /// <returns>whether the document was opened</returns>
        public bool OpenDocument(string path) {
            Document document = null;
            try {
                // A read failure is logged and ends in the message below, as does a file whose
                // content is not a Document (the as cast gives null). Either way any open document
                // stays as it was.
                document = VeldaTia.Forms.Application.LoadObjectFromXml(typeof(Document), path) as Document;
            } catch (Exception e) {
                g_logger.Warn("Cannot read {0}: {1}", path, e.Message);
            }
            if (document == null) {
                MessageBox.Show(this, string.Format(ResourceManager.GetString("OpenDocument.Invalid.Format"), path),
                    ResourceManager.GetString("OpenDocument.Invalid.Title"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }

            if (document.Theme == null) {
                // Index 0 exists because the master list always holds at least the base theme.
                document.Theme = Themes[0];
            }
            document.RefreshTheme(Themes);

            // The finally restores the cursor even if page generation throws. The exception then
            // leaves this method before m_document is set, so the previous document and its pages
            // stay open.
            StartWaitCursor();
            try {
                m_documentGen = new DocumentGen(document);
            } finally {
                EndWaitCursor();
            }
            m_document = document;
            // A document named Invoice gives the title "Invoice - " followed by the product name.
            Text = document.Name + " - " + System.Windows.Forms.Application.ProductName;
            m_statusLabel.Text = string.Format(ResourceManager.GetString("Status.Document.Format"), document.Name, m_documentGen.PageCount);
            UpdateMenus();
            return true;
        }

        /// <summary>
        /// A print document that prints the pages of the open document.
        /// </summary>
        public PrintDocument CreatePrintDocument() {
            // Requires an open document: m_documentGen is null before one is opened, which is why
            // the print items start disabled.
            return m_documentGen.CreatePrintDocument();
        }

        /// <summary>
        /// Writes the open document as a PDF form in the background, shown by a progress dialog.
        /// </summary>
        public void SaveAsPdf(string path) {
            // The PDF is built here on the calling thread; only writing it to the file runs in the
            // background.
            TallComponents.PDF.Layout.Document pdf = m_documentGen.CreatePdf();
            BackgroundWorker worker = new BackgroundWorker();
            worker.DoWork += delegate(object sender, DoWorkEventArgs e) {
                // File.Create replaces an existing file. The using closes the stream even when
                // Write throws, and that exception then arrives as e.Error.
                using (FileStream stream = File.Create(path)) {
                    pdf.Write(stream);
                }
            };
            worker.RunWorkerCompleted += delegate(object sender, RunWorkerCompletedEventArgs e) {
                if (e.Error != null) {
                    g_logger.Error("Error saving {0}: {1}", path, e.Error);
                    MessageBox.Show(this, e.Error.Message, Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            };
            using (ProgressDialog progressDialog = new ProgressDialog()) {
                // The worker is started before the dialog is given it and shown. ShowDialog
                // blocks, so SaveAsPdf returns only when the dialog closes.
                worker.RunWorkerAsync();
                progressDialog.BackgroundWorker = worker;
                progressDialog.ShowDialog(this);
            }
        }

        private void UpdateMenus() {
            // Keyed on the generated pages rather than the document. Nothing sets them back to
            // null, so once a document is open the items stay enabled.
            bool open = m_documentGen != null;
            m_printPreviewMenuItem.Enabled = open;
            m_printMenuItem.Enabled = open;
            m_saveAsPdfMenuItem.Enabled = open;
        }
        #endregion

        #region Event Handlers
        private void handleOpenClick(object sender, EventArgs e) {
            using (OpenFileDialog dialog = new OpenFileDialog()) {
                dialog.Filter = ResourceManager.GetString("OpenDocument.Filter");
                if (dialog.ShowDialog(this) == DialogResult.OK) {
                    // The result is ignored because OpenDocument already shows its own error; a
                    // cancelled dialog opens nothing.
                    OpenDocument(dialog.FileName);
                }
            }
        }

        private void handlePrintPreviewClick(object sender, EventArgs e) {
            using (PrintDocument printDocument = CreatePrintDocument())
            using (VeldaTia.Forms.PrintPreviewDialog previewDialog = new VeldaTia.Forms.PrintPreviewDialog()) {
                previewDialog.Document = printDocument;
                previewDialog.ShowDialog(this);
            }
        }

        private void handlePrintClick(object sender, EventArgs e) {
            using (PrintDocument printDocument = CreatePrintDocument()) {
                printDocument.PrintController = new GenerationPrintController();
                try {
                    printDocument.Print();
                } catch (Exception ex) {
                    g_logger.Error("Error printing: {0}", ex);
                    MessageBox.Show(this, ex.Message, Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }

        private void handleSaveAsPdfClick(object sender, EventArgs e) {
            using (SaveFileDialog dialog = new SaveFileDialog()) {
                dialog.Filter = ResourceManager.GetString("SavePdf.Filter");
                // m_document is not null here because this item is enabled only after a document
                // has opened.
                dialog.FileName = m_document.Name + ".pdf";
                if (dialog.ShowDialog(this) == DialogResult.OK) {
                    SaveAsPdf(dialog.FileName);
                }
            }
        }

        private void handleExitClick(object sender, EventArgs e) {
            // Closing the main form ends the application context's message loop, after which
            // Program saves the configuration.
            Close();
        }

        private void handleTipsClick(object sender, EventArgs e) {
            ShowTips();
        }
        #endregion
    }
}
