/*
 * Hosts the main window of a PDF form editor: a chosen file is loaded into a PDFDocument form
 * embedded in the right half of the split container, and the menus and toolbars act on that
 * document. Almost every handler reaches the document through PdfForm, which reads the first
 * control of that panel and returns null before any file is loaded. Loading may start a background
 * detection thread that fills autoDetectedControls; HideProgress then adds those fields on the UI
 * thread, re-enables the window and starts a low-priority render thread. The bSetFontSize and
 * bSetType flags are cleared while code itself changes the combo boxes, so the font size handlers
 * do not apply that change back to the document. PrintPDF and pd_PrintPage share the page range
 * fields, and CheckAndSaveChanges runs before any action that would replace or close the open
 * document.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Collections;
using System.Linq;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using System.IO;
using System.Drawing.Printing;
using System.Threading;
using System.Reflection;

namespace WelsaRel
{
    public partial class Main : Form
    {
        #region Consts

        /// <summary>
        /// Start of the window title; SetAppHeader always follows it with the product version and,
        /// when a document is open, with its path.
        /// </summary>
        string AppName = "Taltebex PDF Form Filler";

        #endregion

    #region Properties
        /// <summary>
        /// Log prefix used to easy filtering logs by class name.
        /// </summary>
        private string LogPrefix
        {
            // Every log line written by this class begins with this text, so one grep separates
            // its entries from those of other classes.
            get { return "PFF.Main "; }
        }

        /// <summary>
        /// Raw text of the zoom combo, such as "80%" or "Fit Width"; PrintPDF stores it before
        /// switching to 100% and selects it again by exact text afterwards.
        /// </summary>
        public string ZoomText
        {
            get { return toolStripComboBoxZoom.Text; }
        }

        /// <summary>
        /// False while the window is deactivated or its main menu is open, true otherwise; the four
        /// handlers near the end of the class set it.
        /// </summary>
        private bool isActive = true;
        public bool IsActive
        {
            get { return isActive; }
            set { isActive = value; }
        }

        /// <summary>
        /// The open document is whatever sits first in Panel2 of the split container. LoadFile
        /// clears that panel before adding a new document, so there is at most one; a control there
        /// that is not a PDFDocument also yields null.
        /// </summary>
        private PDFDocument PdfForm
        {
            get
            {
                // Checking the count first avoids an index exception while the panel is still
                // empty.
                if (splitContainerMainWindow.Panel2.Controls.Count == 0) return null;
                return splitContainerMainWindow.Panel2.Controls[0] as PDFDocument;
            }
        }

    #endregion

    #region Local Fields

        /// <summary>
        /// Container for designer components; Dispose in the designer part disposes it together
        /// with the form.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// Public flag that SelectType and SetTypeByText set to false while they change the type
        /// combo from code and back to true afterwards, even when no item matched.
        /// </summary>
        public bool bSetType = false;
        /// <summary>
        /// One progress window is reused for every load-time detection: LoadFile resets its cancel
        /// flag and shows it, HideProgress hides it.
        /// </summary>
        public ProgressForm progress = new ProgressForm();
        /// <summary>
        /// Cleared before each detection run; DoAddAutodetectedControls passes each entry's page
        /// number and rectangle to the document. Because the rectangle is passed by ref from a list
        /// element, ControlInfo must be a class, and changes DoAddControl makes to it land in the
        /// stored entry.
        /// </summary>
        public List<ControlInfo> autoDetectedControls = new List<ControlInfo>();

        /// <summary>
        /// Print state shared by PrintPDF and pd_PrintPage: the 1-based first and last page of the
        /// job and the page the next PrintPage event will draw.
        /// </summary>
        int iCurentPrintedPage = 0, iStartPage = 0, iFinishPage = 0;

        /// <summary>
        /// False while code selects an item in a font size combo; the size handlers then skip
        /// applying the size to the document or field.
        /// </summary>
        bool bSetFontSize = false;

    #endregion

    #region Constructors and Destructors
        /// <summary>
        /// Creates new Main class object. All parameters by default.
        /// </summary>
        public Main()
        {
            // Any failure during start-up is logged and shown instead of being thrown, so the form
            // is still created with whatever set-up had completed; mruMenu stays null if the
            // failure came before its creation.
            try
            {
                LogSys.LogInfo(LogPrefix + "Main() start");

                LogSys.LogInfo(LogPrefix + "Starting application...");
                LogSys.LogInfo(LogPrefix + "Version is " + Application.ProductVersion);
                LogSys.LogInfo(LogPrefix + "Startup path is " + Application.StartupPath);

                // Must run before the MRU menu is built, because the File menu item and its
                // recent-file anchor item are created here.
                InitializeComponent();

                LogSys.LogInfo(LogPrefix + "Creation MRU menu item...");
                // Recent-file entries are inserted in the File menu at mruToolStripMenuItem,
                // clicks go to OnMruFile, and the list is stored in an MRU subkey beneath
                // mruRegKey.
                mruMenu = new MruStripMenuInline(
                    fileToolStripMenuItem, mruToolStripMenuItem,
                    new MruStripMenu.ClickedHandler(OnMruFile), mruRegKey + "\\MRU", 5);

                LogSys.LogInfo(LogPrefix + "Loading MRU from registry...");
                // Reads back the entries Main_FormClosed saved on the previous run.
                mruMenu.LoadFromRegistry();
                LogSys.LogInfo(LogPrefix + "Success!");

                LogSys.LogInfo(LogPrefix + "Main() end");
            }
            catch (Exception ex)
            {
                LogSys.LogException(ex);
                MessageBox.Show(ex.ToString());
            }
        }

    #endregion

    #region Local methods

        /// <summary>
        /// Handle "recent file" menu item
        /// </summary>
        /// <param number="number">Number of selected menu item</param>
        /// <param name="filename">Full path to selected menu item</param>
        void OnMruFile(int number, String filename)
        {
            LogSys.LogInfo(LogPrefix + "OnMruFile(" + number.ToString() + ", " + filename + ") start");

            // A missing file is dropped from the recent list so it is not offered again; the open
            // document is left as it is.
            if (!File.Exists(filename))
            {
                MessageBox.Show("File '" + filename + "' does not exist.", "Error");

                mruMenu.RemoveFile(number);
            }
            else
            {
                // The user may save, discard or cancel; cancelling leaves both the open document
                // and the order of the list unchanged.
                if (!CheckAndSaveChanges(false)) return;

                // Moves the clicked entry to the top of the list before the file is loaded.
                mruMenu.SetFirstFile(number);
                LoadFile(filename);
            }

            LogSys.LogInfo(LogPrefix + "OnMruFile() end");
        }

        /// <summary>
        /// Builds a PDFDocument for the file, embeds it in the right panel in place of any earlier
        /// document without asking (callers run CheckAndSaveChanges first), titles the window,
        /// toggles lock-all and shows the work area. With auto-detect on load checked it then
        /// either starts field detection or, when the document already lists fields, starts
        /// background rendering; with it unchecked neither thread is started here.
        /// </summary>
        private void LoadFile(string filename)
        {
            LogSys.LogInfo(LogPrefix + "LoadFile(" + filename + ") start");

            // repaint main window
            this.Refresh();

            // open and parse input PDG file
            PDFDocument doc = new PDFDocument(this, filename);

            // A Form can only be added to another control's Controls collection once it is no
            // longer top-level; WinForms throws otherwise.
            doc.TopLevel = false;
            doc.Dock = DockStyle.Fill;
            // Clearing first keeps PdfForm, which reads Controls[0], pointing at the new document.
            splitContainerMainWindow.Panel2.Controls.Clear();
            splitContainerMainWindow.Panel2.Controls.Add(doc);

            doc.WindowState = System.Windows.Forms.FormWindowState.Normal;
            doc.Show();
            // The title shows the full path of the loaded file.
            SetAppHeader(filename);
            // Called with null arguments; it flips LockedAllFields of the new document and updates
            // the check marks on the button and menu item to the resulting state.
            toolStripButtonLockAll_Click(null, null);

            // The split container stays hidden from InitLeftPanel until the first document is
            // loaded.
            splitContainerMainWindow.Visible = true;

            if ( autoDetectOnLoadToolStripMenuItem.Checked )
            {
                if (doc.ca.listControls.Count == 0) //going to detect all fields only if there no info about fields in table.
                {
                    // Reset so a cancellation from an earlier run does not stop this one.
                    progress.bCancelled = false;
                    progress.Show();
                    this.Refresh();
                    // The main window is disabled so no edits reach the document while the worker
                    // runs; HideProgress enables it again.
                    this.Enabled = false;

                    autoDetectedControls.Clear();

                    // Detecting areas of text boxes and check areas of check boxes in separate background thread
                    Thread t = new Thread(doc.DetectAllFieldsAllPages);
                    // TrySetApartmentState reports failure by returning false rather than
                    // throwing; the lowest priority keeps the UI thread responsive during
                    // detection.
                    t.TrySetApartmentState(ApartmentState.MTA);
                    t.Priority = System.Threading.ThreadPriority.Lowest;
                    // LoadFile returns as soon as the thread starts; adding the found fields and
                    // starting the renderer happen later in HideProgress.
                    t.Start();
                }
                else
                {
                    // The document already carries field information, so detection is skipped and
                    // only page rendering is started.
                    StartBackgroundRenderThread();
                }
            }

            LogSys.LogInfo(LogPrefix + "LoadFile() end");
        }

        /// <summary>
        /// Delegate type used to re-enter HideProgress on the UI thread.
        /// </summary>
        delegate void HideProgressDelegate();
        /// <summary>
        /// Ends a detection run. When called from another thread it re-enters itself on the UI
        /// thread through Invoke; there it adds any detected fields to the document's list, hides
        /// the progress window, reports completion, re-renders the current page, re-enables the
        /// main window and starts background rendering. With nothing detected only the hiding,
        /// enabling and rendering steps run.
        /// </summary>
        public void HideProgress()
        {
            if (progress.InvokeRequired)
            {
                HideProgressDelegate del = HideProgress;
                // Invoke blocks the calling thread until the UI thread has finished HideProgress.
                this.Invoke(del);
            }
            else
            {
                if (autoDetectedControls.Count != 0)
                {
                    progress.lblProgressText.Text = "Adding controls detected...";
                    // Repaints the label now, because the UI thread stays busy adding fields and
                    // would not repaint until afterwards.
                    progress.Refresh();

                    // DO ADD AUTODETECTED CONTROLS
                    DoAddAutodetectedControls( true );

                    progress.Hide();

                    MessageBox.Show(this, "Auto-detection complete!");

                    // Re-renders the current page so the new fields appear; this only happens
                    // while a page item is selected in the pages list.
                    lbPages_SelectedIndexChanged(null, null);
                }
                else
                {
                    progress.Hide();
                }

                this.Enabled = true;

                // Rendering starts only after the detected fields have been added or there was
                // nothing to add.
                StartBackgroundRenderThread();
            }
        }

        /// <summary>
        /// Runs the document's RenderAllPagesThreadFunc on a lowest-priority background thread; a
        /// document must be loaded, because the thread delegate is created from PdfForm.
        /// </summary>
        private void StartBackgroundRenderThread()
        {
            // PdfForm is read once here, so the thread keeps working on the document that is open
            // at this moment.
            Thread t = new Thread(PdfForm.RenderAllPagesThreadFunc);
            t.TrySetApartmentState(ApartmentState.MTA);
            t.Priority = System.Threading.ThreadPriority.Lowest;
            t.Start();
        }

        /// <summary>
        /// Hands every detected rectangle to the document in list order, with bAddJustToList passed
        /// through unchanged: HideProgress passes true and the toolbar detection button passes
        /// false. An empty list adds nothing.
        /// </summary>
        public void DoAddAutodetectedControls( bool bAddJustToList )
        {
            // progress can be hidden if it was user's cancellation
            if( progress.Visible )
                progress.lblProgressText.Text = "Adding controls found...";

            // Entries are visited in list order, so fields are added in the order detection
            // produced them.
            for (int i = 0; i < autoDetectedControls.Count; i++)
            {
                // The rectangle is passed by ref, so DoAddControl can change the rectangle held in
                // the list entry.
                PdfForm.DoAddControl(autoDetectedControls[i].pageNumber, ref autoDetectedControls[i].rect, bAddJustToList);
            }
        }

        /// <summary>
        /// Delegate type used to re-enter SetProgressText on the UI thread.
        /// </summary>
        delegate void SetProgressTextDelegate(string msg);
        /// <summary>
        /// Sets the progress message; a call from the worker thread is sent to the UI thread
        /// through Invoke, which waits until the label has been set.
        /// </summary>
        public void SetProgressText(string msg)
        {
            if (progress.InvokeRequired)
            {
                SetProgressTextDelegate del = SetProgressText;
                // Invoke takes the argument packed into an object array that matches the
                // delegate's parameters.
                this.Invoke(del, new object[] { msg });
            }
            else
            {
                progress.lblProgressText.Text = msg;
            }
        }

        /// <summary>
        /// Load main dialog and accomplish basic operations.
        /// If properties was recommended exit form.
        /// </summary>
        /// <param number="existing">true - if recommended</param>
        private void Main_Load(object sender, EventArgs e)
        {
            // Order here: title, logging menu text, zoom selection, saved toolstrip layout,
            // toolbar and panel set-up, default font list, and only then a file named on the
            // command line, so the file opens into a fully prepared window.
            LogSys.LogInfo(LogPrefix + "Main_Load() start");

            SetAppHeader("");

            UpdateLoggingMenu();

            // Selecting an item raises the zoom handler; with no document open, that handler only
            // moves the check mark in View > Zoom to "Fit Width".
            toolStripComboBoxZoom.SelectedIndex = toolStripComboBoxZoom.FindStringExact("Fit Width");

            // Restoring toolstrip layout.
            ToolStripManager.LoadSettings(this);

            // InitToolStrips clears the top tool strip panel and joins the strips again in fixed
            // rows after the saved layout has been loaded.
            InitToolStrips();
            InitLeftPanel();

            // No document exists yet, so the list is selected from the application-wide default
            // size rather than a page's size.
            BindDefaultFontSizeCombobox();

            //Load parameter application
            string[] args = System.Environment.GetCommandLineArgs();
            // args[0] is the program itself; exactly one extra argument is taken as a file path,
            // and any other count is ignored.
            if (args.Length == 2)
            {
                LogSys.LogInfo(LogPrefix + "Command line argument found ('" + args[1] + "'), trying to open file...");
                // The path is loaded as given, with no existence check and no save prompt, since
                // no document is open yet.
                LoadFile(args[1]);
                mruMenu.AddFile(args[1]);
            }

            LogSys.LogInfo(LogPrefix + "Main_Load() end");
        }

        /// <summary>
        /// Set application window header
        /// </summary>
        /// <param number="str">If is empty - 'Taltebex PDF Form Filler' else 'str'</param>
        private void SetAppHeader(string str)
        {
            // Builds the title from the name and product version; for example "C:\a.pdf" gives
            // name, version, " - " and the path.
            LogSys.LogInfo(LogPrefix + "SetAppHeader(" + str + ") start");

            // An empty string drops the file part; the close paths use this.
            if (str.Length != 0)
            {
                this.Text = AppName + " " + Application.ProductVersion + " - " + str;
            }
            else
            {
                this.Text = AppName + " " + Application.ProductVersion;
            }

            LogSys.LogInfo(LogPrefix + "SetAppHeader() end");
        }

        /// <summary>
        /// InitControls to toolstrip.
        /// </summary>
        private void InitToolStrips()
        {
            LogSys.LogInfo(LogPrefix + "InitToolStrips() start");

            // Begin/EndInit bracket the changes so the panel lays itself out once at EndInit
            // instead of after every step.
            mainContainer.TopToolStripPanel.BeginInit();

            // visibility menu strips
            menuMainMenu.Visible = true;
            toolStripFile.Visible = true;
            toolStripMain.Visible = true;
            toolStripEditTemplateTools.Visible = true;
            // Items are re-added in a fixed order with separators between the tool groups, which
            // differs from the designer's order.
            toolStripMain.Items.Clear();
            toolStripMain.Items.AddRange(new ToolStripItem[] {
                this.toolStripLabel4,
                this.toolStripComboBoxZoom,
                this.toolStripLabel2_new,
                this.toolStripComboBoxFontSizeNew,
                this.toolStripSeparator2,
                this.toolAddBox,
                this.toolStripSeparator6,
                this.toolStripButtonAutoDetectAllFields,
                this.toolStripSeparator7,
                this.toolLookForControlsUnderMouse });
            // Mono's tool strip takes the hosted combo boxes off when its items are cleared and does
            // not put them back when the same items are added again, so there they are put back.
            if (Type.GetType("Mono.Runtime") != null)
            {
                toolStripMain.Controls.Add(toolStripComboBoxZoom.Control);
                toolStripMain.Controls.Add(toolStripComboBoxFontSizeNew.Control);
                // Mono sizes the auto-sized top panel from a flow of its strips, which puts them all in
                // one row once the window is wide enough and covers the toolbar row; there the panel
                // keeps the height its own layout of two rows gives it.
                mainContainer.TopToolStripPanel.AutoSize = false;
            }

            // menu items
            menuMainMenu.Items.Clear();
            // Re-adds the five top-level menus in their fixed order.
            menuMainMenu.Items.AddRange(
                new ToolStripItem[] { fileToolStripMenuItem,
                                      this.editToolStripMenuItem,
                                      this.viewToolStripMenuItem,
                                      this.optionsToolStripMenuItem,
                                      this.helpToolStripMenuItem });

            // order of our menu strips
            mainContainer.TopToolStripPanel.Controls.Clear();
            // Join moves the menu strip out of the form's own controls into the first row of the
            // tool strip panel; the three toolbars share the second row.
            mainContainer.TopToolStripPanel.Join(menuMainMenu, 0);
            mainContainer.TopToolStripPanel.Join(toolStripEditTemplateTools, 1);
            mainContainer.TopToolStripPanel.Join(toolStripMain, 1);
            mainContainer.TopToolStripPanel.Join(toolStripFile, 1);

            mainContainer.TopToolStripPanel.EndInit();

            LogSys.LogInfo(LogPrefix + "InitToolStrips() end");
        }

    /// <summary>
    /// Initialize pages panels
    /// </summary>
    private void InitLeftPanel()
        {
            LogSys.LogInfo(LogPrefix + "InitLeftPanel() start");

            // Same bracket as for the top panel, so layout happens once at EndInit.
            mainContainer.LeftToolStripPanel.BeginInit();

            // visibility panels
            toolStripType.Visible = true;
            toolStripFontSize.Visible = true;
            toolStripAlignment.Visible = true;
            // Hides the document area until LoadFile shows it, so nothing from it is visible
            // before a file is open.
            splitContainerMainWindow.Visible = false;

            mainContainer.LeftToolStripPanel.EndInit();

            LogSys.LogInfo(LogPrefix + "InitLeftPanel() end");
        }

        /// <summary>
        /// Browse open PDF form file.
        /// 1. Define path to open PDF form file.
        /// 2. Store file name in registry.
        /// </summary>
        private void openToolStripMenuItem_Click(object sender, EventArgs e)
        {
            LogSys.LogInfo(LogPrefix + "openToolStripMenuItem_Click() start");

            OpenPDF();

            LogSys.LogInfo(LogPrefix + "openToolStripMenuItem_Click() end");
        }

        /// <summary>
        /// Actually handling of opening PDF file, common source for main menu and toolbar.
        /// </summary>
        private void OpenPDF()
        {
            LogSys.LogInfo(LogPrefix + "OpenPDF() start");

            // Cancelling the save prompt leaves the current document open and shows no file
            // dialog.
            if (!CheckAndSaveChanges(false)) return;

            OpenFileDialog dlg = new OpenFileDialog();
            // Only PDF files are listed in the open dialog.
            dlg.Filter = "(*.pdf)|*.pdf";

            if (dlg.ShowDialog() != DialogResult.OK)
            {
                LogSys.LogInfo(LogPrefix + "User cancelled file opening");
            }
            else
            {
                // The path is added to the recent list only after LoadFile has returned.
                LoadFile(dlg.FileName);
                mruMenu.AddFile(dlg.FileName);
            }

            LogSys.LogInfo(LogPrefix + "OpenPDF() end");
        }

        /// <summary>
        /// Save with user help as changed PDF form file.
        /// 1. Define path to save PDF form file.
        /// 2. Save all data to PDF form file with help of main PdfForm_File_Desctructor.SavePDFNew method.
        /// </summary>
        private void saveToolStripMenuItem_Click(object sender, EventArgs e)
        {
            LogSys.LogInfo(LogPrefix + "saveToolStripMenuItem_Click() start");

            // Save As always shows the file dialog.
            SaveDocument(true);

            LogSys.LogInfo(LogPrefix + "saveToolStripMenuItem_Click() end");
        }

        /// <summary>
        /// Common procedure to save document for menu item or toolbar
        /// </summary>
        /// <param number="bAsk"></param>
        /// <returns></returns>
        private bool SaveDocument(bool bAsk)
        {
            // Only forwards to SavePDF; CheckAndSaveChanges calls it with true, so saving from the
            // prompt always asks for a path.
            return SavePDF(bAsk);
        }

        /// <summary>
        /// Returns false when no document is open or the dialog is cancelled, true once SavePDFNew
        /// has been called. With bAsk false the document is written back to the path it was loaded
        /// from; either way the saved path is added to the recent list and shown in the title.
        /// </summary>
        private bool SavePDF(bool bAsk)
        {
            if (PdfForm == null) return false;

            // The default target is the path the document was loaded from; the dialog can replace
            // it.
            string strSavePath = PdfForm.strPDFPath;

            LogSys.LogInfo(LogPrefix + "SavePDF(" + bAsk.ToString() + ") start");

            if (bAsk)
            {
                SaveFileDialog dlg = new SaveFileDialog();
                dlg.Filter = "(*.pdf)|*.pdf";

                if (dlg.ShowDialog() != DialogResult.OK)
                {
                    LogSys.LogInfo(LogPrefix + "User cancelled file saving");
                    LogSys.LogInfo(LogPrefix + "SavePDF() end");
                    return false;
                }

                strSavePath = dlg.FileName;
            }

            // Exceptions from SavePDFNew are not caught here and reach the caller.
            PdfForm.SavePDFNew(strSavePath);
            mruMenu.AddFile(strSavePath);
            SetAppHeader(strSavePath);

            LogSys.LogInfo(LogPrefix + "SavePDF() end");
            return true;
        }

        /// <summary>
        /// Exits application (including clear form temporary object and all documents forms).
        /// </summary>
        private void exitToolStripMenuItem_Click(object sender, EventArgs e)
        {
            LogSys.LogInfo(LogPrefix + "exitToolStripMenuItem_Click() start");

            // Close raises FormClosing, whose handler can cancel closing when the user cancels the
            // save prompt.
            Close();

            LogSys.LogInfo(LogPrefix + "exitToolStripMenuItem_Click() end");
        }

        /// <summary>
        /// Scale all windows (form title and images) on selected zoom mods.
        /// </summary>
        private void ScaleAllChildWindows()
        {
            LogSys.LogInfo(LogPrefix + "ScaleAllChildWindows() start");

            // Only the current page is re-rendered, through the page list handler; nothing else is
            // scaled here.
            if (PdfForm != null) lbPages_SelectedIndexChanged(null, null);

            LogSys.LogInfo(LogPrefix + "ScaleAllChildWindows() end");
        }

        /// <summary>
        /// Print current PDF file.
        /// 1. Open print dialog.
        /// 2. Print with help of local pd_PrintPage event.
        /// </summary>
        private void printToolStripMenuItem_Click(object sender, EventArgs e)
        {
            LogSys.LogInfo(LogPrefix + "printToolStripMenuItem_Click() start");

            PrintPDF();

            LogSys.LogInfo(LogPrefix + "printToolStripMenuItem_Click() end");
        }

        /// <summary>
        /// Shows the print dialog, turns its range choice into 1-based first and last pages, then
        /// prints through pd_PrintPage, which draws one page per call and advances the shared page
        /// counter.
        /// </summary>
        private void PrintPDF()
        {
            if (PdfForm == null) return;

            LogSys.LogInfo(LogPrefix + "PrintPDF() start");

            if (dlgPrint.ShowDialog() != DialogResult.OK)
            {
                LogSys.LogInfo(LogPrefix + "User cancelled printing");
                LogSys.LogInfo(LogPrefix + "PrintPDF() end");
                return;
            }

            // The Selection case sets nothing, so it keeps the range from the previous print, or 0
            // to 0 before any print.
            switch (dlgPrint.PrinterSettings.PrintRange)
            {
                case PrintRange.AllPages:
                    // All pages: for a 5-page document this gives pages 1 to 5.
                    iStartPage = 1;
                    iFinishPage = PdfForm.PageCount;
                    LogSys.LogInfo(LogPrefix + "PrintRange.AllPages, StartPage is " + iStartPage.ToString() + ", FinishPage is " + iFinishPage.ToString());
                    break;
                case PrintRange.CurrentPage:
                    // Current page only: first and last page are both the page on screen.
                    iStartPage = PdfForm.CurrentPage;
                    iFinishPage = PdfForm.CurrentPage;
                    LogSys.LogInfo(LogPrefix + "PrintRange.CurrentPage, StartPage is " + iStartPage.ToString() + ", FinishPage is " + iFinishPage.ToString());
                    break;
                case PrintRange.SomePages:
                    // A start page beyond the end of the document becomes the first page. An end page
                    // beyond the end is clamped to the last page, so for a 3-page document a range of
                    // 2 to 9 prints pages 2 to 3.
                    if (dlgPrint.PrinterSettings.FromPage > PdfForm.PageCount)
                    {
                        iStartPage = 1;
                    }
                    else
                    {
                        iStartPage = dlgPrint.PrinterSettings.FromPage;
                    }
                    if (dlgPrint.PrinterSettings.ToPage > PdfForm.PageCount)
                    {
                        iFinishPage = PdfForm.PageCount;
                    }
                    else
                    {
                        iFinishPage = dlgPrint.PrinterSettings.ToPage;
                    }
                    LogSys.LogInfo(LogPrefix + "PrintRange.SomePages, StartPage is " + iStartPage.ToString() + ", FinishPage is " + iFinishPage.ToString());
                    break;
                case PrintRange.Selection:
                    break;
            }

            LogSys.LogInfo(LogPrefix + "PrintDocument()");
            // Only the printer name is taken from the dialog's settings; the page range is applied
            // by pd_PrintPage through the fields above.
            PrintDocument pd = new PrintDocument();

            LogSys.LogInfo(LogPrefix + "new PrintDocument() passed OK");

            // The counter is reset to the first page before every job.
            iCurentPrintedPage = iStartPage;

            LogSys.LogInfo(LogPrefix + "Setting printer name '" + dlgPrint.PrinterSettings.PrinterName + "'...");
            pd.PrinterSettings.PrinterName = dlgPrint.PrinterSettings.PrinterName;
            LogSys.LogInfo(LogPrefix + "OK");

            pd.PrintPage += new PrintPageEventHandler(pd_PrintPage);

            LogSys.LogInfo(LogPrefix + "Print started...");
            // Pages are printed as rendered at 100 %, where the picture box has the page image's
            // size, whatever the zoom on screen; that zoom comes back afterwards.
            string strZoom = ZoomText;
            toolStripComboBoxZoom.SelectedIndex = toolStripComboBoxZoom.FindStringExact("100%");
            // Print runs synchronously, raising PrintPage for every page, so the zoom is put back
            // only after the last page is done.
            pd.Print();
            toolStripComboBoxZoom.SelectedIndex = toolStripComboBoxZoom.FindStringExact(strZoom);
            LogSys.LogInfo(LogPrefix + "OK");

            // Printing rendered other pages into the same picture box, so the page on screen is
            // rendered again afterwards.
            PdfForm.RenderPage(PdfForm.CurrentPage);
            LogSys.LogInfo(LogPrefix + "PrintPDF() end");
        }

        /// <summary>
        /// Print current PDF page.
        /// 1. Render current PDF page to image object.
        /// 2. Add image to current graphics.
        /// </summary>
        private void pd_PrintPage(object sender, PrintPageEventArgs ev)
        {
            // Called once per printed page; the page shown on screen is not used here, only
            // iCurentPrintedPage.
            if (PdfForm == null) return;

            LogSys.LogInfo(LogPrefix + "pd_PrintPage(current printed page is " + iCurentPrintedPage.ToString() + ") start");

            // Re-render page
            PdfForm.RenderPage(iCurentPrintedPage, true);

            // Starts from a copy of the page image; DrawToBitmap then paints the picture box and
            // its child field controls over it, so the printout includes the filled-in field
            // content.
            Bitmap bitmap = new Bitmap(PdfForm.pbPDFImage.Image);

            LogSys.LogInfo(LogPrefix + "DrawToBitmap() calling...");
            // The target rectangle has the page image's size, which at 100% zoom is also the
            // picture box size.
            PdfForm.pbPDFImage.DrawToBitmap(bitmap, new Rectangle(0, 0, PdfForm.pbPDFImage.Image.Width, PdfForm.pbPDFImage.Image.Height));
            // Mono's DrawToBitmap leaves out child controls, so there the visible fields are drawn in
            // one by one.
            if (Type.GetType("Mono.Runtime") != null)
            {
                using (Graphics g = Graphics.FromImage(bitmap))
                {
                    foreach (Control field in PdfForm.pbPDFImage.Controls)
                    {
                        // Hidden fields are left off the printout.
                        if (!field.Visible) continue;
                        using (Bitmap fieldBitmap = new Bitmap(field.Width, field.Height))
                        {
                            field.DrawToBitmap(fieldBitmap, new Rectangle(0, 0, field.Width, field.Height));
                            // A field's Location is relative to the picture box, which matches
                            // bitmap coordinates, so each field lands where it sits on screen.
                            g.DrawImage(fieldBitmap, field.Location);
                        }
                    }
                }
            }
            LogSys.LogInfo(LogPrefix + "OK");

            LogSys.LogInfo(LogPrefix + "DrawImage calling...");
            // The page image is stretched to the printable area, which does not keep the aspect
            // ratio. Mono's printer graphics report no visible clip; the page bounds stand in there.
            RectangleF printArea = ev.Graphics.VisibleClipBounds;
            ev.Graphics.DrawImage(bitmap, printArea.IsEmpty ? (RectangleF)ev.PageBounds : printArea);
            // The page bitmap is released once it has been drawn onto the printer graphics.
            bitmap.Dispose();
            LogSys.LogInfo(LogPrefix + "OK");

            // With a range of 2 to 3, the first call prints page 2, requests another page and
            // moves to 3; the second call prints page 3 and stops the job.
            if (iCurentPrintedPage < iFinishPage)
            {
                ev.HasMorePages = true;
                iCurentPrintedPage++;
            }
            else
            {
                ev.HasMorePages = false;
            }

            LogSys.LogInfo(LogPrefix + "pd_PrintPage() end");
        }

        /// <summary>
        /// Shows "About" dialog.
        /// </summary>
        private void aboutToolStripMenuItem_Click(object sender, EventArgs e)
        {
            LogSys.LogInfo(LogPrefix + "aboutToolStripMenuItem_Click() start");

            // Modal dialog, disposed as soon as it closes.
            About about = new About();
            about.ShowDialog();
            about.Dispose();

            LogSys.LogInfo(LogPrefix + "aboutToolStripMenuItem_Click() end");
        }

        /// <summary>
        /// Handle dropping single or multiple files into main dialog.
        /// 1. Check if format is acceptable.
        /// 2. Open PDF file.
        /// 6. Store file name in registry.
        /// </summary>
        private void Main_DragDrop(object sender, DragEventArgs e)
        {
            LogSys.LogInfo(LogPrefix + "Main_DragDrop() start");

            string[] fileNames = null;

            try
            {
                // Only file drops are handled; any other dragged data does nothing.
                if (e.Data.GetDataPresent(DataFormats.FileDrop, false) == true)
                {
                    LogSys.LogInfo(LogPrefix + "GetDataPresent() returned true");
                    fileNames = (string[])e.Data.GetData(DataFormats.FileDrop);
                    // Every dropped file is loaded in turn, and each one replaces the previous
                    // document, so only the last stays open. Unsaved changes are offered for saving
                    // first, and cancelling keeps the current document.
                    if (!CheckAndSaveChanges(false)) return;
                    foreach (string fileName in fileNames)
                    {
                        // Each dropped path goes to LoadFile with no extension check.
                        LoadFile(fileName);
                        mruMenu.AddFile(fileName);
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception is shown; files after the one that failed are not loaded.
                LogSys.LogException("Main_DragDrop", ex);
                MessageBox.Show(ex.ToString());
            }

            LogSys.LogInfo(LogPrefix + "Main_DragDrop() end");
        }

        /// <summary>
        /// Handle entering mouse to main dialog window.
        /// </summary>
        private void Main_DragEnter(object sender, DragEventArgs e)
        {
            LogSys.LogInfo(LogPrefix + "Main_DragEnter() start");

            // Offering Copy shows the drop cursor; with DragDropEffects.None the DragDrop event
            // would not fire.
            if (e.Data.GetDataPresent(DataFormats.FileDrop))
            {
                e.Effect = DragDropEffects.Copy;
            }
            else
            {
                e.Effect = DragDropEffects.None;
            }

            LogSys.LogInfo(LogPrefix + "Main_DragEnter() end");
        }

        /// <summary>
        /// Marks Page Up (Keys.Prior) and Page Down (Keys.Next) as handled; other keys are left
        /// alone.
        /// </summary>
        private void cbZoom_KeyDown(object sender, KeyEventArgs e)
        {
            LogSys.LogInfo(LogPrefix + "cbZoom_KeyDown() start");

            if ((e.KeyCode == Keys.Prior) || (e.KeyCode == Keys.Next))
            {
                e.Handled = true;
            }

            LogSys.LogInfo(LogPrefix + "cbZoom_KeyDown() end");
        }

        private void Main_FormClosing(object sender, FormClosingEventArgs e)
        {
            LogSys.LogInfo(LogPrefix + "Main_FormClosing() start");

            // Layout is saved before the prompt, so it is stored even when closing is then
            // cancelled.
            ToolStripManager.SaveSettings(this);

            // e is null when the Close menu item calls this handler; a Cancel answer then simply
            // leaves the document open.
            if (!CheckAndSaveChanges(true))
                if ( e != null )
                    e.Cancel = true;

            LogSys.LogInfo(LogPrefix + "Main_FormClosing() end");
        }

        /// <summary>
        /// Returns true when the caller may go on: no document, no changes, or the user saved or
        /// discarded; returns false when the prompt or the save dialog is cancelled. With bClose
        /// true the document form is also closed, the work area hidden and the title reset, except
        /// after a cancel. Example: modified document, Yes, then Cancel in the save dialog returns
        /// false and nothing closes.
        /// </summary>
        private bool CheckAndSaveChanges(bool bClose)
        {
            if (PdfForm == null) return true;

            LogSys.LogInfo(LogPrefix + "CheckAndSaveChanges() start");

            if (PdfForm.DocumentWasModified)
            {
                // The prompt names the document by its FileName property.
                string msg = String.Format("The form in the {0} file has changed.\n\nDo you want to save changes?", PdfForm.FileName);

                switch( MessageBox.Show( this, 
                    msg, "PDF Form FIller", 
                    MessageBoxButtons.YesNoCancel, MessageBoxIcon.Warning))
                {
                    case DialogResult.Yes:
                        LogSys.LogInfo(LogPrefix + "User selected DialogResult.Yes");
                        // Saving from the prompt always goes through the save dialog, and
                        // cancelling it cancels the whole action.
                        if (!SaveDocument(true)) return false;
                        if (bClose)
                        {
                            PdfForm.Close();
                            splitContainerMainWindow.Visible = false;
                            SetAppHeader("");
                        }
                        return true;

                    case DialogResult.No:
                        LogSys.LogInfo(LogPrefix + "User selected DialogResult.No");
                        if (bClose)
                        {
                            PdfForm.Close();
                            splitContainerMainWindow.Visible = false;
                            SetAppHeader("");
                        }
                        return true;

                    case DialogResult.Cancel:
                        LogSys.LogInfo(LogPrefix + "User selected DialogResult.Cancel");
                        return false;
                }
            }

            // Reached when the document was not modified; with bClose false nothing changes and
            // the caller then loads its new file over it.
            LogSys.LogInfo(LogPrefix + "No unsaved changes, do close document.");
            if (bClose)
            {
                PdfForm.Close();
                splitContainerMainWindow.Visible = false;
                // The title loses the file name only when the document is closed.
                SetAppHeader("");
            }

            LogSys.LogInfo(LogPrefix + "CheckAndSaveChanges() end");
            return true;
        }

        /// <summary>
        /// Runs only when closing was not cancelled, and writes the recent list back for the next
        /// start's LoadFromRegistry.
        /// </summary>
        private void Main_FormClosed(object sender, FormClosedEventArgs e)
        {
            LogSys.LogInfo(LogPrefix + "Main_FormClosed() start");

            // save MRU files to registry
            mruMenu.SaveToRegistry();

            LogSys.LogInfo(LogPrefix + "Main_FormClosed() end");
        }

    #endregion

    #region Field-dependent toolbar state

        /// <summary>
        /// This function performs operations controlling activate button properties
        /// if the choosen control has been selected.
        /// </summary>
        /// <param number="control">Last selected control</param>
        public void ChangeControlDependentButtonsState( IPDFControlInterface control )
        {
            if (PdfForm == null) return;

            LogSys.LogInfo(LogPrefix + "ChangeControlDependentButtonsState() start");

            // Refills the default size combo first; for a control that is not a text box that
            // method returns without changing it.
            BindDefaultFontSizeCombobox(control);

            if (control != null)
            {
                LogSys.LogInfo(LogPrefix + "Contol is not null");

                // button "Reset Position" enabled if control position is changed from its default position
                toolStripButtonResetPosition.Enabled = control.OriginalPos != (control as Control).Location;
                // button "Reset Size" enabled if control size is changed from its default size
                toolStripButtonResetSize.Enabled = control.OriginalSize != (control as Control).Size;
                
                toolStripButtonDelete.Enabled = true;
                deletecontrolToolStripMenuItem.Enabled = true;

                resetPositionToolStripMenuItem.Enabled = true;
                resetSizeToolStripMenuItem.Enabled = true;

                // The lock button mirrors the field's own Locked flag.
                toolStripButtonLock.CheckState = (control.Locked ? CheckState.Checked : CheckState.Unchecked);
                toolStripButtonLock.Enabled = true;

                toolStripComboBoxTextBoxTypeNew.Enabled = true;

                if (control is PDFTextBox)
                {
                    LogSys.LogInfo(LogPrefix + "Control is PDFTextBox");
                    PDFTextBox textBox = control as PDFTextBox;

                    PanelFieldPropertiesEnable(true);

                    toolStripComboBoxFontSizeOfControlNew.Enabled = true;

                    // Exactly one alignment button is checked when the box's alignment is left,
                    // center or right.
                    toolStripButtonLeftNew.Checked = textBox.SelectionAlignment == HorizontalAlignment.Left;
                    toolStripButtonCenterNew.Checked = textBox.SelectionAlignment == HorizontalAlignment.Center;
                    toolStripButtonRightNew.Checked = textBox.SelectionAlignment == HorizontalAlignment.Right;

                    toolStripComboBoxTextBoxTypeNew.Enabled = true;

                    // The per-field size combo, vertical alignment buttons and type combo are then
                    // loaded from this box.
                    BindFontSizeCombobox(control);
                    BindDefaultFontSizeCombobox(control);
                    SelectVAlignment(textBox);
                    SelectType(textBox);
                }

                else
                {
                    // Any control that is not a text box is treated as a check box here, and the
                    // property panel is disabled.
                    LogSys.LogInfo(LogPrefix + "Control is PDFCheckBox");
                    PanelFieldPropertiesEnable(false);
                }
            }

            else //control is null
            {
                // With no selection every per-field tool is disabled.
                LogSys.LogInfo(LogPrefix + "Control is null");

                toolStripButtonLock.Enabled = false;
                toolStripButtonResetPosition.Enabled = false;
                toolStripButtonResetSize.Enabled = false;
                toolStripButtonDelete.Enabled = false;
                deletecontrolToolStripMenuItem.Enabled = false;
                resetPositionToolStripMenuItem.Enabled = false;
                resetSizeToolStripMenuItem.Enabled = false;
                PanelFieldPropertiesEnable(false);
            }

            // Lock-all state is synced whether or not a control is selected.
            toolStripButtonLockAll.Checked = PdfForm.LockedAllFields;
            lockAllControlsToolStripMenuItem.Checked = PdfForm.LockedAllFields;

            LogSys.LogInfo(LogPrefix + "ChangeControlDependentButtonsState() end");
        }

    /// <summary>
    /// Function for selecting apropriate mode from toolstrip drop down menu
    /// </summary>
    /// <param number="control">Currently selected control.</param>
    private void SelectType(PDFTextBox control)
        {
            LogSys.LogInfo(LogPrefix + "SelectType() start");

            int modeIndex = -1;

            if (control.DefaultMultiline.HasValue)
            {
                if (control.Multiline)
                {
                    LogSys.LogInfo(LogPrefix + "Control is Multi Line");
                    // FindString matches by prefix, ignoring case; the three item texts begin
                    // differently, so each finds one item.
                    modeIndex = toolStripComboBoxTextBoxTypeNew.FindString("Multi Line");
                }
                else
                {
                    LogSys.LogInfo(LogPrefix + "Control is Single Line");
                    modeIndex = toolStripComboBoxTextBoxTypeNew.FindString("Single Line");
                }
            }
            else
            {
                LogSys.LogInfo(LogPrefix + "Control is Auto");
                modeIndex = toolStripComboBoxTextBoxTypeNew.FindString("Auto");
            }

            bSetType = false;
            // When no item is found the previous selection is kept.
            if (modeIndex >= 0)
            {
                toolStripComboBoxTextBoxTypeNew.SelectedIndex = modeIndex;
            }
            bSetType = true;

            LogSys.LogInfo(LogPrefix + "SelectType() end");
        }

        /// <summary>
        /// Public; selects the first type item whose text starts with strItemName, ignoring case,
        /// and leaves the selection unchanged when none does.
        /// </summary>
        public void SetTypeByText(string strItemName)
        {
            LogSys.LogInfo(LogPrefix + "SetTypeByText(" + strItemName + ") start");

            int modeIndex = toolStripComboBoxTextBoxTypeNew.FindString(strItemName);

            bSetType = false;
            if ( modeIndex >= 0 )
            {
                toolStripComboBoxTextBoxTypeNew.SelectedIndex = modeIndex;
            }
            bSetType = true;

            LogSys.LogInfo(LogPrefix + "SetTypeByText() end");
        }

        /// <summary>
        /// Function for adjusting vertical align toolstrip button state
        /// </summary>
        /// <param number="control">Selected control.</param>
        private void SelectVAlignment(PDFTextBox control)
        {
            LogSys.LogInfo(LogPrefix + "SelectVAlignment() start");

            toolStripButtonVAlignTop.Enabled = !control.Multiline;
            toolStripButtonVAlignMiddle.Enabled = !control.Multiline;
            toolStripButtonVAlignBottom.Enabled = !control.Multiline;

            if (!control.Multiline)
            {
                bSetFontSize = false;

                // Exactly one button is checked when the box's vertical alignment is top, center
                // or bottom.
                toolStripButtonVAlignTop.Checked = control.vAlignment == PDFTextBox.VerticalAlignment.Top;
                toolStripButtonVAlignMiddle.Checked = control.vAlignment == PDFTextBox.VerticalAlignment.Center;
                toolStripButtonVAlignBottom.Checked = control.vAlignment == PDFTextBox.VerticalAlignment.Bottom;

                bSetFontSize = true;
            }

            LogSys.LogInfo(LogPrefix + "SelectVAlignment() end");
        }

        /// <summary>
        /// Procedure which fills the default font size combobox and selects the current page's default size
        /// </summary>
        /// <param number="control">Currently selected control</param>
        private void BindDefaultFontSizeCombobox(IPDFControlInterface control)
        {
            if (PdfForm == null) return;

            LogSys.LogInfo(LogPrefix + "BindDefaultFontSizeCombobox(control) start");

            if ((control != null) && (!(control is PDFTextBox)))
            {
                LogSys.LogInfo(LogPrefix + "Control is not PDFTextBox");
                return;
            }

            // A throwaway single-line box only serves as the argument for GetPossibleFontSizes.
            PDFTextBox textBox = new PDFTextBox();
            textBox.Multiline = false;

            toolStripComboBoxFontSizeNew.BeginUpdate();

            toolStripComboBoxFontSizeNew.Items.Clear();
            foreach (TextFont i in PDFTextBox.GetPossibleFontSizes(textBox))
            {
                toolStripComboBoxFontSizeNew.Items.Add(i);
            }

            // CurrentPage is 1-based, so page 1 reads index 0.
            float originalFontSize = PdfForm.PagesDefaultFontSize[PdfForm.CurrentPage - 1];
            // An exact match wins; otherwise the closest size below and above are compared,
            // assuming the list is in ascending order.
            TextFont tf = PDFTextBox.GetPossibleFontSizes(textBox).FirstOrDefault(f => f.Size == originalFontSize);
            if (tf == null)
            {
                TextFont tf1 = PDFTextBox.GetPossibleFontSizes(textBox).LastOrDefault(f => f.Size < originalFontSize);
                TextFont tf2 = PDFTextBox.GetPossibleFontSizes(textBox).FirstOrDefault(f => f.Size > originalFontSize);
                if (tf1 != null && tf2 != null)
                {
                    // A tie goes to the smaller size: with 12 and 14 listed, 13 selects 12, while
                    // 13.5 selects 14.
                    tf = (Math.Abs(tf1.Size - originalFontSize) > Math.Abs(tf2.Size - originalFontSize)) ? tf2 : tf1;
                }
                else if (tf1 == null && tf2 != null)
                {
                    tf = tf2;
                }
                else if (tf1 != null && tf2 == null)
                {
                    tf = tf1;
                }
            }

            // Cleared so the selection below is not applied to the document as a new default.
            bSetFontSize = false;
            List<TextFont> pfs = PDFTextBox.GetPossibleFontSizes(textBox);
            // Items were added in this same order, so the position in this list equals the combo
            // index.
            for (int i = 0; i < pfs.Count; i++)
            {
                if (pfs[i].Size == tf.Size)
                {
                    toolStripComboBoxFontSizeNew.SelectedIndex = i;
                    break;
                }
            }
            toolStripComboBoxFontSizeNew.EndUpdate();
            bSetFontSize = true;
            // Options menu items whose text equals the selected TextFont's string form are
            // checked; all others are unchecked.
            SetCheckedMenuItem(defaultFontSizeToolStripMenuItem.DropDownItems, toolStripComboBoxFontSizeNew.SelectedItem.ToString());

            LogSys.LogInfo(LogPrefix + "BindDefaultFontSizeCombobox() end");
        }

        /// <summary>
        /// Procedure which fills the default font size combobox and selects the application's default size
        /// </summary>
        private void BindDefaultFontSizeCombobox()
        {
            LogSys.LogInfo(LogPrefix + "BindDefaultFontSizeCombobox() start");

            PDFTextBox textBox = new PDFTextBox();
            textBox.Multiline = false;

            toolStripComboBoxFontSizeNew.BeginUpdate();

            toolStripComboBoxFontSizeNew.Items.Clear();
            foreach (TextFont i in PDFTextBox.GetPossibleFontSizes(textBox))
            {
                toolStripComboBoxFontSizeNew.Items.Add(i);
            }

            float originalFontSize = PDFTextBox.DefaultFontSize;
            TextFont tf = PDFTextBox.GetPossibleFontSizes(textBox).FirstOrDefault(f => f.Size == originalFontSize);
            if (tf == null)
            {
                TextFont tf1 = PDFTextBox.GetPossibleFontSizes(textBox).LastOrDefault(f => f.Size < originalFontSize);
                TextFont tf2 = PDFTextBox.GetPossibleFontSizes(textBox).FirstOrDefault(f => f.Size > originalFontSize);
                if (tf1 != null && tf2 != null)
                {
                    tf = (Math.Abs(tf1.Size - originalFontSize) > Math.Abs(tf2.Size - originalFontSize)) ? tf2 : tf1;
                }
                else if (tf1 == null && tf2 != null)
                {
                    tf = tf2;
                }
                else if (tf1 != null && tf2 == null)
                {
                    tf = tf1;
                }
            }

            bSetFontSize = false;
            List<TextFont> pfs = PDFTextBox.GetPossibleFontSizes(textBox);
            for (int i = 0; i < pfs.Count; i++)
            {
                if (pfs[i].Size == tf.Size)
                {
                    toolStripComboBoxFontSizeNew.SelectedIndex = i;
                    break;
                }
            }
            toolStripComboBoxFontSizeNew.EndUpdate();
            bSetFontSize = true;
            SetCheckedMenuItem(defaultFontSizeToolStripMenuItem.DropDownItems, toolStripComboBoxFontSizeNew.SelectedItem.ToString());

            LogSys.LogInfo(LogPrefix + "BindDefaultFontSizeCombobox() end");
        }

        /// <summary>
        /// Procedure which fills the font size combobox of the selected text box
        /// </summary>
        /// <param number="control">Currently selected control</param>
        private void BindFontSizeCombobox(IPDFControlInterface control)
        {
            LogSys.LogInfo(LogPrefix + "BindFontSizeCombobox() start");

            if (PdfForm == null) return;

            if ((control != null) && (!(control is PDFTextBox)))
            {
                return;
            }

            PDFTextBox textBox = new PDFTextBox();
            textBox.Multiline = false;

            toolStripComboBoxFontSizeOfControlNew.BeginUpdate();

            toolStripComboBoxFontSizeOfControlNew.Items.Clear();
            // Marker entry for "use the page default"; the change handler recognizes it by the
            // text "Default".
            TextFont ign = new TextFont();
            ign.Name = "Default";
            ign.Size = -1;
            toolStripComboBoxFontSizeOfControlNew.Items.Add(ign);
            foreach (TextFont i in PDFTextBox.GetPossibleFontSizes(textBox))
            {
                toolStripComboBoxFontSizeOfControlNew.Items.Add(i);
            }

            // The box's actual font size in points decides which item is selected.
            float originalFontSize = (control as PDFTextBox).Font.SizeInPoints;
            TextFont tf = PDFTextBox.GetPossibleFontSizes(textBox).FirstOrDefault(f => f.Size == originalFontSize);
            if (tf == null)
            {
                TextFont tf1 = PDFTextBox.GetPossibleFontSizes(textBox).LastOrDefault(f => f.Size < originalFontSize);
                TextFont tf2 = PDFTextBox.GetPossibleFontSizes(textBox).FirstOrDefault(f => f.Size > originalFontSize);
                if (tf1 != null && tf2 != null)
                {
                    tf = (Math.Abs(tf1.Size - originalFontSize) > Math.Abs(tf2.Size - originalFontSize)) ? tf2 : tf1;
                }
                else if (tf1 == null && tf2 != null)
                {
                    tf = tf2;
                }
                else if (tf1 != null && tf2 == null)
                {
                    tf = tf1;
                }
            }

            bSetFontSize = false;
            if ((control as PDFTextBox).UseDefaultFont)
            {
                toolStripComboBoxFontSizeOfControlNew.SelectedIndex = 0;
            }
            else
            {
                List<TextFont> pfs = PDFTextBox.GetPossibleFontSizes(textBox);
                for (int i = 0; i < pfs.Count; i++)
                {
                    if (pfs[i].Size == tf.Size)
                    {
                        // The +1 skips the "Default" entry: with sizes 8, 9, 10 and a 10 pt box, i
                        // is 2 and index 3 is selected.
                        toolStripComboBoxFontSizeOfControlNew.SelectedIndex = i + 1;
                        break;
                    }
                }
            }
            toolStripComboBoxFontSizeOfControlNew.EndUpdate();
            bSetFontSize = true;

            LogSys.LogInfo(LogPrefix + "BindFontSizeCombobox() end");
        }

    /// <summary>
    /// Easy to use function to uncheck all tool template buttons
    /// </summary>
    public void UncheckAllTemplateButtons()
        {
            LogSys.LogInfo(LogPrefix + "UncheckAllTemplateButtons() start");

            foreach (ToolStripItem template in toolStripEditTemplateTools.Items)
            {
                if (template is ToolStripButton)
                {
                    (template as ToolStripButton).CheckState = CheckState.Unchecked;
                }
            }

            LogSys.LogInfo(LogPrefix + "UncheckAllTemplateButtons() end");
        }

    #endregion

    #region Toolstrip & menu items events handlers

        /// <summary>
        /// Change zoom value on main panel toolbar
        /// </summary>
        private void toolStripComboBoxZoom_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Re-renders the page, then checks the View > Zoom item whose text equals the chosen
            // item; the texts match one to one, so exactly one is checked.
            LogSys.LogInfo(LogPrefix + "toolStripComboBoxZoom_SelectedIndexChanged() start");
            ScaleAllChildWindows();
            SetCheckedMenuItem(zoomToolStripMenuItem.DropDownItems, toolStripComboBoxZoom.SelectedItem.ToString());
            LogSys.LogInfo(LogPrefix + "toolStripComboBoxZoom_SelectedIndexChanged() end");
        }

        private void toolStripButtonDelete_Click(object sender, EventArgs e)
        {
            // Unchecks the template buttons, deletes the selected field through the document and
            // marks the document as modified.
            if (PdfForm == null) return;

            LogSys.LogInfo(LogPrefix + "toolStripButtonDelete_Click() start");

            // uncheck all template toolstrip buttons
            UncheckAllTemplateButtons();

            PdfForm.DeleteControl( PdfForm.SelectedControl as IPDFControlInterface );
            PdfForm.DocumentWasModified = true;

            LogSys.LogInfo(LogPrefix + "toolStripButtonDelete_Click() end");
        }

        private void toolStripButtonRestoreSize_Click(object sender, EventArgs e)
        {
            if (PdfForm == null) return;

            LogSys.LogInfo(LogPrefix + "toolStripButtonRestoreSize_Click() start");

            PdfForm.ResetSize();

            LogSys.LogInfo(LogPrefix + "toolStripButtonRestoreSize_Click() end");
        }

        private void toolStripButtonResetPosition_Click(object sender, EventArgs e)
        {
            if (PdfForm == null) return;

            LogSys.LogInfo(LogPrefix + "toolStripButtonResetPosition_Click() start");
            PdfForm.ResetPosition();
            LogSys.LogInfo(LogPrefix + "toolStripButtonResetPosition_Click() end");
        }

    private void toolStripButtonLock_Click(object sender, EventArgs e)
        {
            if (PdfForm == null) return;

            LogSys.LogInfo(LogPrefix + "toolStripButtonLock_Click() start");

            // Sends the inverse of the button's state: a checked button unlocks the field, an
            // unchecked one locks it. The button itself is not toggled here;
            // ChangeControlDependentButtonsState sets it from the field's Locked flag.
            PdfForm.LockField(!(toolStripButtonLock.CheckState == CheckState.Checked)); 

            LogSys.LogInfo(LogPrefix + "toolStripButtonLock_Click() end");
        }

        /// <summary>
        /// Uses in selecting default font modes
        /// </summary>
        private void toolStripComboBoxFontSize_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Applies a new default size only when the change came from the user, then moves the
            // Options menu check mark.
            if (PdfForm == null) return;

            LogSys.LogInfo(LogPrefix + "toolStripComboBoxFontSize_SelectedIndexChanged() start");

            if (bSetFontSize)
            {
                PdfForm.SetDefaultFontSize((toolStripComboBoxFontSizeNew.SelectedItem as TextFont).Size);
                SetCheckedMenuItem(defaultFontSizeToolStripMenuItem.DropDownItems, toolStripComboBoxFontSizeNew.SelectedItem.ToString());
            }
            // Set back to true here, so only the one event right after a code-side selection is
            // skipped.
            bSetFontSize = true;

            LogSys.LogInfo(LogPrefix + "toolStripComboBoxFontSize_SelectedIndexChanged() end");
        }

        /// <summary>
        /// Checks the item whose text (ToolStripItem.ToString returns Text) equals strKey and
        /// unchecks the rest. Both collections passed here hold only ToolStripMenuItem entries,
        /// which the cast needs.
        /// </summary>
        private void SetCheckedMenuItem(ToolStripItemCollection subItems, string strKey)
        {
            LogSys.LogInfo(LogPrefix + "SetCheckedMenuItem(" + strKey + ") start");
            foreach (ToolStripItem it in subItems)
            {
                if (it.ToString() == strKey)
                {
                    (it as ToolStripMenuItem).Checked = true;
                }
                else
                {
                    (it as ToolStripMenuItem).Checked = false;
                }
            }
            LogSys.LogInfo(LogPrefix + "SetCheckedMenuItem() end");
        }

        /// <summary>
        /// Function to apply changed font size on selected text box
        /// </summary>
        private void toolStripComboBoxFontSizeOfControl_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Applies the chosen size to the selected text box. "Default" takes the page's default
            // size, truncated to a whole number, and sets UseDefaultFont; any other entry uses its
            // leading number, for example "12 pt" gives 12. When the size comes out as 0, the
            // box's size is left alone but UseDefaultFont is still updated.
            if (PdfForm == null) return;

            LogSys.LogInfo(LogPrefix + "toolStripComboBoxFontSizeOfControl_SelectedIndexChanged() start");

            // BindFontSizeCombobox clears this flag while it selects an item, so that selection is
            // not written back to the field.
            if (!bSetFontSize) return;

            if (PdfForm.SelectedControl is PDFTextBox)
            {
                PDFTextBox selectedControl = PdfForm.SelectedControl as PDFTextBox;

                int fontSize = 0;
                // Reads the text of the combo that raised the event, not of the field.
                string strFontSize = ((ToolStripComboBox)sender).Text;
                if (strFontSize == "Default")
                {
                    fontSize = (int)PdfForm.PagesDefaultFontSize[PdfForm.CurrentPage - 1];
                    selectedControl.UseDefaultFont = true;
                }
                else
                {
                    // TryParse leaves fontSize at 0 when the text does not start with a number.
                    Int32.TryParse(strFontSize.Split(' ')[0], out fontSize);
                    selectedControl.UseDefaultFont = false;
                }

                if (fontSize != 0)
                {
                    selectedControl.SetFontSize(fontSize);
                }
            }

            bSetFontSize = true;
            LogSys.LogInfo(LogPrefix + "toolStripComboBoxFontSizeOfControl_SelectedIndexChanged() end");
        }

        /// <summary>
        /// True while the dropdown of either the default size combo or the zoom combo is open.
        /// </summary>
        public bool ToolStripComboExpanded()
        {
            LogSys.LogInfo(LogPrefix + "ToolStripComboExpanded() called");
            return (toolStripComboBoxFontSizeNew.IsOnDropDown || toolStripComboBoxZoom.IsOnDropDown);
        }

        /// <summary>
        /// Set current control horizontal align to left or restore default.
        /// </summary>
        private void toolStripButtonLeft_Click(object sender, EventArgs e)
        {
            if (PdfForm == null) return;

            LogSys.LogInfo(LogPrefix + "toolStripButtonLeft_Click() start");

            // The document applies the alignment to its selected text box.
            PdfForm.SetTextBoxHAlignment(HorizontalAlignment.Left);

            LogSys.LogInfo(LogPrefix + "toolStripButtonLeft_Click() end");
        }

        private void toolStripButtonCenter_Click(object sender, EventArgs e)
        {
            if (PdfForm == null) return;

            LogSys.LogInfo(LogPrefix + "toolStripButtonCenter_Click() start");
            PdfForm.SetTextBoxHAlignment(HorizontalAlignment.Center);
            LogSys.LogInfo(LogPrefix + "toolStripButtonCenter_Click() end");
        }

        private void toolStripButtonRight_Click(object sender, EventArgs e)
        {
            if (PdfForm == null) return;

            LogSys.LogInfo(LogPrefix + "toolStripButtonRight_Click() start");
            PdfForm.SetTextBoxHAlignment(HorizontalAlignment.Right);
            LogSys.LogInfo(LogPrefix + "toolStripButtonRight_Click() end");
        }

        private void toolStripComboBoxTextBoxType_SelectedIndexChanged(object sender, EventArgs e)
        {
            LogSys.LogInfo(LogPrefix + "toolStripComboBoxTextBoxType_SelectedIndexChanged() start");

            // Maps the chosen item to the text box mode: "Auto" to null, "Single Line" to false,
            // "Multi Line" to true.
            if (PdfForm == null) return;

            bool? newMultilineValue = null;

            switch (toolStripComboBoxTextBoxTypeNew.SelectedItem.ToString())
            {
                case "Auto":
                    newMultilineValue = null;
                    break;

                case "Single Line":
                    newMultilineValue = false;
                    break;

                case "Multi Line":
                    newMultilineValue = true;
                    break;
            }

            PdfForm.SetTextBoxType(newMultilineValue);

            // The box's current vertical alignment is applied again after its line mode has
            // changed.
            if( PdfForm.PDFSelectedControl is PDFTextBox )
                PdfForm.SetTextBoxVAlignment( ((PDFTextBox)PdfForm.PDFSelectedControl).vAlignment );

            LogSys.LogInfo(LogPrefix + "toolStripComboBoxTextBoxType_SelectedIndexChanged() end");
        }

        private void toolStripButtonLockAll_Click(object sender, EventArgs e)
        {
            if (PdfForm == null) return;

            LogSys.LogInfo(LogPrefix + "toolStripButtonLockAll_Click() start");
            // Flips lock-all on the document and mirrors the result on both the button and the
            // Options menu item, which share this handler.
            PdfForm.LockedAllFields = !PdfForm.LockedAllFields;
            toolStripButtonLockAll.Checked = PdfForm.LockedAllFields;
            lockAllControlsToolStripMenuItem.Checked = PdfForm.LockedAllFields;

            LogSys.LogInfo(LogPrefix + "toolStripButtonLockAll_Click() end");
        }

        private void toolStripButtonOpen_Click(object sender, EventArgs e)
        {
            LogSys.LogInfo(LogPrefix + "toolStripButtonOpen_Click() start");

            OpenPDF();

            LogSys.LogInfo(LogPrefix + "toolStripButtonOpen_Click() end");
        }

        private void toolStripButtonSave_Click(object sender, EventArgs e)
        {
            LogSys.LogInfo(LogPrefix + "toolStripButtonSave_Click() start");
            // The toolbar save button always shows the save dialog, like Save As.
            SavePDF(true);
            LogSys.LogInfo(LogPrefix + "toolStripButtonSave_Click() end");
        }

        private void toolStripButtonPrint_Click(object sender, EventArgs e)
        {
            LogSys.LogInfo(LogPrefix + "toolStripButtonPrint_Click() start");
            PrintPDF();
            LogSys.LogInfo(LogPrefix + "toolStripButtonPrint_Click() end");
        }

        private void Main_Deactivate(object sender, EventArgs e)
        {
            LogSys.LogInfo(LogPrefix + "Main_Deactivate() start");
            // The window counts as inactive while another window has focus.
            IsActive = false;
            LogSys.LogInfo(LogPrefix + "Main_Deactivate() end");
        }

        private void Main_Activated(object sender, EventArgs e)
        {
            LogSys.LogInfo(LogPrefix + "Main_Activated() start");
            IsActive = true;
            LogSys.LogInfo(LogPrefix + "Main_Activated() end");
        }

        private void menuMainMenu_MenuActivate(object sender, EventArgs e)
        {
            LogSys.LogInfo(LogPrefix + "menuMainMenu_MenuActivate() start");
            // An open main menu also counts as inactive, until MenuDeactivate.
            IsActive = false;
            LogSys.LogInfo(LogPrefix + "menuMainMenu_MenuActivate() end");
        }

        private void menuMainMenu_MenuDeactivate(object sender, EventArgs e)
        {
            LogSys.LogInfo(LogPrefix + "menuMainMenu_MenuDeactivate() start");
            IsActive = true;
            LogSys.LogInfo(LogPrefix + "menuMainMenu_MenuDeactivate() end");
        }

        private void deletecontrolToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (PdfForm == null) return;

            LogSys.LogInfo(LogPrefix + "deletecontrolToolStripMenuItem_Click() start");

            // Deletes only when a field is selected; the menu path does not touch the template
            // buttons.
            if (PdfForm.SelectedControl != null)
                PdfForm.DeleteControl(PdfForm.SelectedControl as IPDFControlInterface);

            LogSys.LogInfo(LogPrefix + "deletecontrolToolStripMenuItem_Click() end");
        }

        private void resetPositionToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (PdfForm == null) return;

            LogSys.LogInfo(LogPrefix + "resetPositionToolStripMenuItem_Click() start");

            PdfForm.ResetPosition();

            LogSys.LogInfo(LogPrefix + "resetPositionToolStripMenuItem_Click() end");
        }

        private void resetSizeToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (PdfForm == null) return;

            LogSys.LogInfo(LogPrefix + "resetSizeToolStripMenuItem_Click() start");
            PdfForm.ResetSize();
            LogSys.LogInfo(LogPrefix + "resetSizeToolStripMenuItem_Click() end");
        }

        /// <summary>
        /// Change zoom value according to choosen item number
        /// If item number not found do nothing
        /// </summary>
        private void ToolStripMenuItemZoom_Click(object sender, EventArgs e)
        {
            LogSys.LogInfo(LogPrefix + "ToolStripMenuItemZoom_Click() start");

            String str = sender.ToString();

            int itemNumber = 0;

            foreach (Object obj in toolStripComboBoxZoom.Items)
            {
                if (obj.ToString() == str)
                {
                    toolStripComboBoxZoom.SelectedIndex = itemNumber;
                    break;
                }
                itemNumber++;
            }

            LogSys.LogInfo(LogPrefix + "ToolStripMenuItemZoom_Click() end");
        }

        /// <summary>
        /// Change default font size according to choosen item number
        /// If item number not found do nothing
        /// </summary>
        private void ToolStripMenuItemDefaultFontSize_Click(object sender, EventArgs e)
        {
            LogSys.LogInfo(LogPrefix + "ToolStripMenuItemDefaultFontSize_Click() start");

            String str = sender.ToString();
            int itemNumber = 0;

            foreach (Object obj in toolStripComboBoxFontSizeNew.Items)
            {
                if (obj.ToString() == str)
                {
                    toolStripComboBoxFontSizeNew.SelectedIndex = itemNumber;
                    break;
                }
                itemNumber++;
            }

            LogSys.LogInfo(LogPrefix + "ToolStripMenuItemDefaultFontSize_Click() end");
        }

    /// <summary>
    /// Public and also called with null arguments after zooming and detection; it re-renders the
    /// document's current page whenever any item is selected, whichever one it is, and does nothing
    /// with an empty selection.
    /// </summary>
    public void lbPages_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (PdfForm == null) return;

            LogSys.LogInfo(LogPrefix + "lbPages_SelectedIndexChanged() start");

            if (lbPages.SelectedItems.Count > 0)
            {
                PdfForm.RenderPage(PdfForm.CurrentPage);
            }

            LogSys.LogInfo(LogPrefix + "lbPages_SelectedIndexChanged() end");
        }

    /// <summary>
    /// Primitive procedure to control availability of the field properties panel
    /// </summary>
    /// <param number="val">Enable or disable property panel</param>
    public void PanelFieldPropertiesEnable(bool val)
        {
            // The three property strips are always enabled or disabled together.
            LogSys.LogInfo(LogPrefix + "PanelFieldPropertiesEnable(" + val.ToString() + ") start");

            toolStripFontSize.Enabled = val;
            toolStripType.Enabled = val;
            toolStripAlignment.Enabled = val;

            LogSys.LogInfo(LogPrefix + "PanelFieldPropertiesEnable() end");
        }

        private void toolStripButtonVAlignTop_Click(object sender, EventArgs e)
        {
            if (PdfForm == null) return;

            LogSys.LogInfo(LogPrefix + "toolStripButtonVAlignTop_Click() start");
            // The document applies the vertical alignment to its selected text box.
            PdfForm.SetTextBoxVAlignment(PDFTextBox.VerticalAlignment.Top);
            LogSys.LogInfo(LogPrefix + "toolStripButtonVAlignTop_Click() end");
        }

        private void toolStripButtonVAlignMiddle_Click(object sender, EventArgs e)
        {
            if (PdfForm == null) return;

            LogSys.LogInfo(LogPrefix + "toolStripButtonVAlignMiddle_Click() start");
            PdfForm.SetTextBoxVAlignment(PDFTextBox.VerticalAlignment.Center);
            LogSys.LogInfo(LogPrefix + "toolStripButtonVAlignMiddle_Click() end");
        }

        private void toolStripButtonVAlignBottom_Click(object sender, EventArgs e)
        {
            if (PdfForm == null) return;

            LogSys.LogInfo(LogPrefix + "toolStripButtonVAlignBottom_Click() start");
            PdfForm.SetTextBoxVAlignment( PDFTextBox.VerticalAlignment.Bottom );
            LogSys.LogInfo(LogPrefix + "toolStripButtonVAlignBottom_Click() end");
        }

    private void closeToolStripMenuItem_Click(object sender, EventArgs e)
        {
            LogSys.LogInfo(LogPrefix + "closeToolStripMenuItem_Click() start");
            // Repaints first, then runs the closing logic with null arguments: layout is saved and
            // the document is closed after the save prompt, while the application stays open.
            this.Refresh();
            Main_FormClosing(null, null);
            LogSys.LogInfo(LogPrefix + "closeToolStripMenuItem_Click() end");
        }

        /// <summary>
        /// Catch shortcut handling (Page Up, Page Down, etc.).
        /// </summary>
        private void Main_KeyUp(object sender, KeyEventArgs e)
        {
            // With KeyPreview set in the designer, the form sees keys before the focused control.
            // Page Down and Page Up change pages, Escape clears the selection, and Tab moves the
            // selection among the current page's fields by TabIndex.
            if (PdfForm == null) return;

            LogSys.LogInfo(LogPrefix + "Main_KeyUp(" + e.KeyCode.ToString() + ") start");

            switch (e.KeyCode)
            {
                case Keys.Next:
                    PdfForm.NextPage();
                    break;

                case Keys.Prior:
                    PdfForm.PreviousePage();
                    break;

                case Keys.Escape:
                    if (PdfForm.SelectedControl != null)
                    {
                        PdfForm.SelectedControl = null;
                        // Repaints so the selection mark disappears.
                        PdfForm.pbPDFImage.Invalidate();
                    }
                    break;

                case Keys.Tab:
                    // With nothing selected, Tab first selects the first field; a page without
                    // fields stops here.
                    e.Handled = true;

                    if (PdfForm.SelectedControl == null) PdfForm.SelectFirstControl();
                    if (PdfForm.SelectedControl == null) return;

                    PdfForm.pbPDFImage.Invalidate();
                    // Only fields on the current page take part in Tab moves.
                    IEnumerable<IPDFControlInterface> CurrentPageControlCollection = PdfForm.ca.PageControlList(PdfForm.CurrentPage);
                    Control currentBiggest = PdfForm.SelectedControl;
                    Control currentBest = PdfForm.SelectedControl;

                    if (e.Shift)
                    {
                        LogSys.LogInfo(LogPrefix + "Tab backward");

                        // Shift+Tab picks the highest TabIndex below the selected one and wraps to
                        // the highest overall when none is lower. With indexes 1, 3, 5: from 3 it
                        // goes to 1, from 1 it wraps to 5.
                        int iSkip = -1;
                        foreach (IPDFControlInterface ia in CurrentPageControlCollection)
                        {
                            Control c = ia as Control;
                            if ((c.TabIndex < PdfForm.SelectedControl.TabIndex) && (iSkip == -1))
                            {
                                currentBest = c;
                                iSkip = c.TabIndex;
                            }
                            else if ((c.TabIndex < PdfForm.SelectedControl.TabIndex) && (iSkip != -1) && (c.TabIndex > iSkip))
                            {
                                currentBest = c;
                                iSkip = c.TabIndex;
                            }
                            else if (c.TabIndex > currentBiggest.TabIndex)
                            {
                                currentBiggest = c;
                            }
                        }
                        if (iSkip == -1)
                        {
                            PdfForm.SelectedControl = currentBiggest;
                        }
                        else
                        {
                            PdfForm.SelectedControl = currentBest;
                        }
                    }
                    else
                    {
                        LogSys.LogInfo(LogPrefix + "Tab forward");

                        // Tab picks the lowest TabIndex above the selected one and wraps to the
                        // lowest overall when none is higher. With indexes 1, 3, 5: from 1 it goes
                        // to 3, from 5 it wraps to 1.
                        int iSkip = -1;
                        foreach (IPDFControlInterface ia in CurrentPageControlCollection)
                        {
                            Control c = ia as Control;
                            if ((c.TabIndex > PdfForm.SelectedControl.TabIndex) && (iSkip == -1))
                            {
                                currentBest = c;
                                iSkip = c.TabIndex;
                            }
                            else if ((c.TabIndex > PdfForm.SelectedControl.TabIndex) && (iSkip != -1) && (c.TabIndex < iSkip))
                            {
                                currentBest = c;
                                iSkip = c.TabIndex;
                            }
                            else if (c.TabIndex < currentBiggest.TabIndex)
                            {
                                currentBiggest = c;
                            }
                        }
                        if (iSkip == -1)
                        {
                            PdfForm.SelectedControl = currentBiggest;
                        }
                        else
                        {
                            PdfForm.SelectedControl = currentBest;
                        }
                    }
                    // Repaints so the new selection is drawn.
                    PdfForm.pbPDFImage.Invalidate();

                    break;
            }

            LogSys.LogInfo(LogPrefix + "Main_KeyUp() end");
        }

    private void toolStripButtonAutoDetectAllFields_Click(object sender, EventArgs e)
        {
            if (PdfForm == null) return;

            LogSys.LogInfo(LogPrefix + "toolStripButtonAutoDetectAllFields_Click() start");
            // Runs detection for the current page only, on the UI thread, then adds whatever the
            // list holds afterwards with bAddJustToList false.
            autoDetectedControls.Clear();
            PdfForm.DetectAllFieldsNew(PdfForm.CurrentPage);

            // DO ADD AUTODETECTED CONTROLS
            DoAddAutodetectedControls(false);

            // The message appears whether or not any field was found.
            MessageBox.Show(this, "Auto-detection complete!");
            LogSys.LogInfo(LogPrefix + "toolStripButtonAutoDetectAllFields_Click() end");
        }

        private void toolStripButtonPageUp_Click(object sender, EventArgs e)
        {
            if (PdfForm == null) return;

            LogSys.LogInfo(LogPrefix + "toolStripButtonPageUp_Click() start");
            // Page Up button and the Prior key both go to the previous page.
            PdfForm.PreviousePage();
            LogSys.LogInfo(LogPrefix + "toolStripButtonPageUp_Click() end");
        }

        private void toolStripButtonPageDown_Click(object sender, EventArgs e)
        {
            if (PdfForm == null) return;

            LogSys.LogInfo(LogPrefix + "toolStripButtonPageDown_Click() start");
            PdfForm.NextPage();
            LogSys.LogInfo(LogPrefix + "toolStripButtonPageDown_Click() end");
        }

        private void reportProblemToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Starts a helper program from the application's own folder, passing this executable's
            // path after -a.
            string strPath = Path.GetDirectoryName(Application.ExecutablePath);
            System.Diagnostics.ProcessStartInfo psi = new System.Diagnostics.ProcessStartInfo(strPath + @"\LogSysServer.exe");
            psi.Arguments = "-a \"" + Application.ExecutablePath + "\"";
            psi.CreateNoWindow = false;
            System.Diagnostics.Process.Start(psi);
        }

        private void enableLoggingToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The menu text doubles as the state: "&Enable Logging" means logging is off, so a
            // click turns it on; UpdateLoggingMenu then rewrites the text from the logger's actual
            // state.
            if (enableLoggingToolStripMenuItem.Text == "&Enable Logging")
                LogSys.SetEnableLogging(true);
            else
                LogSys.SetEnableLogging(false);
            UpdateLoggingMenu();
        }

        /// <summary>
        /// Main_Load calls this too, which replaces the designer's initial menu text.
        /// </summary>
        private void UpdateLoggingMenu()
        {
            if (LogSys.GetEnableLogging())
            {
                enableLoggingToolStripMenuItem.Text = "&Disable Logging";
            }
            else
            {
                enableLoggingToolStripMenuItem.Text = "&Enable Logging";
            }
        }

        private void saveToolStripMenuItem1_Click(object sender, EventArgs e)
        {
            // Save writes back to the loaded path without asking.
            SavePDF( false );
        }

        /// <summary>
        /// Sends the running assembly's version to the updater. A non-empty answer names a newer
        /// release; on Yes the updater returns a program path to start, and the application exits
        /// once that program has started.
        /// </summary>
        private void checkForUpdateToolStripMenuItem_Click(object sender, EventArgs e)
        {
            LogSys.LogInfo("checkForUpdateToolStripMenuItem_Click() start");
            this.Refresh();

            String strCurrentVersion = System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString();
            LogSys.LogInfo("Checking For Update Current Version: {0}", strCurrentVersion);
            try
            {
                string strProductName = "BBPDFFormFiller";

                Taltebex.CheckForUpdate.Updater iUpdater = new Taltebex.CheckForUpdate.Updater();

                Taltebex.CheckForUpdate.ProductInfoStruct strProduct = new Taltebex.CheckForUpdate.ProductInfoStruct();
                strProduct.strProductName = strProductName;
                strProduct.strCurrentVersion = strCurrentVersion;
                strProduct.strLicenceMode = "";
                strProduct.strOwnerName = "";
                strProduct.strLicenceKey = "";
                strProduct.strUserEmail = "";
                strProduct.strPathToRegistry = "";
                iUpdater.SetProductInfo(strProduct);

                iUpdater.SetHostForUpdate(Taltebex.CheckForUpdate.UpdatesURL.UAU_TaltebexBuild);

                string strRet = "";
                iUpdater.CheckForUpdateAvailable(ref strRet, strProduct.strCurrentVersion, strProductName, "");
                // An empty answer means the running version is current.
                if (strRet != "")
                {
                    string message = String.Format("Your version is no longer supported. Please upgrade to {0} release.\r\n\r\nDo you want to update now?", strRet);
                    if (MessageBox.Show(message, "New Version Available", MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.Yes)
                    {
                        string strStartProgramPath = iUpdater.LaunchCheckForUpdate(strProductName);
                        // An empty path means the update dialog was cancelled: there is nothing to start.
                        if (strStartProgramPath == "") return;

                        System.Diagnostics.Process p = new System.Diagnostics.Process();
                        p.StartInfo.FileName = strStartProgramPath;
                        p.StartInfo.CreateNoWindow = true;

                        if (!p.Start())
                        {
                            MessageBox.Show("Couldn't launch the program", "Warning");
                        }
                        else
                        {
                            // Application.Exit raises FormClosing, so the unsaved-changes prompt
                            // in Main_FormClosing still runs.
                            System.Windows.Forms.Application.Exit();
                        }
                    }
                }
                else
                {
                    MessageBox.Show(this, "Your version is up to date.", "Message", MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
            }
            catch (Exception ex2)
            {
                // Any updater exception is logged and its message shown; the application keeps
                // running.
                LogSys.LogException(ex2);
                MessageBox.Show(this, ex2.Message, "Check for Update", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            LogSys.LogInfo("checkForUpdateToolStripMenuItem_Click() end");
        }

        private void clearAllToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (PdfForm == null) return;

            // Every text box in the document's control list is emptied, whatever page it is on;
            // check boxes keep their state.
            foreach (IPDFControlInterface ca in PdfForm.ca.listControls)
            {
                if (ca is PDFTextBox)
                {
                    (ca as PDFTextBox).Text = "";
                }
            }
        }

        private void toolLookForControlsUnderMouse_Click(object sender, EventArgs e)
        {
            // Only the check state changes here; the button is public.
            toolLookForControlsUnderMouse.Checked = !toolLookForControlsUnderMouse.Checked;
        }

        private void toolAddBox_Click(object sender, EventArgs e)
        {
            if (PdfForm == null) return;

            // A 200 by 40 box centered in the document panel: for an 800 by 600 panel the
            // rectangle starts at (300, 280). It goes to the current page.
            Rectangle rect = new Rectangle(splitContainerMainWindow.Panel2.Width / 2 - 100,
                splitContainerMainWindow.Panel2.Height / 2 - 20,
                200, 40);

            // Passed by ref, so DoAddControl may adjust the rectangle.
            PdfForm.DoAddControl(PdfForm.CurrentPage, ref rect, false);
        }

        private void autoDetectOnLoadToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // LoadFile reads this check state to decide whether to run detection.
            autoDetectOnLoadToolStripMenuItem.Checked = !autoDetectOnLoadToolStripMenuItem.Checked;
        }
    #endregion

    #region Reporting crashes / MRU

        /// <summary>
        /// Created in the constructor; null if start-up failed before that point.
        /// </summary>
        protected MruStripMenuInline mruMenu;

        /// <summary>
        /// Base registry path; the constructor appends a subkey for the recent-file list.
        /// </summary>
        private static string mruRegKey = "SOFTWARE\\Taltebex Software\\PDF Form Filler";

        #endregion // Reporting crashes / MRU

    }
}
