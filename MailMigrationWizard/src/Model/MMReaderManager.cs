/*
 * Loads a reader component named in an encrypted XML configuration, runs a scan through it, and
 * passes what it finds to the wizard through this class's own events. InitializeReader must run
 * first. It records the source path, reads the factory class and DLL name, creates the reader
 * through ReaderManager.GetReader and subscribes to its events; StartScan, StopReader,
 * ResumeReader and ReleaseReader then act on that stored reader. Every item kind goes out through
 * eveItemFound. Each folder found is raised again and then asked for its items with parameters
 * rebuilt per folder, while each mailbox found triggers a license check and a report record. The
 * internal methods log failures through the shared static logger and swallow them, so callers see
 * only a false return or nothing.
 */
using System;
using System.IO;
using System.Reflection;
using System.Xml;
using log4net;
using TORTEZA.Reader;
using TORTEZA.Reader.Reader2;
using TORTEZA.SysMessagingItems;
using TORTEZA.ReaderManager;
using TORTEZA.MailExaminerCommon;
using SysFramework.Tools;
using MailMigrationWizard.View;
using SysTools.Web.CustomerManagement.Client;
using TORTEZA.LocalLibrary;
using SysTools.Web.CustomerManagement.Client.Models;
using System.Collections.Generic;
using System.Linq;


namespace MailMigrationWizard.Model
{
    /// <summary>
    /// Holds at most one reader at a time in m_Reader2Obj. Results reach callers only through the
    /// events below, and every forwarding handler drops a result when its event has no subscriber,
    /// so subscribe before calling StartScan.
    /// </summary>
    class MMReaderManager
    {
        #region Variable Decalartions
        /// <summary>
        /// Prefix for the log messages. It and the logger name say "ReaderManager" rather than this
        /// class's name, so log entries from here carry that label.
        /// </summary>
        string CLASS_NAME = "ReaderManager";
        /// <summary>
        /// Static, so every instance writes through the same logger.
        /// </summary>
        public static ILog m_objLogFile = LogManager.GetLogger("ReaderManager");
        /// <summary>
        /// Replaced by CreateFolderScanParams each time a folder is found, so it holds the
        /// parameters of the most recent folder, not the ones given to StartScan.
        /// </summary>
        public ScanParams m_objGetScanParams;

        /// <summary>
        /// Null until InitializeReader gets a reader back and again after ReleaseReader; StartScan,
        /// StopReader and GetLastErrorCode test for null and then do nothing.
        /// </summary>
        IReader2 m_Reader2Obj = null;

        #region Event and Delegates
        /// <summary>
        /// Receives mail, note, task, journal, distribution list, contact and appointment items
        /// alike, so a subscriber must test the runtime type of the object it gets.
        /// </summary>
        public delegate void ItemFound(object p_obj);
        public event ItemFound eveItemFound;

        public delegate void FolderFound(object p_obj);
        /// <summary>
        /// Raised before the folder's items are requested. Items are requested only when this event
        /// has a subscriber, so with none the scan never descends into folder contents.
        /// </summary>
        public event FolderFound eveFolderFound;

        public delegate void UpdatePercentage(int p_iPercentage);
        /// <summary>
        /// Gets the reader's percentage value unchanged.
        /// </summary>
        public event UpdatePercentage eveUpdatePercentage;

        public delegate void FolderCompletion(object p_obj);
        /// <summary>
        /// Gets the reader's ClsFolderCompletion object as a plain object.
        /// </summary>
        public event FolderCompletion eveFolderCompletion;
        #endregion

        #endregion

        #region Constructor and Distructor

        public MMReaderManager()
        {
            // Starts empty; InitializeReader replaces it with the source path taken from its first
            // argument.
            sourceFilePath = string.Empty;
        }
        #endregion
        public static int QuotaFullpromptcnt = 0; 
        #region Public Method
        /// <summary>
        /// Key used to look up the source in NSFSourceView.corruptedFiles when choosing the scan
        /// type for each folder.
        /// </summary>
        private string sourceFilePath;
        /// <summary>
        /// Use to Initialzie dll and crearte instance
        /// </summary>
        /// <param name="p_ObjArr"></param>
        /// <returns></returns>
        internal bool InitializeReader(object[] p_ObjArr)
        {
            // Returns true only when a non-null reader came back and its events were wired up; any
            // exception along the way leaves the result false.
            string CURRENT_METHOD = "InitializeReader";
            string strDllPath = "";
            string FactoryClass = "";
            string DllName = "";
            bool bRes = false;
            ReaderManager objReaderManager = null;
            try
            {
                // The first array element is read late-bound and must expose m_strSourcePath. An
                // empty array or a missing member throws, and the catch turns that into a false
                // return.
                sourceFilePath = ((dynamic)p_ObjArr[0]).m_strSourcePath;
                objReaderManager = new ReaderManager();
                // If the XML is absent or has no matching entry, both names stay empty, and bRes
                // stays false unless GetReader still returns a non-null object.
                GetClassNameFromReaderXMLFile(out FactoryClass, out DllName);
                // The DLL is expected in the folder of the running assembly, joined with a
                // backslash: a DllName of R.dll resolves to that folder followed by \R.dll.
                strDllPath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + "\\" + DllName;
                // The whole argument array goes to the factory. The cast throws if the created
                // object does not implement IReader2, which also ends in a false return.
                m_Reader2Obj = (IReader2)objReaderManager.GetReader(strDllPath, FactoryClass, p_ObjArr);
                if (m_Reader2Obj != null)
                {
                    // Done before returning true so that the events raised by a later Scan already
                    // reach this class's handlers.
                    RegisterReaderEvents(m_Reader2Obj);
                    bRes = true;
                }
            }
            catch (Exception ee)
            {
                m_objLogFile.Error(CLASS_NAME + "->" + CURRENT_METHOD + ": " + ee.Message);
                m_objLogFile.Error("Stack Trace : " + ee.StackTrace);
            }
            return bRes;
        }

        /// <summary>
        /// Use to scan a file
        /// </summary>
        /// <param name="p_objScanParams"></param>
        internal void StartScan(ScanParams p_objScanParams)
        {
            string CURRENT_METHOD = "StartScan";
            try
            {
                // Without a successful InitializeReader this does nothing and reports nothing.
                if (m_Reader2Obj != null)
                {
                    // Found mailboxes, folders, items, percentages and folder completions arrive
                    // through the handlers registered in RegisterReaderEvents.
                    m_Reader2Obj.Scan(p_objScanParams);
                }
            }
            catch (Exception ee)
            {
                m_objLogFile.Error(CLASS_NAME + "->" + CURRENT_METHOD + ": " + ee.Message);
                m_objLogFile.Error("Stack Trace : " + ee.StackTrace);
            }
        }

        /// <summary>
        /// Get the last Error Code
        /// </summary>
        /// <param name="ErrorMsg"></param>
        /// <param name="ErrorCode"></param>
        internal void GetLastErrorCode(out string ErrorMsg, out int ErrorCode)
        {
            string CURRENT_METHOD = "GetLastErrorCode";
            // Callers receive these defaults, an empty message and code 0, whatever state the
            // reader is in.
            ErrorMsg = "";
            ErrorCode = 0;
            try
            {
                if (m_Reader2Obj != null)
                {
                }
            }
            catch (Exception ee)
            {
                m_objLogFile.Error(CLASS_NAME + "->" + CURRENT_METHOD + ": " + ee.Message);
                m_objLogFile.Error("Stack Trace : " + ee.StackTrace);
            }
        }

        /// <summary>
        /// Stop scan
        /// </summary>
        internal void StopReader()
        {
            string CURRENT_METHOD = "StopReader";
            try
            {
                // Does nothing when no reader is held.
                if (m_Reader2Obj != null)
                    m_Reader2Obj.StopProcess();
            }
            catch (Exception ee)
            {
                m_objLogFile.Error(CLASS_NAME + "->" + CURRENT_METHOD + " : " + ee.Message);
                m_objLogFile.Error("Stack Trace : " + ee.StackTrace);
            }
        }
        /// <summary>
        /// Use to continue scan after falure
        /// </summary>
        internal void ResumeReader()
        {
            string CURRENT_METHOD = "ResumeReader";
            try
            {
                try
                {
                    // Any exception from Reset is logged here, so the outer handler never sees
                    // it.
                    m_Reader2Obj.Reset();
                }
                catch (Exception ee)
                {
                    m_objLogFile.Error(CLASS_NAME + "->" + CURRENT_METHOD + ": " + ee.Message);
                    m_objLogFile.Error("Stack Trace : " + ee.StackTrace);
                }
            }
            catch (Exception ee)
            {
                // Reached only if the inner handler's logging itself throws.
                m_objLogFile.Error(CLASS_NAME + "->" + CURRENT_METHOD + ": " + ee.Message);
                m_objLogFile.Error("Stack Trace : " + ee.StackTrace);
            }
        }
        /// <summary>
        /// Realease Reader
        /// </summary>
        internal void ReleaseReader()
        {
            string CURRENT_METHOD = "ReleaseReader";
            try
            {
                if (m_Reader2Obj != null)
                {
                    // Only the reference is cleared. The handlers stay subscribed on the reader
                    // object, and no stop request is sent to it.
                    m_Reader2Obj = null;
                }
            }
            catch (Exception ee)
            {
                m_objLogFile.Error(CLASS_NAME + "->" + CURRENT_METHOD + ": " + ee.Message);
                m_objLogFile.Error("Stack Trace : " + ee.StackTrace);
            }
        }
        #endregion
        #region Private method
        /// <summary>
        /// Register Events
        /// </summary>
        /// <param name="p_objReader"></param>
        private void RegisterReaderEvents(IReader2 p_objReader, int no)
        {
            // Makes the same subscriptions as the single-argument overload; the int is not read,
            // and failures are logged as message and stack trace lines instead of with the
            // exception object.
            string CURRENT_METHOD = "RegisterReaderEvents";
            try
            {
                // Each handler is removed before it is added, so registering twice on the same
                // reader still leaves one subscription; removing a handler that was never added
                // has no effect.
                p_objReader.eGetMailbox -= new MailboxFound(p_objReader_eGetMailbox);
                p_objReader.eGetMailbox += new MailboxFound(p_objReader_eGetMailbox);

                p_objReader.eGetFolder -= new TORTEZA.Reader.FolderFound(p_objReader_eGetFolder);
                p_objReader.eGetFolder += new TORTEZA.Reader.FolderFound(p_objReader_eGetFolder);

                p_objReader.eGetMail -= new MailFound(p_objReader_eGetMail);
                p_objReader.eGetMail += new MailFound(p_objReader_eGetMail);

                p_objReader.eventNoteFound += new NoteFound(P_objReader_eventNoteFound);

                p_objReader.eventTaskFound -= new TaskFound(p_objReader_eventTaskFound);
                p_objReader.eventTaskFound += new TaskFound(p_objReader_eventTaskFound);

                p_objReader.eventJournalFound -= new JournalFound(p_objReader_eventJournalFound);
                p_objReader.eventJournalFound += new JournalFound(p_objReader_eventJournalFound);

                p_objReader.eventDistListFound -= new DistributionListFound(p_objReader_eventDistListFound);
                p_objReader.eventDistListFound += new DistributionListFound(p_objReader_eventDistListFound);

                p_objReader.eventContactFound -= new ContactFound(p_objReader_eventContactFound);
                p_objReader.eventContactFound += new ContactFound(p_objReader_eventContactFound);

                p_objReader.eventCalendarFound -= new CalendarFound(p_objReader_eventCalendarFound);
                p_objReader.eventCalendarFound += new CalendarFound(p_objReader_eventCalendarFound);

                p_objReader.eGetPercentage -= new TORTEZA.Reader.UpdatePercentage(p_objReader_eGetPercentage);
                p_objReader.eGetPercentage += new TORTEZA.Reader.UpdatePercentage(p_objReader_eGetPercentage);

                p_objReader.eFolderItemsCompletion -= new FolderItemsCompletion(p_objReader_eFolderItemsCompletion);
                p_objReader.eFolderItemsCompletion += new FolderItemsCompletion(p_objReader_eFolderItemsCompletion);
            }
            catch (Exception ee)
            {
                m_objLogFile.Error(CLASS_NAME + "->" + CURRENT_METHOD + ": " + ee.Message);
                m_objLogFile.Error("Stack Trace : " + ee.StackTrace);
            }
        }

        /// <summary>
        /// Any exception thrown by a subscriber is discarded here without logging, so it never
        /// reaches the reader.
        /// </summary>
        private void P_objReader_eventNoteFound(object p_objNote)
        {
            try
            {
                if (eveItemFound != null)
                {
                    eveItemFound(p_objNote);
                }
            }
            catch (Exception)
            {
                
            }
        }

        /// <summary>
        /// Register Events
        /// </summary>
        /// <param name="p_objReader"></param>
        private void RegisterReaderEvents(IReader2 p_objReader)
        {
            // Called by InitializeReader. It wires the reader's mailbox, folder, item, percentage
            // and folder-completion events to the handlers below.
            try
            {
                // Removing before adding keeps one subscription per handler if the same reader is
                // registered again.
                p_objReader.eGetMailbox -= new MailboxFound(p_objReader_eGetMailbox);
                p_objReader.eGetMailbox += new MailboxFound(p_objReader_eGetMailbox);

                p_objReader.eGetFolder -= new TORTEZA.Reader.FolderFound(p_objReader_eGetFolder);
                p_objReader.eGetFolder += new TORTEZA.Reader.FolderFound(p_objReader_eGetFolder);

                p_objReader.eGetMail -= new MailFound(p_objReader_eGetMail);
                p_objReader.eGetMail += new MailFound(p_objReader_eGetMail);

                p_objReader.eventNoteFound += new NoteFound(P_objReader_eventNoteFound);

                p_objReader.eventTaskFound -= new TaskFound(p_objReader_eventTaskFound);
                p_objReader.eventTaskFound += new TaskFound(p_objReader_eventTaskFound);

                p_objReader.eventJournalFound -= new JournalFound(p_objReader_eventJournalFound);
                p_objReader.eventJournalFound += new JournalFound(p_objReader_eventJournalFound);

                p_objReader.eventDistListFound -= new DistributionListFound(p_objReader_eventDistListFound);
                p_objReader.eventDistListFound += new DistributionListFound(p_objReader_eventDistListFound);

                p_objReader.eventContactFound -= new ContactFound(p_objReader_eventContactFound);
                p_objReader.eventContactFound += new ContactFound(p_objReader_eventContactFound);

                p_objReader.eventCalendarFound -= new CalendarFound(p_objReader_eventCalendarFound);
                p_objReader.eventCalendarFound += new CalendarFound(p_objReader_eventCalendarFound);

                p_objReader.eGetPercentage -= new TORTEZA.Reader.UpdatePercentage(p_objReader_eGetPercentage);
                p_objReader.eGetPercentage += new TORTEZA.Reader.UpdatePercentage(p_objReader_eGetPercentage);

                p_objReader.eFolderItemsCompletion -= new FolderItemsCompletion(p_objReader_eFolderItemsCompletion);
                p_objReader.eFolderItemsCompletion += new FolderItemsCompletion(p_objReader_eFolderItemsCompletion);
            }
            catch (Exception ee)
            {
                // Passes the exception object to the logger, so the stack trace is written with
                // the message.
                m_objLogFile.Error(CLASS_NAME + "->RegisterReaderEvents: ", ee);
            }
        }

        /// <summary>
        /// Get the calendar entries found by the reader dll
        /// </summary>
        /// <param name="p_objCalendar"></param>
        private void p_objReader_eveCalendarEntry(object p_objCalendar)
        {
            // Forwards to eveItemFound without a try block, so a subscriber's exception propagates
            // to whoever raised this.
            if (eveItemFound != null)
            {
                eveItemFound(p_objCalendar);
            }
        }

        /// <summary>
        /// Get the mailbox found by the reader dll
        /// </summary>
        /// <param name="p_obj"></param>
        private void p_objReader_eGetMailbox(object p_obj)
        {
            // Created before the try block and filled only on the licensed path, so one report is
            // added per mailbox event when the checks run.
            ExportLicenceReport ReportObj = new ExportLicenceReport();
            // The cast is outside the try block: a payload that is not a Mailbox throws back into
            // the reader instead of being logged.
            Mailbox objMailbox = (Mailbox)p_obj;
            // The mailbox's file ID is used both for license validation and as the report's
            // FileID.
            string m_strLocalFilePath = objMailbox.m_objMailboxID.m_strfileID;
            try
            {
                // Demo and offline-activated licenses skip validation entirely, and no report
                // record is written for them.
                if (!(LicenceClass.IsDemoVersion) && !(LicenceClass.m_IsOfflineActivated))
                {
                    LicenceClass licenceClass = new LicenceClass();
                    LicenseQuota licenseQuota = licenceClass.CheckQuotaDetails();

                    // Validation is made against the file ID of this mailbox.
                    LicenseValidity licenseValidity = licenceClass.Validations(m_strLocalFilePath);

                    // A null result, or a message equal to the quota-full text, stops the reader
                    // and shows an error alert. Execution then continues, so a report is still
                    // built.
                    if (licenseValidity == null || licenseValidity.Message == "License Quota Full.")
                    {
                        m_Reader2Obj.StopProcess();
                        SysUtil.ShowAlert(MessageClass.strAppName, ResourceFile.QUOTA_FULL, Choice.OK, IconType.ERROR);
                    }

                    // Components are joined without zero padding: day 5, month 3, hour 9, minute
                    // 7, second 3 give "5-3-" plus the year, then "_9-7-3".
                    string Date = DateTime.Now.Day + "-" + DateTime.Now.Month + "-" + DateTime.Now.Year + "_" + DateTime.Now.Hour + "-" + DateTime.Now.Minute + "-" + DateTime.Now.Second;
                    ReportObj.FileName = objMailbox.m_strMailboxName;
                    ReportObj.Date = Date;
                    ReportObj.FileID = m_strLocalFilePath;
                    // The status recorded is the validator's message text as returned.
                    ReportObj.Status = licenseValidity.Message;
                    ReportObj.File_Path = LicenceClass.File_Path;

                    // Handed to a static collector on LicenceClass, together with the file path
                    // held there.
                    LicenceClass.AddLicenceDetailsReport(ReportObj);
                }
            }
            catch (Exception ee)
            {
                m_objLogFile.Error(CLASS_NAME + "in Licencing part ", ee);
            }
        }

        /// <summary>
        /// Get the Folder completion details
        /// </summary>
        /// <param name="p_ClsFolderCompletion"></param>
        private void p_objReader_eFolderItemsCompletion(ClsFolderCompletion p_ClsFolderCompletion)
        {
            string CURRENT_METHOD = "p_objReader_eFolderItemsCompletion";
            try
            {
                // Without a subscriber the completion notice is dropped.
                if (eveFolderCompletion != null)
                    eveFolderCompletion(p_ClsFolderCompletion);
            }
            catch (Exception ee)
            {
                m_objLogFile.Error(CLASS_NAME + "->" + CURRENT_METHOD + ": " + ee.Message);
                m_objLogFile.Error("Stack Trace : " + ee.StackTrace);
            }
        }

        /// <summary>
        /// Get the current percentage of folder scan
        /// </summary>
        /// <param name="p_iPercentage"></param>
        private void p_objReader_eGetPercentage(int p_iPercentage)
        {
            // No try block, so a subscriber's exception propagates back to the reader.
            if (eveUpdatePercentage != null)
            {
                eveUpdatePercentage(p_iPercentage);
            }
        }

        /// <summary>
        /// Get the Calendar items
        /// </summary>
        /// <param name="p_objAppointment"></param>
        private void p_objReader_eventCalendarFound(AppointmentItem p_objAppointment)
        {
            // This and the contact, distribution list, journal and task handlers below only
            // forward to eveItemFound, with no exception handling of their own.
            if (eveItemFound != null)
            {
                eveItemFound(p_objAppointment);
            }
        }

        /// <summary>
        /// Get the Contact items
        /// </summary>
        /// <param name="p_objContact"></param>
        private void p_objReader_eventContactFound(ContactItem p_objContact)
        {
            if (eveItemFound != null)
            {
                eveItemFound(p_objContact);
            }
        }

        /// <summary>
        /// Get the DL items
        /// </summary>
        /// <param name="p_objDistList"></param>
        private void p_objReader_eventDistListFound(DistListItem p_objDistList)
        {
            if (eveItemFound != null)
            {
                eveItemFound(p_objDistList);
            }
        }

        /// <summary>
        /// Get the Journal items
        /// </summary>
        /// <param name="p_objJournal"></param>
        private void p_objReader_eventJournalFound(JournalItem p_objJournal)
        {
            if (eveItemFound != null)
            {
                eveItemFound(p_objJournal);
            }
        }

        /// <summary>
        /// Get the Task items
        /// </summary>
        /// <param name="p_objTask"></param>
        private void p_objReader_eventTaskFound(TaskItem p_objTask)
        {
            if (eveItemFound != null)
            {
                eveItemFound(p_objTask);
            }
        }

        /// <summary>
        /// Get the Mail Items
        /// </summary>
        /// <param name="p_obj"></param>
        private void p_objReader_eGetMail(object p_obj)
        {
            // As with notes, subscriber exceptions are swallowed here without being logged.
            try
            {
                if (eveItemFound != null)
                {
                    eveItemFound(p_obj);
                }
            }
            catch (Exception)
            {
                
            }
        }

        /// <summary>
        /// Get the Folder Items
        /// </summary>
        /// <param name="p_obj"></param>
        private void p_objReader_eGetFolder(object p_obj)
        {
            // Item requests for a folder depend on this check, so with no folder subscriber the
            // items of that folder are never fetched.
            if (eveFolderFound != null)
            {
                // Raised before the items are requested, so subscribers see each folder ahead of
                // its contents.
                eveFolderFound(p_obj);
                // A payload that is not a Folder throws here, and nothing in this method catches
                // it.
                Folder objFolder = (Folder)p_obj;
                // Parameters are rebuilt for every folder, so each folder's scan type reflects the
                // state of NSFSourceView at the moment it is found.
                CreateFolderScanParams();
                // Requests the items of this folder only; they come back through the item handlers
                // registered earlier.
                m_Reader2Obj.GetFolderItems(m_objGetScanParams.m_objGetParams, objFolder.m_objFolderID);
            }
        }
        #endregion

        /// <summary>
        /// Fills m_objGetScanParams for one folder request. If an exception occurs, it is logged,
        /// and the object may be left partly filled.
        /// </summary>
        private void CreateFolderScanParams()
        {
            string CURRENT_METHOD = "CreateFolderScanParams";
            try
            {
                m_objGetScanParams = new ScanParams();

                // Advanced scanning needs both the global flag and an entry for this source path.
                // For example, with the flag on and the entry's value true the scan is Advance,
                // with the value false it is Normal, and with the flag off it is Normal regardless
                // of the entry.
                if (NSFSourceView.m_DoAdvanceScan && NSFSourceView.corruptedFiles.ContainsKey(sourceFilePath))
                {
                    // Reads the value stored under the source path; ContainsKey above guarantees
                    // the entry exists.
                    if (NSFSourceView.corruptedFiles.FirstOrDefault(pair => pair.Key == sourceFilePath).Value) 
                        m_objGetScanParams.m_objScanType = ScanType.Advance;
                    else m_objGetScanParams.m_objScanType = ScanType.Normal;
                }
                else m_objGetScanParams.m_objScanType = ScanType.Normal;
                m_objGetScanParams.m_objGetParams = new GetParams();
                FilterOption filterOption = new FilterOption();
                filterOption.bIsEmailFilter = true;
                filterOption.bIsCalFilter = true;
                filterOption.bIsHTML = true;
                filterOption.bIsTaskFilter = true;                
                m_objGetScanParams.m_objGetParams.ObjectFilter = filterOption;

                // This GetParams is the one sent to the reader: entire messages, no MD5
                // calculation, no preview, and a filter built below.
                GetParams objGetParams = new GetParams();
                objGetParams.EnumMode = Mode.EntireMessage;
                objGetParams.IsCalculateMD5 = false;
                objGetParams.PreviewAll = false;
                objGetParams.ObjectFilter = new FilterOption();

                // All seven item kinds are enabled, so no item type is filtered out.
                CheckItemType checkItemType = new CheckItemType();
                checkItemType.bCkhCalendar = true;
                checkItemType.bCkhContact = true;
                checkItemType.bCkhDistList = true;
                checkItemType.bCkhJournal = true;
                checkItemType.bCkhMail = true;
                checkItemType.bCkhTask = true;
                checkItemType.bCkhNote = true;
                // The same CheckItemType instance is also assigned as the scan object list below,
                // so a change to one is seen through the other.
                objGetParams.ObjectFilter.ObjChkItemType = checkItemType;
                m_objGetScanParams.m_objGetParams = objGetParams;
                // The folder hierarchy is kept and system folders are skipped.
                m_objGetScanParams.m_bMaintainFolderHiearchy = true;
                m_objGetScanParams.m_bSkipSystemFolders = true;
                m_objGetScanParams.m_ObjScanObjectList = checkItemType;
                m_objGetScanParams.m_objGetParams.EnumMode = Mode.EntireMessage;
            }
            catch (Exception ee)
            {
                m_objLogFile.Error(CLASS_NAME + "->" + CURRENT_METHOD + ": " + ee.Message);
                m_objLogFile.Error("Stack Trace : " + ee.StackTrace);
            }
        }

        /// <summary>
        /// Get the Class name from the ReaderXML file
        /// </summary>
        /// <param name="p_FactoryClassName"></param>
        /// <param name="p_DllName"></param>
        private void GetClassNameFromReaderXMLFile(out string p_FactoryClassName, out string p_DllName)
        {
            // Both outputs stay empty when the file is missing, decrypts to nothing, has no
            // matching entry, or throws while being read.
            string CURRENT_METHOD = "GetClassNameFromReaderXMLFile";
            p_FactoryClassName = "";
            p_DllName = "";
            FileProtection objFileProtection = null;
            XmlDocument xmlReader = null;
            try
            {
                // The file is looked up in an XML subfolder next to the running assembly, under
                // the name held in MessageClass.ReaderXmlFilePath.
                string strXmlReaderPath = System.IO.Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + "\\XML\\" + MessageClass.ReaderXmlFilePath;
                if (File.Exists(strXmlReaderPath))
                {
                    objFileProtection = new FileProtection();
                    // The file is stored encrypted and must be decrypted to XML text before it can
                    // be parsed.
                    string strXml = objFileProtection.DecryptXMLFile(strXmlReaderPath);
                    if (!string.IsNullOrEmpty(strXml))
                    {
                        xmlReader = new XmlDocument();
                        xmlReader.LoadXml(strXml);
                        // Collects every element with the reader tag name, in document order.
                        XmlNodeList _XmlNodeList = xmlReader.GetElementsByTagName(MessageClass.ReaderXMLTagName);
                        foreach (XmlNode _XmlNode in _XmlNodeList)
                        {
                            if (_XmlNode != null && _XmlNode.Name.ToLower() == MessageClass.ReaderXMLTagName.ToLower())
                            {
                                // An element that lacks any one of the name, DLL and class name
                                // attributes is skipped.
                                if (_XmlNode.Attributes[RdrWriXMlAttributes.Name] != null && _XmlNode.Attributes[RdrWriXMlAttributes.Dll] != null && _XmlNode.Attributes[RdrWriXMlAttributes.ClassName] != null)
                                {
                                    // The name comparison ignores case, and the first matching
                                    // element wins because of the break. Later entries with the
                                    // same name are never read.
                                    if (_XmlNode.Attributes[RdrWriXMlAttributes.Name].Value.ToLower() == ReaderNames.PSTReader.ToLower())
                                    {
                                        p_FactoryClassName = _XmlNode.Attributes[RdrWriXMlAttributes.ClassName].Value;
                                        p_DllName = _XmlNode.Attributes[RdrWriXMlAttributes.Dll].Value;
                                        break;
                                    }
                                }

                            } // Tag
                        }// XML Node List
                    } // XML File
                }
            }
            catch (Exception ee)
            {
                m_objLogFile.Error(CLASS_NAME + "->" + CURRENT_METHOD + ": " + ee.Message);
                m_objLogFile.Error("Stack Trace : " + ee.StackTrace);
            }
        }
    }

    /// <summary>
    /// Record of one license check: the mailbox name, an unpadded day-month-year_hour-minute-second
    /// stamp, the file ID, the validator's message and LicenceClass.File_Path.
    /// </summary>
    internal class ExportLicenceReport
    {
        public string FileName;
        public string Date;
        public string FileID;
        public string Status;
        public string File_Path;
    }
}
