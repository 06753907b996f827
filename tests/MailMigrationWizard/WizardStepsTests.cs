using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using MailMigrationWizard;
using MailMigrationWizard.Classes;
using MailMigrationWizard.Model;
using MailMigrationWizard.View;
using Microsoft.Win32;
using TORTEZA.SysMessagingItems;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The wizard's two steps and the run, driven as the user drives them, with each message box
    /// answered and its text kept.
    /// </summary>
    [Collection("NotesRegistry")]
    public class WizardStepsTests : IDisposable
    {
        private readonly List<string> m_Folders = new List<string>();

        private string NewFolder()
        {
            string strPath = Path.Combine(Path.GetTempPath(), "wizsteps_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(strPath);
            m_Folders.Add(strPath);
            return strPath;
        }

        public void Dispose()
        {
            foreach (string strPath in m_Folders)
                Directory.Delete(strPath, true);
        }

        private static void PumpUntil(Func<bool> p_condition, int p_iSeconds)
        {
            Stopwatch objWatch = Stopwatch.StartNew();
            while (!p_condition() && objWatch.Elapsed.TotalSeconds < p_iSeconds)
            {
                Application.DoEvents();
                System.Threading.Thread.Sleep(20);
            }
        }

        [Fact]
        public void Steps_run_report_and_home()
        {
            string strSource = NewFolder();
            string strDest = NewFolder();
            string strPst1 = Path.Combine(strSource, "first.pst");
            string strPst2 = Path.Combine(strSource, "second.pst");
            File.WriteAllBytes(strPst1, new byte[] { 1, 2, 3 });
            File.WriteAllBytes(strPst2, new byte[] { 4, 5, 6 });

            using (DialogAnswerer objAnswerer = new DialogAnswerer())
            using (MainForm objMain = new MainForm())
            {
                objMain.Show();
                Application.DoEvents();
                objAnswerer.Messages.Clear();
                // Demo mode, as the licence check leaves it here.
                NSFSourceView objStep1 = new NSFSourceView(objMain, true);
                objMain.m_objFirstStepUsrCntrl = objStep1;
                objMain.panel_Main.Controls.Clear();
                objMain.panel_Main.Controls.Add(objStep1);
                Application.DoEvents();

                // Step 1: Next with nothing selected and a file added twice are refused.
                Assert.False(objStep1.ShowNextStep());
                objStep1.AddFiles(new[] { strPst1, strPst2, strPst1 });
                PumpUntil(() => objAnswerer.Messages.Count == 2, 5);
                Assert.Equal(new[] { ResourceFile.SELECT_PST_FILE, ResourceFile.NSF_FILE_ALREADY_ADDED }, objAnswerer.Messages);
                Assert.Equal(2, objStep1.m_objSelNsfDataTable.Rows.Count);

                // Next opens step 2 with the ticked files.
                Assert.True(objStep1.ShowNextStep());
                SecondStepUserControl objStep2 = objMain.m_objSecondStepUsrCntrl;
                Assert.Same(objStep2, objMain.panel_Main.Controls[0]);
                Assert.Equal(2, objStep2.m_objSelNSFDataTable.Rows.Count);

                // Step 2 refuses no item type and a missing destination.
                objAnswerer.Messages.Clear();
                foreach (CheckBox objCheck in new[] { objStep2.chkMail, objStep2.chkContact, objStep2.chkCalendar, objStep2.chkTask, objStep2.chkJournal, objStep2.chkNote })
                    objCheck.Checked = false;
                Assert.False(objStep2.StartConversion());
                objStep2.chkMail.Checked = true;
                objStep2.txtDestination.Text = Path.Combine(strDest, "missing");
                Assert.False(objStep2.StartConversion());
                Assert.Equal(new[] { ResourceFile.SELECT_ATLEAST_ONE_OPTION, ResourceFile.SELECT_VALID_DESTINATION_PATH }, objAnswerer.Messages);

                // The run: one row a file, each ending in the error state (no reader can be
                // named), progress 100, then OK and Save Report.
                objAnswerer.Messages.Clear();
                objStep2.txtDestination.Text = strDest;
                Assert.True(objStep2.StartConversion());
                PumpUntil(() => objStep2.btnOk.Enabled && objAnswerer.Messages.Contains(ResourceFile.MIGRATION_COMPLETED_SUCCESSFULLY), 60);
                DataGridView objGrid = objStep2.m_objExpReport.dtGrdVwFinalReport;
                Assert.Equal(new[] { strPst1, strPst2 }, objGrid.Rows.Cast<DataGridViewRow>().Select(r => (string)r.Cells["FinalRepFilePath"].Value));
                Assert.All(objGrid.Rows.Cast<DataGridViewRow>(), r => Assert.Equal("Error", r.Cells["FinalReportStatus"].Value));
                Assert.Equal(100, objStep2.m_objExpReport.FinalProgress.Value);
                Assert.Equal("100 %", objStep2.m_objExpReport.lblPercent.Text);
                Assert.True(objStep2.btnSaveReport.Visible);
                Assert.False(objStep2.btnStop.Visible);
                Assert.Equal(ResourceFile.DEMO_VERSION_LIMITATION, objAnswerer.Messages[0]);

                // Save Report writes the grid as CSV in the destination and says so.
                objAnswerer.Messages.Clear();
                objStep2.btnSaveReport.PerformClick();
                string strCsv = Directory.GetFiles(strDest, "Export_Report_*.csv").Single();
                string[] strLines = File.ReadAllLines(strCsv);
                Assert.Equal("File Path,Mails,Contacts,Calendars,Tasks,Journals,Notes,Size,Duration,Status", strLines[0]);
                Assert.Equal(3, strLines.Length);
                Assert.StartsWith(strPst1 + ",0,", strLines[1]);
                Assert.EndsWith(",Error", strLines[2]);
                Assert.Equal(new[] { ResourceFile.REPORT_SAVED_SUCCESSFULLY }, objAnswerer.Messages);

                // Stop asks first; No leaves the run as it is.
                objAnswerer.Answer = DialogResult.No;
                objStep2.m_objPresenter.StopExportProcess();
                Assert.Equal(ResourceFile.STOP_EXPORTING_PROCESS, objAnswerer.Messages.Last());
                Assert.Equal("Error", objGrid.Rows[1].Cells["FinalReportStatus"].Value);

                // OK goes home: step 1 comes back as it was.
                objStep2.btnOk.PerformClick();
                Assert.Same(objStep1, objMain.panel_Main.Controls[0]);
                Assert.Equal(2, objStep1.m_objSelNsfDataTable.Rows.Count);
                Assert.False(objMain.HomeToolStripBtn.Enabled);

                objMain.m_bIsCancel = true;
            }
        }
        /// <summary>
        /// The writer side of a run, through the Manager's own calls as the reader's events make
        /// them: the Manager opens the NSF writer through MMWriterManager, then a folder and a mail
        /// found by the reader are written on the Domino stand-in.
        /// </summary>
        [Fact]
        public void Manager_writes_folder_and_mail_through_MMWriterManager()
        {
            object objPrevious = Registry.GetValue(@"HKEY_CLASSES_ROOT\Lotus.NotesSession\CurVer", "", null);
            Registry.SetValue(@"HKEY_CLASSES_ROOT\Lotus.NotesSession\CurVer", "", "Lotus.NotesSession.8");
            try
            {
                string strDest = NewFolder();
                Manager objManager = new Manager(Source.PST, Target.NSF, true);
                Type objType = typeof(Manager);
                BindingFlags flags = BindingFlags.NonPublic | BindingFlags.Instance;
                objType.GetField("m_objThreadData", flags).SetValue(objManager, new ExportThreadParams { SourceFilePath = Path.Combine(strDest, "box.pst"), DestFolderPath = strDest, m_ISMaintainFolderHierarchy = true });
                objType.GetField("m_objStopWatch", flags).SetValue(objManager, Stopwatch.StartNew());
                List<string> objCounts = new List<string>();
                objManager.eUpdateCount += (count, column, path, seconds) => objCounts.Add(column + "=" + count);

                Assert.True((bool)objType.GetMethod("InitializeWriter", flags).Invoke(objManager, null));
                MMWriterManager objWriterMgr = (MMWriterManager)objType.GetField("m_objWriterMgr", flags).GetValue(objManager);
                Assert.NotNull(objWriterMgr.m_WriterObj);

                FolderID objFolderID = new FolderID { m_strFolderID = "F1", m_objMailboxId = new MailboxID { m_strReaderID = "R1", m_strfileID = "box.pst" } };
                Folder objFolder = new Folder { m_objFolderID = objFolderID, m_folderPath = @"\box\ipm\Top of Personal Folders\Inbox", m_strMailboxName = "box.pst", FolderItemCount = 1 };
                objType.GetMethod("m_objReaderMgr_eveFolderFound", flags).Invoke(objManager, new object[] { objFolder });
                Mail objMail = new Mail { m_objMailID = new ItemID { m_objFolderID = objFolderID }, m_strFolderPath = "$Inbox", Subject = "Quarterly figures", Body = "See attached.", To = "a@example.com", SenderEmailAddress = "b@example.com" };
                objType.GetMethod("m_objReaderMgr_eveItemFound", flags).Invoke(objManager, new object[] { objMail });
                objWriterMgr.Release();

                Assert.Equal(new[] { "FinalRepMails=1" }, objCounts);
                Assert.Null(objWriterMgr.m_WriterObj);
                string strNsf = File.ReadAllText(Directory.GetFiles(strDest, "box.nsf", SearchOption.AllDirectories).Single());
                Assert.Contains("$Inbox", strNsf);
                Assert.Contains("Quarterly figures", strNsf);
            }
            finally
            {
                Registry.ClassesRoot.DeleteSubKeyTree(@"Lotus.NotesSession\CurVer", false);
                if (objPrevious != null) Registry.SetValue(@"HKEY_CLASSES_ROOT\Lotus.NotesSession\CurVer", "", objPrevious);
            }
        }

        /// <summary>
        /// The folder paths the Manager files from the reader's FolderFound events (with deleted
        /// items excluded a top-level folder stays and Deleted Items goes; without the hierarchy
        /// the store name is the parent folder), and recipients re-read from the mail header.
        /// </summary>
        [Fact]
        public void Manager_folder_paths_and_header_recipients()
        {
            Manager objManager = new Manager(Source.PST, Target.NSF, true);
            Type objType = typeof(Manager);
            BindingFlags flags = BindingFlags.NonPublic | BindingFlags.Instance;
            ExportThreadParams objParams = new ExportThreadParams { m_ExcludeDeletedItems = true, m_ISMaintainFolderHierarchy = true };
            objType.GetField("m_objThreadData", flags).SetValue(objManager, objParams);
            Action<string> folderFound = name => objType.GetMethod("m_objReaderMgr_eveFolderFound", flags).Invoke(objManager, new object[] { new Folder { m_objFolderID = new FolderID { m_strFolderID = name }, m_folderPath = @"\box\ipm\Top of Personal Folders\" + name, m_strMailboxName = "box.pst" } });
            folderFound("Inbox");
            folderFound("Deleted Items");
            objParams.m_ExcludeDeletedItems = false;
            objParams.m_ISMaintainFolderHierarchy = false;
            folderFound("Sent Items");
            Dictionary<string, Folder> objFolders = (Dictionary<string, Folder>)objType.GetField("m_objFolderDictionary", flags).GetValue(objManager);
            Assert.Equal(new[] { "$Inbox", @"box\Sent Items" }, objFolders.Values.Select(f => f.m_folderPath));

            // A name with no address is read from the header's field, or kept when there is none.
            Mail objMail = objManager.GetEmailAddressFromHeader(new Mail { To = "Ann Lee", CC = "Bob Ray", TransportMessageHeader = "From: x@example.com\r\nTo: Ann Lee <ann@example.com>\r\nSubject: Hi" });
            Assert.Equal("Ann Lee <ann@example.com>", objMail.To);
            Assert.Equal("Bob Ray", objMail.CC);
        }
    }
}
