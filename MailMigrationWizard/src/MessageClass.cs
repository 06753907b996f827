/*
 * Holds the wizard's shared static settings and lookup values: application identity strings, the
 * reader, writer and export-option XML file and tag names, mail header field names, writer keys,
 * and the data holders that carry one export's destination and filter choices. The two bitness
 * methods start a helper executable that sits beside the application, pass it the argument
 * IsOutlook64Bit and parse its standard output: the first line is read as a true/false flag and
 * the second line as a version. GetOutlookVersion finds the version from registry keys instead.
 * ResourceFile looks up each user-facing message by key on every property read, always passing the
 * en-US culture name.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Threading;
using System.Diagnostics;
using System.IO;
using Microsoft.Win32;
using System.Xml.XPath;
using log4net;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Reflection;
using System.Diagnostics.Eventing.Reader;
using System.Data;
using System.Data.SqlClient;
using System.Security.Cryptography.X509Certificates;
using System.Net.Security;
using System.Security;
using System.Security.Cryptography;

namespace MailMigrationWizard
{
    /// <summary>
    /// Every member is a public static field that is neither readonly nor const, so any code can
    /// reassign these values at run time, and every later reader in the process then sees the new
    /// value.
    /// </summary>
    public static class MessageClass
    {
        /// <summary>
        /// Shared logger: CheckOutlookIs64Bit and GetOutlookVersion write the message and stack
        /// trace of each caught exception to it, while IsOutlook64Bit logs nothing.
        /// </summary>
        public static log4net.ILog m_objLogFile = LogManager.GetLogger("MessageClass");

        /// <summary>
        /// Identity strings; Program.Main uses strAppName both as the caption of its
        /// already-running alert and inside the alert's text.
        /// </summary>
        public static string strAppTitle = "PrinoVex Outlook to Notes v8.3";
        public static string strAppVersion = "v8.3.0.0";
        public static string strAppName = "PrinoVex Outlook to Notes";
        public static string strFolderName = "Mail M 2010";
        public static string CompanyName = "PrinoVex";

        // writer settings
        public static string WriterXmlFilePath = "Writer.xml";
        /// <summary>
        /// The three tag names and the three file paths are plain strings; the paths are bare file
        /// names with no directory part.
        /// </summary>
        public static string WriterXMLTagName = "Writer";
        public static string ReaderXMLTagName = "Reader";
        public static string ExportTypeXMLTagName = "ExportOption";
        public static string ReaderName = "NSF";
        public static string ReaderXmlFilePath = "Reader.xml";
        public static string ExportTypeXmlFilePath = "ExportOptions.xml";

        /// <summary>
        /// Starts empty, and nothing in this class assigns it.
        /// </summary>
        public static string ServiceProcessName = "";
       
        #region Outlook 64 Bit
        /// <summary>
        /// Returns true only when the helper's first output line reads true. It sets
        /// f_strOutlookVersion from the second line and, unlike CheckOutlookIs64Bit, never clears
        /// the argument first, so the caller's old value survives any failure. Every exception is
        /// swallowed without logging, and the result is false if the failure came before the first
        /// line was parsed.
        /// </summary>
        public static bool IsOutlook64Bit(ref string f_strOutlookVersion)
        {
            bool bRetVal = false;

            try
            {
                // The path is built from the startup directory, not the current directory, so the
                // helper must sit next to the executable.
                string strHelperExePath = Application.StartupPath + "\\SysCheckPrerequisite.exe";
              
                using (Process objHelperProcess = new Process())
                {
                    objHelperProcess.StartInfo.CreateNoWindow = true;
                    // Shell execution has to be off for RedirectStandardOutput to be allowed.
                    objHelperProcess.StartInfo.UseShellExecute = false;
                    objHelperProcess.StartInfo.RedirectStandardOutput = true;
                    objHelperProcess.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;
                    objHelperProcess.StartInfo.FileName = strHelperExePath;
                    objHelperProcess.StartInfo.Arguments = "IsOutlook64Bit";
                    // With UseShellExecute off, Start throws when the helper file does not exist,
                    // so a missing helper ends in the catch with bRetVal still false.
                    objHelperProcess.Start();
                    if (File.Exists(strHelperExePath))
                    {
                        // Output is drained before waiting so that the helper cannot block on a
                        // full pipe buffer while this process waits for it to exit.
                        string data = objHelperProcess.StandardOutput.ReadToEnd();
                        objHelperProcess.WaitForExit();

                        // Worked example: the output True\r\n16.0\r\n splits into "True\r",
                        // "16.0\r" and "", and trimming the carriage return and lowering the case
                        // gives "true" and "16.0".
                        string[] strResultData = data.Split('\n');
                        if (strResultData != null && strResultData.Length > 0)
                        {
                            // Only an exact "true" counts once case is lowered and carriage
                            // returns are trimmed; "1", "yes" or a line with trailing spaces all
                            // give false, because Trim('\r') removes no spaces.
                            if (strResultData[0].ToLower().Trim('\r') == "true")
                                bRetVal = true;
                            else
                                bRetVal = false;

                            // This reads the second line without checking the array length. With
                            // single-line output, the indexing throws into the catch, and bRetVal
                            // keeps the bitness already decided.
                            f_strOutlookVersion = strResultData[1].ToLower().Trim('\r');
                        }
                    }
                }
            }           
            catch(Exception exe)
            {
            }

            return bRetVal;
        }
        #endregion

        public static string Topoffolder = "Top of Personal Folders";

        /// <summary>
        /// Mail header field names as plain strings; ThreadIndex keeps the hyphenated header
        /// spelling Thread-Index.
        /// </summary>
        public static System.String To = "To";
        public static System.String CC = "CC";
        public static System.String BCC = "BCC";
        public static System.String Subject = "Subject";
        public static System.String From = "From";
        public static System.String Date = "Date";
        public static System.String ThreadIndex = "Thread-Index";

        #region "packing header"
        /// <summary>
        /// Process-wide state: the flag starts false and the path starts null until other code sets
        /// them.
        /// </summary>
        public static bool bIsNamesFilePathAdded = false;
        public static string strNamesFilePath = null;
        #endregion 

        /// <summary>
        /// Runs the same helper call and parsing as IsOutlook64Bit, with three differences: it
        /// clears f_strOutlookVersion at the start, it overwrites that value only with a non-empty
        /// second line, and it logs any exception. A caller therefore gets an empty version, never
        /// a stale one, whenever the helper supplies none.
        /// </summary>
        public static bool CheckOutlookIs64Bit(ref string f_strOutlookVersion)
        {
            string strFuncName = "CheckOutlookIs64Bit";
            string strTargetPath = "";
            f_strOutlookVersion = "";
            object m_recoveryManager = null;
            bool bRetVal = false;

            try
            {
                string strHelperExePath = Application.StartupPath + "\\SysCheckPrerequisite.exe";

                using (Process objHelperProcess = new Process())
                {
                    objHelperProcess.StartInfo.CreateNoWindow = true;
                    objHelperProcess.StartInfo.UseShellExecute = false;
                    objHelperProcess.StartInfo.RedirectStandardOutput = true;
                    objHelperProcess.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;
                    objHelperProcess.StartInfo.FileName = strHelperExePath;
                    objHelperProcess.StartInfo.Arguments = "IsOutlook64Bit";
                    objHelperProcess.Start();
                    if (File.Exists(strHelperExePath))
                    {
                        string data = objHelperProcess.StandardOutput.ReadToEnd();
                        objHelperProcess.WaitForExit();

                        string[] strResultData = data.Split('\n');
                        if (strResultData != null && strResultData.Length > 0)
                        {
                            if (strResultData[0].ToLower().Trim('\r') == "true")
                            {
                                bRetVal = true;
                            }
                            else
                                bRetVal = false;

                            // Example: the output false\n splits into "false" and "", so the
                            // result is false and the version stays empty.
                            if (!(string.IsNullOrEmpty(strResultData[1].ToLower().Trim('\r'))))
                            {
                                f_strOutlookVersion = strResultData[1].ToLower().Trim('\r');
                            }
                        }
                    }
                }
            }
            catch (Exception exp)
            {
                // Only the log is written here. bRetVal keeps whatever was set before the
                // exception, so a helper that printed true on a single line, with nothing after
                // it, still reports 64-bit once the second-line lookup throws.
                m_objLogFile.Error("MessageClass->" + strFuncName + ": " + exp.Message);
                m_objLogFile.Error("Stack Trace : " + exp.StackTrace);
            }

            return bRetVal;
        }
        #region Outlook version
        /// <summary>
        /// Probes the keys from oldest to newest and overwrites strVersion for each key that
        /// exists, so the newest one wins: with the 14.0 and 16.0 keys both present, the result is
        /// "16.0". Returns an empty string when no key is found. Registry.LocalMachine is read in
        /// the view that matches this process's bitness, so a 32-bit process on 64-bit Windows sees
        /// the redirected 32-bit view.
        /// </summary>
        public static string GetOutlookVersion()
        {
            Microsoft.Win32.RegistryKey objSubKey;
            string strVersion = "";
            string strFuncName = "GetOutlookVersion";

            try
            {
                string[] strOutlookKeys = { @"SOFTWARE\Microsoft\Office\10.0\Outlook", @"SOFTWARE\Microsoft\Office\11.0\Outlook", @"SOFTWARE\Microsoft\Office\12.0\Outlook", @"SOFTWARE\Microsoft\Office\14.0\Outlook", @"SOFTWARE\Microsoft\Office\15.0\Outlook", @"SOFTWARE\Microsoft\Office\16.0\Outlook" };
                foreach (string strKey in strOutlookKeys)
                {
                    // The keys are opened read-only and each one found is closed after the switch.
                    objSubKey = Registry.LocalMachine.OpenSubKey(strKey, false);
                    if (objSubKey != null)
                    {
                        // Any key added to the array also needs a case here; without one, finding
                        // that key leaves strVersion at the previous match.
                        switch (strKey)
                        {
                            case @"SOFTWARE\Microsoft\Office\10.0\Outlook":
                                strVersion = "10.0";
                                break;
                            case @"SOFTWARE\Microsoft\Office\11.0\Outlook":
                                strVersion = "11.0";
                                break;
                            case @"SOFTWARE\Microsoft\Office\12.0\Outlook":
                                strVersion = "12.0";
                                break;
                            case @"SOFTWARE\Microsoft\Office\14.0\Outlook":
                                strVersion = "14.0";
                                break;
                            case @"SOFTWARE\Microsoft\Office\15.0\Outlook":
                                strVersion = "15.0";
                                break;
                            case @"SOFTWARE\Microsoft\Office\16.0\Outlook":
                                strVersion = "16.0";
                                break;
                        }
                        objSubKey.Close();
                    }
                }
            }
            catch (Exception exp)
            {
                // An exception, such as a SecurityException while opening a key, stops the scan,
                // and the version found up to that point is returned.
                m_objLogFile.Error("MessageClass->" + strFuncName + ": " + exp.Message);
                m_objLogFile.Error("Stack Trace : " + exp.StackTrace);
            }
            return strVersion;
        }
        #endregion
    }

    /// <summary>
    /// Each property calls GetString again on every read, and nothing is cached in this class. All
    /// getters pass the same fixed culture name rather than the thread's UI culture, and each key
    /// is a string literal, so a renamed resource entry shows up only at run time.
    /// </summary>
    internal static class ResourceFile
    {
        #region "Member Variables"......
        /// <summary>
        /// Created once, when ResourceFile is first used, and pointed at the resource base name
        /// inside the executing assembly, which is the assembly that contains this class.
        /// </summary>
        internal static SYSLocalLibrary.ClassResourceManager ResourceStrManager = new SYSLocalLibrary.ClassResourceManager("MailMigrationWizard.LocalResource.mmwResource", System.Reflection.Assembly.GetExecutingAssembly());
        #endregion
        internal static string COMPANY_NAME
        {
            get
            {
                return ResourceStrManager.GetString("COMPANY_NAME", "en-US");
            }
        }

        internal static string APP_TITLE
        {
            get
            {
                return ResourceStrManager.GetString("APP_TITLE", "en-US");
            }
        }
        internal static string APP_VERSION
        {
            get
            {
                return ResourceStrManager.GetString("APP_VERSION", "en-US");
            }
        }
        internal static string NSF_FILTER
        {
            get
            {
                return ResourceStrManager.GetString("NSF_FILTER", "en-US");
            }
        }
       
        internal static string NSF_FILE_ALREADY_ADDED
        {
            get
            {
                return ResourceStrManager.GetString("NSF_FILE_ALREADY_ADDED", "en-US");
            }
        }
        internal static string ENTER_DOMINO_SERVR_IP
        {
            get
            {
                return ResourceStrManager.GetString("ENTER_DOMINO_SERVR_IP", "en-US");
            }
        }
        internal static string ENTER_PASSWORD
        {
            get
            {
                return ResourceStrManager.GetString("ENTER_PASSWORD", "en-US");
            }
        }
        internal static string ENTER_SEARCHING_TEXT
        {
            get
            {
                return ResourceStrManager.GetString("ENTER_SEARCHING_TEXT", "en-US");
            }
        }
        internal static string SELECT_NSF_FILE
        {
            get
            {
                return ResourceStrManager.GetString("SELECT_PST_FILE", "en-US");
            }
        }
        internal static string SELECT_PST_FILE
        {
            get
            {
                return ResourceStrManager.GetString("SELECT_PST_FILE", "en-US");
            }
        }
        internal static string LOTUS_NOTES_INVALID_CREDENTIALS
        {
            get
            {
                return ResourceStrManager.GetString("LOTUS_NOTES_INVALID_CREDENTIALS", "en-US");
            }
        }
        internal static string SELECT_DOMINO_MAILBOX
        {
            get
            {
                return ResourceStrManager.GetString("SELECT_DOMINO_MAILBOX", "en-US");
            }
        }
        internal static string INVALID_EMAIL_FILTER
        {
            get
            {
                return ResourceStrManager.GetString("INVALID_EMAIL_FILTER", "en-US");
            }
        }
        internal static string INVALID_CALENDAR_FILTER
        {
            get
            {
                return ResourceStrManager.GetString("INVALID_CALENDAR_FILTER", "en-US");
            }
        }
        internal static string INVALID_TASK_FILTER
        {
            get
            {
                return ResourceStrManager.GetString("INVALID_TASK_FILTER", "en-US");
            }
        }
        internal static string INVALID_JOURNAL_FILTER
        {
            get
            {
                return ResourceStrManager.GetString("INVALID_JOURNAL_FILTER", "en-US");
            }
        }
        internal static string INVALID_CONTACT_FILTER
        {
            get
            {
                return ResourceStrManager.GetString("INVALID_CONTACT_FILTER", "en-US");
            }
        }
        internal static string SELECT_ATLEAST_ONE_DUPLICATE_CONTACT
        {
            get
            {
                return ResourceStrManager.GetString("SELECT_ATLEAST_ONE_DUPLICATE_CONTACT", "en-US");
            }
        }
        internal static string INVALID_ADVANCE_SETTINGS
        {
            get
            {
                return ResourceStrManager.GetString("INVALID_ADVANCE_SETTINGS", "en-US");
            }
        }
        internal static string EXCH_ADMIN_CREDENTIAL_NOT_SUBMIT
        {
            get
            {
                return ResourceStrManager.GetString("EXCH_ADMIN_CREDENTIAL_NOT_SUBMIT", "en-US");
            }
        }
        internal static string ENTER_EXCHMAILBOX_TO_NSF
        {
            get
            {
                return ResourceStrManager.GetString("ENTER_EXCHMAILBOX_TO_NSF", "en-US");
            }
        }
        internal static string ENTER_OFFICE365_CRED_TO_NSF
        {
            get
            {
                return ResourceStrManager.GetString("ENTER_OFFICE365_CRED_TO_NSF", "en-US");
            }
        }
        internal static string ENTER_OFFICE365_USERID_TO_NSF
        {
            get
            {
                return ResourceStrManager.GetString("ENTER_OFFICE365_USERID_TO_NSF", "en-US");
            }
        }
        internal static string SELECT_VALID_DESTINATION_PATH
        {
            get
            {
                return ResourceStrManager.GetString("SELECT_VALID_DESTINATION_PATH", "en-US");
            }
        }
        internal static string ENTER_SPLIT_VALUE
        {
            get
            {
                return ResourceStrManager.GetString("ENTER_SPLIT_VALUE", "en-US");
            }
        }
        internal static string SELECT_ATLEAST_ONE_OPTION
        {
            get
            {
                return ResourceStrManager.GetString("SELECT_ATLEAST_ONE_OPTION", "en-US");
            }
        }
        internal static string SELECT_EMAIL_CATEGORY
        {
            get
            {
                return ResourceStrManager.GetString("SELECT_EMAIL_CATEGORY", "en-US");
            }
        }
        internal static string SELECT_CONTACT_CATEGORY
        {
            get
            {
                return ResourceStrManager.GetString("SELECT_CONTACT_CATEGORY", "en-US");
            }
        }
        internal static string SELECT_CALENDAR_CATEGORY
        {
            get
            {
                return ResourceStrManager.GetString("SELECT_CALENDAR_CATEGORY", "en-US");
            }
        }
        internal static string SELECT_JOURNAL_CATEGORY
        {
            get
            {
                return ResourceStrManager.GetString("SELECT_JOURNAL_CATEGORY", "en-US");
            }
        }
        internal static string SELECT_TASK_CATEGORY
        {
            get
            {
                return ResourceStrManager.GetString("SELECT_TASK_CATEGORY", "en-US");
            }
        }
        internal static string DESTINATION_HAVING_LOW_DISK_SPACE
        {
            get
            {
                return ResourceStrManager.GetString("DESTINATION_HAVING_LOW_DISK_SPACE", "en-US");
            }
        }
        internal static string DEMO_VERSION_LIMITATION
        {
            get
            {
                return ResourceStrManager.GetString("DEMO_VERSION_LIMITATION", "en-US");
            }
        }
        internal static string APP_NAME
        {
            get
            {
                return ResourceStrManager.GetString("APP_NAME", "en-US");
            }
        }
        internal static string MIGRATION_COMPLETED_SUCCESSFULLY
        {
            get
            {
                return ResourceStrManager.GetString("MIGRATION_COMPLETED_SUCCESSFULLY", "en-US");
            }
        }
        internal static string EXPORT_MORE_NSF_FILES
        {
            get
            {
                return ResourceStrManager.GetString("EXPORT_MORE_NSF_FILES", "en-US");
            }
        }
        internal static string UNABLE_TO_EXPORT_NSF_FILES
        {
            get
            {
                return ResourceStrManager.GetString("UNABLE_TO_EXPORT_NSF_FILES", "en-US");
            }
        }
        internal static string SELECT_SMTP_FORMAT
        {
            get
            {
                return ResourceStrManager.GetString("SELECT_SMTP_FORMAT", "en-US");
            }
        }
        internal static string ENTER_DOMAIN_NAME
        {
            get
            {
                return ResourceStrManager.GetString("ENTER_DOMAIN_NAME", "en-US");
            }
        }
        internal static string ENTER_VALID_DOMAIN_NAME
        {
            get
            {
                return ResourceStrManager.GetString("ENTER_VALID_DOMAIN_NAME", "en-US");
            }
        }
        internal static string SELECT_VALID_CSV_FILE
        {
            get
            {
                return ResourceStrManager.GetString("SELECT_VALID_CSV_FILE", "en-US");
            }
        }
        internal static string SELECT_FOLDER_FOR_MAPPING
        {
            get
            {
                return ResourceStrManager.GetString("SELECT_FOLDER_FOR_MAPPING", "en-US");
            }
        }
        internal static string ENTER_MAPPED_FOLDER
        {
            get
            {
                return ResourceStrManager.GetString("ENTER_MAPPED_FOLDER", "en-US");
            }
        }
        internal static string TEMP_FOLDER_NAME
        {
            get
            {
                return ResourceStrManager.GetString("TEMP_FOLDER_NAME", "en-US");
            }
        }
        internal static string NAMES_FILE_NOT_ADDED
        {
            get
            {
                return ResourceStrManager.GetString("NAMES_FILE_NOT_ADDED", "en-US");
            }
        }
        internal static string ENTER_INCLUDE_FOLDER_LIST
        {
            get
            {
                return ResourceStrManager.GetString("ENTER_INCLUDE_FOLDER_LIST", "en-US");
            }
        }
        internal static string CHECK_ADMIN_CREDENTIALS_AND_IP_ADD
        {
            get
            {
                return ResourceStrManager.GetString("CHECK_ADMIN_CREDENTIALS_AND_IP_ADD", "en-US");
            }
        }
        internal static string SELECT_EXCHANGE_VERSION
        {
            get
            {
                return ResourceStrManager.GetString("SELECT_EXCHANGE_VERSION", "en-US");
            }
        }
        internal static string ENTER_OFFICE365_ADMINID_PASS
        {
            get
            {
                return ResourceStrManager.GetString("ENTER_OFFICE365_ADMINID_PASS", "en-US");
            }
        }
        internal static string REPORT_SAVED_SUCCESSFULLY
        {
            get
            {
                return ResourceStrManager.GetString("REPORT_SAVED_SUCCESSFULLY", "en-US");
            }
        }
        internal static string STOP_EXPORTING_PROCESS
        {
            get
            {
                return ResourceStrManager.GetString("STOP_EXPORTING_PROCESS", "en-US");
            }
        }

        /// <summary>
        /// These three properties are declared public, but because the class is internal they can
        /// still be reached only from this assembly.
        /// </summary>
        public static string DEMO_INFO
        {
            get
            {
                return ResourceStrManager.GetString("DEMO_INFO", "en-US");
            }
        }

        public static string APP_NOT_ACTIVATED
        {
            get
            {
                return ResourceStrManager.GetString("APP_NOT_ACTIVATED", "en-US");
            }
        }

        public static string QUOTA_FULL
        {
            get
            {
                return ResourceStrManager.GetString("QUOTA_FULL", "en-US");
            }
        }
    }

    /// <summary>
    /// Attribute name strings, each equal to its own field name.
    /// </summary>
    internal static class RdrWriXMlAttributes
    {
        #region "Member Variables" ......
        internal static string Name = "Name";
        internal static string Extensions = "Extensions";
        internal static string Dll = "Dll";
        internal static string ClassName = "ClassName";
        internal static string Version = "Version";
        internal static string Visibility = "Visibility";
        internal static string Description = "Description";  
        #endregion
    }
    /// <summary>
    /// The values differ in case style: Office365 is mixed case while the others are all upper
    /// case, so any exact string comparison must use this text as written.
    /// </summary>
    public static class WriterNames
    {
        public static string PSTWriter = "PST";
        public static string EXCHANGEWriter = "EXCHANGE";
        public static string Office365Writer = "Office365";
        public static string MBOXWriter = "MBOX";
        public static string NSFWriter = "NSF";        
    }
    /// <summary>
    /// Its one value is a display-style name that contains a space, not a short key like the writer
    /// names or MessageClass.ReaderName.
    /// </summary>
    public static class ReaderNames
    {
        public static string PSTReader = "Microsoft Outlook";
    }
    #region "Global ExportInfo Class"
    /// <summary>
    /// Plain holder of one export's settings, with public fields and no validation; reference-type
    /// fields start null, and DominoClientPassword is kept as an ordinary managed string. Unlike
    /// FilterOptions, it is not marked serializable.
    /// </summary>
    public class ExportInfo
    {
        public string DestFilePath;
        public string DestFileNameWithOutExt;
        public string DestFolderPath;
        public string ShortFolderPath;
        public string WriterName;
        public ExportAS ExpAs;
        public bool SkipSystemFolder;
        public FilterOptions ExportFilterOptions;
        public bool IsReScanExport;
        public string DominoServerName;
        public string DominoClientPassword;        
    }
    #endregion
    #region "Global Filter Options Class"
    /// <summary>
    /// Marked serializable so that all of its public fields can go through the runtime's binary
    /// serialization. Each item type has a Selected flag, and every type except notes also has a
    /// DateFilter flag with a From/To pair. Dates that are never set hold DateTime.MinValue, so a
    /// range carries meaning only when its flag is true.
    /// </summary>
    [Serializable]
    public class FilterOptions
    {
        public bool MailSelected;
        public bool ContactSelected;
        public bool CalendarSelected;
        public bool TaskSelected;
        public bool JournalSelected;
        public bool ExcludeDeltedItems;
        public bool EmailDateFilter;
        public bool NoteSelected;
        public DateTime EmailFrom;
        public DateTime EmailTo;
        public bool CalendarDateFilter;
        public DateTime CalFrom;
        public DateTime CalTo;
        public bool TaskDateFilter;
        public DateTime TaskFrom;
        public DateTime TaskTo;
        public bool JournalDateFilter;
        public DateTime JournalFrom;
        public DateTime JournalTo;
        public bool ContactDateFilter;
        public DateTime ContactFrom;
        public DateTime ContactTo;     
    }
    #endregion
    /// <summary>
    /// Holds one process-wide writer that starts null; nothing in this class opens, flushes or
    /// disposes it, so the code that assigns it owns its lifetime.
    /// </summary>
    class MigrationSettings
    {
        public static StreamWriter m_objLicenseDetails = null;
    }
}
