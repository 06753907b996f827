/*
 * Builds a report panel with a progress bar and percent label above a read-only grid that holds
 * one row per migrated file, and saves that grid as a comma-separated file. The controls are
 * public so other classes fill them. The grid's column names and their order are what those
 * callers rely on, since rows are added by position with ten values. exportToCSV writes whatever
 * the grid holds when it is called, in column order, then shows a confirmation.
 */
using System;
using System.IO;
using System.Text;
using System.Windows.Forms;
using SysFramework.Tools;

namespace MailMigrationWizard.View
{
    /// <summary>
    /// The report of a run: the overall progress and one row a source file.
    /// </summary>
    public class ExpReport : UserControl
    {
        string CLASS_NAME = "ExpReport";
        public static log4net.ILog m_objLogFile = log4net.LogManager.GetLogger("ExpReport");

        public ProgressBar FinalProgress;
        public Label lblPercent;
        public DataGridView dtGrdVwFinalReport;

        public ExpReport()
        {
            FinalProgress = new ProgressBar { Dock = DockStyle.Fill, Minimum = 0, Maximum = 100 };
            lblPercent = new Label { Dock = DockStyle.Right, Width = 60, Text = "0 %", TextAlign = System.Drawing.ContentAlignment.MiddleCenter };
            Panel objProgressPanel = new Panel { Dock = DockStyle.Top, Height = 26 };
            objProgressPanel.Controls.Add(FinalProgress);
            // The label is added after the bar, so it is docked first and keeps its 60 pixels, and
            // the bar fills the remaining width.
            objProgressPanel.Controls.Add(lblPercent);

            dtGrdVwFinalReport = new DataGridView();
            dtGrdVwFinalReport.Dock = DockStyle.Fill;
            dtGrdVwFinalReport.AllowUserToAddRows = false;
            dtGrdVwFinalReport.AllowUserToDeleteRows = false;
            dtGrdVwFinalReport.ReadOnly = true;
            dtGrdVwFinalReport.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            // The names are the ones the presenter and the Manager look the cells up by.
            dtGrdVwFinalReport.Columns.Add("FinalRepFilePath", "File Path");
            dtGrdVwFinalReport.Columns.Add("FinalRepMails", "Mails");
            dtGrdVwFinalReport.Columns.Add("FinalRepContacts", "Contacts");
            dtGrdVwFinalReport.Columns.Add("FinalRepCalendars", "Calendars");
            dtGrdVwFinalReport.Columns.Add("FinalRepTasks", "Tasks");
            dtGrdVwFinalReport.Columns.Add("FinalRepJournals", "Journals");
            dtGrdVwFinalReport.Columns.Add("FinalRepNotes", "Notes");
            dtGrdVwFinalReport.Columns.Add("FinalRepSize", "Size");
            dtGrdVwFinalReport.Columns.Add("FinalRepDuration", "Duration");
            dtGrdVwFinalReport.Columns.Add("FinalReportStatus", "Status");
            // The default fill weight is 100, so the path column gets three times the width share
            // of each other column.
            dtGrdVwFinalReport.Columns["FinalRepFilePath"].FillWeight = 300;

            Controls.Add(dtGrdVwFinalReport);
            // Added after the grid so the panel is docked to the top first, and the grid fills the
            // space left below it.
            Controls.Add(objProgressPanel);
        }

        /// <summary>
        /// Writes the grid, with its header, to p_strCSVPath and says so. Commas inside a value
        /// become "_" so each value stays in its column.
        /// </summary>
        public void exportToCSV(string p_strCSVPath)
        {
            StringBuilder objCSV = new StringBuilder();
            // One buffer is reused for the header and then for each row; its length fixes how many
            // cells are read from each row.
            string[] strValues = new string[dtGrdVwFinalReport.Columns.Count];
            for (int i = 0; i < strValues.Length; i++)
                strValues[i] = dtGrdVwFinalReport.Columns[i].HeaderText;
            objCSV.AppendLine(string.Join(",", strValues));

            foreach (DataGridViewRow objRow in dtGrdVwFinalReport.Rows)
            {
                for (int i = 0; i < strValues.Length; i++)
                    strValues[i] = Convert.ToString(objRow.Cells[i].Value).Replace(",", "_");
                objCSV.AppendLine(string.Join(",", strValues));
            }

            string strFolder = Path.GetDirectoryName(p_strCSVPath);
            // A bare file name has no folder part, so nothing is created and the file goes to the
            // current directory.
            if (!string.IsNullOrEmpty(strFolder) && !Directory.Exists(strFolder))
                Directory.CreateDirectory(strFolder);
            File.WriteAllText(p_strCSVPath, objCSV.ToString());
            m_objLogFile.Info(CLASS_NAME + "->exportToCSV(): " + p_strCSVPath);
            SysUtil.ShowAlert(ResourceFile.APP_NAME, ResourceFile.REPORT_SAVED_SUCCESSFULLY, Choice.OK, IconType.Information);
        }
    }
}
