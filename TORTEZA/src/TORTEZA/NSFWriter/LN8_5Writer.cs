/*
 * Writes exported mail, appointments, tasks, contacts, distribution lists, journal entries and
 * notes into Notes NSF databases through the Domino COM interop. The static loadDominoAssembly
 * must build the shared session before any writer is constructed, and loadCSVData may fill the
 * address map first; the constructor then opens or creates the first mail file. AddFolder, AddItem
 * and AddFolderItems pass each item to Add, which shortens the folder path and picks a write
 * method by class type. That method opens or rolls over the right database and hands a new
 * document to an assigningProperties method, which fills, saves and files it. Rollover, folder
 * renames and disk-full errors reach the caller through events, and Release frees the session that
 * every instance shares.
 */
using System;
using System.IO;
using System.Text;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.ComponentModel;
using System.Runtime.InteropServices;
using TORTEZA.SysMessagingItems;
using Logger;
using TORTEZA.MailExaminerCommon;
using TORTEZA.Writer;
using TORTEZA.MessagingHelper;

namespace TORTEZA.NSFWriter 
{
    /// <summary>
    /// Each writer holds its own database handles, destination path and options. The Notes session,
    /// the logger and the address map are static, so every instance in the process shares them and
    /// sees any change one instance makes to them.
    /// </summary>
    class LN8_5Writer : TORTEZA.Writer.NSFWriter
    {

        /// <summary>
        /// Callback type for the drive-full event. It takes no arguments because the handler only
        /// forwards the notice; Add and both createNSF overloads raise it when an exception message
        /// reports insufficient disk space.
        /// </summary>
        public delegate void ExportDriveFullInfo();
        /// <summary>
        /// This map is filled once from the CSV file, and address lookups replace an address with
        /// its mapped value.
        /// </summary>
        public static Dictionary<String, String> CSVDictionary;

        /// <summary>
        /// A single static logger, created in the static constructor, so that static members such
        /// as loadDominoAssembly, readRegistry and ReadCSVFile can log before any writer instance
        /// exists.
        /// </summary>
        public static ExceptionLogger m_objLogFile;
        /// <summary>
        /// Export mode copied from the constructor parameters. Only the two-argument createNSF
        /// reads it, and there the exchange mode forces a fresh numbered file even when the size
        /// limit has not been reached.
        /// </summary>
        private TORTEZA.Writer.SysWriterCommon.Mode m_objMode;

        public event ExportSuccess OnExportSuccess1;
        public event ExportFailure OnExportFailure;
        /// <summary>
        /// The constructor subscribes LN8_5Writer_eDriveFullInfo to this event. Add and both
        /// createNSF overloads raise it, each after a null check, when an exception message
        /// contains the disk-space text.
        /// </summary>
        public event ExportDriveFullInfo eDriveFullInfo;
        /// <summary>
        /// The constructor subscribes the base RaiseOnFileNameChanged to this event. AddFolder and
        /// CreateOverflowNSF raise it when a folder path is too long and the folder is placed under
        /// Orphan Folder instead.
        /// </summary>
        public event ExportFileNameChanged onExportFileNameChanged;

        #region private variables

        /// <summary>
        /// There is one Notes session per process, shared by all writers and released by Release.
        /// </summary>
        static private Domino.NotesSession m_LotusNotesSession;
        /// <summary>
        /// The database that mail, notes, tasks and appointments are written to. A rollover
        /// replaces it with a new numbered file. Contacts and groups also use it when the
        /// separate-file flag does not send them to the names database.
        /// </summary>
        public Domino.NotesDatabase m_MailNotesDatabase;
        /// <summary>
        /// Opened lazily by the first contact or group that goes to the separate names file, and
        /// replaced whenever the size check reports the current file as full.
        /// </summary>
        private Domino.NotesDatabase m_NamesNotesDatabase = null;
        /// <summary>
        /// Opened lazily by writeJourToNsf for the first journal entry, and replaced on rollover in
        /// the same way as the names database.
        /// </summary>
        private Domino.NotesDatabase m_JournalNotesDatabase = null;
        /// <summary>
        /// Full path of the mail file being written. createNSF moves it to each new numbered path,
        /// and checkSize measures the file at this path, so a rollover changes what the next size
        /// check reads.
        /// </summary>
        string m_DestinationPath;
        /// <summary>
        /// Source database that createJournalNSF copies when it makes a new journal file; it is
        /// taken from the constructor parameters.
        /// </summary>
        string m_JournalNotesFileName;
        /// <summary>
        /// Base file name with no extension and no trailing "(n)". Every numbered mail file, and
        /// the _Names and _Journal files, is named from it. It also becomes the title of each new
        /// mail file.
        /// </summary>
        private string m_NSFFile;        
        /// <summary>
        /// When set, writeEMLtoNSF returns true without writing anything, so mails that come with
        /// an EML file are reported as exported but are not stored.
        /// </summary>
        private bool m_IsHTML;
        /// <summary>
        /// Size limit in bytes that checkSize compares with the file length. A value of 0 turns off
        /// every rollover check in the write methods and in AddFolder and CreateOverflowNSF.
        /// </summary>
        private Int64 m_Size;
        private int m_Count;
        /// <summary>
        /// Identity returned by GetWriterID. Each instance makes a new one in its constructor.
        /// </summary>
        private Guid m_guid;
        /// <summary>
        /// Release is never called on this table here, and no code shown reads it.
        /// </summary>
        static private System.Collections.Hashtable m_WriterIDTable;
        /// <summary>
        /// Used as the server argument of GetDatabase when m_IsDominoServer is set. Databases on
        /// the server are then opened by path, never copied from a template.
        /// </summary>
        public string m_DominoServerName;
        public string m_DominoClientPassword;
        /// <summary>
        /// Switches database creation to opening on m_DominoServerName. Contacts and journal
        /// entries then go to the database that createNSF returns, not to separate local files.
        /// </summary>
        public bool m_IsDominoServer;
        /// <summary>
        /// Read by Add. When set, contacts go to the names database and groups go through
        /// writeContactsGroupToNsfNew; when clear, both go to the mail database.
        /// </summary>
        public bool m_contactNSFCreate;        
        /// <summary>
        /// Set by assigningPropertiesToJourDoc only in the case where that method has to create the
        /// attachment staging folder.
        /// </summary>
        public string AttachPaths;
        int cnt;
        #endregion

        /// <summary>
        /// The logger, the address map and the shared session are created once for all writer
        /// instances.
        /// </summary>
        static LN8_5Writer()
        {
            // The logger is created first, so that any later failure during static setup can
            // already be logged.
            m_objLogFile = new ExceptionLogger("LN8_5Writer");
            // The map starts empty, so addresses pass through unchanged until loadCSVData fills
            // it.
            CSVDictionary = new Dictionary<String, String>();
            // The session starts null. Only loadDominoAssembly sets it, and the instance
            // constructor throws SessionNull while it is still null.
            m_LotusNotesSession = null;
        }

        /// <summary>
        /// Reads the export settings and opens or creates the first mail database. A missing
        /// session or path throws NSFWriterException, while other errors are only logged.
        /// </summary>
        public LN8_5Writer(TORTEZA.Writer.SysWriterCommon.CreateWriterParams p_objCreateParam)
        {
            // Every field is given a known default first. The parameter parse below then
            // overwrites the fields it supplies, and any field it skips keeps its default.
            m_MailNotesDatabase = null;
            m_NamesNotesDatabase = null;
            m_JournalNotesDatabase = null;
            m_DestinationPath = null;
            m_JournalNotesFileName = null;
            m_NSFFile = null;
            m_IsHTML = false;
            m_Size = 0;
            m_Count = 0;
            m_DominoServerName = "";
            m_DominoClientPassword = "";
            m_IsDominoServer = false;
            m_contactNSFCreate = false;
            AttachPaths = "";
            cnt = 0;
            TORTEZA.Writer.SysWriterCommon.NSFWriterParams l_objCreateParam = null;
            try
            {
                #region Parse passed params

                // Only the NSF-specific parameter type carries the Domino server settings. Other
                // parameter types leave them at the local defaults.
                if (p_objCreateParam.GetType() == typeof(TORTEZA.Writer.SysWriterCommon.NSFWriterParams))
                {
                    // The exact-type check above makes this cast safe. A subclass of
                    // NSFWriterParams would not match GetType, so it would keep the local,
                    // non-server defaults.
                    l_objCreateParam = (TORTEZA.Writer.SysWriterCommon.NSFWriterParams)p_objCreateParam;
                    m_IsDominoServer = l_objCreateParam.IsDominoServer;
                    m_DominoServerName = l_objCreateParam.DominoServerName;
                    m_DominoClientPassword = l_objCreateParam.DominoClientPassword;
                    if (m_IsDominoServer && m_objMode == TORTEZA.Writer.SysWriterCommon.Mode.CREATE)
                    {
                        m_objMode = TORTEZA.Writer.SysWriterCommon.Mode.smtp; 
                    }
                }
                // The journal file name is kept for createJournalNSF, which copies it when a new
                // journal database is needed.
                m_JournalNotesFileName = p_objCreateParam.JournalFileName;
                // Checked for null further down, before any code uses it to build file names or to
                // open a database.
                m_DestinationPath = p_objCreateParam.p_strPath;
                // objMode is assigned after the Domino check, so the value taken from the
                // parameters is the one that stays.
                m_objMode = p_objCreateParam.objMode;
                // A size of 0 turns off every rollover check. Any other value is compared in bytes
                // with the length of the current file.
                m_Size = p_objCreateParam.SizeLimit;
                m_IsHTML = p_objCreateParam.IsHtml;
                // This flag decides, in Add, whether contacts and groups go to the names database
                // or to the mail database.
                m_contactNSFCreate = p_objCreateParam.create_SepareteNsf;
                #endregion
                // The drive-full handler forwards the event to the base class's drive-full
                // notification.
                eDriveFullInfo += new ExportDriveFullInfo(LN8_5Writer_eDriveFullInfo);
                // File-name changes are forwarded to the base class, so its subscribers also see
                // the Orphan Folder renames made while folders are created.
                onExportFileNameChanged += new ExportFileNameChanged(RaiseOnFileNameChanged);
                // Each writer gets its own GUID, and GetWriterID returns it.
                m_guid =  Guid.NewGuid();
                // isLarge stays false in the constructor, so the first database is opened or
                // created at the given path, subject to the mode rules in createNSF.
                bool isLarge = false;                
                if (this.m_DestinationPath != null)
                {
                    // A trailing "(n)" is removed from the base name, so rolled-over files are
                    // numbered from the plain name. For example, "box(3)" becomes "box".
                    m_NSFFile = Path.GetFileNameWithoutExtension(this.m_DestinationPath);

                    // Only the last "(" is cut, so "a(b)(2)" becomes "a(b)". A name whose only "("
                    // is its first character becomes an empty base name.
                    if (m_NSFFile.Contains("("))
                    {
                        m_NSFFile = m_NSFFile.Substring(0, m_NSFFile.LastIndexOf("("));
                    }
                    // The static session must be loaded by loadDominoAssembly before any writer is
                    // built.
                    if (m_LotusNotesSession == null)
                        throw new NSFWriterException(NSFErrorCode.SessionNull);
                }
                else
                {
                    // Without a destination path there is no file to open or create, so
                    // construction fails with PathNull.
                    throw new NSFWriterException(NSFErrorCode.PathNull);
                }
                // The constructor overload applies the mode rules, and it removes template views
                // on a new file.
                m_MailNotesDatabase = createNSF(isLarge, m_objMode);
            }
            catch (NSFWriterException ex)
            {
                // PathNull and SessionNull reach the caller, so a writer without a session or a
                // path is never returned.
                throw ex;
            }
            catch (Exception ex)
            {
                // Other errors, such as a COM failure while opening, are only logged. The writer
                // is still returned, possibly with no open database, and the write methods open
                // one later because they test m_MailNotesDatabase for null.
                m_objLogFile.LogError("LN8_5Writer", "LN8_5Writer (constructor)", ex);
            }
            finally {
                l_objCreateParam = null;
                p_objCreateParam = null;
            }
        }

        /// <summary>
        /// Passes a long-path notice on to the base class unchanged.
        /// </summary>
        private void LN8_5Writer_eOnLongPathToExport(TORTEZA.Writer.ExportFileInfo p_objEptFileInfo)
        {
            RaiseOnLongPathToExport(p_objEptFileInfo);
        }

        /// <summary>
        /// Handler subscribed to eDriveFullInfo. It passes the notice on to the base class and logs
        /// any exception rather than throwing it, so the write that hit the full disk can still
        /// finish its own error handling.
        /// </summary>
        private void LN8_5Writer_eDriveFullInfo()
        {
            try
            {
                RaiseOnExportDriveFull();
            }

            catch (Exception ex)
            {
                // The message and the stack trace are logged as two separate entries.
                m_objLogFile.LogError("LN8_5Writer", "LN8_5Writer_eDriveFullInfo", ex.Message);
                m_objLogFile.LogError("LN8_5Writer", "LN8_5Writer_eDriveFullInfo", ex.StackTrace);
            }

        }

        /// <summary>
        /// Writes each item and raises a success or failure event for every element.
        /// NSFWriterException stops the whole batch and reaches the caller.
        /// </summary>
        public override bool AddFolderItems(Folder p_objFolder, GenericMessageItem[] p_objItems)
        {
            string l_folderName = null;
            // Add assigns each item's write result into this flag, so it holds the result of the
            // latest item that reached a writer. An item that Add skips (a null item, an unhandled
            // class type, or a mail with no folder) is reported with the value left by the item
            // before it.
            bool l_IsValid = true;
            ItemInfo l_objItemInfo = null;
            try
            {
                // A null folder skips the loop. No events are raised and true is returned.
                if (p_objFolder != null)
                {
                    // A null p_objItems throws here. The outer catch logs it and the method
                    // returns false.
                    foreach (GenericMessageItem item in p_objItems)
                    {
                        // A new ItemInfo for each item, so each event carries only that item's
                        // folder, reader, subject and type.
                        l_objItemInfo = new ItemInfo(); 
                        try
                        {
                            // The folder path and reader ID come from the folder. For mail, Add
                            // replaces them with the values stored on the mail itself.
                            l_folderName = p_objFolder.m_folderPath;
                            l_objItemInfo.FolderPath = l_folderName;
                            // If the folder ID or the mailbox ID is null, this line throws, and
                            // the item is reported as failed in the finally below.
                            l_objItemInfo.ReaderID = p_objFolder.m_objFolderID.m_objMailboxId.m_strReaderID;

                            // A null entry skips Add but still raises an event, using the current
                            // value of the flag.
                            if (item != null)
                            {
                                this.Add(l_folderName, ref l_IsValid, ref l_objItemInfo,item);
                            }
                        }
                        catch (NSFWriterException ex)
                        {
                            // If an NSFWriterException reaches this point, the finally below still
                            // raises this item's event before the exception leaves the loop and
                            // the method.
                            throw ex;
                        }
                        catch (Exception ex)
                        {
                            // Any other exception marks this item failed. The loop then moves on
                            // to the next item.
                            l_IsValid = false;
                            m_objLogFile.LogInformation("Executing foreach ->iterating genericmessageitem");
                            m_objLogFile.LogError("LN8_5Writer", "AddFolderItems", ex);
                        }
                        finally
                        {
                           // l_IsValid is not reset between items, so after one failure every
                           // later item in the batch is reported as failed.
                           if(l_IsValid)
                            RaiseOnExportSuccess(l_objItemInfo);
                           else 
                           {
                               // The failure message is always this fixed text. The details of the
                               // failure appear only in the log.
                               l_objItemInfo.ErrorMsg = "Failed to export";
                               RaiseOnExportFailure(l_objItemInfo);
                           }
                           
                        }
                    }
                }
            }
            catch (NSFWriterException ex)
            {
                throw ex;
            }
            catch (Exception ex)
            {
                // Errors outside the per-item block, such as a null item array, make the method
                // return false.
                l_IsValid = false;
                m_objLogFile.LogError("LN8_5Writer", "AddFolderItems", ex);
            }
            finally {
                p_objFolder = null;
                l_objItemInfo = null;
                p_objItems = null;
            }

            // Returns the last state of l_IsValid, which is false if any item has failed since
            // that flag is never reset.
            return l_IsValid;
        }

        /// <summary>
        /// Like the item-array overload, but returns l_IsAllValid, which is false if any element
        /// raised a failure event.
        /// </summary>
        public override bool AddFolderItems(Folder p_objFolder, CreateParams[] p_objParams)
        {
            string l_folderName = null;
            bool l_IsValid = true;
            ItemInfo l_objItemInfo = null;
            // Kept apart from l_IsValid. It becomes false at the first failure event and never
            // becomes true again, so the return value covers the whole batch while l_IsValid
            // follows the latest item.
            bool l_IsAllValid = true;
            try
            {
                if (p_objFolder != null)
                {
                    // Each element is one CreateParams that wraps a message item. Elements are
                    // handled in array order.
                    for (int i = 0; i < p_objParams.Length; i++)
                    {
                        l_objItemInfo = new ItemInfo();
                        try
                        {
                            l_folderName = p_objFolder.m_folderPath;
                            l_objItemInfo.FolderPath = l_folderName;
                            l_objItemInfo.ReaderID = p_objFolder.m_objFolderID.m_objMailboxId.m_strReaderID;

                            // A null element throws here and is reported as a failure. An element
                            // whose message item is null skips Add but is still reported with the
                            // current flag.
                            if (p_objParams[i].objGenericMsgItem != null)
                            {
                                this.Add(l_folderName, ref l_IsValid, ref l_objItemInfo, p_objParams[i].objGenericMsgItem);
                            }
                        }
                        catch (NSFWriterException ex)
                        {
                            // The finally below raises this element's event before the exception
                            // leaves the method.
                            throw ex;
                        }
                        catch (Exception ex)
                        {
                            l_IsValid = false;
                            m_objLogFile.LogInformation("Executing foreach ->iterating genericmessageitem");
                            m_objLogFile.LogError("LN8_5Writer", "AddFolderItems", ex);
                        }
                        finally
                        {
                            // l_IsValid is not reset here either, so one failure marks the rest of
                            // the batch as failed.
                            if (l_IsValid)
                                RaiseOnExportSuccess(l_objItemInfo);
                            else
                            {
                                // Once this is set to false it stays false for the rest of the
                                // batch.
                                l_IsAllValid = false;
                                l_objItemInfo.ErrorMsg = "Failed to export";
                                RaiseOnExportFailure(l_objItemInfo);
                            }

                        }
                    }
                }
            }
            catch (NSFWriterException ex)
            {
                throw ex;
            }
            catch (Exception ex)
            {
                l_IsValid = false;
                m_objLogFile.LogError("LN8_5Writer", "AddFolderItems", ex);
            }
            finally
            {
                p_objFolder = null;
                l_objItemInfo = null;
                p_objParams = null;
            }

            return l_IsAllValid;
        }

        /// <summary>
        /// Opens the next numbered file once the size limit is reached and recreates the item's
        /// folder there. Below the limit, nothing is done.
        /// </summary>
        private void CreateOverflowNSF(Folder p_objFolder)
        {
            string l_strMethodName = "CreateOverflowNSF";
            Domino.NotesDatabase Mailnsf = null;
            // Stays false unless a size limit is set and the current file has reached it.
            // Everything below depends on that.
            bool isLarge = false;
            bool isFolder = false;
            string l_Folder = string.Empty;
            try
            {
                // A null folder throws here and the outer catch logs it. No rollover happens, and
                // AddItem still goes on to write the item.
                l_Folder = p_objFolder.m_folderPath;
                if (m_LotusNotesSession != null)
                {
                    // With m_Size at 0 no size check runs and no new file is opened here.
                    if (m_Size != 0)
                    {
                        isLarge = checkSize();
                    }
                    if (isLarge)
                    {
                        // createNSF(true) moves m_DestinationPath to the next free numbered file
                        // and makes that file the current mail database. Mailnsf refers to the
                        // same database.
                        Mailnsf = createNSF(isLarge);
                        // Percent-encoded separators become '_' before the split, so an encoded
                        // backslash cannot add an extra folder level.
                        l_Folder = replaceCharacters(l_Folder);
                        if (!string.IsNullOrEmpty(l_Folder))
                        {
                            try
                            {
                                string strfoldercompletePath = "";
                                // Leading separators are dropped so that the first segment after
                                // the split is a real folder name.
                                l_Folder = l_Folder.TrimStart('\\');

                                // Top-level SENT and DRAFTS become "Sent Mail" and "Drafts Mail",
                                // which is how they are named in the new file.
                                if (l_Folder.ToUpper() == "SENT")
                                {
                                    l_Folder = "Sent Mail";
                                }
                                if (l_Folder.ToUpper() == "DRAFTS")
                                {
                                    l_Folder = "Drafts Mail";
                                }
                                // Each level is checked on its own because the byte limit below
                                // applies per folder name, not to the whole path.
                                string[] foldersToVerify = l_Folder.Split('\\');

                                foreach (var folder in foldersToVerify)
                                {
                                    var bytes = Encoding.UTF8.GetBytes(folder);
                                    // This is the same 64/62-byte cut as in Add and AddFolder. The
                                    // three copies have to stay in step, or the folder made here
                                    // will not match the one Add files the item into.
                                    if (bytes.Length > 64)
                                    {
                                        var tempFolder = Encoding.UTF8.GetString(bytes, 0, 62);
                                        // The path is rebuilt with a leading '\\', and TrimStart
                                        // removes it before EnableFolder is called.
                                        strfoldercompletePath = strfoldercompletePath + '\\' + tempFolder;
                                    }
                                    else
                                    {
                                        strfoldercompletePath = strfoldercompletePath + '\\' + folder;
                                    }
                                }
                                // The byte count includes the leading separator added while the
                                // path was rebuilt.
                                byte[] bytes1 = Encoding.UTF8.GetBytes(strfoldercompletePath);
                                if (bytes1.Length > 128)
                                {
                                    // The same 128-byte rule as in Add applies. The renamed path
                                    // is reported through onExportFileNameChanged.
                                    string tempFolder = "\\Orphan Folder\\" + strfoldercompletePath.Substring(strfoldercompletePath.LastIndexOf("\\") + 1);
                                    Mailnsf.EnableFolder(tempFolder.TrimStart('\\'));
                                    // The notice carries the shortened path as the original name
                                    // and the Orphan Folder path as the changed name, so the
                                    // caller can log where the folder went.
                                    ExportFileInfo l_objEFInfo = new ExportFileInfo();
                                    l_objEFInfo.OriginalFileName = strfoldercompletePath;
                                    l_objEFInfo.ChangedFileName = tempFolder;

                                    // The constructor subscribes RaiseOnFileNameChanged, so in
                                    // normal use the notice reaches the base class's subscribers.
                                    if (onExportFileNameChanged != null)
                                    {
                                        onExportFileNameChanged(l_objEFInfo);
                                    }
                                }
                                else
                                    Mailnsf.EnableFolder(strfoldercompletePath.TrimStart('\\'));
                                isFolder = true;
                            }
                            catch (Exception ex)
                            {
                                // A folder failure is only logged. The new file already exists,
                                // and AddItem still writes the item afterwards.
                                m_objLogFile.LogError("LN8_5Writer", l_strMethodName, ex);
                            }
                        }

                        else
                        {
                            isFolder = false;
                            // An empty folder name is logged. The rollover to the new file has
                            // already taken place by this point.
                            m_objLogFile.LogError("LN8_5Writer", l_strMethodName, "Folder name is null or empty.");
                        }
                    }
                }
                else
                {
                    isFolder = false;
                    // Without a session no rollover is tried. The log entry is the only trace of
                    // the problem.
                    m_objLogFile.LogError("LN8_5Writer", l_strMethodName, "Lotus notes session is null.");
                }
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError("LN8_5Writer", l_strMethodName, ex);
            }
            finally
            {
                p_objFolder = null;
                Mailnsf = null;
            }
        }

        /// <summary>
        /// Checks for rollover before writing one item, so a full file is replaced before the write
        /// rather than after it.
        /// </summary>
        public override bool AddItem(Folder p_objFolder, CreateParams p_objParams)
        {
            string l_Folder = null;
            // Starts true, so an item that Add skips, such as one with a null message item or an
            // unhandled type, is reported as a success.
            bool b_result = true;
            ItemInfo l_objItemInfo = null;
            try
            {
                // With a null folder or null params nothing is written, no event is raised, and
                // true is returned.
                if (p_objFolder != null && p_objParams != null)
                {
                    // This must run before Add so the item lands in the new file when the limit
                    // has been passed.
                    CreateOverflowNSF(p_objFolder);
                    // A fresh ItemInfo for the single item, filled in by the lines below and by
                    // Add.
                    l_objItemInfo = new ItemInfo();
                    try
                    {
                        l_Folder = p_objFolder.m_folderPath;
                        l_objItemInfo.FolderPath = l_Folder;
                        l_objItemInfo.ReaderID = p_objFolder.m_objFolderID.m_objMailboxId.m_strReaderID;


                        if (p_objParams.objGenericMsgItem != null)
                        {
                            // Add writes the item's result into b_result. For mail it can also
                            // replace FolderPath and ReaderID in l_objItemInfo with values taken
                            // from the mail.
                            this.Add(l_Folder, ref b_result, ref l_objItemInfo, p_objParams.objGenericMsgItem);
                        }
                    }
                    catch (NSFWriterException ex)
                    {
                        // Rethrown only after the finally below has raised this item's event.
                        throw ex;
                    }
                    catch (Exception ex)
                    {
                        b_result = false;
                        m_objLogFile.LogInformation("Executing foreach ->iterating genericmessageitem");
                        m_objLogFile.LogError("LN8_5Writer", "AddItem", ex);
                    }
                    finally
                    {
                        // One event is raised per call, success or failure, before the method
                        // returns or throws.
                        if (b_result)
                            RaiseOnExportSuccess(l_objItemInfo);
                        else
                        {
                            l_objItemInfo.ErrorMsg = "Failed to export";
                            RaiseOnExportFailure(l_objItemInfo);
                        }

                    }
                }
            }
            catch (NSFWriterException ex)
            {
                throw ex;
            }
            catch (Exception ex)
            {
                // Reached when something outside the inner block throws, for example an event
                // handler called from the finally above. The method then returns false without
                // raising a second event.
                b_result = false;
                m_objLogFile.LogError("LN8_5Writer", "AddItem", ex);
            }
            finally
            {
                p_objFolder = null;
                p_objParams = null;
                l_objItemInfo = null;
            }


            return b_result;
        }
        /// <summary>
        /// Deletes a file if it exists, and logs errors such as a locked file instead of throwing
        /// them.
        /// </summary>
        private void deleteTempFile(string emlFilePath)
        {
            string l_strMethodName = "deleteTempFile";
            try
            {
                if (File.Exists(emlFilePath)) File.Delete(emlFilePath);
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError("LN8_5Writer", l_strMethodName, ex);
            }
        }

        /// <summary>
        /// Normalises the folder path once, then sends the item to the writer for its type.
        /// f_IsValid reports the result to the caller's success or failure event.
        /// </summary>
        private void Add(string f_Folder, ref bool f_IsValid, ref ItemInfo f_objItemInfo, GenericMessageItem f_objMessageItem)
        {
            // One local per item kind. Only the one that matches the class type is set, and the
            // finally clears them all.
            TORTEZA.SysMessagingItems.Mail l_objMail = null;
            AppointmentItem l_objAppointmentItem = null;
            TaskItem l_objTaskItem = null;
            ContactItem l_objContactItem = null;
            DistListItem l_objDistListItem = null;
            JournalItem l_objJournalItem = null;
            NoteItem l_objNoteItem = null;
            try
            {
                // Builds the shortened folder path that every writer uses, except the mail branch
                // that writes from fields.
                string l_strFolder = "";
                // Each path segment is cut to 62 bytes when it exceeds 64 bytes of UTF-8. For
                // example, a 70-byte segment becomes 62 bytes, so the cut can split a multi-byte
                // character.
                f_Folder = f_Folder.TrimStart('\\');
                // The split turns the trimmed path into folder levels, and each level is checked
                // on its own against the byte limit.
                string[] foldersToVerify = f_Folder.Split('\\');

                foreach (var folder in foldersToVerify)
                {
                    var bytes = Encoding.UTF8.GetBytes(folder);
                    if (bytes.Length > 64)
                    {
                        var tempFolder = Encoding.UTF8.GetString(bytes, 0, 62);
                        l_strFolder = l_strFolder + '\\' + tempFolder;
                    }
                    else
                    {
                        l_strFolder = l_strFolder + '\\' + folder;
                    }

                }
                // Outer separators are trimmed after the rebuild, so the length check below counts
                // only real path characters.
                l_strFolder = l_strFolder.Trim('\\');
                byte[] bytes1 = Encoding.UTF8.GetBytes(l_strFolder);
                // A path still over 128 bytes after the cuts is replaced by "Orphan Folder" plus
                // its last segment. For example, A\B\...\Leaf becomes Orphan Folder\Leaf.
                if (bytes1.Length > 128)
                {
                    string tempFolder = "\\Orphan Folder\\" + l_strFolder.Substring(l_strFolder.LastIndexOf("\\") + 1);
                    // The leading separator of the Orphan Folder path is kept here. Each write
                    // method trims it before using the name.
                    l_strFolder = tempFolder;
                }
                // A class type not listed here matches no case, so nothing is written and
                // f_IsValid keeps the value it came in with.
                switch (f_objMessageItem.m_objIPMClassType)
                {
                    case IPMClassType.MAIL:
                        // The cast relies on the class type matching the runtime type. A mismatch
                        // throws InvalidCastException, which the catch below logs as a failed
                        // item.
                        l_objMail = (TORTEZA.SysMessagingItems.Mail)f_objMessageItem;
                        // The reported folder and reader are taken from the mail itself rather
                        // than from the folder passed in.
                        f_objItemInfo.FolderPath = "";
                        f_objItemInfo.ReaderID = "";
                        f_objItemInfo.FolderPath = l_objMail.m_strFolderPath;
                        f_objItemInfo.ReaderID = l_objMail.m_objMailID.m_objFolderID.m_objMailboxId.m_strReaderID;
                        // The HTML body replaces the plain body, and assigningPropertiesToMailDoc
                        // then writes Body as an HTML MIME part.
                        if (l_objMail.HTMLBody != null)
                            l_objMail.Body = l_objMail.HTMLBody;
                        // Mails without an EML file are written from their fields using the
                        // untrimmed f_Folder. Mails with an EML file use the shortened folder.
                        if (String.IsNullOrEmpty(l_objMail.m_strEMLFilePath))
                        {
                            if (l_objMail != null && !String.IsNullOrEmpty(f_Folder))
                            {
                                // A mail with an empty folder is skipped, and f_IsValid keeps its
                                // previous value.
                                f_IsValid = this.writeMailToNsf(l_objMail, f_Folder);
                            }
                        }
                        else
                        {
                            // The EML path is copied before the charset rewrite below, which can
                            // change the file's contents but not its path.
                            var filePath = l_objMail.m_strEMLFilePath;

                            try
                            {
                                // The EML is rewritten in place with a UTF-8 charset when none is
                                // declared, so the parser reads non-ASCII text. A failure is
                                // logged and the original file is used.
                                using (Chilkat.Email eml = new Chilkat.Email())
                                {
                                    // Chilkat Email loads the file, sets the charset if it is
                                    // empty, and saves it back to the same path, so the file on
                                    // disk is changed.
                                    eml.LoadEml(l_objMail.m_strEMLFilePath);
                                    if (string.IsNullOrEmpty(eml.Charset))
                                        eml.Charset = "utf-8";
                                    eml.SaveEml(l_objMail.m_strEMLFilePath);
                                }
                            }
                            catch (Exception ex)
                            {
                                m_objLogFile.LogError("LN8_5Writer", "Add()", ex);
                            }

                            // Read again after the rewrite. The path is the same; only the file's
                            // content may differ.
                            filePath = l_objMail.m_strEMLFilePath;
                            // The EML branch files into the shortened l_strFolder, so a long path
                            // can end up under Orphan Folder or under writeEMLtoNSF's LongPath
                            // folder.
                            f_IsValid = this.writeEMLtoNSF(l_objMail, filePath, l_strFolder);
                        }
                        // Subject, type and EML path are recorded for the event after the write,
                        // whatever the write returned.
                        f_objItemInfo.Subject = l_objMail.Subject;
                        f_objItemInfo.Type = ItemType.Email;
                        f_objItemInfo.EmlPath = l_objMail.m_strEMLFilePath;
                        break;
                    case IPMClassType.APPOINTMENT:
                        l_objAppointmentItem = (AppointmentItem)f_objMessageItem;
                        // Appointments are filed into ($Calendar) whatever l_strFolder holds.
                        // assigningPropertiesToCalDoc reports that move as a name change.
                        f_IsValid = this.writeCalsToNsf(l_objAppointmentItem, l_strFolder);
                        f_objItemInfo.Subject = l_objAppointmentItem.Subject;
                        f_objItemInfo.Type = ItemType.Appointment;
                        // For appointments the ICS path goes into the EmlPath slot of the event
                        // record.
                        f_objItemInfo.EmlPath = l_objAppointmentItem.ICSPath;

                        break;
                    case IPMClassType.TASK:
                        l_objTaskItem = (TaskItem)f_objMessageItem;
                        // Tasks go to the mail database and are filed under the shortened folder.
                        f_IsValid = this.writeTaskToNsf(l_objTaskItem, m_DestinationPath, null, l_strFolder);
                        f_objItemInfo.Subject = l_objTaskItem.Subject;
                        // The item type tells the caller's event handler which kind of item was
                        // exported.
                        f_objItemInfo.Type = ItemType.Tasks;

                        break;
                    case IPMClassType.CONTACT:
                        l_objContactItem = (ContactItem)f_objMessageItem;
                        // The create-separate-file flag sends contacts to the names database. For
                        // distribution lists the flag picks the mail-database variant, which is
                        // the opposite.
                        if (m_contactNSFCreate)
                        {
                            // The separate-file branch writes the contact into the names database,
                            // under a folder named after the base file.
                            f_IsValid = this.writeContactsToNsf(l_objContactItem, m_DestinationPath, null, l_strFolder);
                        }
                        else
                        {
                            // The default branch writes the contact into the mail database, filed
                            // under ($Contacts).
                            f_IsValid = this.writeContactsToNsfNew(l_objContactItem, m_DestinationPath, null, l_strFolder);
                        }
                        f_objItemInfo.Subject = l_objContactItem.Subject;
                        f_objItemInfo.Type = ItemType.Contacts;

                        break;
                    case IPMClassType.DISTLIST:
                        l_objDistListItem = (DistListItem)f_objMessageItem;
                        if (m_contactNSFCreate)
                        {
                            f_IsValid = this.writeContactsGroupToNsfNew(l_objDistListItem, m_DestinationPath, null, l_strFolder);
                        }
                        else
                            f_IsValid = this.writeContactsGroupToNsf(l_objDistListItem, m_DestinationPath, null, l_strFolder);

                        // The group's subject is recorded whichever database it went to.
                        f_objItemInfo.Subject = l_objDistListItem.Subject;
                        f_objItemInfo.Type = ItemType.ContactGroups;

                        break;
                    case IPMClassType.JOURNAL:
                        l_objJournalItem = (JournalItem)f_objMessageItem;
                        // Journal entries go to a journal database of their own, except on a
                        // Domino server, where createNSF decides.
                        f_IsValid = this.writeJourToNsf(l_objJournalItem, m_DestinationPath, null, l_strFolder);

                        f_objItemInfo.Subject = l_objJournalItem.Subject;
                        f_objItemInfo.Type = ItemType.Journal;

                        break;
                    case IPMClassType.NOTES:
                        l_objNoteItem = (NoteItem)f_objMessageItem;
                        // Notes go to the mail database and are filed under the shortened folder.
                        f_IsValid = this.writeNotesToNsf(l_objNoteItem, l_strFolder);

                        f_objItemInfo.Subject = l_objNoteItem.Subject;
                        f_objItemInfo.Type = ItemType.Notes;

                        break;
                }
            }
            catch (Exception ex)
            {
                // This handler also catches NSFWriterException, such as DatabaseNull from a
                // writer. That failure therefore marks only the current item, and the caller's own
                // catch for NSFWriterException does not see it.
                m_objLogFile.LogError("LN8_5Writer", "Add()", ex);
                f_IsValid = false;
                // A disk-full error is detected by its message text and raises the drive-full
                // event. The item is reported as failed.
                if (ex.Message.Contains("Insufficient disk space"))
                {
                    if (eDriveFullInfo != null)
                        eDriveFullInfo();
                }
            }
            finally
            {
                l_objMail = null;
                l_objAppointmentItem = null;
                l_objTaskItem = null;
                l_objContactItem = null;
                l_objDistListItem = null;
                l_objJournalItem = null;
            }
        }


        /// <summary>
        /// Opens the database, rolling over when it is full, and creates the folder with the same
        /// segment and length limits as Add. An empty folder counts as success without creating
        /// anything.
        /// </summary>
        public override bool AddFolder(Folder p_objFolder)
        {
            Domino.NotesDatabase Mailnsf = null;
            string l_Folder = null;
            bool isFolder = false;
            // Checked only when a size limit is set. When it is true, the folder is created in a
            // new numbered file.
            bool isLarge = false;
            string strfoldercompletePath = "";
            try
            {
                if (p_objFolder != null)
                {
                    // A folder object with a null path is caught by the empty-name check below.
                    l_Folder = p_objFolder.m_folderPath;
                    if (m_LotusNotesSession != null)
                    {
                        if (m_Size != 0)
                        {
                            // A full file makes createNSF move to the next numbered path before
                            // the folder is created.
                            isLarge = checkSize();
                        }
                            // createNSF is called even below the limit. It reopens or reuses the
                            // current file, as decided by createNSF.
                            Mailnsf = createNSF(isLarge);
                            // Percent-encoded separators become '_' before the split, as in
                            // CreateOverflowNSF.
                            l_Folder = replaceCharacters(l_Folder);
                            if (!string.IsNullOrEmpty(l_Folder))
                            {
                                try
                                {

                                    // There is no leading-separator trim here, unlike Add. An
                                    // empty first segment only adds a '\\' that the Trim below
                                    // removes.
                                    string[] foldersToVerify = l_Folder.Split('\\');
                                    foreach (var folder in foldersToVerify)
                                    {
                                        var bytes = Encoding.UTF8.GetBytes(folder);
                                        // The same per-level 64/62-byte rule as in Add, so the
                                        // folder created here matches the one items are filed
                                        // into.
                                        if (bytes.Length > 64)
                                        {
                                            var tempFolder = Encoding.UTF8.GetString(bytes, 0, 62);
                                            strfoldercompletePath = strfoldercompletePath + '\\' + tempFolder;
                                        }
                                        else
                                        {
                                            strfoldercompletePath = strfoldercompletePath + '\\' + folder;
                                        }
                                    }

                                    // Outer separators are removed so that EnableFolder gets a
                                    // relative folder path.
                                    strfoldercompletePath = strfoldercompletePath.Trim('\\');

                                    // Folders with no items are reported as created without
                                    // running EnableFolder, so empty source folders do not appear
                                    // in the output.
                                    if (p_objFolder.FolderItemCount == 0)
                                    {
                                        // The assignment inside the return also sets isFolder, and
                                        // the finally below still runs.
                                        return isFolder = true;
                                    }
                                    else
                                    {
                                        // The byte count is measured on the trimmed path, the same
                                        // way Add measures it.
                                        byte[] bytes = Encoding.UTF8.GetBytes(strfoldercompletePath);
                                        // Paths over 128 bytes are filed under "Orphan Folder"
                                        // with their last segment, and the rename is reported to
                                        // the caller.
                                        if (bytes.Length > 128)
                                        {
                                            // The last segment is kept under Orphan Folder. For
                                            // example, a path A\\B\\...\\Leaf over 128 bytes
                                            // becomes Orphan Folder\\Leaf.
                                            string tempFolder = "\\Orphan Folder\\" + strfoldercompletePath.Substring(strfoldercompletePath.LastIndexOf("\\") + 1);
                                            Mailnsf.EnableFolder(tempFolder.TrimStart('\\'));
                                            ExportFileInfo l_objEFInfo = new ExportFileInfo();
                                            l_objEFInfo.OriginalFileName = strfoldercompletePath;
                                            l_objEFInfo.ChangedFileName = tempFolder;


                                            if (onExportFileNameChanged != null)
                                            {
                                                onExportFileNameChanged(l_objEFInfo);
                                            }
                                        }
                                        else
                                            Mailnsf.EnableFolder(strfoldercompletePath);
                                    }
                                    // Success is reported for both the renamed folder and the
                                    // normal folder.
                                    isFolder = true;
                                }
                                catch (Exception ex)
                                {
                                    // A folder failure is logged and false is returned. The
                                    // database stays open for the items that follow.
                                    m_objLogFile.LogError("LN8_5Writer", "AddFolder", ex);
                                }
                            }
                            else
                            {
                                isFolder = false;
                                m_objLogFile.LogError("LN8_5Writer", "AddFolder", "Folder Name is null or empty.");
                            }
                    }
                    else
                    {
                        isFolder = false;
                        m_objLogFile.LogError("LN8_5Writer", "AddFolder", "Lotus notes session is null.");
                    }
                }
                else
                {
                    isFolder = false;
                    m_objLogFile.LogError("LN8_5Writer", "AddFolder", "Folder Name is null or empty.");
                }
            }
            catch (NSFWriterException ex)
            {
                // NSFWriterException is not rethrown here, unlike in the item methods, so
                // AddFolder reports false instead of throwing.
                isFolder = false;
                m_objLogFile.LogError("LN8_5Writer", "AddFolder", ex);
            }
            catch (Exception ex)
            {
                isFolder = false;
                m_objLogFile.LogError("LN8_5Writer", "AddFolder", ex);
            }
            finally
            {
                Mailnsf = null;
                p_objFolder = null;
            }
            return isFolder;
        }

        /// <summary>
        /// Returns the GUID made in the constructor. It stays the same for the writer's whole
        /// lifetime.
        /// </summary>
        public override Guid GetWriterID()
        {
            return m_guid;
        }

        /// <summary>
        /// The session is static and shared by every writer, so releasing it here affects other
        /// instances. It is recreated only by loadDominoAssembly.
        /// </summary>
        public override void Release()
        {
            try
            {
                if (m_LotusNotesSession != null)
                {
                    // ReleaseComObject applies only to runtime callable wrappers, which is why
                    // IsComObject is checked first.
                    if (Marshal.IsComObject(m_LotusNotesSession)) Marshal.ReleaseComObject(m_LotusNotesSession);
                    // Clearing the static field means every other writer now sees no session. Its
                    // next open then logs an error or throws SessionNull.
                    m_LotusNotesSession = null;
                }

                // Each database wrapper is released and cleared in turn. A failure on one skips
                // the rest, because a single catch covers all four.
                if (m_MailNotesDatabase != null)
                {
                    if (Marshal.IsComObject(m_MailNotesDatabase)) Marshal.ReleaseComObject(m_MailNotesDatabase);
                    m_MailNotesDatabase = null;
                }
                if (m_NamesNotesDatabase != null)
                {
                    if (Marshal.IsComObject(m_NamesNotesDatabase)) Marshal.ReleaseComObject(m_NamesNotesDatabase);
                    m_NamesNotesDatabase = null;
                }

                if (m_JournalNotesDatabase != null)
                {
                    if (Marshal.IsComObject(m_JournalNotesDatabase)) Marshal.ReleaseComObject(m_JournalNotesDatabase);
                    m_JournalNotesDatabase = null;
                }
            }
            catch (Exception ex)
            {
                // Release errors are logged only, so the caller's cleanup goes on.
                m_objLogFile.LogError("LN8_5Writer", "Release", ex);
            }
        }



        /// <summary>
        /// Parses the EML into a full mail, copies the flag, read-state and recipient fields from
        /// the export record, and writes it. In HTML mode nothing is written and the method returns
        /// true.
        /// </summary>
        private bool writeEMLtoNSF(Mail p_objMail, string p_strEMLPath, string p_strFolder)
        {
            string l_EmlName = string.Empty;
            string l_strFolderPath = string.Empty;
            bool b_result = true;
            string strFolderSplit = string.Empty;
            MailManipulator l_objMailManipulator = null;
            TORTEZA.SysMessagingItems.Mail l_Completemail = null;
            try
            {
                char[] delimiters = new char[] { '\\' };
                // RemoveEmptyEntries drops the empty piece that a leading separator creates, such
                // as the one at the start of an Orphan Folder path.
                string[] parts = p_strFolder.Split(delimiters, StringSplitOptions.RemoveEmptyEntries);
                // An empty folder leaves parts empty, so this index throws and is handled as a
                // failure.
                strFolderSplit = parts[parts.Length - 1];
                // Folders over 120 characters are cut to their first two segments plus "LongPath".
                // A path with one segment throws on parts[1].
                if (p_strFolder.Length > 120)
                {
                    string l_folderpath = parts[0] + "\\" + parts[1];
                    // Only the first two levels are kept, with a fixed LongPath leaf, so every
                    // long path under the same two levels shares one folder.
                    p_strFolder = l_folderpath + '\\' + "LongPath";
                }
                // Both values are checked after the folder has been cut, so a cut path still
                // counts as present.
                if (!string.IsNullOrEmpty(p_strEMLPath) && !string.IsNullOrEmpty(p_strFolder))
                {
                    if (!m_IsHTML)
                    {

                        // MailManipulator parses the EML into its m_objMail. The ID is set first
                        // so that the parsed mail keeps the source item's identity.
                        l_objMailManipulator = new MailManipulator();
                        AttachFilterOptions l_objattachFilterOption = new AttachFilterOptions();
                        l_objMailManipulator.m_objMail.m_objMailID = p_objMail.m_objMailID;
                        // The parser gets the EML path, the folder, the directory of the running
                        // assembly, and default attachment filters. It reports success as a bool.
                        b_result = l_objMailManipulator.MailHeaderPropertiesMapping(p_strEMLPath, p_strFolder, System.IO.Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location), l_objattachFilterOption);
                        if (b_result)
                        {
                            // The parsed mail is a separate object from p_objMail, so fields taken
                            // from the export record have to be copied across below.
                            l_Completemail = l_objMailManipulator.m_objMail;
                            if (l_Completemail != null)
                            {
                                try
                                {
                                    // Flags and recipients come from the export record because
                                    // parsing the EML does not carry them.
                                    l_Completemail.FlagIcon = p_objMail.FlagIcon;
                                    l_Completemail.FlagRequest = p_objMail.FlagRequest;
                                    l_Completemail.Flags = p_objMail.Flags;
                                    l_Completemail.FlagStartBy = p_objMail.FlagStartBy;
                                    l_Completemail.FlagDueBy = p_objMail.FlagDueBy;
                                    l_Completemail.FlagStatus = p_objMail.FlagStatus;
                                    // The body format and the read state also come from the export
                                    // record, and the read state later picks the Save variant.
                                    l_Completemail.BodyFormat = p_objMail.BodyFormat;
                                    l_Completemail.UnRead = p_objMail.UnRead;
                                    l_Completemail.BCC = p_objMail.BCC;
                                    l_Completemail.CC = p_objMail.CC;
                                    l_Completemail.To = p_objMail.To;
                                }
                                catch (Exception l_Ex)
                                {
                                    // A failure while copying is logged, and the parsed mail is
                                    // still written with whatever fields were copied before the
                                    // failure.
                                    m_objLogFile.LogInformation("MethodwriteEMLtoNSF Flag setting Errors");
                                }
                                // writeMailToNsf handles rollover, address mapping and folder
                                // trimming for the rebuilt mail.
                                b_result = this.writeMailToNsf(l_Completemail, p_strFolder);
                            }
                            else
                            {
                                // A parse that succeeds but leaves no mail object is a failure,
                                // and nothing is written.
                                b_result = false;
                                m_objLogFile.LogInformation("Mail object  is null");
                            }
                        }
                        else
                        {
                            b_result = false;
                            m_objLogFile.LogInformation("unsuccesfull conversion eml to mail object(sysmesagingitem)");
                        }
                    }
                }
                else
                {
                    // An empty EML path or folder is a failure, and no document is created.
                    b_result = false;
                    m_objLogFile.LogInformation("MethodwriteEMLtoNSF parameters are empty or null");
                }
            }
            catch (NSFWriterException ex)
            {
                throw ex;
            }
            catch (Exception ex)
            {
                // Errors such as a folder with no segments are logged here, and the item is
                // reported as failed.
                b_result = false;
                m_objLogFile.LogError("LN8_5Writer", "writeEMLtoNSF", ex);
            }
            finally
            {
                p_objMail = null;
                l_objMailManipulator = null;
                l_Completemail = null;
            }
            return b_result;
        }


        /// <summary>
        /// Creates a folder in the current mail database only. Returns false when no database is
        /// open or when EnableFolder throws.
        /// </summary>
        private bool createFolder(string p_strFolder)
        {
            bool isCreated = false;

            try
            {
                if (m_MailNotesDatabase != null)
                {
                    m_MailNotesDatabase.EnableFolder(p_strFolder);
                    isCreated = true;
                }
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError("LN8_5Writer", "createFolder", ex);
            }
            return isCreated;
        }

        /// <summary>
        /// Opens or creates the mail database at m_DestinationPath. When p_IsLarger is set, it
        /// first moves to the next free "name(n).nsf" path.
        /// </summary>
        private Domino.NotesDatabase createNSF(bool p_IsLarger)
        {
            Domino.NotesDatabase copiedDatabase = null;
            Domino.NotesDatabase notesDatabase = null;
            string notesTemplate = null;
            try
            {
                // Without a session nothing is opened, and null is returned after a log entry.
                if (m_LotusNotesSession != null)
                {

                    if (p_IsLarger)
                    {
                        string l_strNSFFilePath = null;
                        string directory = null;
                        int ictr = 0;
                        // The handle is cleared before probing, so if a step below fails the
                        // writer no longer refers to the full file.
                        m_MailNotesDatabase = null;

                        // Probing starts at the current path. checkSize only reports full for a
                        // file that exists, so on a rollover the loop runs at least once.
                        l_strNSFFilePath = m_DestinationPath;
                        directory = System.IO.Path.GetDirectoryName(m_DestinationPath);
                        // This probes name(1).nsf, name(2).nsf and so on until a path is free. For
                        // example, with x.nsf and x(1).nsf present, the next file is x(2).nsf.
                        while (System.IO.File.Exists(l_strNSFFilePath))
                        {
                            // ictr is incremented before use, so numbering starts at 1 and the
                            // base name from the constructor never carries its own "(n)".
                            l_strNSFFilePath = directory + "\\" + m_NSFFile + "(" + ++ictr + ").nsf";
                        }
                        // Later size checks, and the paths of later rollovers, use this new path.
                        m_DestinationPath = l_strNSFFilePath;


                    }
                    // On a Domino server the database is only opened and never created from the
                    // template.
                    if (m_IsDominoServer)
                    {
                        // The server database is opened by path on m_DominoServerName. The false
                        // argument means GetDatabase does not create a database that is missing.
                        notesDatabase = m_LotusNotesSession.GetDatabase(m_DominoServerName, m_DestinationPath, false);
                        m_MailNotesDatabase = notesDatabase;
                    }
                    else
                    {
                        // A missing local file is created by copying the mail template named in
                        // the Notes environment. The title is set to the base file name.
                        if (!System.IO.File.Exists(m_DestinationPath))
                        {
                            // The literal is used as the name of a Notes environment variable, and
                            // its value names the template database.
                            notesTemplate = CommonMessageLiterals.MailTemplate;
                            notesTemplate = m_LotusNotesSession.GetEnvironmentString(notesTemplate, true);
                            // Trim removes spaces around the configured template name before it is
                            // opened.
                            notesDatabase = m_LotusNotesSession.GetDatabase("", notesTemplate.Trim(), false);
                            // CreateCopy makes a new database with the template's design at the
                            // destination path, with CommonMessageLiterals.Size as its size
                            // argument.
                            copiedDatabase = notesDatabase.CreateCopy("", m_DestinationPath, CommonMessageLiterals.Size);
                            // The new file's title is the base file name, so every numbered file
                            // has the same title.
                            copiedDatabase.Title = m_NSFFile;
                            notesDatabase = copiedDatabase;
                            m_MailNotesDatabase = notesDatabase;
                        }
                        else
                        {
                            // When the file already exists but this writer holds no database, a
                            // fresh numbered file is used so that an earlier export is not
                            // appended to.
                            if (m_MailNotesDatabase == null)
                            {
                                string l_strNSFFilePath = null;
                                string directory = null;
                                int ictr = 0;
                                m_MailNotesDatabase = null;
                                l_strNSFFilePath = m_DestinationPath;
                                directory = System.IO.Path.GetDirectoryName(m_DestinationPath);
                                // The same probing as for a rollover. For example, with box.nsf
                                // present the new file is box(1).nsf.
                                while (System.IO.File.Exists(l_strNSFFilePath))
                                {
                                    l_strNSFFilePath = directory + "\\" + m_NSFFile + "(" + ++ictr + ").nsf";
                                }
                                // m_DestinationPath now points at the new file, so checkSize
                                // measures that file from here on.
                                m_DestinationPath = l_strNSFFilePath;
                                notesTemplate = CommonMessageLiterals.MailTemplate;
                                notesTemplate = m_LotusNotesSession.GetEnvironmentString(notesTemplate, true);
                                notesDatabase = m_LotusNotesSession.GetDatabase("", notesTemplate.Trim(), false);
                                copiedDatabase = notesDatabase.CreateCopy("", m_DestinationPath, CommonMessageLiterals.Size);
                                copiedDatabase.Title = m_NSFFile;
                                notesDatabase = copiedDatabase;
                                m_MailNotesDatabase = notesDatabase;
                            }
                            else
                            {
                                // A writer that already holds a database reopens the same file by
                                // path, so items keep going into the current file.
                                notesDatabase = m_LotusNotesSession.GetDatabase("", m_DestinationPath, false);
                                m_MailNotesDatabase = notesDatabase;
                            }
                        }
                    }

                }
                else
                {
                    m_objLogFile.LogError("LN8_5Writer", "createNSF", "Lotus notes session is null.");
                }
            }
            catch (Exception ex)
            {
                // Creation errors are logged. The write methods then turn the null result into
                // DatabaseNull.
                m_objLogFile.LogError("LN8_5Writer", "createNSF", ex);
                notesDatabase = null;
                // A disk-full error is recognized only by its message text. It raises
                // eDriveFullInfo. Null is returned, which the write methods turn into DatabaseNull.
                if (ex.Message.Contains("Insufficient disk space"))
                {
                    if (eDriveFullInfo != null)
                        eDriveFullInfo();
                }
            }
            finally
            {
                // Only the local is cleared. The copied database is still reachable through
                // notesDatabase and m_MailNotesDatabase.
                copiedDatabase = null;
            }
            // May be null after a logged failure or when there is no session.
            return notesDatabase;
        }
        /// <summary>
        /// This overload is used only by the constructor. Exchange mode always starts a fresh
        /// numbered file, and a database it copies from the template has certain template views
        /// removed.
        /// </summary>
        private Domino.NotesDatabase createNSF(bool p_IsLarger, TORTEZA.Writer.SysWriterCommon.Mode p_NSFFileMode)
        {
            string l_strMethodName = "createNSF";
            Domino.NotesDatabase copiedDatabase = null;
            Domino.NotesDatabase notesDatabase = null;
            string notesTemplate = null;
            try
            {
                if (m_LotusNotesSession != null)
                {

                    // Probing here follows the same rules as in the one-argument overload.
                    if (p_IsLarger)
                    {
                        string l_strNSFFilePath = null;
                        string directory = null;
                        int ictr = 0;
                        m_MailNotesDatabase = null;

                        l_strNSFFilePath = m_DestinationPath;
                        directory = System.IO.Path.GetDirectoryName(m_DestinationPath);
                        while (System.IO.File.Exists(l_strNSFFilePath))
                        {
                            l_strNSFFilePath = directory + "\\" + m_NSFFile + "(" + ++ictr + ").nsf";
                        }
                        m_DestinationPath = l_strNSFFilePath;


                    }
                    // Exchange mode always picks a new numbered path, even when p_IsLarger is
                    // false, so an existing file is never reused.
                    if (p_NSFFileMode == TORTEZA.Writer.SysWriterCommon.Mode.exchange)
                    {

                        string l_strNSFFilePath = null;
                        string directory = null;
                        int ictr = 0;
                        // The handle is cleared because the exchange branch always moves to a new
                        // path.
                        m_MailNotesDatabase = null;
                        l_strNSFFilePath = m_DestinationPath;
                        directory = System.IO.Path.GetDirectoryName(m_DestinationPath);
                        while (System.IO.File.Exists(l_strNSFFilePath))
                        {
                            l_strNSFFilePath = directory + "\\" + m_NSFFile + "(" + ++ictr + ").nsf";
                        }
                        // For example, with x.nsf present the exchange branch writes to x(1).nsf,
                        // so no earlier output is appended to.
                        m_DestinationPath = l_strNSFFilePath;
                        notesTemplate = CommonMessageLiterals.MailTemplate;
                        notesTemplate = m_LotusNotesSession.GetEnvironmentString(notesTemplate, true);
                        notesDatabase = m_LotusNotesSession.GetDatabase("", notesTemplate.Trim(), false);
                        copiedDatabase = notesDatabase.CreateCopy("", m_DestinationPath, CommonMessageLiterals.Size);
                        copiedDatabase.Title = m_NSFFile;
                        // The exchange branch does not set m_MailNotesDatabase itself. The
                        // constructor stores the return value.
                        notesDatabase = copiedDatabase;


                    }
                    else
                    {
                        // Other modes follow the same server, create or reopen choice as the
                        // one-argument overload, but never renumber an existing local file.
                        if (m_IsDominoServer)
                        {
                            notesDatabase = m_LotusNotesSession.GetDatabase(m_DominoServerName, m_DestinationPath, false);

                        }
                        else
                        {
                            if (!System.IO.File.Exists(m_DestinationPath))
                            {
                                notesTemplate = CommonMessageLiterals.MailTemplate;
                                notesTemplate = m_LotusNotesSession.GetEnvironmentString(notesTemplate, true);
                                notesDatabase = m_LotusNotesSession.GetDatabase("", notesTemplate.Trim(), false);
                                copiedDatabase = notesDatabase.CreateCopy("", m_DestinationPath, CommonMessageLiterals.Size);
                                copiedDatabase.Title = m_NSFFile;
                                notesDatabase = copiedDatabase;
                            }
                            else
                            {
                                // An existing local file is reopened and appended to.
                                notesDatabase = m_LotusNotesSession.GetDatabase("", m_DestinationPath, false);
                            }
                        }

                    }

                }
                else
                {
                    // A missing session is thrown here but caught below, so it is only logged and
                    // null is returned.
                    throw new NSFWriterException(NSFErrorCode.SessionNull);
                }
            }
            catch (Exception ex)
            {
                // Every failure, including the SessionNull thrown above, is logged here.
                m_objLogFile.LogError("LN8_5Writer", l_strMethodName, ex);
                notesDatabase = null;
                // On a full disk, null is returned at once and the view cleanup is skipped. On
                // other errors notesDatabase is null, so the cleanup below is skipped as well.
                if (ex.Message.Contains("Insufficient disk space"))
                {
                    if (eDriveFullInfo != null)
                        eDriveFullInfo();
                    return null;
                }
            }

            // Tasks, Calendar, $Trash, ($Drafts) and ($All) are removed from a new copy only, not
            // from an existing database. Folders with those names can then be created by
            // EnableFolder without clashing with template views.
            if (notesDatabase != null && notesDatabase == copiedDatabase)
            {
                try
                {
                    // GetView returns null for a missing view, so each removal is guarded. A throw
                    // stops the removals that remain.
                    Domino.NotesView v = notesDatabase.GetView("Tasks");
                    if (v != null) v.Remove();
                    Domino.NotesView Calendar = notesDatabase.GetView("Calendar");
                    if (Calendar != null) Calendar.Remove();
                    Domino.NotesView Trash = notesDatabase.GetView("$Trash");
                    if (Trash != null) Trash.Remove();
                    Domino.NotesView Drafts = notesDatabase.GetView("($Drafts)");
                    if (Drafts != null) Drafts.Remove();
                    Domino.NotesView AllView = notesDatabase.GetView("($All)");
                    if (AllView != null) AllView.Remove();
                }
                catch (Exception ex)
                {
                    // Errors while removing views are logged only, and the new database is still
                    // returned.
                    m_objLogFile.LogError("LN8_5Writer", l_strMethodName, ex);
                }
            }
            return notesDatabase;
        }

        /// <summary>
        /// The contacts database is named "&lt;base&gt;_Names.nsf" next to the mail file, and
        /// numbered "_Names(n)" when rolling over. It is copied from the system personal address
        /// book template.
        /// </summary>
        private Domino.NotesDatabase createNameNSF(bool p_IsLarger)
        {
            Domino.NotesDatabase copiedDatabase = null;
            Domino.NotesDatabase notesDatabase = null;
            string notesTemplate = null;
            string pernames = null;
            string l_destinationPath = null;
            string l_strNSFPath = null;
            string directory = null;

            try
            {
                l_destinationPath = m_DestinationPath;
                directory = System.IO.Path.GetDirectoryName(m_DestinationPath);
                // For example, with a destination of C:\\out\\box(2).nsf and base name box, the
                // names file is C:\\out\\box_Names.nsf; the mail file's number is not carried
                // over.
                l_destinationPath = directory + "\\" + m_NSFFile + "_Names.nsf";
                if (m_LotusNotesSession != null)
                {

                    if (p_IsLarger)
                    {
                        int ictr = 0;
                        // The old names handle is dropped before the search for a free names path.
                        m_NamesNotesDatabase = null;
                        while (System.IO.File.Exists(l_destinationPath))
                        {
                            // With box_Names.nsf present, the next names file is box_Names(1).nsf.
                            l_destinationPath = directory + "\\" + m_NSFFile + "_Names(" + ++ictr + ").nsf";
                        }
                    }

                    if (!System.IO.File.Exists(l_destinationPath))
                    {
                        notesTemplate = CommonMessageLiterals.MailTemplate;
                        notesTemplate = m_LotusNotesSession.GetEnvironmentString(notesTemplate, true);
                        pernames = "pernames.ntf";
                        // The names database is copied from the template file pernames.ntf, opened
                        // by file name on the local client.
                        notesDatabase = m_LotusNotesSession.GetDatabase("", pernames, false);
                        copiedDatabase = notesDatabase.CreateCopy("", l_destinationPath, CommonMessageLiterals.Size);
                        // Every names file, numbered or not, gets the same fixed title.
                        copiedDatabase.Title = CommonMessageLiterals.NSFNamesTitle;
                        notesDatabase = copiedDatabase;
                    }
                    else
                    {
                        // An existing names file is reopened and appended to, whereas an existing
                        // mail file in a new writer gets a new number.
                        notesDatabase = m_LotusNotesSession.GetDatabase("", l_destinationPath, false);
                    }

                }
                else
                {
                    // Thrown here and rethrown below, so a missing session reaches the contact
                    // writer. Add then records it as a failed item.
                    throw new NSFWriterException(NSFErrorCode.SessionNull);
                }
            }
            catch (NSFWriterException ex)
            {
                throw ex;
            }
            catch (Exception ex)
            {
                // Other errors are logged and null is returned, which the contact and group
                // writers turn into DatabaseNull.
                m_objLogFile.LogError("LN8_5Writer", "createNameNSF", ex);
                notesDatabase = null;
            }
            finally
            {
                copiedDatabase = null;
            }
            return notesDatabase;
        }

        /// <summary>
        /// The journal database is named "&lt;base&gt;_Journal.nsf". If copying from the configured
        /// journal file fails, a second attempt copies from notebook9.ntf.
        /// </summary>
        private Domino.NotesDatabase createJournalNSF(bool p_IsLarger)
        {
            Domino.NotesDatabase copiedDatabase = null;
            Domino.NotesDatabase notesDatabase = null;
            string notesTemplate = "";
            string l_destinationPath = null;
            string directory = null;
            try
            {
                l_destinationPath = m_DestinationPath;
                directory = System.IO.Path.GetDirectoryName(m_DestinationPath);
                // The journal path is built from the directory and the base name, so a numbered
                // mail file still shares one _Journal file.
                l_destinationPath = directory + "\\" + m_NSFFile + "_Journal.nsf";
                if (m_LotusNotesSession != null)
                {

                    if (p_IsLarger)
                    {
                        int ictr = 0;
                        // On rollover the numbering starts from the journal path; the mail path
                        // stays as it is.
                        while (System.IO.File.Exists(l_destinationPath))
                        {
                            l_destinationPath = directory + "\\" + m_NSFFile + "_Journal(" + ++ictr + ").nsf";
                        }

                    }

                    if (!System.IO.File.Exists(l_destinationPath))
                    {
                        // The copy source is m_JournalNotesFileName from the constructor
                        // parameters.
                        string TempJournalNSFPath = m_JournalNotesFileName;
                        notesTemplate = CommonMessageLiterals.JournalTemplate;
                        notesTemplate = m_LotusNotesSession.GetEnvironmentString(notesTemplate, true);
                        // The false argument means the source is only opened, never created, when
                        // it is missing.
                        notesDatabase = m_LotusNotesSession.GetDatabase("", TempJournalNSFPath, false);

                        try
                        {
                            // The new journal file gets the fixed journal title.
                            copiedDatabase = notesDatabase.CreateCopy("", l_destinationPath, CommonMessageLiterals.Size);
                            copiedDatabase.Title = CommonMessageLiterals.NSFJournalTitle;
                            notesDatabase = copiedDatabase;
                        }
                        catch (Exception ex)
                        {
                            try
                            {
                                // The fallback copies from notebook9.ntf by file name. If that
                                // also fails, null is returned and writeJourToNsf throws
                                // DatabaseNull.
                                TempJournalNSFPath = "notebook9.ntf";
                                notesDatabase = m_LotusNotesSession.GetDatabase("", TempJournalNSFPath, false);
                                copiedDatabase = notesDatabase.CreateCopy("", l_destinationPath, CommonMessageLiterals.Size);
                                copiedDatabase.Title = CommonMessageLiterals.NSFJournalTitle;
                                notesDatabase = copiedDatabase;
                            }
                            catch (Exception)
                            {
                                notesDatabase = null;
                            }
                        }
                    }
                    else
                    {
                        // An existing journal file is reopened and appended to.
                        notesDatabase = m_LotusNotesSession.GetDatabase("", l_destinationPath, false);
                    }

                }
                else
                {
                    throw new NSFWriterException(NSFErrorCode.SessionNull);
                }
            }
            catch (NSFWriterException ex)
            {
                // A missing session reaches writeJourToNsf, which passes it on to Add.
                throw ex;
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError("LN8_5Writer", "createJournalNSF", ex);
            }
            finally
            {
                copiedDatabase = null;
            }
            return notesDatabase;
        }

        private bool writeContactsToNsf(ContactItem p_objContacts, string p_strDestinationPath, string p_strContactsCount, string p_strFolder)
        {
            string l_strRecipientFolder = "";
            string l_replace = "";
            string l_strFolderPath = null;
            bool l_result = true;
            bool l_IsLarger = false;
            try
            {
                // Only a nonzero limit triggers the size check of the mail file.
                if (m_Size != 0)
                {
                    l_IsLarger = checkSize();
                }
                // The non-short-circuit '|' still calls nothing extra here; both operands are
                // plain values.
                if (m_NamesNotesDatabase == null | l_IsLarger)
                {
                    // On a Domino server the contact goes into the database that createNSF opens,
                    // which also becomes m_MailNotesDatabase. Locally a separate _Names file is
                    // used.
                    if (m_IsDominoServer)
                        m_NamesNotesDatabase = createNSF(l_IsLarger);
                    else
                        m_NamesNotesDatabase = this.createNameNSF(l_IsLarger);
                }
                if (m_NamesNotesDatabase != null)
                {
                    // Leading and trailing separators are removed first, so "\\Inbox\\" and
                    // "Inbox" file into the same folder.
                    p_strFolder = p_strFolder.TrimStart('\\').TrimEnd('\\');
                    // In the separate contacts file, the folder path is prefixed with the base
                    // file name.
                    l_strFolderPath = m_NSFFile + "\\" + p_strFolder;

                    // For an empty source folder the path is just the base name after the trim
                    // below.
                    if (!string.IsNullOrEmpty(l_strFolderPath))
                    {
                        l_strRecipientFolder = l_strFolderPath.Trim('\\');
                        // Percent-encoded separators become '_' in the final folder name.
                        l_replace = replaceCharacters(l_strRecipientFolder);
                    }
                    else
                    {
                        m_objLogFile.LogInformation("FOLDER PATH EMPTY");
                        l_result = false;
                        return l_result;
                    }

                    // A new document in the names database, filled and filed by
                    // assigningPropertiesToContactDoc.
                    Domino.NotesDocument MailDoc = m_NamesNotesDatabase.CreateDocument();
                    if (MailDoc != null)
                        l_result = assigningPropertiesToContactDoc(MailDoc, p_objContacts, l_replace);
                    else
                        m_objLogFile.LogError("LN8_5Writer", "writeContactsToNsf", "Document Null");
                }
                else
                {
                    l_result = false;
                    // DatabaseNull leaves this method, and Add turns it into a failed item.
                    throw new NSFWriterException(NSFErrorCode.DatabaseNull);
                }
            }
            catch (NSFWriterException ex)
            {
                throw ex;
            }
            catch (Exception ex)
            {
                // Other errors mark the contact failed without stopping the batch.
                l_result = false;
                m_objLogFile.LogError("LN8_5Writer", "writeContactsToNsf", ex);
            }
            return l_result;
        }
        private bool writeContactsToNsfNew(ContactItem p_objContacts, string p_strDestinationPath, string p_strContactsCount, string p_strFolder)
        {
            string l_strRecipientFolder = "";
            string l_replace = "";
            string l_strFolderPath = null;
            bool l_result = true;
            bool l_IsLarger = false;
            try
            {
                if (m_Size != 0)
                {
                    l_IsLarger = checkSize();
                }
                // Both branches call createNSF, so on a server or locally the contact goes to the
                // mail database.
                if (m_MailNotesDatabase == null | l_IsLarger)
                {
                    if (m_IsDominoServer)
                    {
                        m_MailNotesDatabase = createNSF(l_IsLarger);
                    }
                    else
                    {
                        m_MailNotesDatabase = this.createNSF(l_IsLarger);
                    }
                }
                if (m_MailNotesDatabase != null)
                {
                    // The folder is only checked for emptiness, because the contact is filed under
                    // ($Contacts) below.
                    p_strFolder = p_strFolder.TrimStart('\\').TrimEnd('\\');
                    l_strFolderPath = p_strFolder;
                    if (!string.IsNullOrEmpty(l_strFolderPath))
                    {
                        l_strRecipientFolder = l_strFolderPath.Trim('\\');
                        l_replace = replaceCharacters(l_strRecipientFolder);
                    }
                    else
                    {
                        m_objLogFile.LogInformation("FOLDER PATH EMPTY");
                        l_result = false;
                        return l_result;
                    }
                    // Contacts written to the mail file are always filed into ($Contacts),
                    // whatever the source folder was.
                    if (!l_replace.Equals("($Contacts)"))
                        l_replace = "($Contacts)";
                    // A new document in the mail database, filled by the same contact method as
                    // for the names database.
                    Domino.NotesDocument MailDoc = m_MailNotesDatabase.CreateDocument();
                    if (MailDoc != null)
                        l_result = assigningPropertiesToContactDoc(MailDoc, p_objContacts, l_replace);
                    else
                        m_objLogFile.LogError("LN8_5Writer", "writeContactsToNsf", "Document Null");
                }
                else
                {
                    l_result = false;
                    throw new NSFWriterException(NSFErrorCode.DatabaseNull);
                }
            }
            catch (NSFWriterException ex)
            {
                throw ex;
            }
            catch (Exception ex)
            {
                l_result = false;
                m_objLogFile.LogError("LN8_5Writer", "writeContactsToNsf", ex);
            }
            return l_result;
        }

        private bool writeContactsGroupToNsf(DistListItem p_objContacts, string p_strDestinationPath, string p_strContactsCount, string p_strFolder)
        {
            string l_strRecipientFolder = "";
            string l_replace = "";
            bool l_result = true;
            string l_folder = null;
            bool l_IsLarger = false;
            try
            {
                if (m_Size != 0)
                {
                    l_IsLarger = checkSize();
                }
                // Groups written here go to the mail database, which is opened or rolled over the
                // same way as for mail.
                if (m_MailNotesDatabase == null | l_IsLarger)
                {
                    if (m_IsDominoServer)
                    {
                        m_MailNotesDatabase = createNSF(l_IsLarger);
                    }
                    else
                    {
                        m_MailNotesDatabase = this.createNSF(l_IsLarger);
                    }
                }
                if (m_MailNotesDatabase != null)
                {

                    // Outer separators are trimmed so the folder name starts and ends with a real
                    // level.
                    p_strFolder = p_strFolder.TrimStart('\\').TrimEnd('\\');
                    l_folder = p_strFolder;
                    if (!string.IsNullOrEmpty(l_folder))
                    {
                        l_strRecipientFolder = l_folder.Trim('\\');
                        // The resulting folder is created in the mail database by the group method
                        // it is passed to.
                        l_replace = replaceCharacters(l_strRecipientFolder);
                    }
                    else
                    {
                        m_objLogFile.LogInformation("PATH IS EMPTY");
                        l_result = false;
                        return l_result;
                    }
                    Domino.NotesDocument MailDoc = m_MailNotesDatabase.CreateDocument();
                    if (MailDoc != null)
                        l_result = assigningPropertiesToContactGroupDocNew(MailDoc, p_objContacts, l_replace);
                    else
                        m_objLogFile.LogError("LN8_5Writer", "writeContactsGroupToNsf", "Document Null");
                }
                else
                {
                    l_result = false;
                    throw new NSFWriterException(NSFErrorCode.DatabaseNull);
                }
            }
            catch (NSFWriterException ex)
            {
                throw ex;
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError("LN8_5Writer", "writeContactsGroupToNsf", ex);
                l_result = false;
            }
            return l_result;
        }
        private bool writeContactsGroupToNsfNew(DistListItem p_objContacts, string p_strDestinationPath, string p_strContactsCount, string p_strFolder)
        {
            string l_strRecipientFolder = "";
            string l_replace = "";
            bool l_result = true;
            string l_folder = null;
            bool l_IsLarger = false;
            try
            {
                if (m_Size != 0)
                {
                    l_IsLarger = checkSize();
                }
                // Groups here go to the names database, the same one contacts use when the
                // separate-file flag is set.
                if (m_NamesNotesDatabase == null | l_IsLarger)
                {
                    if (m_IsDominoServer)
                    {
                        m_NamesNotesDatabase = createNSF(l_IsLarger);
                    }
                    else
                        m_NamesNotesDatabase = this.createNameNSF(l_IsLarger);
                }
                if (m_NamesNotesDatabase != null)
                {

                    p_strFolder = p_strFolder.TrimStart('\\').TrimEnd('\\');
                    l_folder = p_strFolder;
                    if (!string.IsNullOrEmpty(l_folder))
                    {
                        l_strRecipientFolder = l_folder.Trim('\\');
                        l_replace = replaceCharacters(l_strRecipientFolder);
                    }
                    else
                    {
                        m_objLogFile.LogInformation("PATH IS EMPTY");
                        l_result = false;
                        return l_result;
                    }
                    // The document is created in the names database.
                    Domino.NotesDocument MailDoc = m_NamesNotesDatabase.CreateDocument();
                    if (MailDoc != null)
                        l_result = assigningPropertiesToContactGroupDoc(MailDoc, p_objContacts, l_replace);
                    else
                        m_objLogFile.LogError("LN8_5Writer", "writeContactsGroupToNsf", "Document Null");
                }
                else
                {
                    l_result = false;
                    throw new NSFWriterException(NSFErrorCode.DatabaseNull);
                }
            }
            catch (NSFWriterException ex)
            {
                throw ex;
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError("LN8_5Writer", "writeContactsGroupToNsf", ex);
                l_result = false;
            }
            return l_result;
        }

        private bool writeTaskToNsf(TORTEZA.SysMessagingItems.TaskItem obj_Task, string p_strDestinationPath, string p_strTaskCount, string p_strFolderName)
        {
            string l_strRecipientFolder = "";
            string l_replace = "";
            bool l_result = true;
            string l_folderName = null;
            bool l_IsLarger = false;
            try
            {
                if (m_Size != 0)
                {
                    l_IsLarger = checkSize();
                }
                // Tasks share the mail database and its rollover.
                if (m_MailNotesDatabase == null | l_IsLarger)
                {
                    m_MailNotesDatabase = createNSF(l_IsLarger);
                }
                if (m_MailNotesDatabase != null)
                {
                    // Separators are trimmed so the folder created for the task has no empty
                    // level.
                    p_strFolderName = p_strFolderName.TrimStart('\\').TrimEnd('\\');
                    l_folderName = p_strFolderName;
                    if (!string.IsNullOrEmpty(l_folderName))
                    {
                        l_strRecipientFolder = l_folderName.Trim('\\');
                        l_replace = replaceCharacters(l_strRecipientFolder);
                    }
                    else
                    {
                        m_objLogFile.LogInformation("FOLDER PATH EMPTY");
                        l_result = false;
                        return l_result;
                    }
                    // A new document in the mail database, filled and filed by
                    // assigningPropertiesToTaskDoc.
                    Domino.NotesDocument TaskDoc = m_MailNotesDatabase.CreateDocument();
                    if (TaskDoc != null)
                        l_result = assigningPropertiesToTaskDoc(TaskDoc, obj_Task, l_replace);
                    else
                        m_objLogFile.LogError("LN8_5Writer", "writeTaskToNsf", "Document Null");
                }
                else
                {
                    l_result = false;
                    throw new NSFWriterException(NSFErrorCode.DatabaseNull);
                }
            }
            catch (NSFWriterException ex)
            {
                throw ex;
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError("LN8_5Writer", "writeTaskToNsf", ex);
                l_result = false;
            }
            return l_result;
        }

        private bool writeCalsToNsf(AppointmentItem p_objCal, string p_strFolder)
        {
            string l_strRecipientFolder = "";
            string l_replace = "";
            string l_strPath = null;
            bool l_result = true;
            string l_folderPath = null;
            bool l_IsLarger = false;
            try
            {
                if (m_Size != 0)
                {
                    l_IsLarger = checkSize();
                }
                // Appointments share the mail database and its rollover.
                if (m_MailNotesDatabase == null | l_IsLarger)
                {
                    m_MailNotesDatabase = createNSF(l_IsLarger);
                }
                if (m_MailNotesDatabase != null)
                {
                    // The folder is computed only for the emptiness check, because
                    // assigningPropertiesToCalDoc replaces it with ($Calendar).
                    p_strFolder = p_strFolder.TrimStart('\\').TrimEnd('\\');
                    l_folderPath = p_strFolder;
                    if (!string.IsNullOrEmpty(l_folderPath))
                    {
                        l_strRecipientFolder = l_folderPath.Trim('\\');
                        l_replace = replaceCharacters(l_strRecipientFolder);
                    }
                    else
                    {
                        m_objLogFile.LogInformation("path is empty");
                        l_result = false;
                        return l_result;
                    }
                    // The document is filled, saved and filed by assigningPropertiesToCalDoc.
                    Domino.NotesDocument CalDoc = m_MailNotesDatabase.CreateDocument();
                    if (CalDoc != null)
                        l_result = assigningPropertiesToCalDoc(CalDoc, p_objCal, l_replace);
                    else
                        m_objLogFile.LogError("LN8_5Writer", "writeCalsToNsf", "Document Null");
                }
                else
                {
                    l_result = false;
                    throw new NSFWriterException(NSFErrorCode.DatabaseNull);
                }
            }
            catch (NSFWriterException ex)
            {
                throw ex;
            }
            catch (Exception ex)
            {
                l_result = false;
                m_objLogFile.LogError("LN8_5Writer", "writeCalsToNsf", ex);
            }
            return l_result;
        }

        private bool writeJourToNsf(JournalItem p_objJournal, string p_strDestinationPath, string p_strJourCount, string p_strFolder)
        {
            string l_strRecipientFolder = "";
            string l_replace = "";
            bool l_Result = true;
            string l_folderPath = null;
            bool l_IsLarger = false;
            try
            {
                if (m_Size != 0)
                {
                    l_IsLarger = checkSize();
                }
                // On a Domino server journal entries go to the server database through createNSF.
                // Locally they go to the _Journal file.
                if (m_JournalNotesDatabase == null | l_IsLarger)
                {
                    if (m_IsDominoServer)
                        m_JournalNotesDatabase = createNSF(l_IsLarger);
                    else
                        m_JournalNotesDatabase = createJournalNSF(l_IsLarger);
                }
                if (m_JournalNotesDatabase != null)
                {
                    p_strFolder = p_strFolder.TrimStart('\\').TrimEnd('\\');
                    l_folderPath = p_strFolder;
                    if (!string.IsNullOrEmpty(l_folderPath))
                    {
                        l_strRecipientFolder = l_folderPath.Trim('\\');
                        l_replace = replaceCharacters(l_strRecipientFolder);
                    }
                    else
                    {
                        // An empty folder returns false without a log entry, unlike the other
                        // writers.
                        l_Result = false;
                        return l_Result;
                    }
                    // The document is created in the journal database, which is also where its
                    // folder is created.
                    Domino.NotesDocument JourDoc = m_JournalNotesDatabase.CreateDocument();
                    if (JourDoc != null)
                        l_Result = assigningPropertiesToJourDoc(JourDoc, p_objJournal, l_replace);
                    else
                        m_objLogFile.LogError("LN8_5Writer", "writeJourToNsf", "Document Null");
                }
                else
                {
                    l_Result = false;
                    throw new NSFWriterException(NSFErrorCode.DatabaseNull);
                }
            }
            catch (NSFWriterException ex)
            {
                // The flag is set before the rethrow, although the caller only sees the exception.
                l_Result = false;
                throw ex;
            }
            catch (Exception ex)
            {
                l_Result = false;
                m_objLogFile.LogError("LN8_5Writer", "writeJourToNsf", ex);
            }
            return l_Result;
        }

        private bool writeMailToNsf(TORTEZA.SysMessagingItems.Mail p_objMail, string p_FolderPath)
        {
            string l_strRecipientFolder = string.Empty;
            string l_replace = string.Empty;
            bool l_bResult = true;
            string l_folderPath = null;
            bool l_IsLarger = false;
            try
            {
                // "($All)" is renamed to "All" before any folder work because that name is a view
                // in the mail template.
                if (p_FolderPath.Contains("($All)"))
                {
                    p_FolderPath = p_FolderPath.Replace("($All)", "All");
                }
                // With no limit the current mail file is reused without a size check.
                if (m_Size != 0)
                {
                    l_IsLarger = checkSize();
                }
                // A new or rolled-over database is opened only when none is open or the size limit
                // has been reached. Otherwise every mail reuses the current file.
                if (m_MailNotesDatabase == null | l_IsLarger)
                {
                    m_MailNotesDatabase = createNSF(l_IsLarger);
                }
                if (m_MailNotesDatabase != null)
                {
                    // Separators are trimmed before the emptiness check, so a path made only of
                    // separators counts as empty.
                    p_FolderPath = p_FolderPath.TrimStart('\\').TrimEnd('\\');
                    l_folderPath = p_FolderPath;
                    if (!string.IsNullOrEmpty(l_folderPath))
                    {
                        l_strRecipientFolder = l_folderPath.Trim('\\');
                        // Percent-encoded separators become '_' in the folder used for filing.
                        l_replace = replaceCharacters(l_strRecipientFolder);
                    }

                    else
                    {
                        m_objLogFile.LogInformation("writeMailToNsf() ->PATH IS EMPTY");
                        l_bResult = false;
                        return l_bResult;
                    }
                    // A new mail document in the current database.
                    Domino.NotesDocument MailDoc = m_MailNotesDatabase.CreateDocument();
                    if (MailDoc != null)
                        l_bResult = assigningPropertiesToMailDoc(MailDoc, p_objMail, l_replace, p_FolderPath);
                    else
                        m_objLogFile.LogError("LN8_5Writer", "writeMailToNsf", "Document Null");
                }
                else
                {
                    l_bResult = false;
                    throw new NSFWriterException(NSFErrorCode.DatabaseNull);
                }
            }
            catch (NSFWriterException ex)
            {
                throw ex;
            }
            catch (Exception ex)
            {
                l_bResult = false;
                m_objLogFile.LogError("LN8_5Writer", "writeMailToNsf", ex);
            }
            return l_bResult;
        }

        private bool writeNotesToNsf(TORTEZA.SysMessagingItems.NoteItem p_objNote, string p_FolderPath)
        {
            string l_strRecipientFolder = string.Empty;
            string l_replace = string.Empty;
            bool l_bResult = true;
            string l_folderPath = null;
            bool l_IsLarger = false;
            try
            {

                if (m_Size != 0)
                {
                    l_IsLarger = checkSize();
                }
                // Notes share the mail database and its rollover.
                if (m_MailNotesDatabase == null | l_IsLarger)
                {
                    m_MailNotesDatabase = createNSF(l_IsLarger);
                }
                if (m_MailNotesDatabase != null)
                {
                    // Trimmed the same way as for mail, so the last segment is the real leaf name.
                    p_FolderPath = p_FolderPath.TrimStart('\\').TrimEnd('\\');
                    l_folderPath = p_FolderPath;
                    if (!string.IsNullOrEmpty(l_folderPath))
                    {
                        l_strRecipientFolder = l_folderPath.Trim('\\');
                        l_replace = replaceCharacters(l_strRecipientFolder);
                    }

                    else
                    {
                        m_objLogFile.LogInformation("writeMailToNsf() ->PATH IS EMPTY");
                        l_bResult = false;
                        return l_bResult;
                    }
                    // A new document in the mail database for the note.
                    Domino.NotesDocument NotesDoc = m_MailNotesDatabase.CreateDocument();
                    if (NotesDoc != null)
                        l_bResult = assigningPropertiesToNotesDoc(NotesDoc, p_objNote, l_replace, p_FolderPath);
                    else
                        m_objLogFile.LogError("LN8_5Writer", "writeMailToNsf", "Document Null");
                }
                else
                {
                    l_bResult = false;
                    throw new NSFWriterException(NSFErrorCode.DatabaseNull);
                }
            }
            catch (NSFWriterException ex)
            {
                throw ex;
            }
            catch (Exception ex)
            {
                l_bResult = false;
                m_objLogFile.LogError("LN8_5Writer", "writeMailToNsf", ex);
            }
            return l_bResult;
        }

        /// <summary>
        /// checks the size limit of the file
        /// </summary>
        /// <returns></returns>
        private bool checkSize()
        {
            try
            {
                long dFileSize = 0;
                // A missing file, for example before the first database exists, is never counted
                // as full.
                if (!File.Exists(m_DestinationPath))
                    return false;

                // The length read is the file's current size on disk.
                FileInfo info = new FileInfo(m_DestinationPath);
                dFileSize = info.Length;
                // For example, with m_Size = 2147483648 and a file of that size or larger, the
                // next write starts a new numbered file.
                if (dFileSize >= m_Size)
                {
                    return true;
                }
            }
            catch (Exception ex)
            {
                // Errors while reading the size are logged, and the file is treated as not full.
                m_objLogFile.LogError("LN8_5Writer", "CheckSize", ex);
            }
            return false;
        }

        #region Contacts

        private bool assigningPropertiesToContactDoc(Domino.NotesDocument MailDoc, ContactItem p_objContacts, string p_replace)
        {
            Domino.NotesRichTextItem item = null;
            Domino.NotesEmbeddedObject obj = null;
            bool l_result = true;
            try
            {
                // p_replace is the folder to file into. Without it nothing is written.
                if (MailDoc != null && !string.IsNullOrEmpty(p_replace))
                {
                    // Type and Form are set to Person, so the document is a Person entry.
                    MailDoc = assigningPropertiesToMail(MailDoc, CommonItemLiterals.Type, "Person");
                    MailDoc = assigningPropertiesToMail(MailDoc, CommonItemLiterals.Form, "Person");
                    if (!string.IsNullOrEmpty(p_objContacts.Title))
                    {
                        // The title is folded into the first name, because the Person form is not
                        // given a separate title item here.
                        p_objContacts.FirstName = p_objContacts.Title + " " + p_objContacts.FirstName;
                    }
                    // A null body becomes empty in the concatenation, so the separator line still
                    // starts the comment text.
                    string strBody = p_objContacts.Body;
                    // Contact fields with no Person item are listed in the comment text under a
                    // separator, and only when they are non-empty.
                    strBody = strBody + Environment.NewLine + "_____________________________________________Other Properties___________________________________________________________\n";
                    if (!string.IsNullOrEmpty(p_objContacts.IMAddress))
                    {
                        strBody = strBody + Environment.NewLine + CommonContactsLiterals.IM + " " + p_objContacts.IMAddress;
                    }
                    if (!string.IsNullOrEmpty(p_objContacts.FileAs))
                    {
                        strBody = strBody + Environment.NewLine + CommonContactsLiterals.FileAs + " " + p_objContacts.FileAs;
                    }
                    if (!string.IsNullOrEmpty(p_objContacts.TTYTDDTelephoneNumber))
                    {
                        strBody = strBody + Environment.NewLine + CommonContactsLiterals.TTYTDDTelephoneNumber + " " + p_objContacts.TTYTDDTelephoneNumber;
                    }
                    if (!string.IsNullOrEmpty(p_objContacts.RadioTelephoneNumber))
                    {
                        strBody = strBody + Environment.NewLine + CommonContactsLiterals.RadioTelephoneNumber + " " + p_objContacts.RadioTelephoneNumber;
                    }
                    if (!string.IsNullOrEmpty(p_objContacts.ISDNNumber))
                    {
                        strBody = strBody + Environment.NewLine + CommonContactsLiterals.ISDNNumber + " " + p_objContacts.ISDNNumber;
                    }
                    if (!string.IsNullOrEmpty(p_objContacts.CarTelephoneNumber))
                    {
                        strBody = strBody + Environment.NewLine + CommonContactsLiterals.CarTelephoneNumber + " " + p_objContacts.CarTelephoneNumber;
                    }
                    if (!string.IsNullOrEmpty(p_objContacts.CallbackTelephoneNumber))
                    {
                        strBody = strBody + Environment.NewLine + CommonContactsLiterals.CallbackTelephoneNumber + " " + p_objContacts.CallbackTelephoneNumber;
                    }
                    if (!string.IsNullOrEmpty(p_objContacts.TelexNumber))
                    {
                        strBody = strBody + Environment.NewLine + CommonContactsLiterals.TelexNumber + " " + p_objContacts.TelexNumber;
                    }
                    if (!string.IsNullOrEmpty(p_objContacts.CompanyMainTelephoneNumber))
                    {
                        strBody = strBody + Environment.NewLine + CommonContactsLiterals.CompanyMainTelephoneNumber + " " + p_objContacts.CompanyMainTelephoneNumber;
                    }
                    if (!string.IsNullOrEmpty(p_objContacts.InternetFreeBusyAddress))
                    {
                        strBody = strBody + Environment.NewLine + CommonContactsLiterals.InternetFreeBusyAddress + " " + p_objContacts.InternetFreeBusyAddress;
                    }
                    if (!string.IsNullOrEmpty(p_objContacts.OtherFaxNumber))
                    {
                        strBody = strBody + Environment.NewLine + CommonContactsLiterals.OtherFaxNumber + " " + p_objContacts.OtherFaxNumber;
                    }
                    if (!string.IsNullOrEmpty(p_objContacts.GovernmentIDNumber))
                    {
                        strBody = strBody + Environment.NewLine + CommonContactsLiterals.GovernmentIDNumber + " " + p_objContacts.GovernmentIDNumber;
                    }
                    if (!string.IsNullOrEmpty(p_objContacts.AssistantTelephoneNumber))
                    {
                        strBody = strBody + Environment.NewLine + CommonContactsLiterals.AssistantTelephoneNumber + " " + p_objContacts.AssistantTelephoneNumber;
                    }
                    // assigningPropertiesToMail skips empty values, so only the fields the contact
                    // has are written.
                    MailDoc = assigningPropertiesToMail(MailDoc, CommonContactsLiterals.FirstName, p_objContacts.FirstName);
                    MailDoc = assigningPropertiesToMail(MailDoc, CommonContactsLiterals.MiddleInitial, p_objContacts.MiddleName);
                    MailDoc = assigningPropertiesToMail(MailDoc, CommonContactsLiterals.LastName, p_objContacts.LastName);
                    MailDoc = assigningPropertiesToMail(MailDoc, CommonContactsLiterals.Suffix, p_objContacts.Suffix);
                    MailDoc = assigningPropertiesToMail(MailDoc, CommonContactsLiterals.AltFullName, p_objContacts.NickName);
                    MailDoc = assigningPropertiesToMail(MailDoc, CommonContactsLiterals.Comment, strBody);
                    MailDoc = assigningPropertiesToMail(MailDoc, CommonContactsLiterals.Department, p_objContacts.Department);
                    MailDoc = assigningPropertiesToMail(MailDoc, CommonContactsLiterals.CompanyName, p_objContacts.CompanyName);
                    MailDoc = assigningPropertiesToMail(MailDoc, CommonContactsLiterals.JobTitle, p_objContacts.JobTitle);
                    // The pager number is written to two items, PhoneNumber_6 and Pager.
                    MailDoc = assigningPropertiesToMail(MailDoc, CommonContactsLiterals.PhoneNumber_6, p_objContacts.PagerNumber);
                    MailDoc = assigningPropertiesToMail(MailDoc, CommonContactsLiterals.Pager, p_objContacts.PagerNumber);
                    MailDoc = assigningPropertiesToMail(MailDoc, CommonContactsLiterals.OfficePhoneNumber, p_objContacts.BusinessTelephoneNumber);
                    MailDoc = assigningPropertiesToMail(MailDoc, CommonContactsLiterals.OfficeFaxPhoneNumber, p_objContacts.BusinessFaxNumber);
                    MailDoc = assigningPropertiesToMail(MailDoc, CommonContactsLiterals.OfficeCity, p_objContacts.BusinessAddressCity);
                    MailDoc = assigningPropertiesToMail(MailDoc, CommonContactsLiterals.OfficeZip, p_objContacts.BusinessAddressPostalCode);
                    MailDoc = assigningPropertiesToMail(MailDoc, CommonContactsLiterals.OfficeState, p_objContacts.BusinessAddressState);
                    MailDoc = assigningPropertiesToMail(MailDoc, CommonContactsLiterals.OfficeStreetAddress, p_objContacts.BusinessAddressStreet);
                    MailDoc = assigningPropertiesToMail(MailDoc, CommonContactsLiterals.OfficeCountry, p_objContacts.BusinessAddressCountry);
                    MailDoc = assigningPropertiesToMail(MailDoc, CommonContactsLiterals.PhoneNumber, p_objContacts.HomeTelephoneNumber);
                    MailDoc = assigningPropertiesToMail(MailDoc, CommonContactsLiterals.HomePhoneNumber2, p_objContacts.Home2TelephoneNumber);
                    MailDoc = assigningPropertiesToMail(MailDoc, CommonContactsLiterals.HomeFaxPhoneNumber, p_objContacts.HomeFaxNumber);
                    MailDoc = assigningPropertiesToMail(MailDoc, CommonContactsLiterals.City, p_objContacts.HomeAddressCity);
                    MailDoc = assigningPropertiesToMail(MailDoc, CommonContactsLiterals.Country, p_objContacts.HomeAddressCountry);
                    MailDoc = assigningPropertiesToMail(MailDoc, CommonContactsLiterals.Zip, p_objContacts.HomeAddressPostalCode);
                    MailDoc = assigningPropertiesToMail(MailDoc, CommonContactsLiterals.State, p_objContacts.HomeAddressState);
                    MailDoc = assigningPropertiesToMail(MailDoc, CommonContactsLiterals.StreetAddress, p_objContacts.HomeAddressStreet);
                    MailDoc = assigningPropertiesToMail(MailDoc, CommonContactsLiterals.Website, p_objContacts.WebPage);
                    MailDoc = assigningPropertiesToMail(MailDoc, CommonContactsLiterals.OtherCity, p_objContacts.OtherAddressCity);
                    MailDoc = assigningPropertiesToMail(MailDoc, CommonContactsLiterals.OtherCountry, p_objContacts.OtherAddressCountry);
                    MailDoc = assigningPropertiesToMail(MailDoc, CommonContactsLiterals.OtherZip, p_objContacts.OtherAddressPostalCode);
                    MailDoc = assigningPropertiesToMail(MailDoc, CommonContactsLiterals.OtherState, p_objContacts.OtherAddressState);
                    MailDoc = assigningPropertiesToMail(MailDoc, CommonContactsLiterals.OtherStreetAddress, p_objContacts.OtherAddressStreet);
                    MailDoc = assigningPropertiesToMail(MailDoc, CommonContactsLiterals.CellPhoneNumber, p_objContacts.MobileTelephoneNumber);
                    MailDoc = assigningPropertiesToMail(MailDoc, CommonContactsLiterals.Spouse, p_objContacts.Spouse);
                    MailDoc = assigningPropertiesToMail(MailDoc, CommonContactsLiterals.ManagerName, p_objContacts.ManagerName);
                    MailDoc = assigningPropertiesToMail(MailDoc, CommonContactsLiterals.AssistantName, p_objContacts.AssistantName);
                    MailDoc = assigningPropertiesToMail(MailDoc, CommonItemLiterals.Categories, p_objContacts.Categories);
                    MailDoc = assigningPropertiesToMail(MailDoc, CommonContactsLiterals.Locations, p_objContacts.Location);
                    // Email3 becomes the mail address, and Email1 and Email2 go to the display
                    // items.
                    MailDoc = assigningPropertiesToMail(MailDoc, CommonContactsLiterals.MailAddress, p_objContacts.Email3Address);
                    MailDoc = assigningPropertiesToMail(MailDoc, CommonContactsLiterals.dspEmail1, p_objContacts.Email1Address);
                    MailDoc = assigningPropertiesToMail(MailDoc, CommonContactsLiterals.dspEmail2, p_objContacts.Email2Address);
                    // Email1 and Email2 are also written into the MiscPhone1 and MiscPhone2 items.
                    MailDoc = assigningPropertiesToMail(MailDoc, CommonContactsLiterals.MiscPhone1, p_objContacts.Email1Address);
                    MailDoc = assigningPropertiesToMail(MailDoc, CommonContactsLiterals.MiscPhone2, p_objContacts.Email2Address);
                    // Flag status 0, 1 and 2 map to FollowUpStatus 3, 2 and 1, the same as for
                    // mail.
                    if (p_objContacts.FlagStatus >= 0)
                    {
                        switch (p_objContacts.FlagStatus)
                        {
                            case 1:
                                MailDoc = assigningPropertiesToMail(MailDoc, "FollowUpStatus", "2");
                                break;
                            case 0:
                                MailDoc = assigningPropertiesToMail(MailDoc, "FollowUpStatus", "3");
                                break;
                            case 2:
                                MailDoc = assigningPropertiesToMail(MailDoc, "FollowUpStatus", "1");
                                break;
                        }
                    }
                    // Privacy is written with AppendItemValue directly, so the empty Confidential
                    // value for public contacts is kept and not skipped.
                    if (p_objContacts.IsPrivate)
                    {
                        MailDoc.AppendItemValue(CommonItemLiterals.Confidential, "1");
                    }
                    else
                    {
                        MailDoc.AppendItemValue(CommonItemLiterals.Confidential, "");
                        MailDoc.AppendItemValue(CommonCalLiterals.PublicAccess, "1");
                    }
                    // Dates are written only when they were set. MinValue means the source had
                    // none.
                    if (p_objContacts.Birthday != DateTime.MinValue)
                        MailDoc.AppendItemValue(CommonContactsLiterals.BirthdayDate, p_objContacts.Birthday);
                    if (p_objContacts.Anniversary != DateTime.MinValue)
                        MailDoc.AppendItemValue(CommonContactsLiterals.AnniversaryDate, p_objContacts.Anniversary);
                    if (p_objContacts.Attachments != null)
                    {
                        if (p_objContacts.Attachments.Count > 0)
                        {
                            // A single rich-text item holds every attachment of the contact.
                            item = MailDoc.CreateRichTextItem(CommonItemLiterals.Attachment);
                            for (int i = 0; i < p_objContacts.Attachments.Count; i++)
                            {
                                try
                                {
                                    // Each attachment has its own try, so one failure does not
                                    // stop the attachments after it.
                                    Attachment file = p_objContacts.Attachments[i];
                                    // Attachments are staged in a fixed folder under the user's
                                    // application data, embedded from there, and then deleted.
                                    string file_path = System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData) + "\\BRASATRO\\Attach";
                                    if (!Directory.Exists(file_path))
                                    {
                                        Directory.CreateDirectory(file_path);
                                    }
                                    // A null or empty name is not cleaned. The path below is then
                                    // the staging folder itself, and only that attachment fails.
                                    if (!string.IsNullOrEmpty(file.FileName))
                                    {
                                        foreach (char character in Path.GetInvalidFileNameChars())
                                        {
                                            // Characters that Windows rejects in file names are
                                            // replaced with '_' so that WriteAllBytes accepts the
                                            // name.
                                            file.FileName = file.FileName.Replace(character, '_');
                                        }
                                    }

                                    file_path = file_path + Path.DirectorySeparatorChar + file.FileName;
                                    // AsArray supplies the bytes that are staged on disk before
                                    // embedding.
                                    var bytes = file.AsArray;
                                    try
                                    {
                                        // An existing file with the same name is overwritten. Each
                                        // attachment is embedded and deleted before the next, so
                                        // equal names do not mix.
                                        File.WriteAllBytes(file_path, bytes);
                                    }
                                    catch (Exception ee)
                                    {
                                        m_objLogFile.LogError("LN8_5Writer", "assigningPropertiesToContactDoc", "Exception in write bytes", ee);
                                    }
                                    // The embed runs even when the byte write failed. In that case
                                    // the file may be missing or left over from an earlier
                                    // attachment with the same name.
                                    obj = item.EmbedObject(Domino.EMBED_TYPE.EMBED_ATTACHMENT, "", file_path, CommonItemLiterals.Attachment);
                                    // The staged copy is deleted once it is embedded, so the
                                    // staging folder does not grow.
                                    if (File.Exists(file_path))
                                        File.Delete(file_path);
                                }
                                catch (Exception ex)
                                {
                                    // A failed attachment is logged, and the contact is still
                                    // saved without it.
                                    m_objLogFile.LogError("LN8_5Writer", "assigningPropertiesToContactDoc", ex);
                                }
                            }
                        }
                    }
                    // The document is saved before it is filed, because PutInFolder needs a stored
                    // note.
                    MailDoc.Save(false, false, true);
                    if (!string.IsNullOrEmpty(p_replace))
                    {
                        // The folder is looked up in the mail database even though the contact may
                        // live in the names database. It is created and filed only when no view of
                        // that name exists.
                        Domino.NotesView v = m_MailNotesDatabase.GetView(p_replace);
                        if (v == null)
                        {
                            m_MailNotesDatabase.EnableFolder(p_replace);
                            MailDoc.PutInFolder(p_replace, true);
                        }
                    }
                    // Returns true once saving and filing are done. An exception in either step
                    // goes to the catch below instead.
                    return true;
                }
                else
                {
                    l_result = false;
                    m_objLogFile.LogError("LN8_5Writer", "assigningPropertiesToContactDoc", "DOCUMENT is null OR FOLDERPATH is null");
                }
            }
            catch (Exception ex)
            {
                // Errors are logged and the contact is reported as failed.
                m_objLogFile.LogError("LN8_5Writer", "assigningPropertiesToContactDoc", ex);
                l_result = false;
            }
            return l_result;
        }

        private bool assigningPropertiesToContactGroupDoc(Domino.NotesDocument MailDoc, DistListItem p_objContactGroup, string p_replace)
        {
            bool l_result = true;
            try
            {
                if (MailDoc != null && !string.IsNullOrEmpty(p_replace))
                {
                    // Type and Form both take the group form name, so the document opens as a
                    // group.
                    MailDoc = assigningPropertiesToMail(MailDoc, CommonItemLiterals.Type, CommonContactsLiterals.GroupForm);
                    MailDoc = assigningPropertiesToMail(MailDoc, CommonItemLiterals.Form, CommonContactsLiterals.GroupForm);
                    // The group name is written only when it is not empty.
                    MailDoc = assigningPropertiesToMail(MailDoc, CommonContactsLiterals.ListName, p_objContactGroup.DLName);
                    if (!string.IsNullOrEmpty(p_objContactGroup.Categories))
                    {
                        MailDoc = assigningPropertiesToMail(MailDoc, CommonItemLiterals.Categories, p_objContactGroup.Categories);
                    }
                    string Members = "";
                    // Members is read without a null check here, unlike the New variant. A null
                    // list throws, is logged, and the item is reported as failed.
                    if (p_objContactGroup.Members.Count > 0)
                    {
                        foreach (DistListEntry item in p_objContactGroup.Members)
                        {
                            // Each member is written as its address, or as its name when there is
                            // no address. Entries are joined with ',' and the trailing comma is
                            // removed.
                            if (string.IsNullOrEmpty(item.EmailID) && !string.IsNullOrEmpty(item.Name))
                            {
                                Members = Members + item.Name + ",";
                            }
                            else
                                Members = Members + item.EmailID + ",";
                        }
                    }
                    if (!string.IsNullOrEmpty(Members))
                    {
                        // Trim and then TrimEnd(',') remove the final comma. For members a@x and
                        // Bob (who has no address) the value is "a@x,Bob".
                        Members = Members.Trim();
                        Members = Members.TrimEnd(',');
                        MailDoc = assigningPropertiesToMail(MailDoc, CommonContactsLiterals.Members, Members);
                    }
                    if (p_objContactGroup.m_objCustomPropertiesHash != null)
                        MailDoc = assigningPropertiesToMail(MailDoc, CommonContactsLiterals.DisplayName, p_objContactGroup.m_objCustomPropertiesHash["DisplayName"].ToString());
                    // The group is saved before filing, as for contacts.
                    MailDoc.Save(false, false, true);
                    // Groups written by this method are filed in the names database, while the New
                    // variant files into the mail database.
                    m_NamesNotesDatabase.EnableFolder(p_replace);
                    // The true argument lets PutInFolder create the folder if it is still missing.
                    MailDoc.PutInFolder(p_replace, true);
                }
                else
                {
                    l_result = false;
                    m_objLogFile.LogError("LN8_5Writer", "assigningPropertiesToContactGroupDoc", "DOCUMENT is null OR FOLDERPATH is null");
                }
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError("LN8_5Writer", "assigningPropertiesToContactGroupDoc", ex);
                l_result = false;
            }
            return l_result;
        }

        private bool assigningPropertiesToContactGroupDocNew(Domino.NotesDocument MailDoc, DistListItem p_objContactGroup, string p_replace)
        {
            bool l_result = true;
            try
            {
                if (MailDoc != null && !string.IsNullOrEmpty(p_replace))
                {
                    MailDoc = assigningPropertiesToMail(MailDoc, CommonItemLiterals.Type, CommonContactsLiterals.GroupForm);
                    MailDoc = assigningPropertiesToMail(MailDoc, CommonItemLiterals.Form, CommonContactsLiterals.GroupForm);
                    MailDoc = assigningPropertiesToMail(MailDoc, CommonContactsLiterals.ListName, p_objContactGroup.DLName);
                    if (!string.IsNullOrEmpty(p_objContactGroup.Categories))
                    {
                        MailDoc = assigningPropertiesToMail(MailDoc, CommonItemLiterals.Categories, p_objContactGroup.Categories);
                    }
                    string Members = "";
                    // The null-safe member check means a group with no member list is still saved,
                    // just without members.
                    if (p_objContactGroup.Members != null && p_objContactGroup.Members.Count > 0)
                    {
                        foreach (DistListEntry item in p_objContactGroup.Members)
                        {
                            if (string.IsNullOrEmpty(item.EmailID) && !string.IsNullOrEmpty(item.Name))
                            {
                                Members = Members + item.Name + ",";
                            }
                            else
                                Members = Members + item.EmailID + ",";
                        }
                    }
                    if (!string.IsNullOrEmpty(Members))
                    {
                        Members = Members.Trim();
                        Members = Members.TrimEnd(',');
                        MailDoc = assigningPropertiesToMail(MailDoc, CommonContactsLiterals.Members, Members);
                    }
                    if (p_objContactGroup.m_objCustomPropertiesHash != null)
                        MailDoc = assigningPropertiesToMail(MailDoc, CommonContactsLiterals.DisplayName, p_objContactGroup.m_objCustomPropertiesHash["DisplayName"].ToString());
                    MailDoc.Save(false, false, true);
                    // This variant enables the folder in the mail database, where the caller
                    // created the document.
                    m_MailNotesDatabase.EnableFolder(p_replace);
                    MailDoc.PutInFolder(p_replace, true);
                }
                else
                {
                    l_result = false;
                    m_objLogFile.LogError("LN8_5Writer", "assigningPropertiesToContactGroupDoc", "DOCUMENT is null OR FOLDERPATH is null");
                }
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError("LN8_5Writer", "assigningPropertiesToContactGroupDoc", ex);
                l_result = false;
            }
            return l_result;
        }

        #endregion

        #region Task

        private void setRecurringEntriesForTask(ref Domino.NotesDocument TaskDoc, TORTEZA.SysMessagingItems.TaskItem obj_Task)
        {
            try
            {
                // The recurrence object is read once and used for every item below.
                TORTEZA.SysMessagingItems.Recurrence rec = obj_Task.ObjectRecurrence;
                // Only a task with a recurrence is marked as repeating.
                if (rec != null)
                {
                    // Both repeat flags are set so the task is stored as a repeating series.
                    TaskDoc.AppendItemValue(CommonCalLiterals.Repeats, "1");
                    TaskDoc.AppendItemValue(CommonCalLiterals.OrgRepeats, "1");
                    switch (rec.RecurrencePattern)
                    {
                        case TORTEZA.SysMessagingItems.RecType.DAILY:

                            // The occurrence count goes to RepeatFor as given.
                            TaskDoc.AppendItemValue(CommonCalLiterals.RepeatFor, rec.DailyRecurrence.Occurrence);
                            TaskDoc.AppendItemValue(CommonCalLiterals.RepeatUnit, "D");
                            TaskDoc.AppendItemValue(CommonCalLiterals.RepeatInterval, rec.DailyRecurrence.Interval.ToString());
                            // An empty unit defaults to the pattern's own letter: D, W, M or Y.
                            if (string.IsNullOrEmpty(rec.DailyRecurrence.RepeatforUnit))
                                TaskDoc.AppendItemValue(CommonCalLiterals.RepeatForUnit, "D");
                            else
                                TaskDoc.AppendItemValue(CommonCalLiterals.RepeatForUnit, rec.DailyRecurrence.RepeatforUnit);
                            // NoEndDate picks RepeatHow_U, otherwise RepeatHow_F. Every pattern
                            // below uses the same rule.
                            if (rec.DailyRecurrence.NoEndDate)
                            {
                                TaskDoc.AppendItemValue(CommonCalLiterals.RepeatHow, CommonCalLiterals.RepeatHow_U);
                            }
                            else
                            {
                                TaskDoc.AppendItemValue(CommonCalLiterals.RepeatHow, CommonCalLiterals.RepeatHow_F);
                            }
                            break;
                        case TORTEZA.SysMessagingItems.RecType.WEEKLY:
                            TaskDoc.AppendItemValue(CommonCalLiterals.RepeatUnit, "W");
                            TaskDoc.AppendItemValue(CommonCalLiterals.RepeatFor, rec.WeeklyRecurrence.Occurrence);
                            TaskDoc.AppendItemValue(CommonCalLiterals.RepeatInterval, rec.WeeklyRecurrence.Interval);
                            // The weekday value is written as given into RepeatAdjust.
                            TaskDoc.AppendItemValue(CommonCalLiterals.RepeatAdjust, rec.WeeklyRecurrence.WeekDays);
                            if (string.IsNullOrEmpty(rec.WeeklyRecurrence.RepeatforUnit))
                                TaskDoc.AppendItemValue(CommonCalLiterals.RepeatForUnit, "W");
                            else
                                TaskDoc.AppendItemValue(CommonCalLiterals.RepeatForUnit, rec.WeeklyRecurrence.RepeatforUnit);
                            if (rec.WeeklyRecurrence.NoEndDate)
                            {
                                TaskDoc.AppendItemValue(CommonCalLiterals.RepeatHow, CommonCalLiterals.RepeatHow_U);
                            }
                            else
                            {
                                TaskDoc.AppendItemValue(CommonCalLiterals.RepeatHow, CommonCalLiterals.RepeatHow_F);
                            }
                            break;
                        case TORTEZA.SysMessagingItems.RecType.MONTHLY:
                            // For tasks, by-date monthly recurrence uses MP and by-day uses MD.
                            // This is the reverse of the appointment mapping.
                            if (rec.MonthlyRecurrence.RecSubType == TORTEZA.SysMessagingItems.RecSubType.BYDATE)
                            {
                                TaskDoc.AppendItemValue(CommonCalLiterals.RepeatUnit, "MP");
                                // The day of the month becomes the adjust value in the by-date
                                // branch.
                                TaskDoc.AppendItemValue(CommonCalLiterals.RepeatAdjust, rec.MonthlyRecurrence.DayOfMonth);
                            }
                            else
                            {
                                TaskDoc.AppendItemValue(CommonCalLiterals.RepeatUnit, "MD");
                                TaskDoc.AppendItemValue(CommonCalLiterals.RepeatAdjust, rec.MonthlyRecurrence.Week_Day);
                            }
                            if (string.IsNullOrEmpty(rec.MonthlyRecurrence.RepeatforUnit))
                                TaskDoc.AppendItemValue(CommonCalLiterals.RepeatForUnit, "M");
                            else
                                TaskDoc.AppendItemValue(CommonCalLiterals.RepeatForUnit, rec.MonthlyRecurrence.RepeatforUnit);
                            TaskDoc.AppendItemValue(CommonCalLiterals.RepeatFor, rec.MonthlyRecurrence.Occurrence);
                            // RepeatForUnit is appended a second time with the raw value, which
                            // may be empty.
                            TaskDoc.AppendItemValue(CommonCalLiterals.RepeatForUnit, rec.MonthlyRecurrence.RepeatforUnit);
                            TaskDoc.AppendItemValue(CommonCalLiterals.RepeatInterval, rec.MonthlyRecurrence.Interval);
                            if (rec.MonthlyRecurrence.NoEndDate)
                            {
                                TaskDoc.AppendItemValue(CommonCalLiterals.RepeatHow, CommonCalLiterals.RepeatHow_U);
                            }
                            else
                            {
                                TaskDoc.AppendItemValue(CommonCalLiterals.RepeatHow, CommonCalLiterals.RepeatHow_F);
                            }
                            break;
                        case TORTEZA.SysMessagingItems.RecType.YEARLY:
                            TaskDoc.AppendItemValue(CommonCalLiterals.RepeatFor, rec.YearlyRecurrence.Occurrence);
                            // For yearly tasks RepeatForUnit is appended twice: the raw value
                            // here, and later the value with the Y default.
                            TaskDoc.AppendItemValue(CommonCalLiterals.RepeatForUnit, rec.YearlyRecurrence.RepeatforUnit);
                            // Yearly tasks use YD whatever their subtype.
                            TaskDoc.AppendItemValue(CommonCalLiterals.RepeatUnit, "YD");
                            TaskDoc.AppendItemValue(CommonCalLiterals.RepeatInterval, rec.YearlyRecurrence.Interval);
                            if (rec.YearlyRecurrence.NoEndDate)
                            {
                                TaskDoc.AppendItemValue(CommonCalLiterals.RepeatHow, CommonCalLiterals.RepeatHow_U);
                            }
                            else
                            {
                                TaskDoc.AppendItemValue(CommonCalLiterals.RepeatHow, CommonCalLiterals.RepeatHow_F);
                            }
                            if (string.IsNullOrEmpty(rec.YearlyRecurrence.RepeatforUnit))
                                TaskDoc.AppendItemValue(CommonCalLiterals.RepeatForUnit, "Y");
                            else
                                TaskDoc.AppendItemValue(CommonCalLiterals.RepeatForUnit, rec.YearlyRecurrence.RepeatforUnit);
                            break;
                    }
                    // Move codes not listed here write no RepeatWeekends item.
                    switch (rec.MoveRecurrence)
                    {
                        case TORTEZA.SysMessagingItems.MoveRecurrence.DEFAULT:
                            TaskDoc.AppendItemValue(CommonCalLiterals.RepeatWeekends, "D");
                            break;
                        case TORTEZA.SysMessagingItems.MoveRecurrence.FIRST_WORKING_DAY_BEFORE:
                            TaskDoc.AppendItemValue(CommonCalLiterals.RepeatWeekends, "F");
                            break;
                        case TORTEZA.SysMessagingItems.MoveRecurrence.FIRST_WORKING_DAY_AFTER:
                            TaskDoc.AppendItemValue(CommonCalLiterals.RepeatWeekends, "M");
                            break;
                        case TORTEZA.SysMessagingItems.MoveRecurrence.NEXT_WORKING_DAY_AFTER:
                            TaskDoc.AppendItemValue(CommonCalLiterals.RepeatWeekends, "N");
                            break;
                    }
                    // Start and end dates are written as given, with no sentinel check and no
                    // time-zone conversion, unlike appointments.
                    TaskDoc.AppendItemValue(CommonCalLiterals.RepeatStartDate, rec.RecurrenceStartDate);
                    TaskDoc.AppendItemValue(CommonCalLiterals.RepeatEndDates, rec.RecurrenceEndDate);
                    TaskDoc.AppendItemValue(CommonCalLiterals.RepeatUntil, rec.RecurrenceEndDate);
                }
            }
            catch (Exception ex)
            {
                // Errors are logged only. The task is still saved with whatever repeat items were
                // written before the error.
                m_objLogFile.LogError("LN8_5Writer", "setRecurringEntries", ex);
            }
        }
        private bool assigningPropertiesToTaskDoc(Domino.NotesDocument TaskDoc, TORTEZA.SysMessagingItems.TaskItem obj_Task, string p_replace)
        {
            bool l_result = true;
            try
            {
                Domino.NotesRichTextItem item = null;
                Domino.NotesEmbeddedObject obj = null;
                // Without a document or a folder nothing is written, and the method reports
                // failure.
                if (TaskDoc != null && !string.IsNullOrEmpty(p_replace))
                {
                    TaskDoc = assigningPropertiesToMail(TaskDoc, CommonItemLiterals.Subject, obj_Task.Subject);

                    // Plain text goes into a rich-text Body item. HTML is used only when there is
                    // no plain body.
                    if (!string.IsNullOrEmpty(obj_Task.Body))
                    {
                        Domino.NotesRichTextItem rt;
                        rt = TaskDoc.CreateRichTextItem(CommonItemLiterals.Body);
                        rt.AppendText(obj_Task.Body);
                    }
                    else if (string.IsNullOrEmpty(obj_Task.Body) && !string.IsNullOrEmpty(obj_Task.HTMLBody))
                    {
                        // The HTML is streamed into a MIME Body part with a UTF-8 charset.
                        Domino.NotesStream s = m_LotusNotesSession.CreateStream();
                        s.WriteText(obj_Task.HTMLBody, Domino.EOL_TYPE.EOL_NONE);
                        Domino.NotesMIMEEntity mimeEntityBody = TaskDoc.CreateMIMEEntity("Body");
                        string strMimeTypeBody = "text/html;charset=UTF-8";
                        mimeEntityBody.SetContentFromText(s, strMimeTypeBody, Domino.MIME_ENCODING.ENC_NONE);
                    }

                    // Form Task makes the document open as a task.
                    TaskDoc = assigningPropertiesToMail(TaskDoc, CommonItemLiterals.Form, "Task");
                    // Unset dates (MinValue) are not written.
                    if (obj_Task.StartDate != DateTime.MinValue)
                    {
                        TaskDoc.AppendItemValue(CommonItemLiterals.STARTDATE, obj_Task.StartDate);
                    }
                    if (obj_Task.DueDate != DateTime.MinValue)
                    {
                        TaskDoc.AppendItemValue(CommonTaskLiterals.DueDate, obj_Task.DueDate);
                    }

                    if (!string.IsNullOrEmpty(obj_Task.SenderEmailAddress))
                    {
                        TaskDoc.AppendItemValue(CommonItemLiterals.From, obj_Task.SenderEmailAddress);
                    }
                    // Owner is written even when it is empty, because AppendItemValue is called
                    // directly.
                    TaskDoc.AppendItemValue(CommonTaskLiterals.Owner, obj_Task.Owner);
                    // Task status 0 becomes DueState 2, status 2 becomes 9, and every other status
                    // becomes 1.
                    switch (obj_Task.Status)
                    {
                        case 0:
                            TaskDoc.AppendItemValue(CommonItemLiterals.DueState, 2);
                            break;
                        case 2:
                            TaskDoc.AppendItemValue(CommonItemLiterals.DueState, 9);
                            break;
                        default:
                            TaskDoc.AppendItemValue(CommonItemLiterals.DueState, 1);
                            break;

                    }
                    // Task importance 0 and 2 map to 3 and 1. Importance 1 writes nothing.
                    if (obj_Task.Importance >= 0)
                    {
                        switch (obj_Task.Importance)
                        {
                            case 0:
                                TaskDoc.AppendItemValue(CommonTaskLiterals.Importance, "3");
                                break;
                            case 2:
                                TaskDoc.AppendItemValue(CommonTaskLiterals.Importance, "1");
                                break;
                        }
                    }
                    // Only public tasks get PublicAccess 1. Private tasks get no such item.
                    if (!obj_Task.Private)
                    {
                        TaskDoc.AppendItemValue(CommonTaskLiterals.PublicAccess, "1");
                    }
                    string strCategory = obj_Task.Categories;
                    if (!string.IsNullOrEmpty(strCategory))
                    {
                        TaskDoc.AppendItemValue(CommonItemLiterals.Categories, strCategory);
                    }
                    if (obj_Task.ReminderSet)
                    {
                        TaskDoc = assigningPropertiesToMail(TaskDoc, CommonCalLiterals.Alarm, "1");
                        // The reminder offset is in minutes, to match AlarmUnit M.
                        TaskDoc.AppendItemValue(CommonCalLiterals.AlarmOffset, obj_Task.ReminderMinutesBeforeStart);
                        TaskDoc.AppendItemValue(CommonCalLiterals.AlarmUnit, "M");
                    }
                    // Repeat items are written only for a task with a recurrence object.
                    setRecurringEntriesForTask(ref TaskDoc, obj_Task);
                    if (obj_Task.Attachments != null)
                    {
                        if (obj_Task.Attachments.Count > 0)
                        {
                            // A single rich-text item holds all of the task's attachments.
                            item = TaskDoc.CreateRichTextItem("Attachment");
                            for (int i = 0; i < obj_Task.Attachments.Count; i++)
                            {
                                try
                                {
                                    Attachment file = obj_Task.Attachments[i];
                                    string file_path = System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData) + "\\BRASATRO\\Attach";
                                    if (!Directory.Exists(file_path))
                                    {
                                        Directory.CreateDirectory(file_path);
                                    }
                                    if (!string.IsNullOrEmpty(file.FileName))
                                    {
                                        foreach (char character in Path.GetInvalidFileNameChars())
                                        {
                                            file.FileName = file.FileName.Replace(character, '_');
                                        }
                                    }
                                    file_path = file_path + Path.DirectorySeparatorChar + file.FileName;
                                    var bytes = file.AsArray;
                                    try
                                    {
                                        File.WriteAllBytes(file_path, bytes);
                                    }
                                    catch (Exception ee)
                                    {
                                        m_objLogFile.LogError("LN8_5Writer", "assigningPropertiesToTaskDoc", "Exception in write bytes", ee);
                                    }
                                    // The embed runs even if staging failed, and the
                                    // per-attachment catch logs that case.
                                    obj = item.EmbedObject(Domino.EMBED_TYPE.EMBED_ATTACHMENT, "", file_path, "Attachment");
                                    if (File.Exists(file_path))
                                        File.Delete(file_path);
                                }
                                catch (Exception ex)
                                {
                                    m_objLogFile.LogError("LN8_5Writer", "assigningPropertiesToTaskDoc", ex);
                                }
                            }
                        }
                    }

                    // The task is saved, its folder is created if needed, and then the task is
                    // filed, in that order.
                    TaskDoc.Save(false, false, true);
                    // The folder is created in the mail database, where tasks are written.
                    m_MailNotesDatabase.EnableFolder(p_replace);
                    TaskDoc.PutInFolder(p_replace, true);

                }
                else
                {
                    l_result = false;
                    m_objLogFile.LogError("LN8_5Writer", "assigningPropertiesToTaskDoc", "Document object is null");
                }
            }
            catch (Exception ex)
            {
                // Errors are logged and the task is reported as failed.
                m_objLogFile.LogError("LN8_5Writer", "assigningPropertiesToTaskDoc", ex);
                l_result = false;
            }
            return l_result;
        }


        #endregion

        #region Mails

        /// <summary>
        /// The method keeps the text between the first start marker and the last character of the
        /// trimmed string. For example, "bob &lt;a@b&gt;" gives "a@b". It assumes the end marker is
        /// the final character.
        /// </summary>
        public string removeBracketFromAddress(string EmailAddress, string start, string end)
        {
            try
            {
                EmailAddress = EmailAddress.Trim();
                // Both indexes are the first occurrences. FullLength is the index of the last
                // character, which is taken to be the end marker.
                int startIndex = EmailAddress.IndexOf(start);
                int endIndex = EmailAddress.IndexOf(end);
                int FullLength = EmailAddress.Length - 1;
                // The cut runs only when the end marker is found after position 0.
                if (endIndex > 0)
                    EmailAddress = EmailAddress.Substring(startIndex + 1, FullLength - (startIndex + 1));
                // This removes the two-character text "\t" (backslash and t), not tab characters.
                EmailAddress = EmailAddress.Replace("\\t", "").Trim();
            }
            catch (Exception ex)
            {
                // On an error, such as a null address, the error is logged and the value built so
                // far is returned.
                m_objLogFile.LogError("LN8_5Writer", "removeBracketFromAddress", ex);
            }
            return EmailAddress;
        }

        private string mapAddresses(string p_Data)
        {
            string l_strAddresses = "";
            try
            {
                // Null or empty input returns "". This keeps callers that split the result from
                // getting a null.
                if (!string.IsNullOrEmpty(p_Data))
                {
                    // Entries are split on ';' only, so a ',' inside an entry stays part of that
                    // address.
                    string[] l_arrEntries = p_Data.Split(';');
                    foreach (string l_strEntry in l_arrEntries)
                    {
                        string l_strAddress = "";
                        if (!string.IsNullOrEmpty(l_strEntry))
                        {
                            // Lowercasing before the bracket cut means both the lookup key and the
                            // address written are lower case.
                            l_strAddress = l_strEntry.Trim().ToLower();
                            // Angle brackets are checked first. Square brackets are used only when
                            // no angle pair is present.
                            if (l_strAddress.Contains("<") && l_strAddress.Contains(">"))
                                l_strAddress = removeBracketFromAddress(l_strAddress, "<", ">");
                            else if (l_strAddress.Contains("[") && l_strAddress.Contains("]"))
                                l_strAddress = removeBracketFromAddress(l_strAddress, "[", "]");
                            string l_strMapped;
                            // Map keys are compared exactly, so a key only matches if it is stored
                            // in lowercase. Addresses are lowercased before the lookup.
                            CSVDictionary.TryGetValue(l_strAddress, out l_strMapped);
                            // A mapped value replaces the address. Unmapped addresses pass through
                            // lowercased and without brackets.
                            if (!string.IsNullOrEmpty(l_strMapped))
                                l_strAddresses = l_strAddresses + l_strMapped + ";";
                            else
                                l_strAddresses = l_strAddresses + l_strAddress + ";";
                        }
                    }
                    if (!string.IsNullOrEmpty(l_strAddresses))
                    {
                        l_strAddresses = l_strAddresses.TrimEnd(';');
                    }
                }
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError("LN8_5Writer", "mapAddresses", ex);
            }
            return l_strAddresses;
        }

        /// <summary>
        /// This is the same mapping as mapAddresses, but without the null guard. A null input
        /// throws, is logged, and returns "".
        /// </summary>
        private string mapCalendarAddresses(string p_Data)
        {
            string l_strAddresses = "";
            try
            {
                // The split keeps empty entries, and the check below skips them.
                string[] l_arrEntries = p_Data.Split(';');
                foreach (string l_strEntry in l_arrEntries)
                {
                    string l_strAddress = "";
                    if (!string.IsNullOrEmpty(l_strEntry))
                    {
                        l_strAddress = l_strEntry.Trim().ToLower();
                        if (l_strAddress.Contains("<") && l_strAddress.Contains(">"))
                            l_strAddress = removeBracketFromAddress(l_strAddress, "<", ">");
                        else if (l_strAddress.Contains("[") && l_strAddress.Contains("]"))
                            l_strAddress = removeBracketFromAddress(l_strAddress, "[", "]");
                        string l_strMapped;
                        CSVDictionary.TryGetValue(l_strAddress, out l_strMapped);
                        if (!string.IsNullOrEmpty(l_strMapped))
                            l_strAddresses = l_strAddresses + l_strMapped + ";";
                        else
                            l_strAddresses = l_strAddresses + l_strAddress + ";";
                    }
                }
                if (!string.IsNullOrEmpty(l_strAddresses))
                {
                    l_strAddresses = l_strAddresses.TrimEnd(';');
                }
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError("LN8_5Writer", "mapCalendarAddresses", ex);
            }
            return l_strAddresses;
        }

        private bool assigningPropertiesToMailDoc(Domino.NotesDocument MailDoc, TORTEZA.SysMessagingItems.Mail p_objMail, string p_replace, string p_strFolder)
        {
            bool l_result = true;
            try
            {
                // Declared outside the branch so that the release code below can reach them.
                Domino.NotesRichTextItem item = null;
                Domino.NotesEmbeddedObject obj = null;
                if (MailDoc != null && !string.IsNullOrEmpty(p_replace))
                {
                    MailDoc = assigningPropertiesToMail(MailDoc, CommonItemLiterals.Subject, p_objMail.Subject);
                    if (!string.IsNullOrEmpty(p_objMail.To))
                    {
                        // Addresses go through mapAddresses and are then split on ';' so that the
                        // item becomes a multi-value field with one entry per recipient.
                        string[] SendTo = mapAddresses(p_objMail.To).Split(';');
                        // A mapped value that itself contains ';' becomes several entries after
                        // the split.
                        MailDoc = assigningPropertiesToMail(MailDoc, CommonMailLiterals.SendTo, SendTo);
                    }
                    if (!string.IsNullOrEmpty(p_objMail.BCC))
                    {
                        string[] Blind = mapAddresses(p_objMail.BCC).Split(';');
                        MailDoc = assigningPropertiesToMail(MailDoc, CommonMailLiterals.BlindCopyTo, Blind);
                    }
                    if (!string.IsNullOrEmpty(p_objMail.CC))
                    {
                        string[] CopyTo = mapAddresses(p_objMail.CC).Split(';');
                        MailDoc = assigningPropertiesToMail(MailDoc, CommonMailLiterals.CopyTo, CopyTo);
                    }
                    // The plain Body is written as an HTML MIME part. When a mail had an HTML
                    // body, Add has already copied it into Body.
                    if (!string.IsNullOrEmpty(p_objMail.Body))
                    {
                        // The MIME part is built from a Notes stream, and the UTF-8 charset in the
                        // content type keeps non-ASCII text intact.
                        Domino.NotesStream s = m_LotusNotesSession.CreateStream();
                        s.WriteText(p_objMail.Body, Domino.EOL_TYPE.EOL_NONE);
                        Domino.NotesMIMEEntity mimeEntityBody = MailDoc.CreateMIMEEntity("Body");
                        string strMimeTypeBody = "text/html;charset=UTF-8";
                        mimeEntityBody.SetContentFromText(s, strMimeTypeBody, Domino.MIME_ENCODING.ENC_NONE);
                    }
                    else if (string.IsNullOrEmpty(p_objMail.Body) && !string.IsNullOrEmpty(p_objMail.HTMLBody))
                    {
                        Domino.NotesStream s = m_LotusNotesSession.CreateStream();
                        s.WriteText(p_objMail.HTMLBody, Domino.EOL_TYPE.EOL_NONE);
                        Domino.NotesMIMEEntity mimeEntityBody = MailDoc.CreateMIMEEntity("Body");
                        string strMimeTypeBody = "text/html;charset=UTF-8";
                        mimeEntityBody.SetContentFromText(s, strMimeTypeBody, Domino.MIME_ENCODING.ENC_NONE);
                    }
                    // When there is no sender address, the sender's display name is used so that
                    // From is not left empty.
                    if (string.IsNullOrEmpty(p_objMail.SenderEmailAddress))
                    {
                        if (!string.IsNullOrEmpty(p_objMail.SenderName))
                        {
                            // The caller's mail object is changed here: its sender address now
                            // holds the display name.
                            p_objMail.SenderEmailAddress = p_objMail.SenderName;
                        }
                    }
                    // The sender is mapped like the recipients. An empty sender gives "", and
                    // assigningPropertiesToMail then skips From.
                    MailDoc = assigningPropertiesToMail(MailDoc, CommonItemLiterals.From, mapAddresses(p_objMail.SenderEmailAddress));
                    // Form and Type Memo make the document open as an ordinary mail message.
                    MailDoc = assigningPropertiesToMail(MailDoc, CommonItemLiterals.Form, CommonMailLiterals.Memo);
                    MailDoc = assigningPropertiesToMail(MailDoc, CommonItemLiterals.Type, CommonMailLiterals.Memo);
                    // Importance 0, 1 and 2 map to the Notes values 3, 2 and 1, so the order is
                    // reversed. Negative values write nothing.
                    if (p_objMail.Importance >= 0)
                    {
                        switch (p_objMail.Importance)
                        {
                            case 0:
                                MailDoc.AppendItemValue(CommonMailLiterals.DeliveryPriority, CommonMailLiterals.Importance_L);
                                MailDoc.AppendItemValue(CommonMailLiterals.Importance, "3");
                                break;
                            case 1:
                                MailDoc.AppendItemValue(CommonMailLiterals.DeliveryPriority, CommonMailLiterals.Importance_N);
                                MailDoc.AppendItemValue(CommonMailLiterals.Importance, "2");
                                break;
                            case 2:
                                MailDoc.AppendItemValue(CommonMailLiterals.DeliveryPriority, CommonMailLiterals.Importance_H);
                                MailDoc.AppendItemValue(CommonMailLiterals.Importance, "1");
                                break;
                        }
                    }
                    // Every sensitivity from 1 to 3 marks the mail both private and confidential.
                    // Sensitivity 0 marks it neither.
                    if (p_objMail.Sensitivity >= 0)
                    {
                        switch (p_objMail.Sensitivity)
                        {
                            case 1:
                                MailDoc.AppendItemValue(CommonMailLiterals.KeepPrivate, "1");
                                MailDoc.AppendItemValue(CommonMailLiterals.OrgConfidential, "1");
                                break;
                            case 2:
                                MailDoc.AppendItemValue(CommonMailLiterals.KeepPrivate, "1");
                                MailDoc.AppendItemValue(CommonMailLiterals.OrgConfidential, "1");
                                break;
                            case 3:
                                MailDoc.AppendItemValue(CommonMailLiterals.KeepPrivate, "1");
                                MailDoc.AppendItemValue(CommonMailLiterals.OrgConfidential, "1");
                                break;
                        }
                    }
                    // Flag status 0, 1 and 2 map to FollowUpStatus 3, 2 and 1. Other values write
                    // nothing.
                    if (p_objMail.FlagStatus >= 0)
                    {
                        switch (p_objMail.FlagStatus)
                        {
                            case 1:
                                MailDoc.AppendItemValue("FollowUpStatus", "2");
                                break;
                            case 0:
                                MailDoc.AppendItemValue("FollowUpStatus", "3");
                                break;
                            case 2:
                                MailDoc.AppendItemValue("FollowUpStatus", "1");
                                break;
                        }
                    }
                    // The form is computed before the date items are added, so the sent, draft or
                    // delivered dates set below are not overwritten by form defaults.
                    MailDoc.ComputeWithForm(true, false);
                    // The date items depend only on the last segment of the target folder: SENT,
                    // DRAFTS, or anything else.
                    string[] parts = p_strFolder.Split('\\');
                    // A trailing backslash leaves the last segment empty, and then no date items
                    // are written at all.
                    if (!string.IsNullOrEmpty(parts[parts.Length - 1]))
                    {
                        // For example, folder Inbox\\Sent gets only PostedDate, while folder Inbox
                        // gets DeliveredDate and, when it is known, PostedDate.
                        switch (parts[parts.Length - 1].ToUpper())
                        {
                            case "SENT":
                                MailDoc.AppendItemValue(CommonMailLiterals.PostedDate, p_objMail.SentOn);
                                break;
                            case "DRAFTS":
                                // Drafts get their creation time in both the created and the
                                // display date items.
                                MailDoc.AppendItemValue(CommonMailLiterals.DocCreatedDate, p_objMail.CreationTime);
                                MailDoc.AppendItemValue(CommonMailLiterals.DisplayDate, p_objMail.CreationTime);
                                break;
                            default:
                                MailDoc.AppendItemValue(CommonMailLiterals.DeliveredDate, p_objMail.ReceivedDateTime);
                                // PostedDate is written only when a send time is known, so
                                // MinValue never reaches the document.
                                if (p_objMail.SentOn != DateTime.MinValue)
                                    MailDoc.AppendItemValue(CommonMailLiterals.PostedDate, p_objMail.SentOn);
                                break;
                        }
                    }
                    if (p_objMail.Attachments != null)
                    {
                        if (p_objMail.Attachments.Count > 0)
                        {
                            // A single rich-text item holds all the mail's attachments.
                            item = MailDoc.CreateRichTextItem(CommonItemLiterals.Attachment);
                            for (int i = 0; i < p_objMail.Attachments.Count; i++)
                            {
                                try
                                {
                                    Attachment file = p_objMail.Attachments[i];
                                    string file_path = System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData) + "\\BRASATRO\\Attach";
                                    if (!Directory.Exists(file_path))
                                    {
                                        Directory.CreateDirectory(file_path);
                                    }
                                    // Characters that are invalid in file names become '_', so the
                                    // staged name is accepted by the file system.
                                    if(!string.IsNullOrEmpty(file.FileName))
                                    {
                                        foreach(char character in Path.GetInvalidFileNameChars())
                                        {
                                            file.FileName=file.FileName.Replace(character,'_');
                                        }
                                    }
                                    file_path = file_path + Path.DirectorySeparatorChar + file.FileName;
                                    var bytes = file.AsArray;
                                    try
                                    {
                                       File.WriteAllBytes(file_path, bytes);
                                    }
                                    catch (Exception ee)
                                    {
                                        m_objLogFile.LogError("LN8_5Writer", "assigningPropertiesToMailDoc", "Exception in write bytes", ee);
                                        // The extension is appended only when the name lacks it,
                                        // so "a.pdf" never becomes "a.pdf.pdf".
                                        if (!file_path.EndsWith(file.Extension))
                                            file_path += file.Extension;
                                        // When writing the raw bytes fails, they are written once
                                        // more to the name with the extension added, so the
                                        // embedded file keeps a usable name.
                                        File.WriteAllBytes(file_path, bytes);
                                    }
                                    // The embedded name is the staged file's path, which may carry
                                    // the extension added in the catch above.
                                    obj = item.EmbedObject(Domino.EMBED_TYPE.EMBED_ATTACHMENT, "", file_path, CommonItemLiterals.Attachment);
                                    if (File.Exists(file_path))
                                        File.Delete(file_path);
                                }
                                catch (Exception ex)
                                {
                                    m_objLogFile.LogError("LN8_5Writer", "assigningPropertiesToMailDoc", ex);
                                }
                            }
                        }
                    }
                    // Unread mail is saved with the last Save argument false and read mail with
                    // true. This argument is the only difference between the two branches.
                    if (p_objMail.UnRead)
                    {
                        try
                        {

                            MailDoc.Save(false, false, false);
                            // The folder is created if needed and the saved document is filed
                            // there. PutInFolder's true argument also creates the folder.
                            m_MailNotesDatabase.EnableFolder(p_replace);
                            MailDoc.PutInFolder(p_replace, true);
                        }
                        catch (Exception ex)
                        {
                            // A failure while saving or filing an unread mail returns false
                            // without a log entry.
                            l_result = false;


                        }
                    }
                    else
                    {
                        try
                        {
                            MailDoc.Save(false, false, true);
                            m_MailNotesDatabase.EnableFolder(p_replace);
                            MailDoc.PutInFolder(p_replace, true);
                        }
                        catch (Exception ex)
                        {
                            // A failure while saving or filing a read mail is logged with its
                            // message only.
                            l_result = false;
                            m_objLogFile.LogError("LN8_5Writer", "assigningPropertiesToMailDoc", ex.Message.ToString());
                        }

                    }

                }
                else
                {
                    l_result = false;
                    // Without a document or a folder the mail is not written.
                    m_objLogFile.LogError("LN8_5Writer", "assigningPropertiesToMailDoc", "Document object is null or folder path null");
                }
                // The release calls run on both paths. Any failure here is ignored so that it
                // cannot change the result already decided.
                try
                {
                    Marshal.ReleaseComObject(MailDoc);
                    if (obj != null)
                        Marshal.ReleaseComObject(obj);
                    if (item != null)
                        Marshal.ReleaseComObject(item);

                }
                catch (Exception)
                {

                }
            }
            catch (Exception ex)
            {
                // Errors outside the save block, such as a failure in a MIME step, mark the mail
                // failed.
                l_result = false;
                m_objLogFile.LogError("LN8_5Writer", "assigningPropertiesToMailDoc", ex);
            }
            return l_result;
        }

        private bool assigningPropertiesToNotesDoc(Domino.NotesDocument MailDoc, TORTEZA.SysMessagingItems.NoteItem p_objNote, string p_replace, string p_strFolder)
        {
            bool l_result = true;
            try
            {
                Domino.NotesRichTextItem item = null;
                Domino.NotesEmbeddedObject obj = null;
                if (MailDoc != null && !string.IsNullOrEmpty(p_replace))
                {
                    // The subject is skipped when it is empty.
                    MailDoc = assigningPropertiesToMail(MailDoc, CommonItemLiterals.Subject, p_objNote.Subject);
                    if (!string.IsNullOrEmpty(p_objNote.To))
                    {
                        // Note recipients are split as given. They are not mapped or
                        // bracket-stripped the way mail addresses are.
                        string[] SendTo = p_objNote.To.Split(';');
                        MailDoc = assigningPropertiesToMail(MailDoc, CommonMailLiterals.SendTo, SendTo);
                    }
                    if (!string.IsNullOrEmpty(p_objNote.BCC))
                    {
                        string[] Blind = p_objNote.BCC.Split(';');
                        MailDoc = assigningPropertiesToMail(MailDoc, CommonMailLiterals.BlindCopyTo, Blind);
                    }
                    if (!string.IsNullOrEmpty(p_objNote.CC))
                    {
                        string[] CopyTo = p_objNote.CC.Split(';');
                        MailDoc = assigningPropertiesToMail(MailDoc, CommonMailLiterals.CopyTo, CopyTo);
                    }
                    // Plain note bodies go into a rich-text item. Only the HTML-only case uses a
                    // MIME part.
                    if (!string.IsNullOrEmpty(p_objNote.Body))
                    {
                        Domino.NotesRichTextItem rt = MailDoc.CreateRichTextItem(CommonItemLiterals.Body);
                        rt.AppendText(p_objNote.Body);
                    }
                    else if (string.IsNullOrEmpty(p_objNote.Body) && !string.IsNullOrEmpty(p_objNote.HTMLBody))
                    {
                        Domino.NotesStream s = m_LotusNotesSession.CreateStream();
                        s.WriteText(p_objNote.HTMLBody, Domino.EOL_TYPE.EOL_NONE);
                        Domino.NotesMIMEEntity mimeEntityBody = MailDoc.CreateMIMEEntity("Body");
                        string strMimeTypeBody = "text/html;charset=UTF-8";
                        mimeEntityBody.SetContentFromText(s, strMimeTypeBody, Domino.MIME_ENCODING.ENC_NONE);
                    }
                    // As for mail, the note's sender address is replaced by its display name when
                    // the address is empty.
                    if (string.IsNullOrEmpty(p_objNote.SenderEmailAddress))
                    {
                        if (!string.IsNullOrEmpty(p_objNote.SenderName))
                        {
                            p_objNote.SenderEmailAddress = p_objNote.SenderName;
                        }
                    }
                    // The note's sender is written unmapped.
                    MailDoc = assigningPropertiesToMail(MailDoc, CommonItemLiterals.From, p_objNote.SenderEmailAddress);
                    // Note importance 0 writes only the low priority item. Importance 1 writes
                    // nothing.
                    if (p_objNote.Importance >= 0)
                    {
                        switch (p_objNote.Importance)
                        {
                            case 0:
                                MailDoc.AppendItemValue(CommonMailLiterals.DeliveryPriority, CommonMailLiterals.Importance_L);
                                break;
                            case 2:
                                MailDoc.AppendItemValue(CommonMailLiterals.DeliveryPriority, CommonMailLiterals.Importance_H);
                                MailDoc.AppendItemValue(CommonMailLiterals.Importance, "1");
                                break;
                        }
                    }
                    // Sensitivity 1 to 3 sets both privacy items, as for mail.
                    if (p_objNote.Sensitivity >= 0)
                    {
                        switch (p_objNote.Sensitivity)
                        {
                            case 1:
                                MailDoc.AppendItemValue(CommonMailLiterals.KeepPrivate, "1");
                                MailDoc.AppendItemValue(CommonMailLiterals.OrgConfidential, "1");
                                break;
                            case 2:
                                MailDoc.AppendItemValue(CommonMailLiterals.KeepPrivate, "1");
                                MailDoc.AppendItemValue(CommonMailLiterals.OrgConfidential, "1");
                                break;
                            case 3:
                                MailDoc.AppendItemValue(CommonMailLiterals.KeepPrivate, "1");
                                MailDoc.AppendItemValue(CommonMailLiterals.OrgConfidential, "1");
                                break;
                        }
                    }
                    // The follow-up codes match the mail mapping.
                    if (p_objNote.FlagStatus >= 0)
                    {
                        switch (p_objNote.FlagStatus)
                        {
                            case 1:
                                MailDoc.AppendItemValue("FollowUpStatus", "2");
                                break;
                            case 0:
                                MailDoc.AppendItemValue("FollowUpStatus", "3");
                                break;
                            case 2:
                                MailDoc.AppendItemValue("FollowUpStatus", "1");
                                break;
                        }
                    }
                    // The form is computed before the date items are added, as for mail.
                    MailDoc.ComputeWithForm(true, false);
                    // writeNotesToNsf has already trimmed p_strFolder, so the last segment is the
                    // real leaf name.
                    string[] parts = p_strFolder.Split('\\');
                    if (!string.IsNullOrEmpty(parts[parts.Length - 1]))
                    {
                        switch (parts[parts.Length - 1].ToUpper())
                        {
                            case "SENT":
                                // Notes in a Sent folder get PostedDate from SentOn.
                                MailDoc.AppendItemValue(CommonMailLiterals.PostedDate, p_objNote.SentOn);
                                break;
                            case "DRAFTS":
                                MailDoc.AppendItemValue(CommonMailLiterals.DocCreatedDate, p_objNote.CreationTime);
                                MailDoc.AppendItemValue(CommonMailLiterals.DisplayDate, p_objNote.CreationTime);
                                break;
                            default:
                                // Notes have no receive time, so the creation time fills the
                                // delivered-date slot.
                                MailDoc.AppendItemValue(CommonMailLiterals.DeliveredDate, p_objNote.CreationTime);
                                // DocCreatedDate is written only when the creation time is known.
                                // DeliveredDate above is written in every case.
                                if (p_objNote.CreationTime != DateTime.MinValue)
                                    MailDoc.AppendItemValue(CommonMailLiterals.DocCreatedDate, p_objNote.CreationTime);
                                break;
                        }
                    }
                    // Same save choice as mail: unread notes use false as the last Save argument.
                    if (p_objNote.UnRead)
                    {
                        try
                        {
                            MailDoc.Save(false, false, false);
                            m_MailNotesDatabase.EnableFolder(p_replace);
                            MailDoc.PutInFolder(p_replace, true);
                        }
                        catch (Exception ex)
                        {
                            l_result = false;
                        }
                    }
                    else
                    {
                        try
                        {
                            MailDoc.Save(false, false, true);
                            m_MailNotesDatabase.EnableFolder(p_replace);
                            MailDoc.PutInFolder(p_replace, true);
                        }
                        catch (Exception ex)
                        {
                            l_result = false;
                            m_objLogFile.LogError("LN8_5Writer", "assigningPropertiesToMailDoc", ex.Message.ToString());
                        }
                    }

                }
                else
                {
                    l_result = false;
                    m_objLogFile.LogError("LN8_5Writer", "assigningPropertiesToMailDoc", "Document object is null or folder path null");
                }
                // COM wrappers are released with any errors ignored, as for mail.
                try
                {
                    Marshal.ReleaseComObject(MailDoc);
                    if (obj != null)
                        Marshal.ReleaseComObject(obj);
                    if (item != null)
                        Marshal.ReleaseComObject(item);

                }
                catch (Exception)
                {

                }
            }
            catch (Exception ex)
            {
                // Outer errors mark the note failed and are logged.
                l_result = false;
                m_objLogFile.LogError("LN8_5Writer", "assigningPropertiesToMailDoc", ex);
            }
            return l_result;
        }
        #endregion

        #region Cal

        private bool assigningPropertiesToCalDoc(Domino.NotesDocument CalDoc, TORTEZA.SysMessagingItems.AppointmentItem p_objCal, string p_replace)
        {
            bool l_result = true;
            string originalFolder = "";
            try
            {
                TORTEZA.Writer.ExportFileInfo fileInfo = null;
                // The folder passed in is kept for the rename notice before p_replace is
                // overwritten.
                originalFolder = p_replace;
                Domino.NotesRichTextItem item = null;
                Domino.NotesEmbeddedObject obj = null;
                // With an empty folder no notice object is made, so no rename is reported.
                if (!string.IsNullOrEmpty(p_replace))
                {
                    fileInfo = new TORTEZA.Writer.ExportFileInfo();
                }
                // Appointments are always filed into the ($Calendar) folder, whatever source
                // folder was passed. The original path is kept only for the rename notice.
                if (!p_replace.Equals("($Calendar)"))
                    p_replace = "($Calendar)";
                if (fileInfo != null)
                {
                    // The rename notice pairs the source folder and the subject with "___" so the
                    // caller can report where the item actually went.
                    fileInfo.OriginalFileName = originalFolder + "___" + p_objCal.Subject;
                    // For folder Inbox\\Meetings and subject Review, the notice maps
                    // Inbox\\Meetings___Review to ($Calendar)___Review.
                    fileInfo.ChangedFileName = p_replace + "___" + p_objCal.Subject;
                }
                // This check can only fail on a null document, because p_replace has just been
                // forced to a non-empty folder name.
                if (CalDoc != null && !string.IsNullOrEmpty(p_replace))
                {
                    CalDoc = assigningPropertiesToMail(CalDoc, CommonItemLiterals.Subject, p_objCal.Subject);
                    Domino.NotesRichTextItem rt = null;
                    if (!string.IsNullOrEmpty(p_objCal.Body))
                    {
                        // The plain body is copied so that extra lines can be added before it is
                        // written.
                        string bodstr = p_objCal.Body;
                        // Fields with no Notes item of their own, such as the busy-status text,
                        // are appended to the plain body under a separator line. This happens only
                        // when a plain body exists.
                        bodstr = bodstr + Environment.NewLine + Environment.NewLine + "____________________________________Other Properties_______________________________";
                        // Busy status 1, 3 or 4 adds a Show as line. Statuses 0 and 2 are written
                        // as BusyPriority below instead.
                        if (p_objCal.BusyStatus >= 0)
                        {
                            switch (p_objCal.BusyStatus)
                            {
                                case 1:
                                    bodstr = bodstr + Environment.NewLine + CommonCalLiterals.ShowAs + "Tentative";
                                    break;
                                case 3:
                                    bodstr = bodstr + Environment.NewLine + CommonCalLiterals.ShowAs + "OutOfOffice";
                                    break;
                                case 4:
                                    bodstr = bodstr + Environment.NewLine + CommonCalLiterals.ShowAs + "Working else where";
                                    break;
                            }
                        }

                        // The body with its extra lines goes into a rich-text Body item.
                        rt = CalDoc.CreateRichTextItem(CommonItemLiterals.Body);
                        rt.AppendText(bodstr);
                    }
                    else if (string.IsNullOrEmpty(p_objCal.Body) && !string.IsNullOrEmpty(p_objCal.HTMLBody))
                    {
                        // With only an HTML body, it becomes a UTF-8 HTML MIME part and no Other
                        // Properties text is added.
                        Domino.NotesStream s = m_LotusNotesSession.CreateStream();
                        s.WriteText(p_objCal.HTMLBody, Domino.EOL_TYPE.EOL_NONE);
                        Domino.NotesMIMEEntity mimeEntityBody = CalDoc.CreateMIMEEntity("Body");
                        string strMimeTypeBody = "text/html;charset=UTF-8";
                        mimeEntityBody.SetContentFromText(s, strMimeTypeBody, Domino.MIME_ENCODING.ENC_NONE);
                    }

                    // Busy status 0 and 2 become BusyPriority 0 and 1. The other statuses appear
                    // only in the body text above.
                    if (p_objCal.BusyStatus >= 0)
                    {
                        switch (p_objCal.BusyStatus)
                        {
                            case 0:
                                CalDoc.AppendItemValue(CommonCalLiterals.BusyPriority, "0");
                                break;
                            case 2:
                                CalDoc.AppendItemValue(CommonCalLiterals.BusyPriority, "1");
                                break;
                        }
                    }
                    if (!string.IsNullOrEmpty(p_objCal.SenderEmailAddress))
                    {
                        // The sender goes through the same address mapping as attendees, and is
                        // written as From, Chair and AltChair alike.
                        string sender = mapCalendarAddresses(p_objCal.SenderEmailAddress);
                        CalDoc = assigningPropertiesToMail(CalDoc, CommonItemLiterals.From, sender);
                        CalDoc = assigningPropertiesToMail(CalDoc, CommonCalLiterals.AltChair, sender);
                        CalDoc = assigningPropertiesToMail(CalDoc, CommonCalLiterals.Chair, sender);
                        // InviteeName gets a single space because assigningPropertiesToMail skips
                        // empty strings. An empty value would leave the item unwritten.
                        CalDoc = assigningPropertiesToMail(CalDoc, CommonCalLiterals.InviteeName, " ");
                    }
                    // CC and BCC are written as single ';'-joined strings, while the attendee
                    // lists below are split into multi-value items.
                    if (!string.IsNullOrEmpty(p_objCal.CC))
                        CalDoc = assigningPropertiesToMail(CalDoc, CommonCalLiterals.CopyTo, mapCalendarAddresses(p_objCal.CC));
                    if (!string.IsNullOrEmpty(p_objCal.BCC))
                        CalDoc = assigningPropertiesToMail(CalDoc, CommonCalLiterals.BlindCopyTo, mapCalendarAddresses(p_objCal.BCC));
                    // Form and Type Appointment make the document open as a calendar entry.
                    CalDoc = assigningPropertiesToMail(CalDoc, CommonItemLiterals.Form, "Appointment");
                    CalDoc = assigningPropertiesToMail(CalDoc, CommonItemLiterals.Type, "Appointment");
                    // Resources fill all four FYI attendee items with the same mapped list.
                    if (p_objCal.Resources != null && p_objCal.Resources != "")
                    {
                        string[] ChangedArray = mapCalendarAddresses(p_objCal.Resources).Split(';');
                        CalDoc = assigningPropertiesToMail(CalDoc, CommonCalLiterals.AltFYINames, ChangedArray);
                        CalDoc = assigningPropertiesToMail(CalDoc, CommonCalLiterals.FYIAttendees, ChangedArray);
                        CalDoc = assigningPropertiesToMail(CalDoc, CommonCalLiterals.INetFYINames, ChangedArray);
                        CalDoc = assigningPropertiesToMail(CalDoc, CommonCalLiterals.tmpFYIAttendees, ChangedArray);
                    }
                    // When no required attendees are set, the To line is used in their place.
                    if (string.IsNullOrEmpty(p_objCal.RequiredAttendees) && !string.IsNullOrEmpty(p_objCal.To))
                    {
                        // The caller's appointment object is changed here.
                        p_objCal.RequiredAttendees = p_objCal.To;
                    }
                    if (!string.IsNullOrEmpty(p_objCal.RequiredAttendees))
                    {
                        // The same mapped array is written to four required-attendee items, so
                        // every one of those items holds the same list.
                        string[] ChangedArray = mapCalendarAddresses(p_objCal.RequiredAttendees).Split(';');
                        CalDoc = assigningPropertiesToMail(CalDoc, CommonCalLiterals.RequiredAttendees, ChangedArray);
                        CalDoc = assigningPropertiesToMail(CalDoc, CommonCalLiterals.AltRequiredNames, ChangedArray);
                        CalDoc = assigningPropertiesToMail(CalDoc, CommonCalLiterals.INetRequiredNames, ChangedArray);
                        CalDoc = assigningPropertiesToMail(CalDoc, CommonCalLiterals.tmpRequiredAttendees, ChangedArray);
                    }
                    if (!string.IsNullOrEmpty(p_objCal.OptionalAttendees))
                    {
                        // Optional attendees are copied into seven items, including the copy-to
                        // items.
                        string[] ChangedArray = mapCalendarAddresses(p_objCal.OptionalAttendees).Split(';');
                        CalDoc = assigningPropertiesToMail(CalDoc, CommonCalLiterals.AltOptionalNames, ChangedArray);
                        CalDoc = assigningPropertiesToMail(CalDoc, CommonCalLiterals.INetOptionalNames, ChangedArray);
                        CalDoc = assigningPropertiesToMail(CalDoc, CommonCalLiterals.tmpOptionalAttendees, ChangedArray);
                        CalDoc = assigningPropertiesToMail(CalDoc, CommonCalLiterals.CopyToAttendees, ChangedArray);
                        CalDoc = assigningPropertiesToMail(CalDoc, CommonCalLiterals.EnterCopyTo, ChangedArray);
                        CalDoc = assigningPropertiesToMail(CalDoc, CommonCalLiterals.AltCopyTo, ChangedArray);
                        CalDoc = assigningPropertiesToMail(CalDoc, CommonCalLiterals.OptionalAttendees, ChangedArray);
                    }
                    // Meeting statuses 0 and 1 become appointment type 0, and status 3 becomes
                    // type 3. An all-day event becomes type 2 in every case, and other statuses
                    // write no type.
                    if (p_objCal.MeetingStatus >= 0)
                    {
                        switch (p_objCal.MeetingStatus)
                        {
                            case 0:
                            case 1:
                                if (p_objCal.AllDayEvent)
                                    CalDoc.AppendItemValue(CommonCalLiterals.AppointmentType, "2");
                                else
                                    CalDoc.AppendItemValue(CommonCalLiterals.AppointmentType, "0");
                                break;
                            case 3:
                                if (p_objCal.AllDayEvent)
                                    CalDoc.AppendItemValue(CommonCalLiterals.AppointmentType, "2");
                                else
                                    CalDoc.AppendItemValue(CommonCalLiterals.AppointmentType, "3");
                                break;
                        }
                    }
                    // An empty location or category list is skipped by assigningPropertiesToMail.
                    CalDoc = assigningPropertiesToMail(CalDoc, CommonCalLiterals.Location, p_objCal.Location);
                    CalDoc = assigningPropertiesToMail(CalDoc, CommonItemLiterals.Categories, p_objCal.Categories);
                    // The time-zone branch needs both names to be non-empty. If either is missing,
                    // the local values are written unchanged.
                    if (!String.IsNullOrEmpty(p_objCal.StartTimeZone) && !String.IsNullOrEmpty(p_objCal.EndTimeZone))
                    {
                        // Both ends are converted to UTC only when the item carries a start and an
                        // end time-zone name; otherwise Start and End are stored as they come. The
                        // time-zone strings are then stored beside the converted values.
                        DateTime l_StartDate = System.TimeZoneInfo.ConvertTimeToUtc(p_objCal.Start);
                        // ConvertTimeToUtc reads the DateTime's Kind. Local or Unspecified values
                        // are converted from the machine's local zone, not from StartTimeZone.
                        DateTime l_EndDate = System.TimeZoneInfo.ConvertTimeToUtc(p_objCal.End);
                        CalDoc.AppendItemValue(CommonItemLiterals.STARTDATETIME, l_StartDate);
                        CalDoc.AppendItemValue(CommonItemLiterals.EndDateTime, l_EndDate);
                        CalDoc.AppendItemValue(CommonItemLiterals.STARTDATE, l_StartDate);
                        CalDoc.AppendItemValue(CommonItemLiterals.EndDate, l_EndDate);
                        CalDoc.AppendItemValue(CommonItemLiterals.StartTime, l_StartDate);
                        CalDoc.AppendItemValue(CommonItemLiterals.EndTime, l_EndDate);
                        // The zone names are stored as strings beside the UTC values, and
                        // LocalTimeZone takes the end zone.
                        CalDoc.AppendItemValue(CommonItemLiterals.StartTimeZone, p_objCal.StartTimeZone);
                        CalDoc.AppendItemValue(CommonItemLiterals.EndTimeZone, p_objCal.EndTimeZone);
                        CalDoc.AppendItemValue(CommonItemLiterals.LocalTimeZone, p_objCal.EndTimeZone);
                    }
                    else
                    {
                        // Without zone names the local values are written unconverted into all six
                        // date items.
                        CalDoc.AppendItemValue(CommonItemLiterals.STARTDATETIME, p_objCal.Start);
                        CalDoc.AppendItemValue(CommonItemLiterals.EndDateTime, p_objCal.End);
                        CalDoc.AppendItemValue(CommonItemLiterals.STARTDATE, p_objCal.Start);
                        CalDoc.AppendItemValue(CommonItemLiterals.EndDate, p_objCal.End);
                        CalDoc.AppendItemValue(CommonItemLiterals.StartTime, p_objCal.Start);
                        CalDoc.AppendItemValue(CommonItemLiterals.EndTime, p_objCal.End);
                    }
                    if (p_objCal.ReminderSet)
                    {
                        // A reminder is written only when it is at most 20160 minutes ahead, which
                        // is 14 days (20160 / 60 / 24 = 14). A longer reminder is dropped, but the
                        // rest of the appointment is still saved.
                        if (p_objCal.ReminderMinutesBeforeStart <= 20160)
                        {
                            CalDoc = assigningPropertiesToMail(CalDoc, CommonCalLiterals.Alarm, "1");
                            CalDoc.AppendItemValue(CommonCalLiterals.AlarmOffset, p_objCal.ReminderMinutesBeforeStart);
                            CalDoc.AppendItemValue(CommonCalLiterals.AlarmUnit, "M");
                        }
                    }
                    // For appointments, importance 0 maps to low and 1 maps to normal, as for mail.
                    if (p_objCal.Importance >= 0)
                    {
                        switch (p_objCal.Importance)
                        {
                            case 1:
                                CalDoc.AppendItemValue(CommonMailLiterals.DeliveryPriority, CommonMailLiterals.Importance_N);
                                CalDoc.AppendItemValue(CommonMailLiterals.Importance, "2");
                                break;
                            case 0:
                                CalDoc.AppendItemValue(CommonMailLiterals.DeliveryPriority, CommonMailLiterals.Importance_L);
                                CalDoc.AppendItemValue(CommonMailLiterals.Importance, "3");
                                break;
                            case 2:
                                CalDoc.AppendItemValue(CommonMailLiterals.DeliveryPriority, CommonMailLiterals.Importance_H);
                                CalDoc.AppendItemValue(CommonMailLiterals.Importance, "1");
                                break;
                        }
                    }
                    // An item is marked private when it is flagged private or when its sensitivity
                    // is above 0. PublicAccess is set only when the item is not flagged private.
                    if (p_objCal.IsPrivate)
                    {
                        CalDoc.AppendItemValue(CommonCalLiterals.IsPrivate, "1");
                    }
                    else
                    {
                        if (p_objCal.Sensitivity > 0)
                            CalDoc.AppendItemValue(CommonCalLiterals.IsPrivate, "1");
                        CalDoc.AppendItemValue(CommonCalLiterals.PublicAccess, "1");
                    }
                    // Repeat items are added after the base fields and before the attachments.
                    setRecurringEntries(ref CalDoc, p_objCal);
                    if (p_objCal.Attachments != null)
                    {
                        if (p_objCal.Attachments.Count > 0)
                        {
                            // A single rich-text item holds all of the appointment's attachments.
                            item = CalDoc.CreateRichTextItem(CommonItemLiterals.Attachment);
                            for (int i = 0; i < p_objCal.Attachments.Count; i++)
                            {
                                try
                                {
                                    Attachment file = p_objCal.Attachments[i];
                                    string file_path = System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData) + "\\BRASATRO\\Attach";
                                    if (!Directory.Exists(file_path))
                                    {
                                        Directory.CreateDirectory(file_path);
                                    }
                                    if (!string.IsNullOrEmpty(file.FileName))
                                    {
                                        foreach (char character in Path.GetInvalidFileNameChars())
                                        {
                                            file.FileName = file.FileName.Replace(character, '_');
                                        }
                                    }
                                    // The cleaned name is joined to the staging folder to give the
                                    // path to embed from.
                                    file_path = file_path + Path.DirectorySeparatorChar + file.FileName;
                                    var bytes = file.AsArray;
                                    try
                                    {
                                        File.WriteAllBytes(file_path, bytes);
                                    }
                                    catch (Exception ee)
                                    {
                                        m_objLogFile.LogError("LN8_5Writer", "assigningPropertiesToCalDoc", "Exception in write bytes", ee);
                                    }
                                    // The embed runs even when staging failed, and the
                                    // per-attachment catch logs that case.
                                    obj = item.EmbedObject(Domino.EMBED_TYPE.EMBED_ATTACHMENT, "", file_path, CommonItemLiterals.Attachment);
                                    if (File.Exists(file_path))
                                        File.Delete(file_path);
                                }
                                catch (Exception ex)
                                {
                                    m_objLogFile.LogError("LN8_5Writer", "assigningPropertiesToCalDoc", ex);
                                }
                            }
                        }
                    }

                    // The form is computed before the save so that derived calendar items exist
                    // when the document is filed.
                    CalDoc.ComputeWithForm(true, false);
                    // The appointment is saved before it is filed.
                    CalDoc.Save(false, false, true);
                    // The ($Calendar) folder is created in the mail database if it is missing.
                    m_MailNotesDatabase.EnableFolder(p_replace);
                    CalDoc.PutInFolder(p_replace, true);
                    // A failure in the rename notice is ignored so that it cannot turn a saved
                    // appointment into a reported failure.
                    try
                    {
                        // The notice is raised after filing, so it reports where the appointment
                        // actually went.
                        if (fileInfo != null)
                            RaiseOnFileNameChanged(fileInfo);
                    }
                    catch (Exception) { }

                }
                else
                {
                    l_result = false;
                    m_objLogFile.LogError("LN8_5Writer", "assigningPropertiesToCalDoc", "Document object is null or folder path is null");
                }
                // The document and its attachment objects are released here because each COM
                // wrapper holds a native handle until it is released.
                if (Marshal.IsComObject(CalDoc)) Marshal.ReleaseComObject(CalDoc);
                // The attachment wrappers are released only when they were created.
                if (obj != null && Marshal.IsComObject(obj))
                    Marshal.ReleaseComObject(obj);
                if (item != null && Marshal.IsComObject(item))
                    Marshal.ReleaseComObject(item);

            }
            catch (Exception ex)
            {
                // Errors are logged and the appointment is reported as failed.
                m_objLogFile.LogError("LN8_5Writer", "assigningPropertiesToCalDoc", ex);
                l_result = false;
            }
            return l_result;

        }
        #endregion

        #region Journal

        private bool assigningPropertiesToJourDoc(Domino.NotesDocument MailDoc, TORTEZA.SysMessagingItems.JournalItem p_objJournal, string p_replace)
        {
            Domino.NotesRichTextItem item = null;
            Domino.NotesEmbeddedObject obj = null;
            bool l_result = true;
            try
            {
                if (MailDoc != null && !string.IsNullOrEmpty(p_replace))
                {
                    // Type and Form both use the journal-entry form name.
                    MailDoc = assigningPropertiesToMail(MailDoc, CommonItemLiterals.Type, CommonJournalLiterals.JournalEntry);
                    MailDoc = assigningPropertiesToMail(MailDoc, CommonItemLiterals.Form, CommonJournalLiterals.JournalEntry);
                    MailDoc = assigningPropertiesToMail(MailDoc, CommonItemLiterals.Subject, p_objJournal.Subject);
                    if (!string.IsNullOrEmpty(p_objJournal.Body))
                    {
                        // Plain journal text is also written as an HTML MIME part, unlike tasks
                        // and notes, which use rich text.
                        Domino.NotesStream s = m_LotusNotesSession.CreateStream();
                        s.WriteText(p_objJournal.Body, Domino.EOL_TYPE.EOL_NONE);
                        Domino.NotesMIMEEntity mimeEntityBody = MailDoc.CreateMIMEEntity("Body");
                        string strMimeTypeBody = "text/html;charset=UTF-8";
                        mimeEntityBody.SetContentFromText(s, strMimeTypeBody, Domino.MIME_ENCODING.ENC_NONE);
                    }
                    else if (string.IsNullOrEmpty(p_objJournal.Body) && !string.IsNullOrEmpty(p_objJournal.HTMLBody))
                    {
                        Domino.NotesStream s = m_LotusNotesSession.CreateStream();
                        s.WriteText(p_objJournal.HTMLBody, Domino.EOL_TYPE.EOL_NONE);
                        Domino.NotesMIMEEntity mimeEntityBody = MailDoc.CreateMIMEEntity("Body");
                        string strMimeTypeBody = "text/html;charset=UTF-8";
                        mimeEntityBody.SetContentFromText(s, strMimeTypeBody, Domino.MIME_ENCODING.ENC_NONE);
                    }

                    // Both dates are written as text through ToString, which uses the current
                    // culture's format, not as Notes date values.
                    MailDoc = assigningPropertiesToMail(MailDoc, CommonJournalLiterals.DairyDate, p_objJournal.Start.ToString());
                    MailDoc = assigningPropertiesToMail(MailDoc, CommonJournalLiterals.TimeCreated, p_objJournal.CreationTime.ToString());
                    MailDoc = assigningPropertiesToMail(MailDoc, CommonItemLiterals.Categories, p_objJournal.Categories);
                    // Only private entries get KeepPrivate. Public entries get no privacy item.
                    if (p_objJournal.Private)
                    {
                        MailDoc = assigningPropertiesToMail(MailDoc, CommonMailLiterals.KeepPrivate, "1");
                    }
                    if (p_objJournal.Attachments != null)
                    {
                        if (p_objJournal.Attachments.Count > 0)
                        {
                            item = MailDoc.CreateRichTextItem(CommonItemLiterals.Attachment);
                            for (int i = 0; i < p_objJournal.Attachments.Count; i++)
                            {
                                try
                                {
                                    Attachment file = p_objJournal.Attachments[i];
                                    string file_path = System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData) + "\\BRASATRO\\Attach";
                                    if (!Directory.Exists(file_path))
                                    {
                                        // AttachPaths records the staging folder only when this
                                        // call creates it.
                                        AttachPaths = file_path; 
                                        Directory.CreateDirectory(file_path);
                                    }
                                    if (!string.IsNullOrEmpty(file.FileName))
                                    {
                                        foreach (char character in Path.GetInvalidFileNameChars())
                                        {
                                            file.FileName = file.FileName.Replace(character, '_');
                                        }
                                    }
                                    file_path = file_path + Path.DirectorySeparatorChar + file.FileName;
                                    var bytes = file.AsArray;
                                    try
                                    {
                                        File.WriteAllBytes(file_path, bytes);

                                    }
                                    catch (Exception ee)
                                    {
                                        m_objLogFile.LogError("LN8_5Writer", "assigningPropertiesToJourDoc", "Exception in write bytes", ee);
                                    }
                                    obj = item.EmbedObject(Domino.EMBED_TYPE.EMBED_ATTACHMENT, "", file_path, CommonItemLiterals.Attachment);
                                    if (File.Exists(file_path))
                                        File.Delete(file_path);
                                }
                                catch (Exception ex)
                                {
                                    m_objLogFile.LogError("LN8_5Writer", "assigningPropertiesToJourDoc", ex);
                                }
                            }
                        }


                    }
                    // The entry is saved before it is filed.
                    MailDoc.Save(false, false, true);
                    // The folder is created in the journal database, where the document lives.
                    m_JournalNotesDatabase.EnableFolder(p_replace);
                    MailDoc.PutInFolder(p_replace, true);

                }
                else
                {
                    l_result = false;
                    m_objLogFile.LogError("LN8_5Writer", "assigningPropertiesToJourDoc", "Document object is null or folder path is null");
                }
            }
            catch (Exception ex)
            {
                l_result = false;
                // Errors are logged and the entry is reported as failed.
                m_objLogFile.LogError("LN8_5Writer", "assigningPropertiesToJourDoc", ex);
            }
            return l_result;
        }
        #endregion

        /// <summary>
        /// Empty or null values are skipped, so no empty items are created. Callers that need a
        /// blank item pass a space.
        /// </summary>
        private Domino.NotesDocument assigningPropertiesToMail(Domino.NotesDocument MailDoc, string p_fieldName, string p_fieldValue)
        {
            try
            {
                if (!string.IsNullOrEmpty(p_fieldValue))
                {
                    // AppendItemValue adds a new item even when one with the same name exists, so
                    // calling it twice for one field leaves two items.
                    MailDoc.AppendItemValue(p_fieldName, p_fieldValue);
                }
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError("LN8_5Writer", "assigningPropertiesToMail", ex);
            }
            return MailDoc;
        }

        /// <summary>
        /// The array overload writes whatever it is given, including empty entries produced by
        /// splitting.
        /// </summary>
        private Domino.NotesDocument assigningPropertiesToMail(Domino.NotesDocument MailDoc, string p_fieldName, string[] p_fieldValue)
        {
            try
            {
                // A string array becomes a multi-value text item with one value per entry.
                MailDoc.AppendItemValue(p_fieldName, p_fieldValue);
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError("LN8_5Writer", "assigningPropertiesToMail(field array)", ex);
            }
            return MailDoc;
        }

        /// <summary>
        /// Reads the first value under the Notes session's CurVer class key. A missing key throws
        /// VersionNull to the caller.
        /// </summary>
        private static string readRegistry()
        {
            string lotusVersion = null;

            // The key is read under HKEY_CLASSES_ROOT, where a registered COM class keeps the
            // ProgID of its current version.
            string subKeyVersion = "Lotus.NotesSession\\CurVer";

            try
            {
                Microsoft.Win32.RegistryKey regVerKey = Microsoft.Win32.Registry.ClassesRoot.OpenSubKey(subKeyVersion);
                if (regVerKey == null)
                {
                    throw new NSFWriterException(NSFErrorCode.VersionNull);
                }
                // A key with no values gives no names, and null is returned, which
                // loadDominoAssembly treats as a missing version.
                string[] strValueNames = regVerKey.GetValueNames();
                // Only the first value is read. The loop exists because the value name is not
                // known in advance.
                foreach (string valueName in strValueNames)
                {
                    // The first value is converted to text. An unnamed default value appears here
                    // as an empty name.
                    lotusVersion = regVerKey.GetValue(valueName).ToString();
                    break;
                }
            }
            catch (NSFWriterException ex)
            {
                throw ex;
            }
            catch (Exception ex)
            {
                // Other registry errors are logged and null is returned.
                m_objLogFile.LogError("LN8_5Writer", "readRegistry", ex);
            }
            return lotusVersion;
        }

        /// <summary>
        /// The address map is optional. When CSVFolder\Sample.csv is absent, addresses pass through
        /// unchanged.
        /// </summary>
        internal static void loadCSVData()
        {
            // The path is relative to the application's base directory, not to the current
            // directory.
            string csvFilePath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, @"CSVFolder\Sample.csv");
            try
            {
                if (!File.Exists(csvFilePath))
                {
                    return;
                }
                // The file is read into the static map, which all writers share.
                ReadCSVFile(csvFilePath);
            }
            catch (Exception ex)
            {
                // Only the message is logged, and the map keeps the rows read so far.
                m_objLogFile.LogError("LN8_5Writer", "loadCSVData", ex.Message);
            }
        }

        private static void ReadCSVFile(string p_StrCSVPath)
        {
            // The reader is opened outside the try. A failure to open goes to loadCSVData's catch;
            // otherwise the finally below closes it.
            StreamReader oStreamReader = new StreamReader(p_StrCSVPath);
            // The first line is a header and is discarded.
            string sLine = oStreamReader.ReadLine();
            sLine = oStreamReader.ReadLine();
            try
            {
                // Reading stops at the first empty line, so rows after a blank line are ignored.
                while (!string.IsNullOrEmpty(sLine))
                {
                    // The split has no quoting, so a quoted value that contains a comma is cut at
                    // that comma.
                    string[] split = sLine.Split(',');
                    // A row without a comma throws on split[1] and ends loading, keeping the rows
                    // read so far.
                    if (!string.IsNullOrEmpty(split[0]) && !string.IsNullOrEmpty(split[1]))
                        CSVDictionary.Add(split[0], split[1]);
                    sLine = oStreamReader.ReadLine();
                }
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError("LN8_5Writer", "ReadCSVFile :", ex.Message);

            }
            finally
            {
                // The reader is closed even when a row throws.
                oStreamReader.Close();
            }

        }

        /// <summary>
        /// Creates the shared Notes session once per process from the interop assembly in
        /// Assembly\Default. Later calls reuse it while it is not null.
        /// </summary>
        internal static void loadDominoAssembly()
        {
            string lotusVersion = "";
            try
            {
                // Runs only while the session is null. After Release it can run again and build a
                // new session.
                if (m_LotusNotesSession == null)
                {
                    // A missing registry key throws VersionNull from readRegistry, straight to the
                    // caller.
                    lotusVersion = readRegistry();

                    Assembly assemblyInstance = null;
                    if (!String.IsNullOrEmpty(lotusVersion))
                    {
                        // The interop assembly is loaded from Assembly\\Default under the base
                        // directory, whatever version the registry reports. The version only
                        // decides whether loading is attempted.
                        assemblyInstance = Assembly.LoadFrom(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, @"Assembly" + Path.DirectorySeparatorChar + "Default" + Path.DirectorySeparatorChar + "Interop.Domino.dll"));
                        if (assemblyInstance == null)
                        {
                            return;
                        }
                        // The session class is found by its type name, NotesSessionClass, among
                        // the assembly's types.
                        Type[] allTypes = assemblyInstance.GetTypes();
                        Type sessionType = null;
                        string password = null;
                        foreach (Type tp in allTypes)
                        {
                            if (tp.Name == "NotesSessionClass")
                            {
                                sessionType = tp;
                                break;
                            }
                        }
                        try
                        {
                            // Initialize is called with a null password, so the client's own login
                            // is used.
                            m_LotusNotesSession = (Domino.NotesSession)Activator.CreateInstance(sessionType);
                            m_LotusNotesSession.Initialize(password);
                            string notesTemplate = CommonMessageLiterals.MailTemplate;
                            // The template variable is read so that the open below checks the same
                            // template that createNSF copies.
                            notesTemplate = m_LotusNotesSession.GetEnvironmentString(notesTemplate, true);
                            // Opening the mail template here checks that the session can reach it.
                            // Any failure is logged and leaves the session null, so the writer's
                            // constructor throws SessionNull.
                            Domino.NotesDatabase templateDatabase = m_LotusNotesSession.GetDatabase("", notesTemplate.Trim(), false);
                        }
                        catch (Exception ex)
                        {
                            // The field is cleared on any failure, so a half-initialized session
                            // is never kept.
                            m_LotusNotesSession = null;
                            m_objLogFile.LogError("LN8_5Writer", "loadDominoAssembly", ex);
                        }

                    }
                    else
                    {
                        // When no Notes version is registered, VersionNull is thrown to the caller
                        // rather than logged.
                        throw new NSFWriterException(NSFErrorCode.VersionNull);
                    }
                }
            }
            catch (NSFWriterException ex)
            {
                throw ex;
            }
            catch (Exception ex)
            {
                // Other errors, such as a failed assembly load, are logged and the session stays
                // null.
                m_objLogFile.LogError("LN8_5Writer", "loadDominoAssembly", ex);
            }
        }

        #region Utils
        /// <summary>
        /// Replaces the percent-encoded backslash, percent and slash (%5C, %25, %2F) with '_'. For
        /// example, "a%2Fb" becomes "a_b". A null input is logged and returns "".
        /// </summary>
        private string replaceCharacters(string p_TrimText)
        {
            string strTemp = "";
            try
            {
                // %5C is replaced without a Contains check. The other two are checked first, which
                // gives the same result.
                strTemp = p_TrimText.Replace("%5C", "_");
                // %25 is replaced before %2F, so "%252F" becomes "_2F" and is not replaced a
                // second time.
                if (strTemp.Contains("%25"))
                    strTemp = strTemp.Replace("%25", "_");
                if (strTemp.Contains("%2F"))
                    strTemp = strTemp.Replace("%2F", "_");
            }
            catch (Exception ex)
            {
                // A null input is logged, and the empty string set above is returned.
                m_objLogFile.LogError("LN8_5Writer", "replaceCharacters", ex);
            }
            return strTemp;
        }
        /// <summary>
        /// Builds the RepeatAdjust list of weekday indexes for every 1 in arr. count must equal the
        /// number of ones, or the array is either padded with nulls or overflows.
        /// </summary>
        private void CalculateWday(int[] arr, ref Domino.NotesDocument CalDoc, int count)
        {
            string[] tempArray = new string[count];
            // j is the next free slot. It moves on only for set days, so the output has no gaps.
            int j = 0;
            try
            {
                // Indexes beyond 6 match no case and are ignored.
                for (int i = 0; i < arr.Length; i++)
                {
                    switch (i)
                    {
                        case 0:
                            if (arr[i] == 1)
                            {
                                tempArray[j] = "0";
                                j++;
                            }
                            break;
                        case 1:
                            if (arr[i] == 1)
                            {
                                tempArray[j] = "1";
                                j++;
                            }
                            break;
                        case 2:
                            if (arr[i] == 1)
                            {
                                tempArray[j] = "2";
                                j++;
                            }
                            break;
                        case 3:
                            if (arr[i] == 1)
                            {
                                tempArray[j] = "3";
                                j++;
                            }
                            break;
                        case 4:
                            if (arr[i] == 1)
                            {
                                tempArray[j] = "4";
                                j++;
                            }
                            break;
                        case 5:
                            if (arr[i] == 1)
                            {
                                tempArray[j] = "5";
                                j++;
                            }
                            break;
                        case 6:
                            if (arr[i] == 1)
                            {
                                tempArray[j] = "6";
                                j++;
                            }
                            break;
                    }
                }
                // For arr {0,1,0,1,0,0,0} and count 2 the item gets "1" and "3".
                CalDoc.AppendItemValue(CommonCalLiterals.RepeatAdjust, tempArray);
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError("LN8_5Writer", "CalculateWday", ex);
            }
        }

        private void createRepeatDates(ref Domino.NotesDocument CalDoc, int Occurrences, DateTime recStartDate, int interval, TORTEZA.SysMessagingItems.RecType recType, TORTEZA.SysMessagingItems.Recurrence f_objRecurrence)
        {
            string l_strMethodName = "createRepeatDates";
            try
            {
                // calStartDate carries the running date from one entry to the next, so each step
                // builds on the one before.
                DateTime calStartDate = recStartDate;
                // The array is sized by Occurrences. A count of zero makes the store of index 0
                // throw, and a negative count throws at allocation. Either exception is caught
                // below, and no repeat-date items are written.
                DateTime[] RepeatDatesArr = new DateTime[Occurrences];
                // The first date is always the recurrence start itself. Later entries step from it
                // by the interval for each pattern.
                RepeatDatesArr[0] = recStartDate;
                for (int i = 1; i < Occurrences; i++)
                {
                    switch (recType)
                    {
                        case RecType.DAILY:
                            // Daily patterns step by the interval in days. For example, interval 2
                            // from Mar 1 gives Mar 1, 3, 5.
                            calStartDate = calStartDate.AddDays(interval);
                            break;
                        case RecType.WEEKLY:
                            // Weekly patterns step by whole weeks, so only the start's weekday
                            // repeats.
                            calStartDate = calStartDate.AddDays(interval * 7);
                            break;
                        case RecType.MONTHLY:
                            if (f_objRecurrence.MonthlyRecurrence.RecSubType == TORTEZA.SysMessagingItems.RecSubType.BYDATE)
                            {
                                // For by-date monthly recurrences, the month is advanced and the
                                // day is then pinned to DayOfMonth, or to the month's last day
                                // when the month is shorter. For example, day 31 gives Jan 31,
                                // Feb 29, Mar 31 and Apr 30.
                                int day = f_objRecurrence.MonthlyRecurrence.DayOfMonth;
                                calStartDate = calStartDate.AddMonths(interval);
                                // Time of day and Kind are kept, and milliseconds are dropped by
                                // this constructor.
                                calStartDate = new DateTime(calStartDate.Year, calStartDate.Month, Math.Min(day, DateTime.DaysInMonth(calStartDate.Year, calStartDate.Month)), calStartDate.Hour, calStartDate.Minute, calStartDate.Second, calStartDate.Kind);
                            }
                            else
                            {
                                // By-day monthly patterns only move by whole months here, keeping
                                // the day number where the month allows.
                                calStartDate = calStartDate.AddMonths(interval);
                            }
                            break;
                        case RecType.YEARLY:
                            if (f_objRecurrence.YearlyRecurrence.RecSubType == TORTEZA.SysMessagingItems.RecSubType.BYDAY)
                            {
                                int weekday = f_objRecurrence.YearlyRecurrence.WeekDaysEnum;
                                int weekno = f_objRecurrence.YearlyRecurrence.WeekEnum;
                                // The year is advanced first, and the date is then moved to the
                                // start of the chosen week of the same month. Changing this order
                                // would shift dates across years.
                                calStartDate = calStartDate.AddYears(interval);

                                // Day 1 is the start point when the week number is outside 1 to 5.
                                int gotoday = 1;
                                // Week numbers 1 to 5 map to day-of-month 1, 7, 14, 21 and 28. Any
                                // other week number keeps day 1.
                                switch (weekno)
                                {
                                    case 1:
                                        gotoday = 1;
                                        break;
                                    case 2:
                                        gotoday = 7;
                                        break;
                                    case 3:
                                        gotoday = 14;
                                        break;
                                    case 4:
                                        gotoday = 21;
                                        break;
                                    case 5:
                                        gotoday = 28;
                                        break;
                                }
                                // The day is set to gotoday before the weekday search, so the
                                // search starts from that day of the month.
                                calStartDate = new DateTime(calStartDate.Year, calStartDate.Month, gotoday, calStartDate.Hour, calStartDate.Minute, calStartDate.Second, calStartDate.Kind);
                                // This maps the pattern's weekday index to System.DayOfWeek, where
                                // Sunday is 0. Index 6 maps to Sunday and index 0 to Monday.
                                switch (weekday)
                                {
                                    case 0:
                                        weekday = 1;
                                        break;
                                    case 1:
                                        weekday = 2;
                                        break;
                                    case 2:
                                        weekday = 3;
                                        break;
                                    case 3:
                                        weekday = 4;
                                        break;
                                    case 4:
                                        weekday = 5;
                                        break;
                                    case 5:
                                        weekday = 6;
                                        break;
                                    case 6:
                                        weekday = 0;
                                        break;
                                }

                                // The loop walks forward day by day until the weekday matches. A
                                // weekday value outside 0 to 6 would never match, so this relies
                                // on the mapping above producing 0 to 6.
                                while (Convert.ToInt32(calStartDate.DayOfWeek) != weekday)
                                {
                                    calStartDate = calStartDate.AddDays(1);
                                }
                            }
                            else
                                calStartDate = calStartDate.AddYears(interval);
                            break;
                        // Single-month patterns leave the date unchanged, so every entry after the
                        // first repeats the previous date.
                        case TORTEZA.SysMessagingItems.RecType.ONEMONTH:

                            break;
                    }
                    // Each entry is stored after its step, and entry 0 keeps the start date.
                    RepeatDatesArr[i] = calStartDate;
                }
                // The same date array is written to every repeat-related item so that the calendar
                // views and forms read consistent instance lists.
                CalDoc.AppendItemValue("RepeatDates", RepeatDatesArr);
                CalDoc.AppendItemValue("CalendarDateTime", RepeatDatesArr);
                CalDoc.AppendItemValue("dispRepeatDates", RepeatDatesArr);
                CalDoc.AppendItemValue("RepeatEndDates", RepeatDatesArr);
                CalDoc.AppendItemValue("tmpRepeatDatesList", RepeatDatesArr);
                CalDoc.AppendItemValue("tmpRepeatDatesAsList", RepeatDatesArr);
                // tmpRepeatDatesList is appended twice, so the document holds two items with that
                // name.
                CalDoc.AppendItemValue("tmpRepeatDatesList", RepeatDatesArr);

            }
            catch (Exception ex)
            {
                // Failures are logged only, and the appointment is still saved with its other
                // repeat items.
                m_objLogFile.LogError("LN8_5Writer", l_strMethodName, ex);
            }
        }

        private void setRecurringEntries(ref Domino.NotesDocument CalDoc, TORTEZA.SysMessagingItems.AppointmentItem p_objCal)
        {
            try
            {
                // The recurrence object is read once and passed to the pattern helpers.
                TORTEZA.SysMessagingItems.Recurrence f_objRecurrence = p_objCal.RecurrenceObject;
                // Recurrence items are written only when the item is marked recurring and also
                // carries a recurrence object. Otherwise the appointment is saved as a single
                // instance.
                if (p_objCal.IsRecurring && f_objRecurrence != null)
                {
                    // Both repeat flags are set so the document is stored as a repeating series.
                    CalDoc.AppendItemValue(CommonCalLiterals.Repeats, "1");
                    CalDoc.AppendItemValue(CommonCalLiterals.OrgRepeats, "1");
                    // A fixed set of helper items with constant values is written for every
                    // repeating appointment.
                    CalDoc.AppendItemValue("$HFFlags", "1");
                    CalDoc.AppendItemValue("ShowDescription", "Show");
                    CalDoc.AppendItemValue("NoticeType", "1");
                    CalDoc.AppendItemValue("tmpUseLongDate", "0");
                    CalDoc.AppendItemValue("tmpWasMailed", "1");
                    CalDoc.AppendItemValue("UpdateSeq", "1");
                    CalDoc.AppendItemValue("WebDateTimeInit", "1");
                    CalDoc.AppendItemValue("SequenceNum", "1");
                    CalDoc.AppendItemValue("tmpHasMoreUpdates", "1");
                    CalDoc.AppendItemValue("tmpHideEncryptedFields", "1");
                    CalDoc.AppendItemValue("tmpHideTimeZone", "0");
                    CalDoc.AppendItemValue("SMTPKeepNotesItems", "1");
                    // tmpRepeatStart is written empty through AppendItemValue directly, because
                    // assigningPropertiesToMail would skip an empty value.
                    CalDoc.AppendItemValue("tmpRepeatStart", "");
                    // The text description of the recurrence is written only when the item has
                    // one.
                    if (!string.IsNullOrEmpty(p_objCal.RecurrenceString))
                    {
                        CalDoc.AppendItemValue("tempRepeatsText", p_objCal.RecurrenceString);
                        CalDoc.AppendItemValue("dispRepeatText", p_objCal.RecurrenceString);
                    }
                    // Each pattern writes its own unit, interval and count items, and then builds
                    // the explicit list of instance dates.
                    switch (f_objRecurrence.RecurrencePattern)
                    {
                        case TORTEZA.SysMessagingItems.RecType.DAILY:
                            Daily(ref CalDoc, p_objCal, f_objRecurrence);
                            break;
                        case TORTEZA.SysMessagingItems.RecType.WEEKLY:
                            // Weekly and Yearly take the document by value, but they still write
                            // into the same COM document because NotesDocument is a reference
                            // type.
                            Weekly(CalDoc, p_objCal, f_objRecurrence);
                            break;
                        case TORTEZA.SysMessagingItems.RecType.MONTHLY:
                            Monthly(ref CalDoc, p_objCal, f_objRecurrence);
                            break;
                        case TORTEZA.SysMessagingItems.RecType.YEARLY:
                            Yearly(CalDoc, p_objCal, f_objRecurrence);
                            break;
                    }
                    // The weekend-move codes D, F, M and N are stored as given. Patterns not
                    // listed here write no RepeatWeekends item.
                    switch (f_objRecurrence.MoveRecurrence)
                    {
                        case TORTEZA.SysMessagingItems.MoveRecurrence.DEFAULT:
                            CalDoc.AppendItemValue(CommonCalLiterals.RepeatWeekends, "D");
                            break;
                        case TORTEZA.SysMessagingItems.MoveRecurrence.FIRST_WORKING_DAY_BEFORE:
                            CalDoc.AppendItemValue(CommonCalLiterals.RepeatWeekends, "F");
                            break;
                        case TORTEZA.SysMessagingItems.MoveRecurrence.FIRST_WORKING_DAY_AFTER:
                            CalDoc.AppendItemValue(CommonCalLiterals.RepeatWeekends, "M");
                            break;
                        case TORTEZA.SysMessagingItems.MoveRecurrence.NEXT_WORKING_DAY_AFTER:
                            CalDoc.AppendItemValue(CommonCalLiterals.RepeatWeekends, "N");
                            break;
                    }
                    // The repeat start date is written only when a start was supplied, after the
                    // sentinel check has replaced any unset value.
                    if (f_objRecurrence.RecurrenceStartDate != DateTime.MinValue)
                    {
                        DateTime recStartDate = f_objRecurrence.RecurrenceStartDate;
                        // An unset or sentinel start is replaced with the appointment's own Start
                        // before any conversion.
                        ValidRecurrenceStartDate(ref recStartDate, p_objCal.Start);
                        // The UTC conversion applies only when both time-zone names are present.
                        // This mirrors the handling of the appointment's own start and end.
                        if (!String.IsNullOrEmpty(p_objCal.StartTimeZone) && !String.IsNullOrEmpty(p_objCal.EndTimeZone))
                        {
                            // The converted start goes to both RepeatStartDate and
                            // RepeatInstanceDates.
                            DateTime l_StartDate = System.TimeZoneInfo.ConvertTimeToUtc(recStartDate);
                            CalDoc.AppendItemValue(CommonCalLiterals.RepeatStartDate, l_StartDate);
                            CalDoc.AppendItemValue(CommonCalLiterals.RepeatInstanceDates, l_StartDate);
                        }
                        else
                        {
                            CalDoc.AppendItemValue(CommonCalLiterals.RepeatStartDate, recStartDate);
                            CalDoc.AppendItemValue(CommonCalLiterals.RepeatInstanceDates, recStartDate);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors are logged only, and the appointment is saved without the remaining
                // repeat items.
                m_objLogFile.LogError("LN8_5Writer", "setRecurringEntries", ex);
            }
        }

        private void Yearly(Domino.NotesDocument CalDoc, TORTEZA.SysMessagingItems.AppointmentItem p_objCal, TORTEZA.SysMessagingItems.Recurrence f_objRecurrence)
        {
            // These defaults are used when neither EndBy nor a positive occurrence count applies.
            // Occurrences 0 then makes createRepeatDates write no date list.
            int interval = 1;
            int Occurrences = 0;

            // The occurrence count goes to RepeatFor and to both display counters.
            CalDoc.AppendItemValue(CommonCalLiterals.RepeatFor, f_objRecurrence.YearlyRecurrence.Occurrence);
            CalDoc.AppendItemValue(CommonCalLiterals.dspNum, f_objRecurrence.YearlyRecurrence.Occurrence);
            CalDoc.AppendItemValue(CommonCalLiterals.txtNum, f_objRecurrence.YearlyRecurrence.Occurrence);
            CalDoc.AppendItemValue(CommonCalLiterals.RepeatInterval, f_objRecurrence.YearlyRecurrence.Interval);

            if (f_objRecurrence.YearlyRecurrence.NoEndDate)
            {
                CalDoc.AppendItemValue(CommonCalLiterals.RepeatHow, CommonCalLiterals.RepeatHow_U);
            }
            else
            {
                CalDoc.AppendItemValue(CommonCalLiterals.RepeatHow, CommonCalLiterals.RepeatHow_F);
            }

            // An empty unit defaults to Y.
            if (string.IsNullOrEmpty(f_objRecurrence.YearlyRecurrence.RepeatforUnit))
                CalDoc.AppendItemValue(CommonCalLiterals.RepeatForUnit, "Y");
            else
                CalDoc.AppendItemValue(CommonCalLiterals.RepeatForUnit, f_objRecurrence.YearlyRecurrence.RepeatforUnit);

            // Subtypes other than BYDAY and BYDATE write no RepeatUnit and no RepeatAdjust.
            if (f_objRecurrence.YearlyRecurrence.RecSubType == TORTEZA.SysMessagingItems.RecSubType.BYDAY)
            {
                // By-day yearly recurrences use RepeatUnit YP, and by-date ones YD.
                CalDoc.AppendItemValue(CommonCalLiterals.RepeatUnit, "YP");
                // For by-day patterns the weekday enum is written as the adjust value.
                CalDoc.AppendItemValue("RepeatAdjust", f_objRecurrence.YearlyRecurrence.WeekDaysEnum);
            }
            if (f_objRecurrence.YearlyRecurrence.RecSubType == TORTEZA.SysMessagingItems.RecSubType.BYDATE)
            {
                CalDoc.AppendItemValue(CommonCalLiterals.RepeatUnit, "YD");
                // For by-date patterns the day of the month is written as the adjust value.
                CalDoc.AppendItemValue("RepeatAdjust", f_objRecurrence.YearlyRecurrence.DayOfMonth);
            }
            if (f_objRecurrence.YearlyRecurrence.EndBy)
            {
                // The yearly branch converts to UTC whenever EndTimeZone is present, whereas the
                // other patterns check both names.
                if (!String.IsNullOrEmpty(p_objCal.EndTimeZone) && !String.IsNullOrEmpty(p_objCal.EndTimeZone))
                {
                    DateTime l_EndDate = System.TimeZoneInfo.ConvertTimeToUtc(f_objRecurrence.RecurrenceEndDate);
                    CalDoc.AppendItemValue(CommonCalLiterals.RepeatEndDates, l_EndDate);
                    CalDoc.AppendItemValue(CommonCalLiterals.RepeatUntil, l_EndDate);
                }
                else
                {
                    CalDoc.AppendItemValue(CommonCalLiterals.RepeatEndDates, f_objRecurrence.RecurrenceEndDate);
                    CalDoc.AppendItemValue(CommonCalLiterals.RepeatUntil, f_objRecurrence.RecurrenceEndDate);
                }
            }
            // The start is checked after the end items are written, because those items do not
            // depend on it.
            DateTime recStartDate = f_objRecurrence.RecurrenceStartDate;
            ValidRecurrenceStartDate(ref recStartDate, p_objCal.Start);

            if (f_objRecurrence.YearlyRecurrence.EndBy)
            {
                // Only whole years are counted, plus one. For example, a start in 2019 and an end
                // in 2023 gives 4 + 1 = 5 dates, whatever the months are.
                Occurrences = f_objRecurrence.RecurrenceEndDate.Year - recStartDate.Year;
                Occurrences++;
                // The pattern's interval is used only in the EndBy and occurrence branches.
                interval = f_objRecurrence.YearlyRecurrence.Interval;
            }
            else if (f_objRecurrence.YearlyRecurrence.Occurrence > 0)
            {
                Occurrences = f_objRecurrence.YearlyRecurrence.Occurrence;
                interval = f_objRecurrence.YearlyRecurrence.Interval;
            }
            // With interval 2 and 3 occurrences from 2020, the dates fall in 2020, 2022 and 2024.
            createRepeatDates(ref CalDoc, Occurrences, recStartDate, interval, TORTEZA.SysMessagingItems.RecType.YEARLY, f_objRecurrence);
        }

        private void Monthly(ref Domino.NotesDocument CalDoc, TORTEZA.SysMessagingItems.AppointmentItem p_objCal, TORTEZA.SysMessagingItems.Recurrence f_objRecurrence)
        {
            DateTime recStartDate;
            int interval = 1;
            int Occurrences = 0;
            // By-day monthly recurrences use MP, and all other subtypes use MD.
            if (f_objRecurrence.MonthlyRecurrence.RecSubType == TORTEZA.SysMessagingItems.RecSubType.BYDAY)
            {
                CalDoc.AppendItemValue(CommonCalLiterals.RepeatUnit, "MP");
                // The by-day branch writes DayOfMonth as the adjust value, and the other branch
                // writes Week_Day.
                CalDoc.AppendItemValue(CommonCalLiterals.RepeatAdjust, f_objRecurrence.MonthlyRecurrence.DayOfMonth);
            }
            else
            {
                CalDoc.AppendItemValue(CommonCalLiterals.RepeatUnit, "MD");
                CalDoc.AppendItemValue(CommonCalLiterals.RepeatAdjust, f_objRecurrence.MonthlyRecurrence.Week_Day);
            }

            if (string.IsNullOrEmpty(f_objRecurrence.MonthlyRecurrence.RepeatforUnit))
                CalDoc.AppendItemValue(CommonCalLiterals.RepeatForUnit, "M");
            else
                CalDoc.AppendItemValue(CommonCalLiterals.RepeatForUnit, f_objRecurrence.MonthlyRecurrence.RepeatforUnit);
            // The occurrence count goes to RepeatFor and to both display counters.
            CalDoc.AppendItemValue(CommonCalLiterals.RepeatFor, f_objRecurrence.MonthlyRecurrence.Occurrence);
            CalDoc.AppendItemValue(CommonCalLiterals.dspNum, f_objRecurrence.MonthlyRecurrence.Occurrence);
            CalDoc.AppendItemValue(CommonCalLiterals.txtNum, f_objRecurrence.MonthlyRecurrence.Occurrence);
            // A second RepeatForUnit item gets the raw unit, even when the defaulted one above was
            // M.
            CalDoc.AppendItemValue(CommonCalLiterals.RepeatForUnit, f_objRecurrence.MonthlyRecurrence.RepeatforUnit);
            CalDoc.AppendItemValue(CommonCalLiterals.RepeatInterval, f_objRecurrence.MonthlyRecurrence.Interval);

            if (f_objRecurrence.MonthlyRecurrence.NoEndDate)
            {
                CalDoc.AppendItemValue(CommonCalLiterals.RepeatHow, CommonCalLiterals.RepeatHow_U);
            }
            else
            {
                CalDoc.AppendItemValue(CommonCalLiterals.RepeatHow, CommonCalLiterals.RepeatHow_F);
            }

            // End items are written only for end-by patterns, with UTC conversion when both zone
            // names are present.
            if (f_objRecurrence.MonthlyRecurrence.EndBy)
            {
                if (!string.IsNullOrEmpty(p_objCal.EndTimeZone) && !string.IsNullOrEmpty(p_objCal.StartTimeZone))
                {
                    DateTime l_EndDate = System.TimeZoneInfo.ConvertTimeToUtc(f_objRecurrence.RecurrenceEndDate);
                    CalDoc.AppendItemValue(CommonCalLiterals.RepeatEndDates, l_EndDate);
                    CalDoc.AppendItemValue(CommonCalLiterals.RepeatUntil, l_EndDate);
                }
                else
                {
                    CalDoc.AppendItemValue(CommonCalLiterals.RepeatEndDates, f_objRecurrence.RecurrenceEndDate);
                    CalDoc.AppendItemValue(CommonCalLiterals.RepeatUntil, f_objRecurrence.RecurrenceEndDate);
                }
            }
            recStartDate = f_objRecurrence.RecurrenceStartDate;
            // The start is checked before the count, because the count below depends on the start
            // month.
            ValidRecurrenceStartDate(ref recStartDate, p_objCal.Start);

            if (f_objRecurrence.MonthlyRecurrence.EndBy)
            {
                // The occurrence count is the month difference plus one. For example, a start in
                // 2020-11 and an end in 2021-02 gives (1 * 12 + 2 - 11) + 1 = 4 dates.
                Occurrences = (f_objRecurrence.RecurrenceEndDate.Year - recStartDate.Year) * 12 + f_objRecurrence.RecurrenceEndDate.Month - recStartDate.Month;
                Occurrences++;
                // The interval from the pattern steps the months in createRepeatDates.
                interval = f_objRecurrence.MonthlyRecurrence.Interval;
            }
            else if (f_objRecurrence.MonthlyRecurrence.Occurrence > 0)
            {
                Occurrences = f_objRecurrence.MonthlyRecurrence.Occurrence;
                interval = f_objRecurrence.MonthlyRecurrence.Interval;
            }
            // Months are added to the start, and by-date patterns keep their day of month.
            createRepeatDates(ref CalDoc, Occurrences, recStartDate, interval, TORTEZA.SysMessagingItems.RecType.MONTHLY, f_objRecurrence);
        }

        private void Weekly(Domino.NotesDocument CalDoc, TORTEZA.SysMessagingItems.AppointmentItem p_objCal, TORTEZA.SysMessagingItems.Recurrence f_objRecurrence)
        {
            int interval = 1;
            DateTime recStartDate;
            int Occurrences = 0;
            CalDoc.AppendItemValue(CommonCalLiterals.RepeatUnit, "W");
            // The occurrence count goes to RepeatFor and to both display counters.
            CalDoc.AppendItemValue(CommonCalLiterals.RepeatFor, f_objRecurrence.WeeklyRecurrence.Occurrence);
            CalDoc.AppendItemValue(CommonCalLiterals.dspNum, f_objRecurrence.WeeklyRecurrence.Occurrence);
            CalDoc.AppendItemValue(CommonCalLiterals.txtNum, f_objRecurrence.WeeklyRecurrence.Occurrence);
            CalDoc.AppendItemValue(CommonCalLiterals.RepeatInterval, f_objRecurrence.WeeklyRecurrence.Interval);
            // The weekday value is written as a single adjust item.
            CalDoc.AppendItemValue(CommonCalLiterals.RepeatAdjust, f_objRecurrence.WeeklyRecurrence.WeekDays);

            if (string.IsNullOrEmpty(f_objRecurrence.WeeklyRecurrence.RepeatforUnit))
                CalDoc.AppendItemValue(CommonCalLiterals.RepeatForUnit, "W");
            else
                CalDoc.AppendItemValue(CommonCalLiterals.RepeatForUnit, f_objRecurrence.WeeklyRecurrence.RepeatforUnit);
            // For weekly recurrences, EndAfter takes precedence over EndBy. End dates are written
            // only in the EndBy branch.
            if (f_objRecurrence.WeeklyRecurrence.EndAfter)
            {
                // EndAfter gives RepeatHow_F and no end-date items.
                CalDoc.AppendItemValue(CommonCalLiterals.RepeatHow, CommonCalLiterals.RepeatHow_F);
            }
            else
            {
                if (f_objRecurrence.WeeklyRecurrence.EndBy)
                {
                    // EndBy gives RepeatHow_U, together with the end-date items below.
                    CalDoc.AppendItemValue(CommonCalLiterals.RepeatHow, CommonCalLiterals.RepeatHow_U);

                    if (!string.IsNullOrEmpty(p_objCal.EndTimeZone) && !string.IsNullOrEmpty(p_objCal.StartTimeZone))
                    {
                        DateTime l_EndDate = System.TimeZoneInfo.ConvertTimeToUtc(f_objRecurrence.RecurrenceEndDate);
                        CalDoc.AppendItemValue(CommonCalLiterals.RepeatEndDates, l_EndDate);
                        CalDoc.AppendItemValue(CommonCalLiterals.RepeatUntil, l_EndDate);
                    }
                    else
                    {
                        CalDoc.AppendItemValue(CommonCalLiterals.RepeatEndDates, f_objRecurrence.RecurrenceEndDate);
                        CalDoc.AppendItemValue(CommonCalLiterals.RepeatUntil, f_objRecurrence.RecurrenceEndDate);
                    }
                }
            }
            recStartDate = f_objRecurrence.RecurrenceStartDate;
            ValidRecurrenceStartDate(ref recStartDate, p_objCal.Start);
            // The interval is taken from the pattern whatever the end rule, unlike in Daily,
            // Monthly and Yearly.
            interval = f_objRecurrence.WeeklyRecurrence.Interval;
            if (f_objRecurrence.WeeklyRecurrence.EndBy)
            {
                // The count is the whole weeks between start and end plus one. For example, 20
                // days gives 20 / 7 + 1 = 3 dates, and under 7 days gives 1. A negative span
                // leaves the count below zero.
                Occurrences = Convert.ToInt32((f_objRecurrence.RecurrenceEndDate - recStartDate).TotalDays);
                if (Occurrences >= 0)
                    Occurrences = Occurrences / 7 + 1;
            }
            else if (f_objRecurrence.WeeklyRecurrence.Occurrence > 0)
            {
                // With a positive count and no EndBy, the count is used as given.
                Occurrences = f_objRecurrence.WeeklyRecurrence.Occurrence;
            }
            // Weekly steps add interval * 7 days to the start for each date.
            createRepeatDates(ref CalDoc, Occurrences, recStartDate, interval, TORTEZA.SysMessagingItems.RecType.WEEKLY, f_objRecurrence);
        }

        private void Daily(ref Domino.NotesDocument CalDoc, TORTEZA.SysMessagingItems.AppointmentItem p_objCal, TORTEZA.SysMessagingItems.Recurrence f_objRecurrence)
        {
            int interval = 1;
            DateTime recStartDate;
            int Occurrences = 0;
            CalDoc.AppendItemValue(CommonCalLiterals.RepeatFor, f_objRecurrence.DailyRecurrence.Occurrence);
            CalDoc.AppendItemValue(CommonCalLiterals.dspNum, f_objRecurrence.DailyRecurrence.Occurrence);
            CalDoc.AppendItemValue(CommonCalLiterals.txtNum, f_objRecurrence.DailyRecurrence.Occurrence);
            CalDoc.AppendItemValue(CommonCalLiterals.RepeatUnit, "D");
            // The interval is written as text, in RepeatInterval and in its tmp copy.
            CalDoc.AppendItemValue(CommonCalLiterals.RepeatInterval, f_objRecurrence.DailyRecurrence.Interval.ToString());
            CalDoc.AppendItemValue(CommonCalLiterals.tmpRepeatInterval_1, f_objRecurrence.DailyRecurrence.Interval.ToString());
            if (string.IsNullOrEmpty(f_objRecurrence.DailyRecurrence.RepeatforUnit))
            {
                CalDoc.AppendItemValue(CommonCalLiterals.RepeatForUnit, "D");
                // tmpRepeatUnit_1 is written only when the unit defaults to D.
                CalDoc.AppendItemValue(CommonCalLiterals.tmpRepeatUnit_1, "D");
            }
            else
                CalDoc.AppendItemValue(CommonCalLiterals.RepeatForUnit, f_objRecurrence.DailyRecurrence.RepeatforUnit);

            if (f_objRecurrence.DailyRecurrence.NoEndDate)
            {
                CalDoc.AppendItemValue(CommonCalLiterals.RepeatHow, CommonCalLiterals.RepeatHow_U);
                // The tmp copy holds the letter U or F directly, not the literal constants.
                CalDoc.AppendItemValue(CommonCalLiterals.tmpRepeatHow_1, "U");
            }
            else
            {
                CalDoc.AppendItemValue(CommonCalLiterals.RepeatHow, CommonCalLiterals.RepeatHow_F);
                CalDoc.AppendItemValue(CommonCalLiterals.tmpRepeatHow_1, "F");
            }


            // End items are written only for end-by patterns.
            if (f_objRecurrence.DailyRecurrence.EndBy)
            {
                if (!string.IsNullOrEmpty(p_objCal.EndTimeZone) && !string.IsNullOrEmpty(p_objCal.StartTimeZone))
                {
                    DateTime l_EndDate = System.TimeZoneInfo.ConvertTimeToUtc(f_objRecurrence.RecurrenceEndDate);
                    CalDoc.AppendItemValue(CommonCalLiterals.RepeatEndDates, l_EndDate);
                    CalDoc.AppendItemValue(CommonCalLiterals.RepeatUntil, l_EndDate);
                }
                else
                {
                    CalDoc.AppendItemValue(CommonCalLiterals.RepeatEndDates, f_objRecurrence.RecurrenceEndDate);
                    CalDoc.AppendItemValue(CommonCalLiterals.RepeatUntil, f_objRecurrence.RecurrenceEndDate);
                }
            }
            recStartDate = f_objRecurrence.RecurrenceStartDate;
            // The start is checked before the span below is measured.
            ValidRecurrenceStartDate(ref recStartDate, p_objCal.Start);

            if (f_objRecurrence.DailyRecurrence.EndBy)
            {
                // The count is whole days between start and end plus one. For example, a span of 9
                // days gives 10 dates. Convert.ToInt32 rounds a fractional TotalDays, so a span of
                // 2.6 days counts as 3 + 1 = 4.
                Occurrences = Convert.ToInt32((f_objRecurrence.RecurrenceEndDate - recStartDate).TotalDays);
                Occurrences++;
                // For every-weekday patterns the interval stays at 1, so one date is produced per
                // calendar day and weekends are not skipped here.
                if (!f_objRecurrence.DailyRecurrence.EveryWeekDay)
                {
                    interval = f_objRecurrence.DailyRecurrence.Interval;
                }
            }
            else if (f_objRecurrence.DailyRecurrence.Occurrence > 0)
            {
                // With a positive count and no EndBy, the count is used as given.
                Occurrences = f_objRecurrence.DailyRecurrence.Occurrence;
                if (!f_objRecurrence.DailyRecurrence.EveryWeekDay)
                {
                    interval = f_objRecurrence.DailyRecurrence.Interval;
                }
            }
            // Daily steps add the interval in days to the start for each date.
            createRepeatDates(ref CalDoc, Occurrences, recStartDate, interval, TORTEZA.SysMessagingItems.RecType.DAILY, f_objRecurrence);
        }

        /// <summary>
        /// A start that is MinValue, MaxValue, or in year 4501 or 1601 is treated as unset, and the
        /// appointment's own Start is used instead.
        /// </summary>
        private void ValidRecurrenceStartDate(ref DateTime recStartDate, DateTime Start)
        {
            // Any of these sentinel values is replaced, so later date arithmetic always starts
            // from a real appointment date.
            if (recStartDate == DateTime.MinValue || recStartDate == DateTime.MaxValue ||
                    recStartDate.Year == 4501 || recStartDate.Year == 1601)
            {
                // The appointment's Start is used as it is, with no check of its own.
                recStartDate = Start;
            }
        }

        /// <summary>
        /// Returns only the last set index. For example, {1,0,1,0,0,0,0} gives "2".
        /// </summary>
        private string CalculateMday(int[] arr)
        {
            string strdays = "";
            try
            {
                for (int i = 0; i < arr.Length; i++)
                {
                    switch (i)
                    {
                        case 0:
                            if (arr[i] == 1)
                                strdays = "0";
                            break;
                        case 1:
                            if (arr[i] == 1)
                                strdays = "1";
                            break;
                        case 2:
                            if (arr[i] == 1)
                                strdays = "2";
                            break;
                        case 3:
                            if (arr[i] == 1)
                                strdays = "3";
                            break;
                        case 4:
                            if (arr[i] == 1)
                                strdays = "4";
                            break;
                        case 5:
                            if (arr[i] == 1)
                                strdays = "5";
                            break;
                        case 6:
                            if (arr[i] == 1)
                                strdays = "6";
                            break;
                    }
                }
                // Returns "" when no day is set.
                return strdays;
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError("LN8_5Writer", " CalculateMday", ex);
                // Returns null on an error, such as a null array.
                return null;
            }
        }

        /// <summary>
        /// Bits 1, 2, 4 through 64 set arr[0] through arr[6], and count records how many are set.
        /// For example, num = 5 gives arr[0] = arr[2] = 1 and count = 2.
        /// </summary>
        private int[] getWeekDay(int num, out int count)
        {
            count = 0;
            // Bits above 64 are ignored, since arr has one slot per weekday.
            int[] arr = new int[7];
            try
            {
                if ((1 & num) == 1)
                {
                    arr[0] = 1;
                    count = count + 1;
                }
                if ((2 & num) == 2)
                {
                    arr[1] = 1;
                    count = count + 1;
                }
                if ((4 & num) == 4)
                {
                    arr[2] = 1;
                    count = count + 1;
                }
                if ((8 & num) == 8)
                {
                    arr[3] = 1;
                    count = count + 1;
                }
                if ((16 & num) == 16)
                {
                    arr[4] = 1;
                    count = count + 1;
                }
                if ((32 & num) == 32)
                {
                    arr[5] = 1;
                    count = count + 1;
                }
                if ((64 & num) == 64)
                {
                    arr[6] = 1;
                    count = count + 1;
                }
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError("LN8_5Writer", "getWeekDay", ex);
            }
            // arr always has seven entries, so callers can index it from 0 to 6.
            return arr;

        }

        /// <summary>
        /// Expands a weekday bit mask into RepeatAdjust values through getWeekDay and
        /// CalculateWday.
        /// </summary>
        private void determineRecurrence(int num, ref Domino.NotesDocument CalDoc)
        {
            try
            {
                int count = 0;
                int[] retValue;
                // count is passed on so that CalculateWday sizes its array to the number of set
                // days.
                retValue = getWeekDay(num, out count);
                CalculateWday(retValue, ref CalDoc, count);
            }
            catch (Exception ex)
            {
                m_objLogFile.LogError("LN8_5Writer", "determineRecurrence", ex);
            }

        }
        #endregion

    }

}
