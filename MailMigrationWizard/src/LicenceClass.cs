/*
 * Talks to a customer-management licensing client to validate an activation key, read licence
 * quota and activate a licence for a per-file consumption ID, and keeps a CSV report of licensed
 * files. Each online call gets a client from the factory for the production environment and the
 * product ID in CustomerSettings, sets the app token and activation key, and blocks on the async
 * result; exceptions are logged and turn into false or null. CreateLicenceDetailsReport must run
 * first: it sets File_Path, writes the header if the file is new, and loads existing File Replica
 * IDs into LicenceDetailsCSV, which AddLicenceDetailsReport checks before appending a row.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using SysTools.Web.CustomerManagement.Client;
using SysTools.Web.CustomerManagement.Client.Enums;
using SysTools.Web.CustomerManagement.Client.Factory;
using SysTools.Web.CustomerManagement.Client.Models;
using Environment = SysTools.Web.CustomerManagement.Client.Enums.Environment;

namespace MailMigrationWizard
{
    internal class LicenceClass
    {
        /// <summary>
        /// Prefix for log messages from the instance methods, set in the constructor; the static
        /// methods log with literal method names instead.
        /// </summary>
        private String CLASS_NAME;
        
        public static log4net.ILog m_objLogFile = log4net.LogManager.GetLogger("Licence Class");
        public static bool IsDemoVersion = false;
        public static bool m_IsOfflineActivated = false;
        /// <summary>
        /// Null until CreateLicenceDetailsReport sets it, and AddLicenceDetailsReport appends to
        /// whatever path it holds.
        /// </summary>
        public static string File_Path = null;
        public static StreamWriter m_objLicenseDetails = null;
        /// <summary>
        /// Keyed by the File Replica ID column of the report; only the keys are ever looked up, and
        /// every value is the same writer passed to ReadLicensedetailsFile.
        /// </summary>
        public static IDictionary<string, StreamWriter> LicenceDetailsCSV = null;
        /// <summary>
        /// Counts lines read across every call, and the header row is skipped only while this
        /// equals 1.
        /// </summary>
        public static int ISLinecnt = 0;
        public string AppToken = "YOUR_APP_TOKEN";
        
        /// <summary>
        /// Constructor.
        /// </summary>
        public LicenceClass()
        {
            CLASS_NAME = "Licence Class";
        }

        #region CHECK ACTIVATION KEY
        /// <summary>
        /// Check the licence key is valid or not.
        /// </summary>
        /// <param name="ActivationCode">activation key shared by user.</param>
        /// <returns>IsValid activation key or not.</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool CheckActivationKey(string ActivationCode)
        {
            try
            {
                ICRMClient client = CRMClientFactory.GetInstance(Environment.Production, long.Parse(CustomerSettings.ProductID));
                client.AppToken = AppToken;
                client.ActivationKey = ActivationCode;
                // Task.Run moves the blocking wait onto a thread-pool thread; a failure surfaces
                // as an AggregateException, caught below, so the caller sees false.
                bool licenseValidity = Task.Run(() => client.ValidateActivationKeyAsync().Result).Result;
                return licenseValidity;
            }
            catch (Exception ex)
            {
                m_objLogFile.Error(CLASS_NAME + "->" + "CheckActivationKey()", ex);
                return false;
            }
        }
        #endregion

        #region CHECK USER DETAILS
        /// <summary>
        /// Check quota details of the licence.
        /// </summary>
        /// <returns>quota details.</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public LicenseQuota CheckQuotaDetails()
        {
            LicenseQuota quotaDetails = null;
            try
            {
                // FetchQuota blocks on the quota request; if it throws, quotaDetails is still
                // null, so null is returned.
                quotaDetails = Task.Run( () => FetchQuota()).Result;
                
                return quotaDetails;
                
            }
            catch (Exception ex)
            {
                m_objLogFile.Error(CLASS_NAME + "->" + "CheckQuotaDetails()", ex);
                return quotaDetails;
            }
        }
        
        #endregion

        #region LICENCE VALIDATIONS
        /// <summary>
        /// Activates the licence for the given file replica.
        /// </summary>
        /// <returns> License Details.</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public LicenseValidity Validations(string FileReplica)
        {
            LicenseValidity Licensedata = null;
            try
            {
                ICRMClient client = CRMClientFactory.GetInstance(Environment.Production, long.Parse(CustomerSettings.ProductID));
                client.AppToken = AppToken;
                client.ActivationKey = CustomerSettings.ActivationCode;
                MachineLicense machine = new MachineLicense();
                // Lowercasing makes the ID sent for a replica the same regardless of letter case.
                machine.ConsumptionID = FileReplica.ToLower();
                // The domain type is set to Application before activation; its boolean result is
                // not checked.
                bool result = client.SetDomainType(DomainType.Application).Result;
                Licensedata = client.ActivateLicenseAsync(machine).Result;
                
                return Licensedata;
            }
            catch (Exception ex)
            {
                m_objLogFile.Error(CLASS_NAME + "->" + "Validations()", ex);
                return null;
            }
        }
        #endregion

        #region LICENCE-DETAILS-REPORT

        #region Create Licence details Report
        /// <summary>
        /// Create Report.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void CreateLicenceDetailsReport()
        {
            try
            {
                // The report lives in a workspace folder beside the running assembly, created on
                // first use.
                string directoryPath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + "\\workspace";

                if (!Directory.Exists(directoryPath))
                {
                    Directory.CreateDirectory(directoryPath);
                }
                LicenceClass.File_Path = directoryPath + "\\LicenseDetails_Report.csv";
                
                // The header is written only for a new file, so rows from earlier runs are kept.
                if (!File.Exists(File_Path))
                {
                    MigrationSettings.m_objLicenseDetails = new StreamWriter(File_Path);
                    //Heading rows added to the file

                    MigrationSettings.m_objLicenseDetails.WriteLine("File Name,File Replica ID,License Date_Time,Status");
                    MigrationSettings.m_objLicenseDetails.Flush();
                    MigrationSettings.m_objLicenseDetails.Close();
                }
                // Reloads the IDs already in the file; the writer passed along has been closed if
                // the file was just created.
                LicenceClass.ReadLicensedetailsFile(File_Path, MigrationSettings.m_objLicenseDetails);
            }
            catch(System.Exception ex)
            {
                m_objLogFile.Error("CreateLicenceDetailsReport()", ex);
            }
        }
        #endregion

        #region Add Licence details report
        /// <summary>
        /// Add Report.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void AddLicenceDetailsReport(Model.ExportLicenceReport m_ExportLicenceReport)
        {
            try
            {
                // Example: a status of "License Quota Full." or null is recorded as "Not Activated
                // ", and any other value, including an empty string, is recorded as "Activated".
                if(m_ExportLicenceReport.Status == "License Quota Full." || m_ExportLicenceReport.Status == null)
                {
                    
                    m_ExportLicenceReport.Status = "Not Activated ";
                    
                }
                else
                {
                    m_ExportLicenceReport.Status = "Activated";
                }

                // Fields are joined with commas in header order, without quoting, and the line
                // ends with a newline.
                string text = (m_ExportLicenceReport.FileName + "," + m_ExportLicenceReport.FileID + "," + m_ExportLicenceReport.Date + "," + m_ExportLicenceReport.Status + "," + System.Environment.NewLine);
                
                // The dictionary is not updated here, so only IDs present when the report was last
                // loaded are skipped; if the report was never created it is null and the exception
                // is logged.
                if (!LicenceClass.LicenceDetailsCSV.ContainsKey(m_ExportLicenceReport.FileID))
                {
                    System.IO.File.AppendAllText(File_Path, text);
                }
                
            }
            catch(System.Exception ex)
            {
                m_objLogFile.Error("AddLicenceDetailsReport()", ex);
            }
        }
        #endregion

        #region ReadLicensedetailsFile
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void ReadLicensedetailsFile(string CSVFilePath, StreamWriter m_objExportlisenseDetails)
        {
            try
            {
                // A new dictionary replaces any earlier one on each call.
                LicenceDetailsCSV = new Dictionary<string, StreamWriter>();

                string columnNames = CSVFilePath;
                IEnumerable<string> reader = System.IO.File.ReadLines(columnNames);

                foreach (string rows in reader)
                {
                    ISLinecnt++;
                    // Example: the row "a.pst,ID1,date,Activated," splits into five fields and
                    // adds key "ID1"; a repeated ID makes Add throw, and the catch below stops
                    // loading with the entries read so far kept.
                    string[] columns = rows.Split(',');

                    if (ISLinecnt == 1)
                    {
                        continue;
                    }
                    LicenceDetailsCSV.Add(columns[1].ToString(), m_objExportlisenseDetails);
                }
            }
            catch (System.Exception ex)
            {
                m_objLogFile.Error("ReadLicensedetailsFile()", ex);
            }
        }
        #endregion

        #endregion

        #region Fetch Quota
        [MethodImpl(MethodImplOptions.NoInlining)]
        private LicenseQuota FetchQuota()
        {
            // Same client setup as CheckActivationKey and Validations, using the stored activation
            // code.
            ICRMClient client = CRMClientFactory.GetInstance(Environment.Production, long.Parse(CustomerSettings.ProductID));
            client.AppToken = AppToken;
            client.ActivationKey = CustomerSettings.ActivationCode;
            // Blocks until the quota request finishes; exceptions propagate to CheckQuotaDetails.
            return client.GetQuotaAsync().Result;
        }
        #endregion
    }
    
}
