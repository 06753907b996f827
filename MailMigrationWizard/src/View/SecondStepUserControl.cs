/*
 * Hosts the migration options panel and, once a run starts, swaps it for a report panel that shows
 * progress for each source file. StartConversion checks the controls and copies their values into
 * public fields and an ExportInfo. It then starts a new SecondStepPresenter's Export on a
 * background thread, passing the files chosen earlier. While that runs, the presenter calls back
 * into the public row methods. Each method re-enters itself on the UI thread through Invoke before
 * touching the grid, so rows move from In Progress to a final status such as Skipped, Stopped or
 * Error.
 */
using System;
using System.Data;
using System.Drawing;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using MailMigrationWizard.Presenter;
using SysFramework.Tools;

namespace MailMigrationWizard.View
{
    /// <summary>
    /// Second step: the migration options for the files chosen in the first step, then the run
    /// and its report.
    /// </summary>
    public class SecondStepUserControl : UserControl
    {
        #region Declaration
        string CLASS_NAME = "SecondStepUserControl";
        public static log4net.ILog m_objLogFile = log4net.LogManager.GetLogger("SecondStepUserControl");

        /// <summary>
        /// Rows holding this exact text are the pending ones; the count, error and stop methods all
        /// match on it.
        /// </summary>
        const string STATUS_IN_PROGRESS = "In Progress";

        public MainForm m_objMainForm = null;
        /// <summary>
        /// Set by the constructor and also turned on at each run when the main form is a demo, so
        /// once true it stays true.
        /// </summary>
        public bool m_IsDemoVersion = false;
        public DataTable m_objSelNSFDataTable = null;
        /// <summary>
        /// StartConversion replaces this, m_objExportInfo and the option fields below at every run.
        /// Before the first run they hold the defaults shown.
        /// </summary>
        public FilterOptions m_objFilterOptions = null;
        public ExportInfo m_objExportInfo = null;
        public bool m_IsMaintainFoldHierarchy = true;
        public bool m_ContactNsfCreate = false;
        public bool m_ISDominoMailBoxSelected = false;
        public string m_DominoServerName = "";
        public string m_DominoClientPassword = "";
        public ExpReport m_objExpReport = null;
        public SecondStepPresenter m_objPresenter = null;

        public CheckBox chkMail, chkContact, chkCalendar, chkTask, chkJournal, chkNote;
        public CheckBox chkEmailDate, chkCalendarDate, chkTaskDate, chkJournalDate, chkContactDate;
        public DateTimePicker dtpEmailFrom, dtpEmailTo, dtpCalFrom, dtpCalTo, dtpTaskFrom, dtpTaskTo, dtpJournalFrom, dtpJournalTo, dtpContactFrom, dtpContactTo;
        public CheckBox chkExcludeDeleted, chkMaintainHierarchy, chkSeparateContactNsf, chkDominoMailbox;
        public TextBox txtDominoServer, txtDominoPassword, txtDestination;
        public Button btnBrowse, btnConvert, btnOk, btnStop, btnSaveReport;
        Panel m_pnlOptions, m_pnlReport;
        /// <summary>
        /// Vertical cursor for the options layout. It starts 10 pixels down and NextLine moves it
        /// 30 pixels, so row n sits at 10 + 30·n.
        /// </summary>
        int m_iTop = 10;
        #endregion

        /// <summary>
        /// The chosen-files table is kept unchanged and handed to the export thread at each run.
        /// </summary>
        public SecondStepUserControl(MainForm p_objMainForm, DataTable p_objSelNSFDataTable, bool p_IsDemoVersion)
        {
            m_objMainForm = p_objMainForm;
            m_objSelNSFDataTable = p_objSelNSFDataTable;
            m_IsDemoVersion = p_IsDemoVersion;

            // Controls are placed in the order below, and each helper uses the current m_iTop, so
            // moving a call moves its control to another row.
            m_pnlOptions = new Panel { Dock = DockStyle.Fill, AutoScroll = true };
            AddLabel("Item types:");
            // The six item types share one row, 120 pixels apart starting from left 20.
            chkMail = AddCheckBox("Mails", 20, true);
            chkContact = AddCheckBox("Contacts", 140, true);
            chkCalendar = AddCheckBox("Calendars", 260, true);
            chkTask = AddCheckBox("Tasks", 380, true);
            chkJournal = AddCheckBox("Journals", 500, true);
            chkNote = AddCheckBox("Notes", 620, true);
            NextLine();
            AddLabel("Date ranges (From - To):");
            // AddDateRow advances the cursor itself, so the date rows need no NextLine between
            // them.
            chkEmailDate = AddDateRow("Mails", out dtpEmailFrom, out dtpEmailTo);
            chkCalendarDate = AddDateRow("Calendars", out dtpCalFrom, out dtpCalTo);
            chkTaskDate = AddDateRow("Tasks", out dtpTaskFrom, out dtpTaskTo);
            chkJournalDate = AddDateRow("Journals", out dtpJournalFrom, out dtpJournalTo);
            chkContactDate = AddDateRow("Contacts", out dtpContactFrom, out dtpContactTo);
            // Lands on the row right after the last date row, for the same reason.
            chkExcludeDeleted = AddCheckBox("Exclude deleted items", 20, false);
            NextLine();
            chkMaintainHierarchy = AddCheckBox("Maintain folder hierarchy", 20, true);
            NextLine();
            chkSeparateContactNsf = AddCheckBox("Create a separate NSF for contacts", 20, false);
            NextLine();
            chkDominoMailbox = AddCheckBox("Migrate to a Domino server mailbox", 20, false);
            NextLine();
            AddText("Domino server:", 40);
            txtDominoServer = AddTextBox(180, 260);
            NextLine();
            AddText("Password:", 40);
            txtDominoPassword = AddTextBox(180, 260);
            // Masks the typed password on screen; StartConversion reads it exactly as typed,
            // without trimming.
            txtDominoPassword.UseSystemPasswordChar = true;
            NextLine();
            AddText("Destination folder:", 20);
            txtDestination = AddTextBox(180, 420);
            btnBrowse = AddButton("Browse...", 610);
            NextLine();
            btnConvert = AddButton("Convert", 20);

            m_objExpReport = new ExpReport { Dock = DockStyle.Fill };
            btnStop = new Button { Text = "Stop", Width = 110 };
            btnSaveReport = new Button { Text = "Save Report", Width = 110, Visible = false };
            btnOk = new Button { Text = "OK", Width = 110, Enabled = false };
            // Right-to-left flow puts the first control, OK, at the far right, then Save Report,
            // then Stop.
            FlowLayoutPanel objButtons = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 36, FlowDirection = FlowDirection.RightToLeft };
            objButtons.Controls.AddRange(new Control[] { btnOk, btnSaveReport, btnStop });
            // Hidden until a run starts. It and the options panel both fill the control, and only
            // one is visible at a time.
            m_pnlReport = new Panel { Dock = DockStyle.Fill, Visible = false };
            m_pnlReport.Controls.Add(m_objExpReport);
            m_pnlReport.Controls.Add(objButtons);

            btnBrowse.Click += new EventHandler(btnBrowse_Click);
            btnConvert.Click += new EventHandler(btnConvert_Click);
            btnStop.Click += new EventHandler(btnStop_Click);
            btnOk.Click += new EventHandler(btnOk_Click);
            btnSaveReport.Click += new EventHandler(btnSaveReport_Click);

            Controls.Add(m_pnlOptions);
            Controls.Add(m_pnlReport);
        }

        #region Layout helpers
        private void NextLine()
        {
            m_iTop += 30;
        }

        /// <summary>
        /// Section headings sit at left 10, a little left of the controls at 20, and take a row to
        /// themselves.
        /// </summary>
        private void AddLabel(string p_strText)
        {
            AddText(p_strText, 10);
            NextLine();
        }

        private void AddText(string p_strText, int p_iLeft)
        {
            // Placed three pixels below m_iTop so the text lines up with the check boxes and text
            // boxes on the same row.
            m_pnlOptions.Controls.Add(new Label { Text = p_strText, Left = p_iLeft, Top = m_iTop + 3, AutoSize = true });
        }

        private CheckBox AddCheckBox(string p_strText, int p_iLeft, bool p_bChecked)
        {
            CheckBox objCheckBox = new CheckBox { Text = p_strText, Left = p_iLeft, Top = m_iTop, Width = 300, AutoSize = true, Checked = p_bChecked };
            m_pnlOptions.Controls.Add(objCheckBox);
            return objCheckBox;
        }

        private TextBox AddTextBox(int p_iLeft, int p_iWidth)
        {
            TextBox objTextBox = new TextBox { Left = p_iLeft, Top = m_iTop, Width = p_iWidth };
            m_pnlOptions.Controls.Add(objTextBox);
            return objTextBox;
        }

        private Button AddButton(string p_strText, int p_iLeft)
        {
            Button objButton = new Button { Text = p_strText, Left = p_iLeft, Top = m_iTop, Width = 110 };
            m_pnlOptions.Controls.Add(objButton);
            return objButton;
        }

        private CheckBox AddDateRow(string p_strText, out DateTimePicker p_objFrom, out DateTimePicker p_objTo)
        {
            CheckBox objCheckBox = AddCheckBox(p_strText, 20, false);
            // Fixed at 150 pixels so the check box ends before the From picker, which starts at
            // 180.
            objCheckBox.AutoSize = false;
            objCheckBox.Width = 150;
            // Both pickers share the check box's row: From at 180 and To at 400, each 200 wide.
            p_objFrom = new DateTimePicker { Left = 180, Top = m_iTop, Width = 200, Format = DateTimePickerFormat.Short };
            p_objTo = new DateTimePicker { Left = 400, Top = m_iTop, Width = 200, Format = DateTimePickerFormat.Short };
            m_pnlOptions.Controls.Add(p_objFrom);
            m_pnlOptions.Controls.Add(p_objTo);
            NextLine();
            return objCheckBox;
        }
        #endregion

        #region Events
        private void btnBrowse_Click(object sender, EventArgs e)
        {
            try
            {
                using (FolderBrowserDialog objDialog = new FolderBrowserDialog())
                {
                    // Cancelling the dialog leaves the current destination text unchanged.
                    if (objDialog.ShowDialog(this) == DialogResult.OK)
                        txtDestination.Text = objDialog.SelectedPath;
                }
            }
            catch (Exception ex)
            {
                m_objLogFile.Error(CLASS_NAME + "->btnBrowse_Click(): ", ex);
            }
        }

        private void btnConvert_Click(object sender, EventArgs e)
        {
            try
            {
                // The returned flag is not needed here, because on invalid options StartConversion
                // has already shown the message.
                StartConversion();
            }
            catch (Exception ex)
            {
                m_objLogFile.Error(CLASS_NAME + "->btnConvert_Click(): ", ex);
            }
        }

        private void btnStop_Click(object sender, EventArgs e)
        {
            // The presenter is null before the first run, so Stop does nothing then.
            if (m_objPresenter != null)
                m_objPresenter.StopExportProcess();
        }

        /// <summary>
        /// The run is over: OK goes back to the first step, as Home does.
        /// </summary>
        private void btnOk_Click(object sender, EventArgs e)
        {
            m_objMainForm.HomeToolStripBtn.PerformClick();
        }

        private void btnSaveReport_Click(object sender, EventArgs e)
        {
            // The presenter exists only after StartConversion has run at least once.
            if (m_objPresenter != null)
                m_objPresenter.CreateExportReport();
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// Checks the options, copies them into the fields the presenter reads, shows the report and
        /// runs the export on a worker thread. Returns false, having said why, when an option is
        /// not valid.
        /// </summary>
        public bool StartConversion()
        {
            // Validation runs before anything changes, so a rejected start leaves the fields, grid
            // and panels as they were.
            string strMessage = ValidateOptions();
            if (strMessage != null)
            {
                SysUtil.ShowAlert(ResourceFile.APP_NAME, strMessage, Choice.OK, IconType.Information);
                return false;
            }

            m_objFilterOptions = new FilterOptions();
            m_objFilterOptions.MailSelected = chkMail.Checked;
            m_objFilterOptions.ContactSelected = chkContact.Checked;
            m_objFilterOptions.CalendarSelected = chkCalendar.Checked;
            m_objFilterOptions.TaskSelected = chkTask.Checked;
            m_objFilterOptions.JournalSelected = chkJournal.Checked;
            m_objFilterOptions.NoteSelected = chkNote.Checked;
            m_objFilterOptions.ExcludeDeltedItems = chkExcludeDeleted.Checked;
            m_objFilterOptions.EmailDateFilter = chkEmailDate.Checked;
            // From values use the start of the chosen day and To values its last second, so both
            // end days are included.
            m_objFilterOptions.EmailFrom = dtpEmailFrom.Value.Date;
            m_objFilterOptions.EmailTo = EndOfDay(dtpEmailTo);
            m_objFilterOptions.CalendarDateFilter = chkCalendarDate.Checked;
            m_objFilterOptions.CalFrom = dtpCalFrom.Value.Date;
            m_objFilterOptions.CalTo = EndOfDay(dtpCalTo);
            m_objFilterOptions.TaskDateFilter = chkTaskDate.Checked;
            m_objFilterOptions.TaskFrom = dtpTaskFrom.Value.Date;
            m_objFilterOptions.TaskTo = EndOfDay(dtpTaskTo);
            m_objFilterOptions.JournalDateFilter = chkJournalDate.Checked;
            m_objFilterOptions.JournalFrom = dtpJournalFrom.Value.Date;
            m_objFilterOptions.JournalTo = EndOfDay(dtpJournalTo);
            m_objFilterOptions.ContactDateFilter = chkContactDate.Checked;
            m_objFilterOptions.ContactFrom = dtpContactFrom.Value.Date;
            m_objFilterOptions.ContactTo = EndOfDay(dtpContactTo);

            m_IsMaintainFoldHierarchy = chkMaintainHierarchy.Checked;
            m_ContactNsfCreate = chkSeparateContactNsf.Checked;
            m_ISDominoMailBoxSelected = chkDominoMailbox.Checked;
            m_DominoServerName = txtDominoServer.Text.Trim();
            m_DominoClientPassword = txtDominoPassword.Text;
            m_IsDemoVersion = m_IsDemoVersion || m_objMainForm.m_IsDemoVersion;

            m_objExportInfo = new ExportInfo();
            m_objExportInfo.DestFolderPath = txtDestination.Text.Trim();
            // Every run writes NSF output through the NSF writer; only the destination, filters
            // and server details come from the controls.
            m_objExportInfo.ExpAs = ExportAS.NSF;
            m_objExportInfo.WriterName = WriterNames.NSFWriter;
            m_objExportInfo.ExportFilterOptions = m_objFilterOptions;
            m_objExportInfo.DominoServerName = m_DominoServerName;
            m_objExportInfo.DominoClientPassword = m_DominoClientPassword;

            // Clears the previous run's rows and progress, and resets the buttons: Stop usable,
            // Save Report hidden and OK disabled.
            m_objExpReport.dtGrdVwFinalReport.Rows.Clear();
            m_objExpReport.FinalProgress.Value = 0;
            m_objExpReport.lblPercent.Text = "0 %";
            btnStop.Visible = true;
            btnStop.Enabled = true;
            btnSaveReport.Visible = false;
            btnOk.Enabled = false;
            m_pnlOptions.Visible = false;
            m_pnlReport.Visible = true;

            // A fresh presenter for each run: its file counter is never reset.
            m_objPresenter = new SecondStepPresenter(this);
            // Export receives the DataTable of chosen files as its object argument. Start returns
            // at once while the export continues on the thread.
            Thread objThread = new Thread(new ParameterizedThreadStart(m_objPresenter.Export));
            // A background thread does not keep the process alive once the application's
            // foreground threads end.
            objThread.IsBackground = true;
            objThread.Start(m_objSelNSFDataTable);
            return true;
        }

        /// <summary>
        /// Adds the report row of a file when its migration starts.
        /// </summary>
        public void addInitialRow(string p_strFilePath)
        {
            // When called from the export thread, Invoke re-runs this method on the UI thread and
            // waits for it, so the row exists before the worker goes on.
            if (InvokeRequired)
            {
                Invoke(new Action<string>(addInitialRow), p_strFilePath);
                return;
            }
            // Ten values in ExpReport's column order: the path, zero for each of the six item
            // counts, empty size and duration, and the pending status.
            m_objExpReport.dtGrdVwFinalReport.Rows.Add(p_strFilePath, 0, 0, 0, 0, 0, 0, "", "", STATUS_IN_PROGRESS);
        }

        /// <summary>
        /// Marks the row of a file skipped as damaged.
        /// </summary>
        public void addSkipFileRow(string p_strFilePath)
        {
            if (InvokeRequired)
            {
                Invoke(new Action<string>(addSkipFileRow), p_strFilePath);
                return;
            }
            // SetStatus also adds a row when the file never got one.
            SetStatus(p_strFilePath, "Skipped");
        }

        /// <summary>
        /// Returns the number of rows not yet in a final state.
        /// </summary>
        public int checkDataGridStatus()
        {
            if (InvokeRequired)
                return (int)Invoke(new Func<int>(checkDataGridStatus));
            int iPending = 0;
            foreach (DataGridViewRow objRow in m_objExpReport.dtGrdVwFinalReport.Rows)
            {
                // Equals on the constant is true only for a cell holding that same string, so
                // empty cells are not counted.
                if (STATUS_IN_PROGRESS.Equals(objRow.Cells["FinalReportStatus"].Value))
                    iPending++;
            }
            return iPending;
        }

        /// <summary>
        /// Marks every row not yet in a final state as an error.
        /// </summary>
        public void UpdatePendingRowsToError()
        {
            if (InvokeRequired)
            {
                Invoke(new Action(UpdatePendingRowsToError));
                return;
            }
            // Changes only pending rows; rows with any other status keep it.
            foreach (DataGridViewRow objRow in m_objExpReport.dtGrdVwFinalReport.Rows)
            {
                if (STATUS_IN_PROGRESS.Equals(objRow.Cells["FinalReportStatus"].Value))
                    objRow.Cells["FinalReportStatus"].Value = "Error";
            }
        }

        /// <summary>
        /// Marks the row of the file in progress as stopped.
        /// </summary>
        public void UpdateStoppedMailboxStatus(string p_strFilePath)
        {
            if (InvokeRequired)
            {
                Invoke(new Action<string>(UpdateStoppedMailboxStatus), p_strFilePath);
                return;
            }
            foreach (DataGridViewRow objRow in m_objExpReport.dtGrdVwFinalReport.Rows)
            {
                // Both conditions must hold, so a file whose row already has a final status keeps
                // it. p_strFilePath must not be null, because Equals is called on it.
                if (p_strFilePath.Equals(objRow.Cells["FinalRepFilePath"].Value) && STATUS_IN_PROGRESS.Equals(objRow.Cells["FinalReportStatus"].Value))
                    objRow.Cells["FinalReportStatus"].Value = "Stopped";
            }
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// Returns the message for the first option that is not valid, or null.
        /// </summary>
        private string ValidateOptions()
        {
            // The checks run in this order, and only the first failure is reported.
            if (!(chkMail.Checked || chkContact.Checked || chkCalendar.Checked || chkTask.Checked || chkJournal.Checked || chkNote.Checked))
                return ResourceFile.SELECT_ATLEAST_ONE_OPTION;
            // Only the dates are compared, so From and To on the same day pass.
            if (chkEmailDate.Checked && dtpEmailFrom.Value.Date > dtpEmailTo.Value.Date)
                return ResourceFile.INVALID_EMAIL_FILTER;
            if (chkCalendarDate.Checked && dtpCalFrom.Value.Date > dtpCalTo.Value.Date)
                return ResourceFile.INVALID_CALENDAR_FILTER;
            if (chkTaskDate.Checked && dtpTaskFrom.Value.Date > dtpTaskTo.Value.Date)
                return ResourceFile.INVALID_TASK_FILTER;
            if (chkJournalDate.Checked && dtpJournalFrom.Value.Date > dtpJournalTo.Value.Date)
                return ResourceFile.INVALID_JOURNAL_FILTER;
            if (chkContactDate.Checked && dtpContactFrom.Value.Date > dtpContactTo.Value.Date)
                return ResourceFile.INVALID_CONTACT_FILTER;
            // The server name and password are required only when the Domino mailbox option is
            // checked. The server is checked after trimming, the password as typed.
            if (chkDominoMailbox.Checked && string.IsNullOrEmpty(txtDominoServer.Text.Trim()))
                return ResourceFile.ENTER_DOMINO_SERVR_IP;
            if (chkDominoMailbox.Checked && string.IsNullOrEmpty(txtDominoPassword.Text))
                return ResourceFile.ENTER_PASSWORD;
            // The destination folder must already exist; nothing here creates it.
            if (string.IsNullOrEmpty(txtDestination.Text.Trim()) || !Directory.Exists(txtDestination.Text.Trim()))
                return ResourceFile.SELECT_VALID_DESTINATION_PATH;
            return null;
        }

        private static DateTime EndOfDay(DateTimePicker p_objPicker)
        {
            // Midnight of the picked day, plus one day, minus one second. A day picked at any time
            // of day gives 23:59:59 of that same day.
            return p_objPicker.Value.Date.AddDays(1).AddSeconds(-1);
        }

        private void SetStatus(string p_strFilePath, string p_strStatus)
        {
            // Updates only the first row with this path, then returns.
            foreach (DataGridViewRow objRow in m_objExpReport.dtGrdVwFinalReport.Rows)
            {
                if (p_strFilePath.Equals(objRow.Cells["FinalRepFilePath"].Value))
                {
                    objRow.Cells["FinalReportStatus"].Value = p_strStatus;
                    return;
                }
            }
            // When no row exists for the path yet, one is added with zero counts and the given
            // status.
            m_objExpReport.dtGrdVwFinalReport.Rows.Add(p_strFilePath, 0, 0, 0, 0, 0, 0, "", "", p_strStatus);
        }
        #endregion
    }
}
