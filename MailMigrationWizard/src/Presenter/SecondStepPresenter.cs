using System;
using System.Data;
using System.Windows.Forms;
using log4net;
using MailMigrationWizard.View;
using MailMigrationWizard.Model;
using System.IO;
using System.Reflection;
using SysFramework.Tools;
using System.Linq;
using System.Collections.Generic;
using MailMigrationWizard.Classes;
using System.Diagnostics;

namespace MailMigrationWizard.Presenter
{
    /// <summary>
    /// Code behind file for Second Step User Control.
    /// </summary>
    public class SecondStepPresenter
    {
        /// <summary>
        /// A delegate type for cross thread call in C#.
        /// A cross thread call is used where we want to update the view
        /// in the worker thread.
        /// </summary>
        public delegate void ShowPopupMessage(string p_strMessage);

        /// <summary>
        /// A delegate type for cross thread call in C#.
        /// A cross thread call is used where we want to update the view
        /// in the worker thread.
        /// </summary>
        public delegate void UpdateProgressBar(int percent);

        /// <summary>
        /// A delegate type for cross thread call in C#.
        /// A cross thread call is used where we want to update the view
        /// in the worker thread.
        /// </summary>
        public delegate void enableOkButton();

        /// <summary>
        /// Create instance of log file.
        /// </summary>
        public static ILog m_objLogFile = LogManager.GetLogger("SecondStepPresenter");
        private string CLASS_NAME = "SecondStepPresenter";
        SecondStepUserControl m_objScndStepView = null;
        string m_strCurFilePath = "";
        int m_iFileCounter = 0;
        Manager m_objManager = null;
        bool m_ISStopExportProcess = false;

        /// <summary>
        /// Initializes a new instance of the SecondStepPresenter class.
        /// </summary>
        /// <param name="p_objView">It denotes the instance of the SecondStepUserControl class.</param>
        public SecondStepPresenter(SecondStepUserControl p_objView)
        {
            m_objScndStepView = p_objView;
        }

        /// <summary>
        /// Migrates each of the selected files in turn.
        /// </summary>
        /// <param name="p_objDataTable">It denotes the data table holding the selected source files.</param>
        public void Export(object p_objDataTable)
        {
            string strMethod = "Export";
            ExportThreadParams objExpInfo = null;
            DataTable objSelNSFDataTable = (DataTable)p_objDataTable;
            float fPercent = 0;
            try
            {
                if (p_objDataTable != null)
                {
                    if (m_objScndStepView.m_IsDemoVersion)
                    {
                        // The demo notice is shown once, before any file is processed.
                        m_objScndStepView.Invoke(new ShowPopupMessage(ShowPopupMsg), ResourceFile.DEMO_VERSION_LIMITATION);
                    }
                    foreach (DataRow objDR in objSelNSFDataTable.Rows)
                    {
                        objExpInfo = new ExportThreadParams();
                        // The Domino settings are copied only when the source is PST. For other
                        // sources they keep their default values.
                        if (m_objScndStepView.m_objMainForm.SourceType == Source.PST)
                        {
                            objExpInfo.m_ISDominoMailBoxSelected = m_objScndStepView.m_ISDominoMailBoxSelected;
                            objExpInfo.DominoClientPassword = m_objScndStepView.m_DominoClientPassword;
                            objExpInfo.DominoServerName = m_objScndStepView.m_DominoServerName;
                        }

                        objExpInfo.FilterOptions = m_objScndStepView.m_objFilterOptions;
                        objExpInfo.ExportType = m_objScndStepView.m_objExportInfo.ExpAs;
                        objExpInfo.DestFolderPath = m_objScndStepView.m_objExportInfo.DestFolderPath;
                        objExpInfo.m_ISMaintainFolderHierarchy = m_objScndStepView.m_IsMaintainFoldHierarchy;
                        //Fill the SourcePath and DestPath
                        objExpInfo.SourceFilePath = objDR[0].ToString();
                        // The stop handler and the report rows read this path to find the row of
                        // the file in progress.
                        m_strCurFilePath = objExpInfo.SourceFilePath;
                        objExpInfo.m_ExcludeDeletedItems = m_objScndStepView.m_objFilterOptions.ExcludeDeltedItems;
                        objExpInfo.m_ContactNsfCreate = m_objScndStepView.m_ContactNsfCreate;

                        // The counter is raised before the migration starts, so the progress
                        // handlers see the current file as already counted. It is never reset, so
                        // each run needs a fresh presenter.
                        m_iFileCounter++;

                        // Create new instance of the Manager class.
                        m_objManager = new Manager(m_objScndStepView.m_objMainForm.SourceType, m_objScndStepView.m_objMainForm.TargetType, m_objScndStepView.m_IsDemoVersion);
                        //Subscribe to events
                        m_objManager.eUpdateCount += new Manager.UpdateCountDelegate(f_objManager_eUpdateCount);
                        m_objManager.eUpdatePercentage += new Manager.UpdatePercentageDel(f_objManager_eUpdatePercentage);
                        m_objManager.eUpdateStatus += new Manager.UpdateStatusDel(f_objManager_eUpdateStatus);
                        m_objManager.eReaderStopped += new Manager.StopExplicitly(f_objManager_eReaderStopped);
                        m_objManager.eUpdateFileRecord += new Manager.UpdateFileRecord(f_objManager_eUpdateFileRecord);
                        m_objScndStepView.addInitialRow(m_strCurFilePath);
                        
                        // Files missing from the list give a default pair whose Value is false, so
                        // they are treated as undamaged and migrated.
                        KeyValuePair<string, bool> elem = MailMigrationWizard.View.NSFSourceView.corruptedFiles.FirstOrDefault(i => i.Key == m_strCurFilePath);
                        // A file is skipped only when it is flagged as damaged and no deep scan
                        // was chosen. A deep scan migrates every file, whatever its flag.
                        if (NSFSourceView.m_DoAdvanceScan || !elem.Value)
                        {
                            m_objManager.StartMigration(objExpInfo);


                        }
                        else
                        {
                            m_objScndStepView.addSkipFileRow(m_strCurFilePath);
                        }

                        // The stop flag is checked only between files, after the current file's
                        // migration has returned.
                        if (m_ISStopExportProcess)
                            break;
                    }

                    // Export runs off the UI thread, because the view is reached through Invoke.
                    // Invoke marshals each control change onto the UI thread.
                    m_objScndStepView.Invoke(new enableOkButton(EnableOkButton));
                    if (!m_ISStopExportProcess)
                    {
                        //Check if any row is still in waiting stage
                        int complete = m_objScndStepView.checkDataGridStatus();
                        // A non-zero result means some rows never reached a final state. Those
                        // rows are marked as errors before completion is reported.
                        if (complete != 0)
                            m_objScndStepView.UpdatePendingRowsToError();
                            
                        // The bar is forced to 100 because the integer progress steps may stop
                        // short of it.
                        m_objScndStepView.m_objExpReport.Invoke(new UpdateProgressBar(UpdateProgress), 100);
                        m_objScndStepView.Invoke(new ShowPopupMessage(ShowPopupMsg), ResourceFile.MIGRATION_COMPLETED_SUCCESSFULLY);
                    }
                    if (m_ISStopExportProcess)
                    {
                        try
                        {
                            // The temp folder is deleted only when the run was stopped. Any error
                            // here is ignored so that stopping cannot fail.
                            string strTempFolderPath = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + "\\BRASATRO\\" + ResourceFile.APP_NAME + "\\" + ResourceFile.TEMP_FOLDER_NAME;
                            //Clear all temp files after the migration is stopped
                            if (Directory.Exists(strTempFolderPath))
                                Directory.Delete(strTempFolderPath, true);
                        }
                        catch (Exception)
                        {
                        }
                    }

                }
            }
            catch (Exception ex)
            {
                m_objLogFile.Error(CLASS_NAME + "->" + strMethod + ": " + ex.Message);
                m_objLogFile.Error("Stack Trace: " + ex.StackTrace);
            }
        }
        /// <summary>
        /// Shows popup messages.
        /// </summary>
        /// <param name="p_strMessage">It denotes the msg to be displayed.</param>
        private void ShowPopupMsg(string p_strMessage)
        {
            string strMethod = "ShowPopupMsg";
            try
            {
                // Null or empty messages are dropped without showing any dialog.
                if (!string.IsNullOrEmpty(p_strMessage))
                {
                    SysUtil.ShowAlert(ResourceFile.APP_NAME, p_strMessage, Choice.OK, IconType.Information);
                }
            }
            catch (Exception ex)
            {
                m_objLogFile.Error(CLASS_NAME + "->" + strMethod + ": " + ex.Message);
                m_objLogFile.Error("Stack Trace: " + ex.StackTrace);
            }
        }

        /// <summary>
        /// Stops the export process.
        /// </summary>
        public void StopExportProcess()
        {
            string strMethod = "StopExportProcess";
            try
            {
                // If the user answers No, nothing changes and the run goes on.
                if (SysUtil.ShowAlert(ResourceFile.APP_NAME, ResourceFile.STOP_EXPORTING_PROCESS, Choice.YesNo, IconType.Question) == DialogResult.No)
                {
                    return;
                }

                // The flag is set before the reader is stopped, so the export loop ends after the
                // current file and the temp files are cleared.
                m_ISStopExportProcess = true;
                // The Manager is null if no file has started yet. In that case only the flag is
                // set.
                if (m_objManager != null)
                {
                    m_objManager.StopReader();
                    m_objScndStepView.UpdateStoppedMailboxStatus(m_strCurFilePath);
                }
            }
            catch (Exception ex)
            {
                m_objLogFile.Error(CLASS_NAME + "->" + strMethod + ": " + ex.Message);
                m_objLogFile.Error("Stack Trace : " + ex.StackTrace);
            }
        }

        /// <summary>
        /// Enables the OK button.
        /// </summary>
        private void EnableOkButton()
        {
            try
            {
                // The run is finished, so Stop is hidden and OK and Save Report become available.
                m_objScndStepView.btnOk.Enabled = true;
                m_objScndStepView.btnStop.Enabled = false;
                m_objScndStepView.btnStop.Visible = false;
                m_objScndStepView.btnSaveReport.Visible = true;
            }
            catch (Exception ex)
            {
                m_objLogFile.Error(CLASS_NAME + "->EnableOkButton(): ", ex);
            }
        }

        /// <summary>
        /// Enables the Cancel button.
        /// </summary>
        private void EnableCancelButton()
        {
            try
            {
            }
            catch (Exception ex)
            {
                m_objLogFile.Error(CLASS_NAME + "->EnableCancelButton(): ", ex);
            }
        }

        #region  Events

        /// <summary>
        /// Method calls when the reader is stopped.
        /// </summary>
        /// <param name="p_UserID">It denotes the user whose reader stopped.</param>
        private void f_objManager_eReaderStopped(string p_UserID)
        {
        }

        /// <summary>
        /// Method calls when reader changes its status.
        /// </summary>
        /// <param name="p_UserID">It denotes the name of the reader.</param>
        /// <param name="p_Status">It denotes the changed status of the reader.</param>
        private void f_objManager_eUpdateStatus(string p_UserID, string p_Status)
        {
        }

        /// <summary>
        /// The below method is a event handler for updating the percentage to show progress bar.
        /// </summary>
        /// <param name="p_Percentage">It denotes the percentage.</param>
        private void f_objManager_eUpdatePercentage(int p_Percentage, string p_SourceFilePath, long p_TimeInSeconds)
        {
            // If the selection table has no rows, the divisions below throw. The catch block logs
            // this and the bar is not updated.
            int iFileCount = m_objScndStepView.m_objSelNSFDataTable.Rows.Count;
            try
            {
                // The file counter is 1-based, so files already finished count as whole shares and
                // the current file adds its part. For example, with 4 files, file 2 at 50% gives
                // (1*100)/4 = 25, plus 50/4 = 12, which is 37. Both steps use integer division, so
                // the bar can lag a little behind the true value.
                int iPercent = ((m_iFileCounter - 1) * 100) / iFileCount;
                iPercent = iPercent + (p_Percentage / iFileCount);
                m_objScndStepView.m_objExpReport.Invoke(new UpdateProgressBar(UpdateProgress), iPercent);
            }
            catch (Exception ex)
            {
                m_objLogFile.Error(CLASS_NAME + " ->p_objReader_eGetPercentage(): ", ex);
            }
        }

        /// <summary>
        /// Defines a function to update the progress bar information.
        /// </summary>
        /// <param name="p_iPercent">Represents the percent completed.</param>
        private void UpdateProgress(int p_iPercent)
        {
            try
            {
                // ProgressBar.Value throws if the value is outside Minimum..Maximum. The error is
                // caught and logged, and the label is then left unchanged.
                m_objScndStepView.m_objExpReport.FinalProgress.Value = p_iPercent;
                m_objScndStepView.m_objExpReport.lblPercent.Text = p_iPercent.ToString() + " %";
            }
            catch (Exception ex)
            {
                m_objLogFile.Error(CLASS_NAME + " ->UpdateProgressBar(): ", ex);
            }
        }       

        /// <summary>
        /// Updates the item count and duration of the report row for a source file.
        /// </summary>
        /// <param name="p_MailCount">It denotes the count of items.</param>
        /// <param name="p_ItemColName">It denotes the report column to update.</param>
        /// <param name="p_SourceFilePath">It denotes the source file path.</param>
        /// <param name="p_TimeInSeconds">It denotes the elapsed time in seconds.</param>
        private void f_objManager_eUpdateCount(int p_MailCount, string p_ItemColName, string p_SourceFilePath, long p_TimeInSeconds)
        {
            string strMethod = "objManager_eUpdateCount";

            try
            {
                foreach (DataGridViewRow objDG in m_objScndStepView.m_objExpReport.dtGrdVwFinalReport.Rows)
                {
                    // Rows are matched on the exact source path. Only the first matching row is
                    // updated.
                    if (objDG.Cells["FinalRepFilePath"].Value.Equals(p_SourceFilePath))
                    {
                        objDG.Cells[p_ItemColName].Value = p_MailCount;
                        objDG.Cells["FinalRepDuration"].Value = GetTime(p_TimeInSeconds);
                        break;
                    }
                }
            }
            catch (Exception ex)
            {
                m_objLogFile.Error(CLASS_NAME + "->" + strMethod + ": " + ex.Message);
                m_objLogFile.Error("Stack Trace: " + ex.StackTrace);
            }
        }

        /// <summary>
        /// To generate the Export Report in CSV format.
        /// </summary>
        public void CreateExportReport()
        {
            // Without a destination folder, the report goes into ExportReport beside the
            // executable. The file name carries the local date and time with unpadded parts, so
            // two saves in the same second use the same name.
            string strMethod = "CreateExportReport";
            string strCSVPath = "";
            string strFolderPath = "";
            try
            {
                //Define Path
                //Check for Folder Path
                if (!string.IsNullOrEmpty(m_objScndStepView.m_objExportInfo.DestFolderPath))
                    strFolderPath = m_objScndStepView.m_objExportInfo.DestFolderPath;
                else
                    strFolderPath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + "\\ExportReport";

                //Generate Path for CSV file.
                strCSVPath = strFolderPath + "\\Export_Report_" +
                    DateTime.Now.Day.ToString() +
                    "-" + DateTime.Now.Month.ToString() +
                    "-" + DateTime.Now.Year.ToString() + "_" +
                    DateTime.Now.Hour.ToString() + "-" +
                    DateTime.Now.Minute.ToString() + "-" +
                    DateTime.Now.Second.ToString() + ".csv";

                //Export to CSV file.
                m_objScndStepView.m_objExpReport.exportToCSV(strCSVPath);
            }
            catch (Exception ex)
            {
                m_objLogFile.Error(CLASS_NAME + "->" + strMethod + ": " + ex.Message);
                m_objLogFile.Error("Stack Trace: " + ex.StackTrace);
            }
        }

        /// <summary>
        /// Gets the time elapsed in HH:MM:SS format.
        /// </summary>
        /// <param name="p_Seconds">It contains the seconds to be converted to HH:MM:SS format.</param>
        /// <returns>A string containing the time in HH:MM:SS format.</returns>
        private string GetTime(long p_Seconds)
        {
            string strOut = "";
            try
            {
                // Hours are not wrapped at 24. For example, 3725 seconds gives "01 hrs: 02 mins:
                // 05 Seconds" and 90000 seconds gives "25 hrs: 00 mins: 00 Seconds".
                Int64 iMinutes = Convert.ToInt64(p_Seconds / 60);
                Int64 iHours = Convert.ToInt64(iMinutes / 60);
                Int64 iSeconds = Convert.ToInt64(p_Seconds % 60);
                iMinutes = iMinutes % 60;

                // Each part is padded to two digits. Hours of 100 or more are written in full.
                if (iHours < 10)
                    strOut = "0" + iHours.ToString() + " hrs: ";
                else
                    strOut = iHours.ToString() + " hrs: ";
                if (iMinutes < 10)
                    strOut = strOut + "0" + iMinutes.ToString() + " mins: ";
                else
                    strOut = strOut + iMinutes.ToString() + " mins: ";
                if (iSeconds < 10)
                    strOut = strOut + "0" + iSeconds.ToString() + " Seconds";
                else
                    strOut = strOut + iSeconds.ToString() + " Seconds";
            }
            catch (Exception ex)
            {
                m_objLogFile.Error(CLASS_NAME + "->GetTime() : ", ex);
            }
            return strOut;
        }

        private void f_objManager_eUpdateFileRecord(string p_strFilePath, long p_TimeInSeconds,float p_SizeInMB)
        {
            string strMethod = "f_objManager_eUpdateFileRecord";
            float fPercent = 0;
            int iPercent = 0;
            try
            {
                foreach (DataGridViewRow objDR in m_objScndStepView.m_objExpReport.dtGrdVwFinalReport.Rows)
                {
                    // The path is compared as text. Only the first row with this path is marked
                    // Completed, with its size and duration.
                    if (objDR.Cells["FinalRepFilePath"].Value.ToString() == p_strFilePath)
                    {
                        objDR.Cells["FinalRepSize"].Value = p_SizeInMB.ToString() + " MB";
                        objDR.Cells["FinalRepDuration"].Value = GetTime(p_TimeInSeconds);
                        objDR.Cells["FinalReportStatus"].Value = "Completed";
                        break;
                    }
                }

                // Finished files over total files, cast to float so the division keeps its
                // fraction. For example, file 3 of 4 gives 75.
                fPercent = (float)m_iFileCounter / (float)m_objScndStepView.m_objSelNSFDataTable.Rows.Count * 100;
                iPercent = (int)fPercent;

                if (iPercent > 100)
                {
                }
                else if (iPercent > 100)
                {
                    iPercent = 100;
                }

                m_objScndStepView.m_objExpReport.Invoke(new UpdateProgressBar(UpdateProgress), iPercent);
            }
            catch (Exception ex)
            {
                m_objLogFile.Error(CLASS_NAME + "->" + strMethod + ": " + ex.Message);
                m_objLogFile.Error("Stack Trace: " + ex.StackTrace);
            }
        }
        #endregion
    }
}
