/*
 * Runs one mailbox migration and reports on it. StartMigration prepares a reader over the source
 * file and a writer for the target, opens the CSV reports and starts the scan. The scan raises
 * folder, item, progress and folder-completion events, which this class handles. Folder events
 * clean up each folder path and store the Folder in a dictionary keyed by folder id, and item
 * events look that folder up, pass the item to the writer and raise count events. Writer events
 * record failures and renamed files, or stop the reader when the drive fills, and m_bPause carries
 * the stop and pause state.
 */
using TORTEZA.MailExaminerCommon;
using TORTEZA.Reader;
using TORTEZA.SysMessagingItems;
using TORTEZA.Writer;
using System.Linq;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Configuration;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using MailMigrationWizard.Classes;
using MailMigrationWizard.View;

namespace MailMigrationWizard.Model
{
    internal class Manager
    {
        #region Private Declatarion

        #region Common Declaration
        /// <summary>
        /// Prefix for every log line written by this class; both constructors set it.
        /// </summary>
        private string CLASS_NAME;

        /// <summary>
        /// Static, so every Manager instance writes through the same logger.
        /// </summary>
        public static log4net.ILog m_objLogFile = log4net.LogManager.GetLogger("Manager");

        /// <summary>
        /// Run settings such as the source file, destination folder and filters. The parameterless
        /// constructor creates a default instance, the other leaves it null, and StartMigration
        /// replaces it with the object it is given.
        /// </summary>
        private ExportThreadParams m_objThreadData;

        /// <summary>
        /// Source reader. Its events are wired in the constructors, before any scan can raise them.
        /// </summary>
        private MMReaderManager m_objReaderMgr;

        /// <summary>
        /// Target writer. Item handlers call its m_WriterObj, which is released and re-created
        /// every 10,000 written items.
        /// </summary>
        private MMWriterManager m_objWriterMgr;

        /// <summary>
        /// Folders already seen, keyed by m_strFolderID. eveFolderFound fills it, and item and
        /// completion handlers read it. Folders skipped there (recovered, orphan, deleted items,
        /// empty root) are never added, so later lookups for their items find nothing.
        /// </summary>
        private Dictionary<string, Folder> m_objFolderDictionary;

        /// <summary>
        /// Passed to the reader create parameters in InitializeReader.
        /// </summary>
        private bool m_IsDemoVersion;

        /// <summary>
        /// Per-type running totals sent through eUpdateCount. Contacts and distribution lists share
        /// m_iContactCnt.
        /// </summary>
        private int m_iMailCnt;

        private int m_iCalCnt;

        private int m_iContactCnt;

        private int m_iJournalCnt;

        private int m_iTaskCnt;

        private int m_iStickyNoteCnt;
        /// <summary>
        /// Items written in the folder now being read. The folder-completion handler writes this to
        /// the folder report and resets it to zero.
        /// </summary>
        private int m_iFolderExportCount;
        /// <summary>
        /// Writer failures in the current folder, reset together with m_iFolderExportCount.
        /// </summary>
        private int m_iFoldFailCount;

        /// <summary>
        /// Source file path. It is also the user id passed in every UI event, so subscribers can
        /// tell which run an event belongs to.
        /// </summary>
        private string m_CurrentFilePath;
        /// <summary>
        /// File name of the source, used as the first part of the report file names.
        /// </summary>
        private string m_strMailboxName;

        /// <summary>
        /// Created and started in StartMigration; every handler reads it for elapsed whole seconds.
        /// </summary>
        private Stopwatch m_objStopWatch;

        private StreamWriter m_objFolderReport;
        /// <summary>
        /// Report base path with the timestamp and no extension. The CSV reports append their own
        /// suffixes to it.
        /// </summary>
        private string m_strFoldRepFilePath;

        /// <summary>
        /// Failure report, opened lazily on the first writer failure so that runs without failures
        /// create no file.
        /// </summary>
        private StreamWriter m_objExportReport;

        private StreamWriter m_objFileNameChangeReport;

        /// <summary>
        /// True after a stop, a full drive, or an error found after resume. While true, the writer
        /// is not resumed and StartMigration skips the final file record.
        /// </summary>
        private bool m_bPause;

        /// <summary>
        /// Signalled by raiseExportCompleted for any thread waiting on completion.
        /// </summary>
        private System.Threading.ManualResetEvent m_objCompletedEvent;

        /// <summary>
        /// Set only by the three-argument constructor, and used to choose reader and writer setup.
        /// </summary>
        private Source m_SourceType;
        private Target m_TargetType;
        /// <summary>
        /// Sum of the Size of each item the writer accepted.
        /// </summary>
        private long m_lngExportedBytes;

        #endregion
        #endregion

        #region Public Declaration

        /// <summary>
        /// p_UserID receives m_CurrentFilePath, and p_TimeInSeconds is truncated whole seconds
        /// since StartMigration began.
        /// </summary>
        public delegate void UpdatePercentageDel(int p_Percentage, string p_UserID, long p_TimeInSeconds);

        public event UpdatePercentageDel eUpdatePercentage;

        /// <summary>
        /// p_ItemColName is a column key such as "FinalRepMails", naming which total p_MailCount
        /// belongs to.
        /// </summary>
        public delegate void UpdateCountDelegate(int p_MailCount, string p_ItemColName, string p_UserID, long p_TimeInSeconds);

        public event UpdateCountDelegate eUpdateCount;

        public delegate void UpdateStatusDel(string p_UserID, string p_Status);

        public event UpdateStatusDel eUpdateStatus;

        public delegate void ExportCompleted(string p_UserID, long p_TimeInSeconds);

        public event ExportCompleted eExportCompleted;

        public delegate void StopExplicitly(string p_UserID);

        public event StopExplicitly eReaderStopped;

        /// <summary>
        /// Raised once per run, at the end of StartMigration, with the source size in MB from
        /// GetFileSize.
        /// </summary>
        public delegate void UpdateFileRecord(string p_strFilePath, long p_TimeInSeconds, float p_SizeInMB);

        public event UpdateFileRecord eUpdateFileRecord;

        /// <summary>
        /// Items written since the writer was last initialized. Reaching 10,000 triggers a writer
        /// recycle, and a nonzero value makes InitializeWriter reopen the same database in APPEND
        /// mode instead of creating a new one.
        /// </summary>
        private int m_itemCount;
        /// <summary>
        /// Suffix used for the destination folder when the plain name is taken. It is kept across
        /// writer re-initialization so that appends go to the same folder.
        /// </summary>
        private int counter;

        #endregion

        #region Constructor

        /// <summary>
        /// Source and target types stay at their enum defaults here, because only the other
        /// constructor sets them.
        /// </summary>
        public Manager()
        {
            CLASS_NAME = "Manager";

            m_objThreadData = null;
            m_objReaderMgr = null;
            m_objWriterMgr = null;
            m_objFolderDictionary = new Dictionary<string, Folder>();
            m_IsDemoVersion = false;

            m_iMailCnt = 0;
            m_iCalCnt = 0;
            m_iContactCnt = 0;
            m_iJournalCnt = 0;
            m_iTaskCnt = 0;
            m_iStickyNoteCnt = 0;
            m_iFolderExportCount = 0;
            m_iFoldFailCount = 0;


            m_CurrentFilePath = "";
            m_strMailboxName = "";

            m_objStopWatch = null;

            m_objFolderReport = null;
            m_strFoldRepFilePath = "";
            m_objExportReport = null;
            m_objFileNameChangeReport = null;
            m_bPause = false;

            m_objCompletedEvent = new System.Threading.ManualResetEvent(initialState: false);

            m_lngExportedBytes = 0;
            m_itemCount = 0;
            counter = 0;

            m_objThreadData = new ExportThreadParams();

            m_objReaderMgr = new MMReaderManager();
            // Handlers are attached right after the reader is created, before any scan can raise
            // events.
            RegisterReaderMgrEvents();

            m_objWriterMgr = new MMWriterManager();
            RegisterWriterMgrEvents();

           
        }

        /// <summary>
        /// m_objThreadData is not created here; StartMigration assigns it from its argument before
        /// anything reads it.
        /// </summary>
        public Manager(Source p_SourceType, Target p_TargetType, bool p_IsDemoVersion)
        {
            CLASS_NAME = "Manager";

            m_objThreadData = null;
            m_objReaderMgr = null;
            m_objWriterMgr = null;
            m_objFolderDictionary = new Dictionary<string, Folder>();
            // Reset to false like the other fields, then overwritten from p_IsDemoVersion at the
            // end of the constructor.
            m_IsDemoVersion = false;

            m_iMailCnt = 0;
            m_iCalCnt = 0;
            m_iContactCnt = 0;
            m_iJournalCnt = 0;
            m_iTaskCnt = 0;
            m_iStickyNoteCnt = 0;
            m_iFolderExportCount = 0;
            m_iFoldFailCount = 0;

            m_CurrentFilePath = "";
            m_strMailboxName = "";

            m_objStopWatch = null;

            m_objFolderReport = null;
            m_strFoldRepFilePath = "";
            m_objExportReport = null;
            m_objFileNameChangeReport = null;
            m_bPause = false;

            m_objCompletedEvent = new System.Threading.ManualResetEvent(initialState: false);
            m_lngExportedBytes = 0;

            m_objReaderMgr = new MMReaderManager();
            RegisterReaderMgrEvents();

            m_objWriterMgr = new MMWriterManager();
            RegisterWriterMgrEvents();


           
            m_SourceType = p_SourceType;
            m_TargetType = p_TargetType;
            m_IsDemoVersion = p_IsDemoVersion;
            m_itemCount = 0;
            counter = 0;
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Resumes on a BackgroundWorker so the caller is not blocked. The completed handler then
        /// checks the reader's last error before letting the writer continue.
        /// </summary>
        public void ResumeReader()
        {
            string FUNCTION_NAME = "ResumeReader";

            try
            {
                BackgroundWorker bgWorker = new BackgroundWorker();

                bgWorker.DoWork += new DoWorkEventHandler(f_ResumeBGWorker_DoWork);

                bgWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(f_ResumeBGWorker_RunWorkerCompleted);

                bgWorker.RunWorkerAsync();


            }
            catch (Exception excep)
            {
                m_objLogFile.Error(CLASS_NAME + "->" + FUNCTION_NAME + ": " + excep.Message);
                m_objLogFile.Error("Stack Trace : " + excep.StackTrace);

            }
        }

        /// <summary>
        /// Runs after DoWork returns. If nothing set m_bPause in the meantime, it either reports
        /// the reader's error and stops, or resumes the writer.
        /// </summary>
        private void f_ResumeBGWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            string FUNCTION_NAME = "f_ResumeBGWorker_RunWorkerCompleted";
            try
            {
                //IF pause not clicked by user while running; there is exception occur or any Export fail
                if (m_bPause == false)
                {
                    string ErrorCode = "";
					int iErrorCode;
                    //GetLastErrorCode
                    m_objReaderMgr.GetLastErrorCode(out ErrorCode, out iErrorCode);

                    // The success message, including its leading space, counts as no error. An
                    // empty code, or no status subscriber, also leads to the writer being resumed.
                    if (!string.IsNullOrEmpty(ErrorCode) && ErrorCode != " Download completed successfully." && eUpdateStatus != null)
                    {
                        //Stop engine
                        ErrorCode = GetErrorMsg(iErrorCode);
                        eUpdateStatus.Invoke(m_CurrentFilePath, ErrorCode);//here we passes userId because we want to check which tabpage is return to stop status                        
                        // Marks the run as stopped so that the writer is not resumed and the final
                        // file record is skipped.
                        m_bPause = true;
                    }
                    else
                    {
                        m_objWriterMgr.Resume();
                    }
                }

            }
            catch (Exception execp)
            {
                m_objLogFile.Error(CLASS_NAME + "->" + FUNCTION_NAME + ": " + execp.Message);
                m_objLogFile.Error("Stack Trace : " + execp.StackTrace);
            }
        }

        private void f_ResumeBGWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            string FUNCTION_NAME = "f_ResumeBGWorker_DoWork";
            try
            {
                // Cleared before the reader resumes, so that a stop arriving during the resume can
                // set it back to true.
                m_bPause = false;

                m_objReaderMgr.ResumeReader();

            }
            catch (Exception execp)
            {
                m_objLogFile.Error(CLASS_NAME + "->" + FUNCTION_NAME + ": " + execp.Message);
                m_objLogFile.Error("Stack Trace : " + execp.StackTrace);

            }
        }

        /// <summary>
        /// The pause flag is set only when a reader exists. Once set, StartMigration skips the
        /// final file record and the resume completion handler leaves the writer paused.
        /// </summary>
        public void StopReader()
        {
            string FUNCTION_NAME = "StopReader";
            try
            {
                if (m_objReaderMgr != null)
                {
                    m_objReaderMgr.StopReader();

                    m_bPause = true;
                }
            }
            catch (Exception excep)
            {
                m_objLogFile.Error(CLASS_NAME + "->" + FUNCTION_NAME + ": " + excep.Message);
                m_objLogFile.Error("Stack Trace : " + excep.StackTrace);
            }
        }
        #endregion

        #region Background worker's Methods
        private void f_StopBGWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            string FUNCTION_NAME = "f_StopBGWorker_RunWorkerCompleted";
            try
            {
            }
            catch (Exception excep)
            {
                m_objLogFile.Error(CLASS_NAME + "->" + FUNCTION_NAME + ": " + excep.Message);
                m_objLogFile.Error("Stack Trace : " + excep.StackTrace);
            }
        }

        private void f_StopBGWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            string FUNCTION_NAME = "f_StopBGWorker_DoWork";
            try
            {
                m_objReaderMgr.StopReader();

            }
            catch (Exception excep)
            {
                m_objLogFile.Error(CLASS_NAME + "->" + FUNCTION_NAME + " : " + excep.Message);
                m_objLogFile.Error("Stack Trace : " + excep.StackTrace);
            }
        }
        #endregion

        #region Private Methods

        #region Register Events

        /// <summary>
        /// Any exception while subscribing is swallowed without logging, so a failed subscription
        /// is silent.
        /// </summary>
        private void RegisterReaderMgrEvents()
        {
            try
            {
                m_objReaderMgr.eveItemFound += new MMReaderManager.ItemFound(m_objReaderMgr_eveItemFound);

                m_objReaderMgr.eveUpdatePercentage += new MMReaderManager.UpdatePercentage(m_objReaderMgr_eveUpdatePercentage);

                m_objReaderMgr.eveFolderFound += new MMReaderManager.FolderFound(m_objReaderMgr_eveFolderFound);

                m_objReaderMgr.eveFolderCompletion += new MMReaderManager.FolderCompletion(m_objReaderMgr_eveFolderCompletion);
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Called when the reader finishes a folder. It writes one report line for that folder with
        /// the counts gathered since the previous completion, then zeroes those counts. For
        /// example, 12 writes and 1 failure give "Inbox,12,1". Counters are reset even when the
        /// folder is not in the dictionary.
        /// </summary>
        private void m_objReaderMgr_eveFolderCompletion(object p_obj)
        {
            string FUNCTION_NAME = "m_objReaderMgr_eveFolderCompletion";
            FolderID objFolderID = null;
            Folder objFolder = null;
            ClsFolderCompletion objFolderCompletion = p_obj as ClsFolderCompletion;

            try
            {
                // If p_obj is not a ClsFolderCompletion, the cast leaves null. The resulting
                // exception is logged and the counters keep their values.
                objFolderID = ((FolderID)(objFolderCompletion.m_objFolderID));

                if (m_objFolderDictionary.ContainsKey(objFolderID.m_strFolderID))
                    objFolder = m_objFolderDictionary[objFolderID.m_strFolderID];

                if (objFolder != null)
                    AddFolderReport(objFolder.m_folderPath, objFolderCompletion.m_uiFolderItemsCnt.ToString(), m_iFolderExportCount.ToString(), m_iFoldFailCount.ToString());
                m_iFoldFailCount = 0;
                m_iFolderExportCount = 0;
            }
            catch (Exception excep)
            {
                m_objLogFile.Error(CLASS_NAME + "->" + FUNCTION_NAME + " : " + excep.Message);
                m_objLogFile.Error("Stack Trace : " + excep.StackTrace);
            }
        }

        /// <summary>
        /// Trailing backslashes are removed and commas become underscores, so each line keeps
        /// exactly three columns. For example "Projects, A\" becomes "Projects_ A". Nothing is
        /// written when the report was never opened.
        /// </summary>
        private void AddFolderReport(string p_strFolderPath, string p_strFolderCount, string p_strExportCount, string p_strFailCount)
        {
            try
            {
                p_strFolderPath = p_strFolderPath.TrimEnd(new Char[] { '\\' });
                p_strFolderPath = p_strFolderPath.Replace(",", "_");
                if (m_objFolderReport != null)
                {

                    m_objFolderReport.WriteLine(p_strFolderPath + "," + p_strExportCount + "," + p_strFailCount);
                    m_objFolderReport.Flush();
                }
            }
            catch (Exception ex)
            {
                m_objLogFile.Error(CLASS_NAME + " AddFolderReport: ", ex);
            }
        }

        /// <summary>
        /// The first failure creates "&lt;base&gt;_Report.csv" with its header, and each failure
        /// then adds one flushed line. Commas in the subject and path become underscores; the
        /// reason is written as given.
        /// </summary>
        private void AddFailCount(string p_strFolderPath, string p_Subject, string p_Reason)
        {
            try
            {
                if (m_objExportReport == null)
                {
                    //folder path will be strMailbox/FolderName
                    m_objExportReport = new StreamWriter(m_strFoldRepFilePath + "_Report.csv");
                    m_objExportReport.WriteLine("Folder Path, Subject, Reason");
                    m_objExportReport.Flush();
                }
                // Flushing after every line keeps the file complete even if the process ends
                // without reaching the finally block in StartMigration.
                p_Subject = p_Subject.Replace(",", "_");
                p_strFolderPath = p_strFolderPath.Replace(",", "_");
                m_objExportReport.WriteLine(p_strFolderPath + "," + p_Subject + "," + p_Reason);
                m_objExportReport.Flush();
            }
            catch (Exception ex)
            {
                m_objLogFile.Error(CLASS_NAME + " AddFailCount: ", ex);
            }
        }

        /// <summary>
        /// As with the reader, subscription errors are swallowed without logging.
        /// </summary>
        private void RegisterWriterMgrEvents()
        {
            try
            {
                m_objWriterMgr.eveExportDriveFull += new MMWriterManager.ExportDriveFull(m_objWriterMgr_eveExportDriveFull);
                m_objWriterMgr.eveExportFailure += new TORTEZA.Writer.ExportFailure(m_objWriterMgr_eveExportFailure);
                m_objWriterMgr.eveExportFileNameChanged += new TORTEZA.Writer.ExportFileNameChanged(M_objWriterMgr_eveExportFileNameChanged);
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Store Orignal file name and changed file name in report
        /// </summary>
        /// <param name="p_objEptFileInfo"></param>
        private void M_objWriterMgr_eveExportFileNameChanged(TORTEZA.Writer.ExportFileInfo p_objEptFileInfo)
        {
            try
            {
                // Only real renames are recorded; equal names produce no line.
                if (p_objEptFileInfo.OriginalFileName != p_objEptFileInfo.ChangedFileName)
                {
                    AddFolderNameChangeReport(p_objEptFileInfo.OriginalFileName, p_objEptFileInfo.ChangedFileName);
                }
            }
            catch (Exception excep)
            {
                m_objLogFile.Error(CLASS_NAME + "->M_objWriterMgr_eveExportFileNameChanged(): " + excep.Message);
            }
        }

        /// <summary>
        /// Report which contain orignal file name and changed file name
        /// </summary>
        /// <param name="OriginalFileName"></param>
        /// <param name="ChangedFileName"></param>
        private void AddFolderNameChangeReport(string OriginalFileName, string ChangedFileName)
        {
            // Each line is the original and changed name joined by a comma. It is written only
            // while the report opened by createFolderReport is set.
            try
            {
                if (m_objFileNameChangeReport != null)
                {
                    m_objFileNameChangeReport.WriteLine(OriginalFileName + "," + ChangedFileName);
                    m_objFileNameChangeReport.Flush();
                }
            }
            catch (Exception excep)
            {
                m_objLogFile.Error(CLASS_NAME + "->AddFolderNameChangeReport(): " + excep.Message);
            }
        }

        private void m_objWriterMgr_eveExportFailure(TORTEZA.Writer.ItemInfo p_objItemInfo)
        {
            string FUNCTION_NAME = "m_objWriterMgr_eveExportFailure";
            try
            {
                // Every failure counts toward the current folder's report line. A row in the
                // failure report is added only when the folder path is non-empty and the subject
                // is not null; an empty subject is allowed.
                m_iFoldFailCount++;                
                if (!string.IsNullOrEmpty(p_objItemInfo.FolderPath) && p_objItemInfo.Subject != null)
                {
                    AddFailCount(p_objItemInfo.FolderPath, p_objItemInfo.Subject, "Writing Failed");
                   
                }
            }
            catch (Exception excep)
            {
                m_objLogFile.Error(CLASS_NAME + "->" + FUNCTION_NAME + ": " + excep.Message);
                m_objLogFile.Error("Stack Trace : " + excep.StackTrace);
            }
        }

        /// <summary>
        /// Handles a full target drive the same way StopReader does: it stops reading and marks the
        /// run as paused.
        /// </summary>
        private void m_objWriterMgr_eveExportDriveFull()
        {
            string FUNCTION_NAME = "m_objWriterMgr_eveExportDriveFull";
            try
            {
                if (m_objReaderMgr != null)
                {
                    m_objReaderMgr.StopReader();

                    m_bPause = true;
                }
            }
            catch (Exception excep)
            {
                m_objLogFile.Error(CLASS_NAME + "->" + FUNCTION_NAME + ": " + excep.Message);
                m_objLogFile.Error("Stack Trace : " + excep.StackTrace);
            }
        }

        /// <summary>
        /// Normalizes a new folder's path and stores it by folder id. For "\A\B\Top\Inbox\Sub", the
        /// store is "A", the root is the third part "Top", and the path becomes "Inbox\Sub". A path
        /// with fewer than three parts throws on the index, and the folder is logged but not
        /// stored.
        /// </summary>
        private void m_objReaderMgr_eveFolderFound(object p_obj)
        {
            string FUNCTION_NAME = "m_objReaderMgr_eveFolderFound";
            Folder objFolder = null;
            try
            {
                objFolder = (Folder)p_obj;

                // A folder id already stored is not processed again and keeps its first path, but
                // it is still passed to the writer below.
                if (!m_objFolderDictionary.ContainsKey(objFolder.m_objFolderID.m_strFolderID))
                {
                    objFolder.m_folderPath = objFolder.m_folderPath.TrimStart(new char[] { '\\' });

                    string[] strPathArr = objFolder.m_folderPath.Split(new char[] { '\\' });

                    string MsgStoreName = strPathArr[0].Trim();

                    string strRootName = strPathArr[2].Trim();

                    string mailboxname = objFolder.m_strMailboxName;

                    // This return, and the ones for deleted items and an empty root, also skip the
                    // writer's AddFolder call, so no target folder is made for them.
                    if (objFolder.m_folderPath.Contains("Recovered folder") || objFolder.m_folderPath.Contains("Orphan folder"))
                    {
                        return;
                    }

                    // When the third part is "ipmroot" in any case, the root name is the fourth
                    // part instead, so for "A\B\IPM_ROOT-like\Top\Inbox" style paths the real top
                    // folder is used; a three-part path throws here.
                    if (strRootName.ToLower().Equals("ipmroot"))
                    {
                        strRootName = strPathArr[3].Trim();
                    }

					if (string.IsNullOrEmpty(strRootName))
						return;
					
                    if (objFolder.m_folderPath.Contains(strRootName))
                    {
                        int rootCharLength = strRootName.Length;
                        // Everything up to the end of the first occurrence of the root name is
                        // cut. The leading backslash left behind is removed, and a bare root
                        // (nothing or "\" left) takes the mailbox file name without its extension.
                        int rootCharindex = objFolder.m_folderPath.IndexOf(strRootName) + rootCharLength;

                        objFolder.m_folderPath = objFolder.m_folderPath.Substring(rootCharindex);
                        if ((objFolder.m_folderPath == "") || objFolder.m_folderPath == null || objFolder.m_folderPath == "\\")
                        {
                            objFolder.m_folderPath = Path.GetFileNameWithoutExtension(mailboxname);
                        }
                        else objFolder.m_folderPath = objFolder.m_folderPath.Remove(0, 1);
                    }

                    //Exclude deleted items
                    if (m_objThreadData.m_ExcludeDeletedItems)
                    {
                        string[] strFolderArr = objFolder.m_folderPath.Split(new char[] { '\\' });

                        // Index 0 is the first folder below the root, which was removed above,
                        // so "Deleted Items" and every folder under it are left out.
                        if (!string.IsNullOrEmpty(strFolderArr[0]) && strFolderArr[0].ToLower().Contains("deleted items")) return;
                    }


                    if (m_objThreadData.m_ISMaintainFolderHierarchy)
                    {
                        string folderName = objFolder.m_folderPath;
                        folderName = folderName.Replace("\\", "").Trim();

						switch (folderName)
						{
							case "Inbox":
								objFolder.m_folderPath = objFolder.m_folderPath.Replace("Inbox", "$Inbox");
								break;
							case "Sent Items":
								objFolder.m_folderPath = objFolder.m_folderPath.Replace("Sent Items", "Sent");
								break;
							case "Calendar":
								objFolder.m_folderPath = objFolder.m_folderPath.Replace("Calendar", "($Calendar)");
								break;	
							case "Contacts":
								objFolder.m_folderPath = objFolder.m_folderPath.Replace("Contacts", "($Contacts)");
								break;
							case "Drafts":
								objFolder.m_folderPath = objFolder.m_folderPath.Replace("Drafts", "Drafts_");
								break;
							case "Tasks":
								objFolder.m_folderPath = objFolder.m_folderPath.Replace("Tasks", "($ToDo)");
								break;
							case "Junk Email":
								objFolder.m_folderPath = objFolder.m_folderPath.Replace("Junk Email", "($JunkMail)");
								break;

						}

                        m_objFolderDictionary.Add(objFolder.m_objFolderID.m_strFolderID, objFolder);
                    }
                    else
                    {
                        //Add main store name as parent folderpath
                        objFolder.m_folderPath = MsgStoreName + "\\" + objFolder.m_folderPath;
                        // For example "Inbox\Sub" in store "A" is stored as "A\Inbox\Sub".
                        m_objFolderDictionary.Add(objFolder.m_objFolderID.m_strFolderID, objFolder);
                    }
                }

                // Notes-Specific Code
                if (m_objWriterMgr.m_WriterObj != null)
                {
                    // The writer is given every folder that was not skipped, new or already known.
                    // Its return value is not used.
                    if (m_objWriterMgr.m_WriterObj.AddFolder(objFolder))
                    {
                    }
                }

            }
            catch (Exception excep)
            {
                m_objLogFile.Error(CLASS_NAME + "->" + FUNCTION_NAME + ": " + excep.Message);
                m_objLogFile.Error("Stack Trace : " + excep.StackTrace);
            }
        }

        /// <summary>
        /// Forwards the reader's percentage along with elapsed time. Any exception, such as one
        /// from a stopwatch that was never started, is swallowed.
        /// </summary>
        private void m_objReaderMgr_eveUpdatePercentage(int p_iPercentage)
        {
            try
            {
                // Integer division truncates, so 1999 ms is reported as 1 second.
                long SecondsElapsed = Convert.ToInt64((m_objStopWatch.ElapsedMilliseconds / 1000));

                if (eUpdatePercentage != null)
                    eUpdatePercentage.Invoke(p_iPercentage, m_CurrentFilePath, SecondsElapsed);
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Exceptions thrown by subscribers are logged here and not passed back to the item
        /// handler, so one failing UI update does not stop the item loop.
        /// </summary>
        private void UpdateCount(int p_MailCount, string p_ItemColName, string p_UserID, long p_TimeInSeconds)
        {
            string FUNCTION_NAME = "UpdateCount";
            try
            {
                if (eUpdateCount != null)
                    eUpdateCount.Invoke(p_MailCount, p_ItemColName, p_UserID, p_TimeInSeconds);
            }
            catch (Exception excep)
            {
                m_objLogFile.Error(CLASS_NAME + "->" + FUNCTION_NAME + ": " + excep.Message);
                m_objLogFile.Error("Stack Trace: " + excep.StackTrace);
            }
        }

        private void updateFinalProgressbar(string p_strFilePath, long p_Seconds, float p_Size)
        {
            string FUNCTION_NAME = "updateFinalProgressbar";
            try
            {
                if (eUpdateFileRecord != null)
                    eUpdateFileRecord.Invoke(p_strFilePath, p_Seconds, p_Size);
            }
            catch (Exception excep)
            {
                m_objLogFile.Error(CLASS_NAME + "->" + FUNCTION_NAME + ": " + excep.Message);
                m_objLogFile.Error("Stack Trace: " + excep.StackTrace);
            }
        }

        private void ReaderStopped(string p_UserID)
        {
            string FUNCTION_NAME = "ReaderStopped";
            try
            {
                if (eReaderStopped != null)
                    eReaderStopped.Invoke(p_UserID);
            }
            catch (Exception excep)
            {
                m_objLogFile.Error(CLASS_NAME + "->" + FUNCTION_NAME + ": " + excep.Message);
                m_objLogFile.Error("Stack Trace: " + excep.StackTrace);
            }
        }

        /// <summary>
        /// Returns Emails unchanged unless some non-empty entry lacks "@". In that case it returns
        /// the raw header text that follows field + ":" up to the next colon. MessageClass field
        /// names are stripped from that text and commas become semicolons. Any exception is logged,
        /// and the list kept so far is returned.
        /// </summary>
        private string GetEmails(string Emails, string TransportMessageHeader, string field)
        {
            string FUNCTION_NAME = "GetEmails";
            string strEmails = Emails;
            try
            {
                string[] strArr = Emails.Split(new char[] { ';' });

                bool IsMissedName = false;

                foreach (string str in strArr)
                {
                    // Empty entries, such as the one after a trailing ";", are ignored. A single
                    // entry without "@" is enough to switch to the header text.
                    if (!(string.IsNullOrEmpty(str)) && !str.Contains("@"))
                    {
                        IsMissedName = true;
                        break;
                    }
                }

                if (IsMissedName && TransportMessageHeader.IndexOf(field + ":") >= 0)
                {
                    int fieldCount = field.Length + 1;
                    // A header without the field keeps the original list. When there is no ":"
                    // after the field, Substring throws and the catch keeps it too.
                    strEmails = TransportMessageHeader.Substring(TransportMessageHeader.IndexOf(field + ":") + fieldCount);
                    // Cutting at the next colon usually leaves the following header's name at the
                    // end of the text, which is why the field names are then replaced with
                    // nothing.
                    strEmails = strEmails.Substring(0, strEmails.IndexOf(":"));
                    strEmails = strEmails.Replace(MessageClass.BCC, "").Trim();
                    strEmails = strEmails.Replace(MessageClass.CC, "").Trim();
                    strEmails = strEmails.Replace(MessageClass.From, "").Trim();
                    strEmails = strEmails.Replace(MessageClass.Date, "").Trim();
                    strEmails = strEmails.Replace(MessageClass.Subject, "").Trim();
                    strEmails = strEmails.Replace(MessageClass.To, "").Trim();
                    strEmails = strEmails.Replace(MessageClass.ThreadIndex, "").Trim();
                    strEmails = strEmails.Replace(",", ";").Trim();
                }
            }
            catch (Exception excep)
            {
                m_objLogFile.Error(CLASS_NAME + " ->" + FUNCTION_NAME + ": " + excep.Message);
            }

            return strEmails;
        }

        /// <summary>
        /// Rewrites To, CC and BCC on the same Mail object and returns it. Empty fields, and mails
        /// with no transport header, are left as they are.
        /// </summary>
        public Mail GetEmailAddressFromHeader(Mail p_Mail)
        {
            string FUNCTION_NAME = "GetEmailAddressFromHeader";
            try
            {
                if (string.IsNullOrEmpty(p_Mail.TransportMessageHeader)) return p_Mail;
                //To
                if (!string.IsNullOrEmpty(p_Mail.To))
                {
                    p_Mail.To = GetEmails(p_Mail.To, p_Mail.TransportMessageHeader, MessageClass.To);
                }

                //CC
                if (!string.IsNullOrEmpty(p_Mail.CC))
                {
                    p_Mail.CC = GetEmails(p_Mail.CC, p_Mail.TransportMessageHeader, MessageClass.CC);
                }

                //BCC
                if (!string.IsNullOrEmpty(p_Mail.BCC))
                {
                    p_Mail.BCC = GetEmails(p_Mail.BCC, p_Mail.TransportMessageHeader, MessageClass.BCC);
                }
            }
            catch (Exception excep)
            {
                m_objLogFile.Error(CLASS_NAME + " ->" + FUNCTION_NAME + ": " + excep.Message);
            }
            return p_Mail;
        }

        /// <summary>
        /// Handles one item from the reader. It picks a branch from the item's runtime type name in
        /// upper case, looks up its folder, and hands it to the writer. On success it updates the
        /// counts and raises the matching count event, and after 10,000 written items it recycles
        /// the writer.
        /// </summary>
        private void m_objReaderMgr_eveItemFound(object p_obj)
        {
            string FUNCTION_NAME = "m_objReaderMgr_eveItemFound";

            GenericMessageItem objGenericMsgItem = (GenericMessageItem)p_obj;

            string objectType = "";

            Folder objFolder = null;

            CreateParams objCreateParams = new CreateParams();

            try
            {
                // The full type name in upper case selects the case; for example a Mail object
                // gives "TORTEZA.SYSMESSAGINGITEMS.MAIL".
                objectType = objGenericMsgItem.GetType().ToString().ToUpperInvariant();

                long ElapsedMilliseconds = 0;

                switch (objectType)
                {
                    case "TORTEZA.SYSMESSAGINGITEMS.MAIL":
                        Mail objMail = (Mail)p_obj;

                        try
                        {
                            // Header parsing errors are logged here so that the mail is still
                            // written with its original recipients.
                            objMail = GetEmailAddressFromHeader(objMail);

                        }
                        catch (Exception excep)
                        {
                            m_objLogFile.Error(CLASS_NAME + " -->" + FUNCTION_NAME + ": " + excep.Message);
                        }

                        if (m_objFolderDictionary.ContainsKey(objMail.m_objMailID.m_objFolderID.m_strFolderID))
                            objFolder = m_objFolderDictionary[objMail.m_objMailID.m_objFolderID.m_strFolderID];

                              objCreateParams.objGenericMsgItem = objMail;

                        // Mail and note items go to the writer only when their folder was found in
                        // the dictionary. The other types call AddItem with whatever the lookup
                        // returned.
                        if (objFolder != null)
                        {
                            if (m_objWriterMgr.m_WriterObj.AddItem(objFolder, objCreateParams))
                            {
                               

                                m_iMailCnt++;
                                m_itemCount++;
                                m_iFolderExportCount++;
                                // Size is added only after the writer accepts the item, so failed
                                // items do not count toward exported bytes.
                                m_lngExportedBytes = m_lngExportedBytes + objMail.Size;
                                ElapsedMilliseconds = m_objStopWatch.ElapsedMilliseconds;

                                long SecondsElapsed = Convert.ToInt64((ElapsedMilliseconds / 1000));

                                UpdateCount(m_iMailCnt, "FinalRepMails", m_CurrentFilePath, SecondsElapsed);
                            }
                        }

                        break;

                    case "TORTEZA.SYSMESSAGINGITEMS.CONTACTITEM":
                        ContactItem objContItem = (ContactItem)p_obj;

                        if (m_objFolderDictionary.ContainsKey(objContItem.Contact_ID.m_objFolderID.m_strFolderID))
                            objFolder = m_objFolderDictionary[objContItem.Contact_ID.m_objFolderID.m_strFolderID];

                        objCreateParams.objGenericMsgItem = objContItem;

                        if (m_objWriterMgr.m_WriterObj.AddItem(objFolder, objCreateParams))
                        {
                           

                            m_iContactCnt++;
                            m_itemCount++;
                            m_iFolderExportCount++;
                            m_lngExportedBytes = m_lngExportedBytes + objContItem.Size;
                            ElapsedMilliseconds = m_objStopWatch.ElapsedMilliseconds;

                            long SecondsElapsed = Convert.ToInt64((ElapsedMilliseconds / 1000));

                            UpdateCount(m_iContactCnt, "FinalRepContacts", m_CurrentFilePath, SecondsElapsed);
                        }
                       
                        break;

                    case "TORTEZA.SYSMESSAGINGITEMS.APPOINTMENTITEM":
                        AppointmentItem objCalItem = (AppointmentItem)p_obj;

                        if (m_objFolderDictionary.ContainsKey(objCalItem.Appointment_ID.m_objFolderID.m_strFolderID))
                            objFolder = m_objFolderDictionary[objCalItem.Appointment_ID.m_objFolderID.m_strFolderID];

                        objCreateParams.objGenericMsgItem = objCalItem;

                        if (m_objWriterMgr.m_WriterObj.AddItem(objFolder, objCreateParams))
                        {
                           
                            m_iCalCnt++;
                            m_itemCount++;
                            m_iFolderExportCount++;
                            m_lngExportedBytes = m_lngExportedBytes + objCalItem.Size;
                            ElapsedMilliseconds = m_objStopWatch.ElapsedMilliseconds;

                            long SecondsElapsed = Convert.ToInt64((ElapsedMilliseconds / 1000));

                            UpdateCount(m_iCalCnt, "FinalRepCalendars", m_CurrentFilePath, SecondsElapsed);
                        }

                        // The calendar's temporary ICS file is deleted whether or not the write
                        // succeeded.
                        if (File.Exists(objCalItem.ICSPath))
                        {
                            File.Delete(objCalItem.ICSPath);
                        }
                        
                        break;

                    case "TORTEZA.SysMessagingItems.FolderType.APPOINTMENT":
                        AppointmentItem objCalItem1 = (AppointmentItem)p_obj;

                        if (m_objFolderDictionary.ContainsKey(objCalItem1.Appointment_ID.m_objFolderID.m_strFolderID))
                            objFolder = m_objFolderDictionary[objCalItem1.Appointment_ID.m_objFolderID.m_strFolderID];

                        objCreateParams.objGenericMsgItem = objCalItem1;

                        if (m_objWriterMgr.m_WriterObj.AddItem(objFolder, objCreateParams))
                        {
                           
                            m_iCalCnt++;
                            m_itemCount++;
                            m_iFolderExportCount++;
                            m_lngExportedBytes = m_lngExportedBytes + objCalItem1.Size;
                            ElapsedMilliseconds = m_objStopWatch.ElapsedMilliseconds;

                            long SecondsElapsed = Convert.ToInt64((ElapsedMilliseconds / 1000));

                            UpdateCount(m_iCalCnt, "FinalRepCalendars", m_CurrentFilePath, SecondsElapsed);
                        }

                        if (File.Exists(objCalItem1.ICSPath))
                        {
                            File.Delete(objCalItem1.ICSPath);
                        }
                        
                        break;

                    case "TORTEZA.SYSMESSAGINGITEMS.TASKITEM":
                        TaskItem objTaskItem = (TaskItem)p_obj;

                        if (m_objFolderDictionary.ContainsKey(objTaskItem.Task_ID.m_objFolderID.m_strFolderID))
                            objFolder = m_objFolderDictionary[objTaskItem.Task_ID.m_objFolderID.m_strFolderID];

                        objCreateParams.objGenericMsgItem = objTaskItem;

                        if (m_objWriterMgr.m_WriterObj.AddItem(objFolder, objCreateParams))
                        {
                           
                            m_iTaskCnt++;
                            m_itemCount++;
                            m_iFolderExportCount++;
                            m_lngExportedBytes = m_lngExportedBytes + objTaskItem.Size;
                            ElapsedMilliseconds = m_objStopWatch.ElapsedMilliseconds;

                            long SecondsElapsed = Convert.ToInt64((ElapsedMilliseconds / 1000));

                            UpdateCount(m_iTaskCnt, "FinalRepTasks", m_CurrentFilePath, SecondsElapsed);
                        }


                        break;

                    case "TORTEZA.SYSMESSAGINGITEMS.JOURNALITEM":
                        JournalItem objJournalItem = (JournalItem)p_obj;

                        if (m_objFolderDictionary.ContainsKey(objJournalItem.Journal_ID.m_objFolderID.m_strFolderID))
                            objFolder = m_objFolderDictionary[objJournalItem.Journal_ID.m_objFolderID.m_strFolderID];

                        objCreateParams.objGenericMsgItem = objJournalItem;

                        if (m_objWriterMgr.m_WriterObj.AddItem(objFolder, objCreateParams))
                        {
                           
                            m_iJournalCnt++;
                            m_itemCount++;
                            m_iFolderExportCount++;
                            m_lngExportedBytes = m_lngExportedBytes + objJournalItem.Size;
                            ElapsedMilliseconds = m_objStopWatch.ElapsedMilliseconds;
                            long SecondsElapsed = Convert.ToInt64((ElapsedMilliseconds / 1000));

                            UpdateCount(m_iJournalCnt, "FinalRepJournals", m_CurrentFilePath, SecondsElapsed);
                        }


                        break;

                    case "TORTEZA.SYSMESSAGINGITEMS.DISTLISTITEM":
                    case "IPM.DistList":
                        DistListItem objDistrListItem = (DistListItem)p_obj;

                        if (m_objFolderDictionary.ContainsKey(objDistrListItem.DistList_ID.m_objFolderID.m_strFolderID))
                            objFolder = m_objFolderDictionary[objDistrListItem.DistList_ID.m_objFolderID.m_strFolderID];

                        objCreateParams.objGenericMsgItem = objDistrListItem;

                        if (m_objWriterMgr.m_WriterObj.AddItem(objFolder, objCreateParams))
                        {
                           
                            // Distribution lists add to the contact total and report under the
                            // same "FinalRepContacts" key.
                            m_iContactCnt++;
                            m_itemCount++;
                            m_iFolderExportCount++;
                            m_lngExportedBytes = m_lngExportedBytes + objDistrListItem.Size;
                            ElapsedMilliseconds = m_objStopWatch.ElapsedMilliseconds;

                            long SecondsElapsed = Convert.ToInt64((ElapsedMilliseconds / 1000));

                            UpdateCount(m_iContactCnt, "FinalRepContacts", m_CurrentFilePath, SecondsElapsed);
                        }
                        break;

                    //Add Sticky Note
                    case "TORTEZA.SYSMESSAGINGITEMS.NOTEITEM":
                        NoteItem objNoteItem = (NoteItem)p_obj;
                        if (m_objFolderDictionary.ContainsKey(objNoteItem.Note_ID.m_objFolderID.m_strFolderID))
                            objFolder = m_objFolderDictionary[objNoteItem.Note_ID.m_objFolderID.m_strFolderID];
                        objCreateParams.objGenericMsgItem = objNoteItem;

                        if (objFolder != null)
                        {
                            if (m_objWriterMgr.m_WriterObj.AddItem(objFolder, objCreateParams))
                            {
                                m_iStickyNoteCnt++;
                                m_itemCount++;
                                m_iFolderExportCount++;
                                m_lngExportedBytes = m_lngExportedBytes + objNoteItem.Size;
                                ElapsedMilliseconds = m_objStopWatch.ElapsedMilliseconds;

                                long SecondsElapsed = Convert.ToInt64((ElapsedMilliseconds / 1000));

                                UpdateCount(m_iStickyNoteCnt, "FinalRepNotes", m_CurrentFilePath, SecondsElapsed);
                            }
                        }
                        
                        break;

                }

                // After 10,000 written items, the writer is released, the named processes are
                // ended and the writer is rebuilt. m_itemCount is reset only afterward, so
                // InitializeWriter still sees a nonzero count and reopens the same database in
                // APPEND mode. For example, item 10,000 goes to "D\box\box.nsf", and item 10,001
                // is appended to that same file.
                if (m_itemCount >= 10000)
                {
                    m_objWriterMgr.m_WriterObj.Release();
                    m_objWriterMgr.Release();
                    StopProcess();
                    InitializeWriter();
                    m_itemCount = 0;
                }

            }
            catch (Exception excep)
            {
                m_objLogFile.Error(CLASS_NAME + "->" + FUNCTION_NAME + ": " + excep.Message);
                m_objLogFile.Error("Stack Trace: " + excep.StackTrace);

            }
            //64Bit changes - gc.collection to manage memory   
            finally
            {
                // Runs after every item, written or not, and after every exception.
                GC.Collect();
            }
        }

        /// <summary>
        /// Deletes each .eml file directly inside the directory that contains FullPath, without
        /// going into subfolders. The first error ends the loop and is logged.
        /// </summary>
        private void CleanTempPath(string FullPath)
        {
            string FUNCTION_NAME = "CleanTempPath";
            try
            {
                string Folderpath = Path.GetDirectoryName(FullPath);
                DirectoryInfo objDir = new DirectoryInfo(Folderpath);
                FileInfo[] objFiles = objDir.GetFiles("*.eml");

                foreach (FileInfo objsingleFile in objFiles)
                {
                    if (File.Exists(objsingleFile.FullName)) File.Delete(objsingleFile.FullName);
                }
            }
            catch (Exception excep)
            {
                m_objLogFile.Error(CLASS_NAME + "->" + FUNCTION_NAME + ": " + excep.Message);
            }
        }

        /// <summary>
        /// Kills every local process whose name is one of the three listed and waits for each to
        /// exit. The first exception, for example from access denied, ends the loop and is logged.
        /// </summary>
        private void StopProcess()
        {
            string FUNCTION_NAME = "StopProcess";
            try
            {
                Process[] tasklist = Process.GetProcesses();


                foreach (Process pr in tasklist)
                {
                    if (pr.ProcessName == "nsd" || pr.ProcessName == "ntmulti" || pr.ProcessName == "nnotes")
                    {
                        pr.Kill();
                        pr.WaitForExit();
                        pr.Dispose();
                    }

                }
            }
            catch (Exception excep)
            {
                m_objLogFile.Error(CLASS_NAME + "->" + FUNCTION_NAME + ": " + excep.Message);
            }
        }

        /// <summary>
        /// Thread entry for one run; p_objThread must be an ExportThreadParams. The order matters:
        /// the reader, then the writer, then the reports, then the scan, then the size record and
        /// the releases. If either initialization fails, it returns early, and the finally block
        /// then finds no reports to close.
        /// </summary>
        public void StartMigration(object p_objThread)
        {
            string FUNCTION_NAME = "StartMigration";

            ScanParams objScanParams = null;

            float Size = 0;

            try
            {
                // A new stopwatch per run, so elapsed times restart at zero.
                m_objStopWatch = new Stopwatch();

                m_objStopWatch.Start();

                m_objThreadData = (ExportThreadParams)p_objThread;

                if (!InitializeReader())
                {
                    return;
                }
                if (!InitializeWriter())
                {
                    return;
                }
                // Runs after InitializeWriter, so DestFolderPath already ends with the fixed
                // subfolder and the reports are created there.
                createFolderReport();
                LicenceClass.CreateLicenceDetailsReport();

                if (m_objReaderMgr != null)
                {
                    objScanParams = new ScanParams();
                    objScanParams.m_objGetParams = new GetParams();

                    objScanParams.m_objGetParams.AttachFilter = new AttachFilterOptions();

                    // Scan mode, scan type and filters are set only for a PST source. For other
                    // sources the scan uses a ScanParams with its default values.
                    if (m_SourceType == Source.PST)
                    {

                        objScanParams.m_objMode = Mode.BACKUP;

                        // The advanced scan is chosen only when the advanced option is on and this
                        // file is listed in corruptedFiles with the value true. Otherwise the scan
                        // is normal.
                        if (NSFSourceView.m_DoAdvanceScan && NSFSourceView.corruptedFiles.ContainsKey(m_objThreadData.SourceFilePath))
                        {
                            if (NSFSourceView.corruptedFiles.FirstOrDefault(q => q.Key == m_objThreadData.SourceFilePath).Value)
                                objScanParams.m_objScanType = ScanType.ADVANCE;
                            else
                                objScanParams.m_objScanType = ScanType.NORMAL;
                        }
                        else
                            objScanParams.m_objScanType = ScanType.NORMAL;

                        objScanParams.m_objGetParams.AttachFilter = new AttachFilterOptions();

                        //exclude attchemt false
                        objScanParams.m_objGetParams.AttachFilter.ExcludeAll = false;

                        objScanParams.m_objGetParams.ObjectFilter = GetFilterOption(m_objThreadData.FilterOptions);

                       
                    }

                    m_objReaderMgr.StartScan(objScanParams);
                }

                // Size of the source file in MB, calculated as in GetFileSize.
                Size = GetFileSize(m_CurrentFilePath);

                long SecondsElapsed = Convert.ToInt64((m_objStopWatch.ElapsedMilliseconds / 1000));

                m_objStopWatch.Stop();

                // Skipped when the run was stopped or paused, so a stopped run gets no final file
                // record.
                if (m_bPause == false)
                    updateFinalProgressbar(m_CurrentFilePath, SecondsElapsed, Size);

                m_objReaderMgr.ReleaseReader();

                // The writer is released here only for the NSF target.
                if (m_TargetType == Target.NSF)
                {
                    m_objWriterMgr.Release();
                }
            }
            catch (Exception excep)
            {
                m_objLogFile.Error(CLASS_NAME + "->" + FUNCTION_NAME + ": " + excep.Message);
                m_objLogFile.Error("Stack Trace: " + excep.StackTrace);
            }
            finally
            {
                // The folder, failure and renamed-file reports are closed here.
                if (m_objExportReport != null)
                {
                    m_objExportReport.Close();
                }

                if (m_objFileNameChangeReport != null)
                {
                    m_objFileNameChangeReport.Close();
                }

                if (m_objFolderReport != null)
                {
                    m_objFolderReport.Close();
                }
            }
        }

        /// <summary>
        /// Builds the reader's create parameters from the thread data and initializes the reader.
        /// Only the PST source sets objCreateParam; for any other source it stays null, the access
        /// below throws, and the method logs the error and returns false.
        /// </summary>
        private bool InitializeReader()
        {
            string FUNCTION_NAME = "InitializeReader";
            bool IsInitialized = false;

            CreateParam objCreateParam = null;

            string Source_TargetText = "";

            try
            {
                #region Mail Parameters

                // Slot 0 holds the create parameters and slot 1 the fixed identifier string set in
                // the PST branch.
                object[] CreateParamArr = new object[2];

                if (m_SourceType == Source.PST)
                {

                    // With a server mailbox selected, the server name and password are passed to
                    // the constructor. Otherwise a password, when one is given, is set on a
                    // default instance.
                    if (m_objThreadData.m_ISDominoMailBoxSelected)
                    {
                        Source_TargetText = m_objThreadData.SourceFilePath;
                        objCreateParam = new NSFCreateParam(m_objThreadData.m_ISDominoMailBoxSelected, m_objThreadData.DominoServerName, m_objThreadData.DominoClientPassword);
                    }
                    else
                    {
                        Source_TargetText = m_objThreadData.SourceFilePath;
                        objCreateParam = new NSFCreateParam();
                        if (!string.IsNullOrEmpty(m_objThreadData.DominoClientPassword)) ((NSFCreateParam)objCreateParam).DominoClientPassword = m_objThreadData.DominoClientPassword;
                    }

                    //Detine Path
                    CreateParamArr[1] = "{01B5D572-D8B6-4ae0-95A2-01AA812F54B4}";



                }

                // From here on, the source path is the id sent with every UI event and the base of
                // the report name.
                m_CurrentFilePath = Source_TargetText;

                m_strMailboxName = Path.GetFileName(m_CurrentFilePath);



                objCreateParam.m_strSourcePath = Source_TargetText;
                // Temporary files go in a fixed folder under the user's roaming application data
                // directory, which is created when it is missing.
                objCreateParam.m_strDestinationPath = System.Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + "\\BRASATRO\\" + ResourceFile.APP_NAME + "\\" + ResourceFile.TEMP_FOLDER_NAME;
                objCreateParam.m_IsDemoVersion = m_IsDemoVersion;

                if (!Directory.Exists(objCreateParam.m_strDestinationPath)) Directory.CreateDirectory(objCreateParam.m_strDestinationPath);

                CreateParamArr[0] = objCreateParam;
			
                // A false result from the reader is returned without logging. Only exceptions are
                // logged.
                if (!m_objReaderMgr.InitializeReader(CreateParamArr))
                {
                    return false;
                }

                IsInitialized = true;

                #endregion


            }
            catch (Exception excep)
            {
                m_objLogFile.Error(CLASS_NAME + "->" + FUNCTION_NAME + ": " + excep.Message);
                m_objLogFile.Error("Stack Trace: " + excep.StackTrace);
            }

            return IsInitialized;
        }


        /// <summary>
        /// Called once at the start of the run and again after each 10,000-item recycle. Returns
        /// true only when the writer manager produced a writer for m_TargetType.
        /// </summary>
        private bool InitializeWriter()
        {
            // The name is empty, so log lines from this method show only "Manager->: " before the
            // message.
            string FUNCTION_NAME = "";
            bool IsInitialized = false;
            TORTEZA.Writer.SysWriterCommon.CreateWriterParams objWriterParams = null;

            string destinationPath = "";
            try
            {               
                #region NotesWriter Params
                object[] WriterCreateParam = new object[1];
                objWriterParams = new TORTEZA.Writer.SysWriterCommon.CreateWriterParams();
                // The fixed subfolder is appended only when it is not already the last part of the
                // path. This stops a second call (for example after the 10,000-item release) from
                // nesting it twice. A null DestFolderPath becomes just "\PrinoVex Outlook to
                // Notes".
                if (m_objThreadData.DestFolderPath == null || !m_objThreadData.DestFolderPath.EndsWith("\\PrinoVex Outlook to Notes"))
                    m_objThreadData.DestFolderPath = m_objThreadData.DestFolderPath + "\\PrinoVex Outlook to Notes";
                if (!Directory.Exists(m_objThreadData.DestFolderPath + "\\PrinoVex Outlook to Notes")) Directory.CreateDirectory(m_objThreadData.DestFolderPath);
                
                if (m_TargetType == Target.NSF)
                {

                    // The database goes in a folder named after the source file without its
                    // extension, inside the destination folder.
                    destinationPath = m_objThreadData.DestFolderPath + "\\" + Path.GetFileNameWithoutExtension(m_objThreadData.SourceFilePath);


                    // When user click on convert button for same file again
                    if (m_itemCount == 0)
                    {
                        // On a fresh start, the counter is raised until the folder name is free.
                        // For example, with "D\box" taken and "D\box(1)" free, the result is
                        // "D\box(1)\box.nsf". The counter is not reset between runs on the same
                        // Manager, so the search resumes from its previous value.
                        while (Directory.Exists(destinationPath))
                        {
                            ++counter;
                            destinationPath = m_objThreadData.DestFolderPath + "\\" + Path.GetFileNameWithoutExtension(m_objThreadData.SourceFilePath) + "(" + counter.ToString() + ")";
                        }
                    }
                    else
                    {
                        // During a recycle, the suffix chosen at start is reused so the same
                        // database is opened again.
                        if (counter == 0)
                            destinationPath = m_objThreadData.DestFolderPath + "\\" + Path.GetFileNameWithoutExtension(m_objThreadData.SourceFilePath);
                        else
                            destinationPath = m_objThreadData.DestFolderPath + "\\" + Path.GetFileNameWithoutExtension(m_objThreadData.SourceFilePath) + "(" + counter.ToString() + ")";
                    }

                    // m_objThreadData.DestFolderPath = Folder Name
                    //Path.GetFileNameWithoutExtension(m_objThreadData.SourceFilePath) = Database Name 
                    destinationPath = destinationPath + "\\" + Path.GetFileNameWithoutExtension(m_objThreadData.SourceFilePath) + ".nsf";

                    // Check and Save Journal File Name
                    string JournalFileName = ConfigurationManager.AppSettings["JournalNotebookFile"];

                    objWriterParams.p_strPath = destinationPath;
                    // CREATE only on a fresh start; after a recycle the existing database is
                    // appended to.
                    if (m_itemCount == 0)
                        objWriterParams.objMode = TORTEZA.Writer.SysWriterCommon.Mode.CREATE;
                    else
                        objWriterParams.objMode = TORTEZA.Writer.SysWriterCommon.Mode.APPEND;

                    objWriterParams.create_SepareteNsf = m_objThreadData.m_ContactNsfCreate;

                    objWriterParams.JournalFileName = JournalFileName;

                    WriterCreateParam[0] = objWriterParams;
                }
                
                #endregion

                // The target enum's name is used as the writer type key, and the third argument is
                // an empty string.
                if (!m_objWriterMgr.GetWriter(WriterCreateParam, m_TargetType.ToString(), ""))
                {
                    return IsInitialized;
                }

                IsInitialized = true;


            }
            catch (Exception excep)
            {
                m_objLogFile.Error(CLASS_NAME + "->" + FUNCTION_NAME + ": " + excep.Message);
                m_objLogFile.Error("Stack Trace: " + excep.StackTrace);
            }

            return IsInitialized;
        }

        /// <summary>
        /// Copies the UI filter settings, including the item-type checkboxes, into the reader's
        /// FilterOption. A null input returns a FilterOption with its default values and no
        /// item-type selection.
        /// </summary>
        public FilterOption GetFilterOption(FilterOptions p_objFilterOptions)
        {
            FilterOption objFilterOption = new FilterOption();
            try
            {


                if (p_objFilterOptions != null)
                {
                    objFilterOption.bIsEmailFilter = p_objFilterOptions.EmailDateFilter;
                    objFilterOption.bIsCalFilter = p_objFilterOptions.CalendarDateFilter;
                    objFilterOption.bIsTaskFilter = p_objFilterOptions.TaskDateFilter;

                    objFilterOption.ObjDateMailFrom = p_objFilterOptions.EmailFrom;
                    objFilterOption.ObjDateMailTo = p_objFilterOptions.EmailTo;

                    objFilterOption.ObjDateCalFrom = p_objFilterOptions.CalFrom;
                    objFilterOption.ObjDateCalTo = p_objFilterOptions.CalTo;

                    objFilterOption.ObjDateTaskFrom = p_objFilterOptions.TaskFrom;
                    objFilterOption.ObjDateTaskTo = p_objFilterOptions.TaskTo;

                    objFilterOption.bIsJournalFilter = p_objFilterOptions.JournalDateFilter;

                    objFilterOption.ObjJournalFrom = p_objFilterOptions.JournalFrom;
                    objFilterOption.ObjJournalTo = p_objFilterOptions.JournalTo;

                    objFilterOption.bIsContactFilter = p_objFilterOptions.ContactDateFilter;

                    objFilterOption.ObjContactFrom = p_objFilterOptions.ContactFrom;
                    objFilterOption.ObjContactTo = p_objFilterOptions.ContactTo;

                    objFilterOption.bExcludeDelItem = p_objFilterOptions.ExcludeDeltedItems;

                    CheckItemType objCheckItemType = new CheckItemType();
                    objCheckItemType.bCkhMail = p_objFilterOptions.MailSelected;
                    objCheckItemType.bCkhCalendar = p_objFilterOptions.CalendarSelected;
                    objCheckItemType.bCkhContact = p_objFilterOptions.ContactSelected;
                    objCheckItemType.bCkhJournal = p_objFilterOptions.JournalSelected;
                    objCheckItemType.bCkhTask = p_objFilterOptions.TaskSelected;
                    objCheckItemType.bCkhNote = p_objFilterOptions.NoteSelected;

                    objFilterOption.ObjChkItemType = objCheckItemType;
                }
            }
            catch (Exception ex)
            {
                m_objLogFile.Error(CLASS_NAME + "->GetFilterOption: ", ex);
            }

            return objFilterOption;
        }

        /// <summary>
        /// Resolves a fixed public host name through DNS. It returns true if the lookup succeeds
        /// and false on any exception.
        /// </summary>
        private bool InternetConnection()
        {
            try
            {
                var entry = System.Net.Dns.GetHostEntry("www.google.com");
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// The order is status event, then completion signal, then export-completed event, so
        /// threads waiting on m_objCompletedEvent are released before the completed-event
        /// subscribers run.
        /// </summary>
        private void raiseExportCompleted(string p_Status)
        {
            string FUNCTION_NAME = "RaiseExportCompleted";
            
            try
            {
                if (eUpdateStatus != null)
                    eUpdateStatus.Invoke(m_CurrentFilePath, p_Status);//here we passes userId because we want to check which tabpage is return to stop status

                m_objCompletedEvent.Set();

                long SecondsElapsed = Convert.ToInt64((m_objStopWatch.ElapsedMilliseconds / 1000));

                if (eExportCompleted != null)
                    eExportCompleted.Invoke(m_CurrentFilePath, SecondsElapsed);
            }
            catch (Exception excep)
            {
                m_objLogFile.Error(CLASS_NAME + "->" + FUNCTION_NAME + ": " + excep.Message);
                m_objLogFile.Error("Stack Trace: " + excep.StackTrace);
            }
        }

        /// <summary>
        /// Returns the file size in MB from whole MB plus whole KB. For example, 3,670,016 bytes
        /// gives 3 MB plus 512 KB, which is 3.5. Below 1 MB, four decimals are kept: 10,240 bytes
        /// gives 0.0098. Bytes under a full KB are dropped, and a missing file gives 0.
        /// </summary>
        private float GetFileSize(string p_strFilePath)
        {
            #region GetFileSize

            long oneMB = 1048576;

            long Size = 0;

            float remaining = 0;
            float fRoundedSize = 0;

            try
            {
                if (File.Exists(p_strFilePath))
                {
                    FileInfo file = new FileInfo(p_strFilePath);

                    Size = file.Length / oneMB;
                    // Both operands are long, so this is whole KB; 524,288 leftover bytes give
                    // 512.
                    remaining = file.Length % oneMB / 1024;
                }

                // Two decimals for files of at least 1 MB, four for smaller files, so that small
                // files do not round to 0.
                if (Size != 0)
                    fRoundedSize =  (float)Math.Round(Size + (remaining / 1024), 2);
                else
                    fRoundedSize = (float)Math.Round(Size + (remaining / 1024), 4);
            }
            catch (Exception excep)
            {
                m_objLogFile.Error(CLASS_NAME + "->GetFileSize(): ", excep);
            }

            return fRoundedSize;

            #endregion
        }

        /// <summary>
        /// Maps the reader's numeric error code to the status shown to the user. 1 and 3 share one
        /// message, and any code not listed, including 0, gives "Completed".
        /// </summary>
        private string GetErrorMsg(int p_ErrorCode)
        {
            string strMsg = "";
            try
            {
                switch (p_ErrorCode)
                {
                    case 1:
                    case 3:

                        strMsg = "Network Not Available";
                        break;

                    case 2:

                        strMsg = "Completed";
                        break;

                    case 4:
                        strMsg = "Login Failed";
                        break;

                    case 5:
                        strMsg = "Pause";
                        break;

                    default:
                        strMsg = "Completed";
                        break;
                }


            }
            catch (Exception)
            {
            }

            return strMsg;
        }

        /// <summary>
        /// Zeroes the per-type and per-folder counts. m_itemCount and m_lngExportedBytes are left
        /// unchanged.
        /// </summary>
        private void ResetCounter()
        {
            m_iMailCnt = 0;
            m_iCalCnt = 0;
            m_iContactCnt = 0;
            m_iJournalCnt = 0;
            m_iTaskCnt = 0;
            m_iFolderExportCount = 0;
            m_iFoldFailCount = 0;
            m_iStickyNoteCnt = 0;
        }

        /// <summary>
        /// Opens the folder report and the renamed-file report, each with a header line. The base
        /// name is the mailbox name plus day-month-year_hour-minute-second without leading zeros,
        /// so two runs on the same mailbox started in the same second get the same file names.
        /// </summary>
        private void createFolderReport()
        {
            String defLogDir = "";
            string strReportPath = "";

            string strNameChangeRepPath = "";
            try
            {

                // With no destination folder, the reports go to an "ExportReport" folder next to
                // the running assembly.
                if (!string.IsNullOrEmpty(m_objThreadData.DestFolderPath))
                    defLogDir = m_objThreadData.DestFolderPath;
                else
                    defLogDir = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + "\\ExportReport";

                if (!Directory.Exists(defLogDir))
                {
                    Directory.CreateDirectory(defLogDir);
                }

                strReportPath = defLogDir + "\\" + m_strMailboxName;

                m_strFoldRepFilePath = strReportPath + "_" + System.DateTime.Now.Day.ToString() + "-" + System.DateTime.Now.Month.ToString() + "-" + System.DateTime.Now.Year.ToString() + "_" +
                                    System.DateTime.Now.Hour.ToString() + "-" + System.DateTime.Now.Minute.ToString() + "-" + System.DateTime.Now.Second.ToString();

                strReportPath = m_strFoldRepFilePath;

                strReportPath += ".csv";

                // StreamWriter with only a path overwrites any existing file of the same name.
                m_objFolderReport = new StreamWriter(strReportPath);

                strNameChangeRepPath = m_strFoldRepFilePath + "_FolderFathChanged.csv";



                m_objFolderReport.WriteLine("Folder Path, Export Count, Fail Count");

                m_objFolderReport.Flush();

                m_objFileNameChangeReport = new StreamWriter(strNameChangeRepPath);
                m_objFileNameChangeReport.WriteLine("Original Path__(Subject), Changed Path__(Subject)");
                m_objFileNameChangeReport.Flush();

                // Cleared so that the failure report for this run is created fresh on its first
                // failure.
                m_objExportReport = null;

            }
            catch (Exception ex)
            {
                m_objLogFile.Error(CLASS_NAME + " CreateFoderReport: ", ex);
            }
        }
        #endregion
        #endregion
    }
}
