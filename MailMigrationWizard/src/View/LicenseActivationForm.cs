using MailMigrationWizard.Classes;
using MailMigrationWizard.Properties;
using Microsoft.IdentityModel.Tokens;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using SysFramework;
using SysFramework.Tools;
using SysLicensGeneration;
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Diagnostics;
using System.Drawing;
using System.IdentityModel.Tokens.Jwt;
using System.IO;
using System.Linq;
using System.Management;
using System.Net;
using System.Net.NetworkInformation;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Windows.Forms;

namespace MailMigrationWizard.View
{
    /// <summary>
    /// Modal-style WinForms dialog; its layout is built in InitializeComponent at the end of the
    /// class and its event handlers are attached there.
    /// </summary>
    public class LicenseActivationForm : System.Windows.Forms.Form
    {
        /// <summary>
        /// Log Object
        /// </summary>        
        public static log4net.ILog m_objLogFile = log4net.LogManager.GetLogger("LicenseActivationForm");

        /// <summary>
        /// Database manager to handle database operations
        /// </summary>
        private DatabaseManager m_databaseManager = null;

        /// <summary>
        /// String var to store Main exe name
        /// </summary>
        string m_mainExeName = null;

        /// <summary>
        /// String var to store Main exe path
        /// </summary>
        string m_mainExePath = null;

        /// <summary>
        /// Stores UUID of the machine
        /// </summary>
        private string m_UinqueID = null;

        /// <summary>
        /// Stores Product Name by reading from the Config file
        /// </summary>
        private string m_productName = null;

        /// <summary>
        /// Stores Product Version by reading from the resources
        /// </summary>
        private string m_productVersion = null;

        /// <summary>
        /// Stores Main EXE MD5
        /// </summary>
        private string m_md5ofMainExe = null;

        /// <summary>
        /// Stores Launcher EXE MD5
        /// </summary>
        private string m_md5ofLauncherExe = null;

        /// <summary>
        /// Stores Launcher EXE Path
        /// </summary>
        private string m_launcherExePath = null;

        /// <summary>
        /// Stores Launcher EXE Name
        /// </summary>
        private string m_launcherExeName = null;

        /// <summary>
        /// Raised only after an offline license file is accepted; being static, it stays readable
        /// by other code after the form is closed and disposed.
        /// </summary>
        public static bool IsOfflineActivated = false;

        public static bool IsOnlineActivated = false;
        /// <summary>
        /// Starts true and is cleared only inside the queued success callback of the online path,
        /// just before Close, so that LicenseActivationForm_FormClosed skips the demo-mode warning.
        /// </summary>
        private bool FormCloseWithoutActivationCode = true;
        public static string DemoText = string.Empty;

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.GroupBox grp_txtActivation;
        private System.Windows.Forms.TextBox txt_ActivationCode;
        private System.Windows.Forms.Button btn_ValidateCode;
        private System.Windows.Forms.Button CloseBtn;
        private System.Windows.Forms.LinkLabel linkLabel;
        private System.Windows.Forms.RadioButton rdbtnOnlineActivation;
        internal System.Windows.Forms.RadioButton rdbtnOfflineActivation;
        private System.Windows.Forms.Panel panel1;
        internal System.Windows.Forms.Button btnBrowse;
        internal System.Windows.Forms.TextBox txtBoxLicPath;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label IntroText;

        /// <summary>
        /// Setting the online radio button to checked changes it from its default, so
        /// rdbtnOnlineActivation_CheckedChanged runs here and Common starts in online mode.
        /// OfflineActivationHelper then prepares the database record and the MD5 fields that
        /// UpdateDemotoFull compares later; its returned product type is not used by the
        /// constructor.
        /// </summary>
        public LicenseActivationForm()
        {
            InitializeComponent();
            rdbtnOnlineActivation.Checked = true;
            OfflineActivationHelper();
        }

        /// <summary>
        /// Reads ActivationCode as a JWT and pulls the productId, orderId, orderDetailsId and
        /// certserialnumber claims by type, taking the first match of each. The code is accepted
        /// only when productId equals CustomerSettings.ProductID; the other three claims are then
        /// converted to Int64 and saved. A missing numeric claim gives null, which Convert.ToInt64
        /// turns into 0, while a non-numeric one throws. A token that cannot be read, or that reads
        /// as something other than a JwtSecurityToken, ends in the catch and yields false.
        /// </summary>
        private bool ValidateProductID(string ActivationCode)
        {
            IEnumerable<System.Security.Claims.Claim> claims = null;
            try
            {
                var handler = new JwtSecurityTokenHandler();

                var jsonToken = handler.ReadToken(ActivationCode);
                var tokenS = jsonToken as JwtSecurityToken;
                claims = tokenS.Claims;
                string productId = tokenS.Claims.Where(c => c.Type == "productId").Select(c => c.Value).FirstOrDefault();
                string orderId = tokenS.Claims.Where(c => c.Type == "orderId").Select(c => c.Value).FirstOrDefault();
                string orderDetailsId = tokenS.Claims.Where(c => c.Type == "orderDetailsId").Select(c => c.Value).FirstOrDefault();
                string certserialnumber = tokenS.Claims.Where(c => c.Type == "certserialnumber").Select(c => c.Value).FirstOrDefault();
                {
                    // Only a token issued for this product id gets its order details written into
                    // CustomerSettings.
                    if (CustomerSettings.ProductID == productId)
                    {
                        CustomerSettings.OrderID = Convert.ToInt64(orderId);
                        CustomerSettings.OrderDetailsID = Convert.ToInt64(orderDetailsId);
                        CustomerSettings.Certserialnumber = Convert.ToInt64(certserialnumber);
                        CustomerSettings.SaveChanges();
                        return true;
                    }
                    else
                    {
                        // The alert is queued on the current thread's dispatcher, so it shows
                        // after this method has returned rather than inline.
                        System.Windows.Threading.Dispatcher.CurrentDispatcher.BeginInvoke(
                        System.Windows.Threading.DispatcherPriority.Normal, new Action(() =>
                        {
                            DialogResult dr = SysUtil.ShowAlert(MessageClass.strAppName, "Invalid Activation Code.", Choice.OK, IconType.Information);
                        }));
                        return false;
                    }
                }
            }
            catch (Exception ToE)
            {
                // Every parse or conversion failure is treated the same as a wrong product id.
                return false;
            }
        }

        /// <summary>
        /// On Click Event Handler of ValidateCode Button
        /// </summary>
        /// <param name="sender">Default Parameter</param>
        /// <param name="e">Default Parameter</param>
        private void btn_ValidateCode_Click(object sender, EventArgs e)
        {

            // Handles the Validate button. The outer try logs anything the inner blocks let
            // escape, so a click never throws out of the handler.
            try
            {
                // These flags are set by the two radio-button handlers; exactly one of them is
                // true after either handler has run.
                if (Common.OnlineActivation)
                {
                    // An empty box stops the online path before any parsing; whitespace-only text
                    // passes this test and is trimmed to an empty string below.
                    if (string.IsNullOrEmpty(txt_ActivationCode.Text))
                    {
                        DialogResult dr = SysUtil.ShowAlert(MessageClass.strAppName, "Please enter activation code.", Choice.OK, IconType.Information);
                        txt_ActivationCode.Text = "";
                        return;
                    }

                    string activationCode = txt_ActivationCode.Text.Trim();

                    // A successful check has already saved the order fields to CustomerSettings
                    // before the connection test and the key check below run.
                    if (!(ValidateProductID(activationCode)))
                    {
                        DialogResult dr = SysUtil.ShowAlert(MessageClass.strAppName, "Invalid Activation Code.", Choice.OK, IconType.Information);
                        txt_ActivationCode.Text = "";
                        return;
                    }

                    try
                    {
                        string sUrl = CustomerSettings.ValidateLicense + activationCode;
                        using (WebClient webclient = new WebClient())
                        {
                            try
                            {
                                // The connection is tested only after the token's product id has
                                // matched; without a connection, the user is alerted synchronously
                                // and the pasted text is left in place.
                                if (CheckForInternetConnection())
                                {
                                    LicenceClass _clsLicense = new LicenceClass();
                                    // LicenceClass.CheckActivationKey alone decides between the
                                    // success and failure branches; the claim check above only
                                    // gates whether it is called.
                                    bool validateFlag = _clsLicense.CheckActivationKey(activationCode);
                                    if(validateFlag == true)
                                    {
                                        // Storing the code is what later keeps
                                        // LicenseActivationForm_FormClosed from showing the demo
                                        // warning, even if the form is closed by other means.
                                        CustomerSettings.ActivationCode = activationCode;
                                        // The alert, the flag change and Close run together in one
                                        // queued callback, so the form closes only after the user
                                        // has dismissed the success message.
                                        System.Windows.Threading.Dispatcher.CurrentDispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, new Action(() =>
                                        {
                                            SysUtil.ShowAlert(MessageClass.strAppName, "License Activated Successfully.", Choice.OK, IconType.Information);
                                            FormCloseWithoutActivationCode = false;
                                            this.Close();
                                        }));
                                    }
                                    else
                                    {
                                        System.Windows.Threading.Dispatcher.CurrentDispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, new Action(() =>
                                        {
                                            SysUtil.ShowAlert(MessageClass.strAppName, "Invalid Activation Code.", Choice.OK, IconType.Information);
                                            txt_ActivationCode.Text = null;
                                        }));
                                    }


                                }
                                else
                                {
                                    SysUtil.ShowAlert(MessageClass.strAppName, "Internet connection is not available", Choice.OK, IconType.Information);
                                    return;
                                }
                            }

                            catch (Exception resultException)
                            {
                                // Any exception from the connection test or the key check is
                                // reported to the user as an invalid code and logged with its
                                // stack trace.
                                System.Windows.Threading.Dispatcher.CurrentDispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, new Action(() =>
                                                                                                                                    {
                                                                                                                                        SysUtil.ShowAlert(MessageClass.strAppName, "Invalid Activation Code.", Choice.OK, IconType.Information);
                                                                                                                                        txt_ActivationCode.Text = null;
                                                                                                                                    }));
                                m_objLogFile.Error("LicenseActivation->result exception: " + resultException);
                                m_objLogFile.Error("Stack Trace: " + resultException.StackTrace);
                            }
                        }
                    }

                    #region Catch

                    catch (Exception validateException)
                    {
                        m_objLogFile.Error("LicenseActivation->ValidateCode: " + validateException);
                        m_objLogFile.Error("Stack Trace: " + validateException.StackTrace);
                    }

                    #endregion
                }
                else if (Common.OfflineActivation)
                {
                    try
                    {
                        // The path comes from btnBrowse_Click or from typing, and it is used as
                        // is.
                        string strLicensePath = txtBoxLicPath.Text;
                        if (!string.IsNullOrEmpty(strLicensePath))
                        {
                            // string.EndsWith here is case-sensitive, so for example
                            // "C:\keys\a.lic" fails this test and the user is told the file is
                            // invalid.
                            if (strLicensePath.EndsWith(".Lic"))
                            {
                                string strFileName = Path.GetFileName(strLicensePath);
                                string strNewPath = Path.Combine(Application.StartupPath, strFileName);

                                // SysLicenseUtil.GetLicenseStatus takes no path, so the file is
                                // first copied into the startup folder, overwriting any file of
                                // the same name there.
                                System.IO.File.Copy(strLicensePath, strNewPath, true);

                                LicenseStatus licenseStatus = SysLicenseUtil.GetLicenseStatus();
                                // Every outcome except Licensed deletes the copied file, and every
                                // other *.Lic file in the startup folder, through
                                // DeleteLicenseFile. Most outcomes also clear the path box.
                                // ResetTimeDetected deletes without any alert and keeps the path
                                // text. Invalid and ExpiredVersion show the same "License
                                // expired." message as Expired.
                                switch (licenseStatus)
                                {
                                    case LicenseStatus.Demo:
                                        SysUtil.ShowAlert(MessageClass.strAppName, "This is demo version license.");
                                        DeleteLicenseFile(strNewPath);
                                        txtBoxLicPath.Text = string.Empty;
                                        break;
                                    case LicenseStatus.Expired:
                                        SysUtil.ShowAlert(MessageClass.strAppName, "License expired.");
                                        DeleteLicenseFile(strNewPath);
                                        txtBoxLicPath.Text = string.Empty;
                                        break;
                                    case LicenseStatus.Licensed:
                                        // Both sides have spaces replaced by underscores before
                                        // comparing. For example, a Product Brand of "A B" and a
                                        // Product Name of "C" give "A_B_C", which matches a
                                        // license product name of "A B C". The comparison is exact
                                        // and case-sensitive, and a missing config key throws into
                                        // the catch below.
                                        string licenseProductName = SysLicenseUtil.GetProductName().Replace(" ", "_");
                                        string productName = ConfigurationManager.AppSettings["Product Brand"].Replace(" ", "_") + "_" + ConfigurationManager.AppSettings["Product Name"].Replace(" ", "_");
                                        if (licenseProductName.Equals(productName))
                                        {
                                            SysUtil.ShowAlert(MessageClass.strAppName, "License Activated Successfully.", Choice.OK, IconType.Information);
                                            // Writes the fixed code "100" and the FULL product
                                            // type into the database. The license file stays in
                                            // the startup folder, and the .pcf file is removed
                                            // afterwards.
                                            UpdateDemotoFull("100");
                                            Close();
                                            DeletePCFFile();
                                            LicenceClass.m_IsOfflineActivated = true;
                                            IsOfflineActivated = true;
                                        }
                                        else
                                        {
                                            SysUtil.ShowAlert(MessageClass.strAppName, "Invalid license file.");
                                            DeleteLicenseFile(strNewPath);
                                            txtBoxLicPath.Text = string.Empty;
                                        }
                                        break;
                                    case LicenseStatus.Invalid:
                                        SysUtil.ShowAlert(MessageClass.strAppName, "License expired.");
                                        DeleteLicenseFile(strNewPath);
                                        txtBoxLicPath.Text = string.Empty;
                                        break;
                                    case LicenseStatus.InvalidLicense:
                                        SysUtil.ShowAlert(MessageClass.strAppName, "Invalid license file.");
                                        DeleteLicenseFile(strNewPath);
                                        txtBoxLicPath.Text = string.Empty;
                                        break;
                                    case LicenseStatus.ExpiredVersion:
                                        SysUtil.ShowAlert(MessageClass.strAppName, "License expired.");
                                        DeleteLicenseFile(strNewPath);
                                        txtBoxLicPath.Text = string.Empty;
                                        break;
                                    case LicenseStatus.UpdateLicenseFile:
                                        SysUtil.ShowAlert(MessageClass.strAppName, "Unable to update license file.");
                                        DeleteLicenseFile(strNewPath);
                                        txtBoxLicPath.Text = string.Empty;
                                        break;
                                    case LicenseStatus.ResetTimeDetected:
                                        DeleteLicenseFile(strNewPath);
                                        break;
                                }
                            }
                            else
                            {
                                SysUtil.ShowAlert(MessageClass.strAppName, "Invalid license file.");
                            }
                        }
                        else
                        {
                            SysUtil.ShowAlert(MessageClass.strAppName, "Please select license file");
                        }
                    }

                    #region Catch

                    catch (Exception tRes)
                    {
                        // A copy or status failure is only logged here; the user sees no alert for
                        // it.
                        m_objLogFile.Error("LicenseActivation->OfflineMode: " + tRes);
                        m_objLogFile.Error("Stack Trace: " + tRes.StackTrace);
                    }

                    #endregion
                }
            }

            #region Catch

            catch (Exception tException)
            {
                m_objLogFile.Error("LicenseActivation->ValidateCode: " + tException);
                m_objLogFile.Error("Stack Trace: " + tException.StackTrace);
            }

            #endregion
        }

        /// <summary>
        /// Deletes the given file and then every top-level *.Lic file in the startup folder, so no
        /// license file from an earlier attempt is left behind. The first failure is logged and
        /// stops the remaining deletions.
        /// </summary>
        void DeleteLicenseFile(string p_LicensePath)
        {
            try
            {
                File.Delete(p_LicensePath);
                string[] files = Directory.GetFiles(Application.StartupPath, "*.Lic", SearchOption.TopDirectoryOnly);
                foreach (var item in files)
                {
                    File.Delete(item);
                }
            }
            catch (Exception e)
            {
                m_objLogFile.Error("\n DeleteLicenseFile" + e.Message);
            }
        }
        /// <summary>
        /// Check if internet connection available or not
        /// </summary>
        /// <returns>bool</returns>
        public bool CheckForInternetConnection()
        {
            // Returns true if either probe succeeds. The first probe opens an HTTP stream to a
            // public site and closes it at once. If that throws, the fallback sends one ICMP ping
            // with a 32-byte buffer and a 1000 ms timeout. A ping that completes with a
            // non-success status returns false without logging; only a ping exception is logged.
            bool result = false;
            try
            {
                using (var client = new WebClient())
                using (client.OpenRead("http://www.google.com"))
                {
                    result = true;
                    return result;
                }
            }
            catch (Exception ex)
            {
                try
                {
                    Ping myPing = new Ping();
                    String host = "google.com";
                    byte[] buffer = new byte[32];
                    int timeout = 1000;
                    PingOptions pingOptions = new PingOptions();
                    PingReply reply = myPing.Send(host, timeout, buffer, pingOptions);
                    if (reply.Status == IPStatus.Success)
                    {
                        result = true;
                        return result;
                    }
                }
                catch (Exception eBox)
                {
                    result = false;
                    m_objLogFile.Error("CheckForInternetConnection", eBox);
                }
            }
            return result;
        }

        /// <summary>
        /// Event handler for Close button
        /// </summary>
        /// <param name="sender">Default Parameter</param>
        /// <param name="e">Default Parameter</param>
        private void CloseBtn_Click(object sender, EventArgs e)
        {
            // Closing here leaves FormCloseWithoutActivationCode set, so the demo-mode warning
            // appears unless an activation code or the offline flag is already stored.
            this.Close();
        }

        private void linkLabel_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            Process.Start("http://www.support-portal.example/live-support/");
        }

        private void LicenseActivationForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Warns only when no online activation code is stored and
            // LicenceClass.m_IsOfflineActivated is false. Any exception is swallowed so that
            // closing always completes.
            if (FormCloseWithoutActivationCode)
            {
                try
                {
                    if (string.IsNullOrEmpty(CustomerSettings.ActivationCode) && LicenceClass.m_IsOfflineActivated == false)
                    {
                        DialogResult result = SysUtil.ShowAlert(MessageClass.strAppName, "Application will be running in Demo version mode.", Choice.OK, IconType.Information);
                    }
                }
                catch (Exception)
                { }
            }
        }

        /// <summary>
        /// To calculate MD5 of main EXE
        /// </summary>
        /// <param name="p_exePath">Stores EXE Path</param>
        /// <returns>EXE MD5</returns>
        private string CalculateMD5(string p_exePath)
        {
            // Hashes the whole file with MD5 and writes each byte as two lowercase hex digits,
            // giving 32 characters; for example, byte 0x0A becomes "0a". The result is compared as
            // text against the stored MDOME and MDOLE values, so the format must stay the same.
            StringBuilder sb = null;
            try
            {
                FileStream fs = new FileStream(p_exePath, FileMode.Open, FileAccess.Read);

                MD5 md5 = new MD5CryptoServiceProvider();
                byte[] array = md5.ComputeHash(fs);

                fs.Close();

                sb = new StringBuilder();
                for (int i = 0; i < array.Length; i++)
                {
                    sb.Append(array[i].ToString("x2"));
                }
            }
            catch (Exception e)
            {
                m_objLogFile.Error("CalculateMD5", e);
            }
            return sb.ToString();
        }

        /// <summary>
        /// To get the UUID of the current machine
        /// </summary>
        /// <returns>Unique ID</returns>
        private string GetUUID()
        {
            // Queries WMI's Win32_ComputerSystemProduct class and takes the UUID of the first
            // instance only. Returns an empty string when there is no instance or when the query
            // fails, and that failure is logged.
            string UUID = string.Empty;
            try
            {
                string serialNumber = null;

                ManagementClass win32Class = new ManagementClass("Win32_ComputerSystemProduct");
                ManagementObjectCollection manageobjCol = win32Class.GetInstances();

                foreach (ManagementObject obj in manageobjCol)
                {
                    UUID = obj.Properties["UUID"].Value.ToString();
                    break;
                }
            }
            catch (Exception e)
            {
                m_objLogFile.Error("GetUUID", e);
            }
            return UUID;
        }

        /// <summary>
        /// Updates a single column of the record keyed "21" in p_tableName. Failures are logged,
        /// and whether the update succeeded is not reported back, unlike the direct UpdateRecord
        /// calls in UpdateDemotoFull.
        /// </summary>
        private void UpdateTargetRecord(string p_tableName, string p_ColumnName, string p_ColumValue)
        {
            try
            {
                string[] lColumnName = { p_ColumnName };
                string[] lColumValue = { p_ColumValue };
                m_databaseManager.UpdateRecord(p_tableName, lColumnName, lColumValue, "21");
            }
            catch (Exception e)
            {
                m_objLogFile.Error("UpdateTargetRecord", e);
            }
        }

        /// <summary>
        /// This is to handle offline activation
        /// </summary>
        /// <returns></returns>
        public string OfflineActivationHelper()
        {
            // Both names come from the same ProductExeName setting, so the main and launcher paths
            // and their MD5 hashes are identical.
            try
            {
                m_mainExeName = ConfigurationManager.AppSettings["ProductExeName"];
                m_launcherExeName = ConfigurationManager.AppSettings["ProductExeName"];

                m_mainExePath = Path.Combine(Common.LauncherEXEPath , m_mainExeName);
                m_launcherExePath = Path.Combine(Common.LauncherEXEPath , m_launcherExeName);

                m_md5ofMainExe = CalculateMD5(m_mainExePath);
                m_md5ofLauncherExe = CalculateMD5(m_launcherExePath);
                m_productName = m_mainExeName;

                m_productVersion = ResourceFile.APP_VERSION;
                m_UinqueID = GetUUID();

                // This is the only place m_databaseManager is created; UpdateTargetRecord and
                // UpdateDemotoFull depend on this method having reached this line.
                m_databaseManager = new DatabaseManager();

                string[] files = System.IO.Directory.GetFiles(Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location), "*Lic", SearchOption.TopDirectoryOnly);

                // Read table data
                string productName = m_databaseManager.GetRecord(Common.DatabaseFolderPath + @"GPLS.db", "TB4", "PN", "21");
                // Every record read here uses key "21" in GPLS.db under Common.DatabaseFolderPath,
                // the same key the update helpers write to.
                string productVersion = m_databaseManager.GetRecord(Common.DatabaseFolderPath + @"GPLS.db", "TB7", "PV", "21");
                string installDate = m_databaseManager.GetRecord(Common.DatabaseFolderPath + @"GPLS.db", "TB10", "ID", "21");
                string UID = m_databaseManager.GetRecord(Common.DatabaseFolderPath + @"GPLS.db", "TB12", "MID", "21");
                string md5ofMainExe = m_databaseManager.GetRecord(Common.DatabaseFolderPath + @"GPLS.db", "TB17", "MDOME", "21");
                string md5ofLaucherExe = m_databaseManager.GetRecord(Common.DatabaseFolderPath + @"GPLS.db", "TB20", "MDOLE", "21");
                string productType = m_databaseManager.GetRecord(Common.DatabaseFolderPath + @"GPLS.db", "TB23", "PTYPE", "21");
                string productActivationCode = m_databaseManager.GetRecord(Common.DatabaseFolderPath + @"GPLS.db", "TB28", "PCTCDE", "21");
                bool boolvalue = false;

                // The record is seeded when any of the first seven fields is empty or when the
                // activation code is empty, so it is left alone only if all eight are present.
                // Once seeded or activated, every field is present, so later constructions leave
                // the record and its install date unchanged.
                if (!(!string.IsNullOrEmpty(productName) &&
                    !string.IsNullOrEmpty(productVersion) &&
                    !string.IsNullOrEmpty(installDate) &&
                    !string.IsNullOrEmpty(UID) &&
                    !string.IsNullOrEmpty(md5ofMainExe) &&
                    !string.IsNullOrEmpty(md5ofLaucherExe) &&
                    !string.IsNullOrEmpty(productType)) ||
                   string.IsNullOrEmpty(productActivationCode))
                {
                    // All values except the two MD5 hashes are encrypted with StringCipher under
                    // the same key, which Decrypt below and UpdateDemotoFull also use; the hashes
                    // are stored as plain hex.
                    UpdateTargetRecord("TB4", "PN", StringCipher.Encrypt(m_productName, "654321"));
                    UpdateTargetRecord("TB7", "PV", StringCipher.Encrypt(m_productVersion, "654321"));
                    UpdateTargetRecord("TB10", "ID", StringCipher.Encrypt(Convert.ToString(DateTime.Now), "654321"));
                    UpdateTargetRecord("TB12", "MID", StringCipher.Encrypt(m_UinqueID, "654321"));
                    UpdateTargetRecord("TB17", "MDOME", m_md5ofMainExe);
                    UpdateTargetRecord("TB20", "MDOLE", m_md5ofLauncherExe);
                    UpdateTargetRecord("TB23", "PTYPE", StringCipher.Encrypt("DEMO", "654321"));
                    UpdateTargetRecord("TB28", "PCTCDE", StringCipher.Encrypt("SYS-0123-345", "654321"));

                    boolvalue = true;
                }
                // The product type is read again after any seeding, so it returns "DEMO" for a
                // fresh record or the value UpdateDemotoFull wrote. It returns an empty string on
                // any exception.
                productType = m_databaseManager.GetRecord(Common.DatabaseFolderPath + @"GPLS.db", "TB23", "PTYPE", "21");
                string strTempProductType = StringCipher.Decrypt(productType, "654321");
                return strTempProductType;
            }
            catch (Exception e)
            {
                m_objLogFile.Error("OfflineActivationHelper", e);
                return string.Empty;
            }
        }
        //Online Activation Button Event
        private void rdbtnOnlineActivation_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                // CheckedChanged fires on both the button being checked and the one being
                // unchecked; this guard makes only the newly selected button act.
                if (rdbtnOnlineActivation.Checked == true)
                {
                    // Hides the license-file panel and shows the code box and support link, then
                    // points Common at the online path that btn_ValidateCode_Click follows.
                    panel1.Visible = false;
                    Common.OnlineActivation = true;
                    Common.OfflineActivation = false;
                    grp_txtActivation.Visible = true;
                    txt_ActivationCode.Visible = true;
                    linkLabel.Visible = true;
                    grp_txtActivation.Text = "Paste Activation Code here.";

                }
            }

            #region Catch
            catch (Exception eBox)
            {
                m_objLogFile.Error("\n Activation failed = Error = " + eBox.Message);
            }
            #endregion
        }

        //Offline Activation Button Event
        private void rdbtnOfflineActivation_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                if (rdbtnOfflineActivation.Checked == true)
                {
                    // The intro text is rebuilt from the Product Brand and Product Name settings
                    // each time the offline option is chosen, replacing the text set at design
                    // time.
                    IntroText.Text = "Thanks for selecting " + ConfigurationManager.AppSettings["Product Brand"] + " " + ConfigurationManager.AppSettings["Product Name"] + ". " + Environment.NewLine + "You are currently using the evaluation version of the product which" + Environment.NewLine + "has limited functionalities.";
                    panel1.Visible = true;
                    Common.OnlineActivation = false;
                    Common.OfflineActivation = true;
                    grp_txtActivation.Visible = false;
                    txt_ActivationCode.Visible = false;
                    linkLabel.Visible = false;
                }
            }

            #region Catch
            catch (Exception eBox)
            {
                m_objLogFile.Error("\n Activation failed = Error = " + eBox.Message);
            }
            #endregion
        }

        //Browse Button Event
        private void btnBrowse_Click(object sender, EventArgs e)
        {
            try
            {
                // Allows a single *.Lic file to be picked. If the dialog is cancelled, FileName on
                // this new dialog is empty, so the path box is cleared and validation then asks
                // the user to select a file.
                OpenFileDialog dlg = new OpenFileDialog();
                dlg.Filter = "License File (*.Lic)|*.Lic";
                dlg.Multiselect = false;
                dlg.ShowDialog();
                txtBoxLicPath.Text = dlg.FileName;
            }
            #region catch
            catch (Exception eBox)
            {
                m_objLogFile.Error("btnBrowse_Click", eBox);
            }
            #endregion
        }

        /// <summary>
        /// This is the handler InitializeComponent attaches to linkLabel; it opens the support page
        /// through the shell's default browser.
        /// </summary>
        private void linkLabel_LinkClicked_1(object sender, LinkLabelLinkClickedEventArgs e)
        {
            Process.Start("http://www.support-portal.example/live-support/");
        }

        /// <summary>
        /// Writes p_ActCode, encrypted, as the activation code and the encrypted "FULL" value as
        /// the product type in two separate updates. It then reads the stored MD5 values and
        /// compares them with the hashes computed at construction. It depends on m_databaseManager
        /// and the MD5 fields set by OfflineActivationHelper. Errors are logged, not rethrown.
        /// </summary>
        internal void UpdateDemotoFull(string p_ActCode)
        {
            bool UpdateActCode = false;
            bool UpdateProductType = false;
            try
            {
                string[] lColumnName = { "PCTCDE" };
                string EncodeActCode = StringCipher.Encrypt(p_ActCode, "654321");
                string[] lColvalue = { EncodeActCode };
                UpdateActCode = m_databaseManager.UpdateRecord("TB28", lColumnName, lColvalue, "21");
                
                string EncodePType = StringCipher.Encrypt("FULL", "654321");
                string[] lColumnName1 = { "PTYPE" };
                string[] lColvalue1 = { EncodePType };
                UpdateProductType = m_databaseManager.UpdateRecord("TB23", lColumnName1, lColvalue1, "21");

                string mainExeMD5 = m_databaseManager.GetRecord(Common.DatabaseFolderPath + @"GPLS.db", "TB17", "MDOME", "21");
                string LauncherExeMD5 = m_databaseManager.GetRecord(Common.DatabaseFolderPath + @"GPLS.db", "TB20", "MDOLE", "21");
                if (UpdateActCode && UpdateProductType && mainExeMD5 == m_md5ofMainExe && LauncherExeMD5 == m_md5ofLauncherExe)
                {
                }
            }

            #region Catch
            catch (Exception eBox)
            {
                m_objLogFile.Error("\n UpdateDemotoFull" + eBox.Message);
            }
            #endregion
        }

        public void DeletePCFFile()
        {
            try
            {
                // Looks for CustomerDetails.pcf beside the executing assembly, not in
                // Application.StartupPath, and deletes it only when it exists. Errors are logged.
                if (File.Exists(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + "\\CustomerDetails.pcf"))
                    File.Delete(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + "\\CustomerDetails.pcf");
            }
            #region Catch
            catch (Exception eBox)
            {
                m_objLogFile.Error("\n DeletePCFFile" + eBox.Message);
            }
            #endregion
        }

        /// <summary>
        /// Releases the designer component container before the base form's own disposal.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds and positions the controls and attaches every event handler used above. Of the
        /// two link handlers, only linkLabel_LinkClicked_1 is attached, and FormClosed is wired to
        /// LicenseActivationForm_FormClosed.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LicenseActivationForm));
            this.grp_txtActivation = new System.Windows.Forms.GroupBox();
            this.txt_ActivationCode = new System.Windows.Forms.TextBox();
            this.btn_ValidateCode = new System.Windows.Forms.Button();
            this.CloseBtn = new System.Windows.Forms.Button();
            this.linkLabel = new System.Windows.Forms.LinkLabel();
            this.rdbtnOnlineActivation = new System.Windows.Forms.RadioButton();
            this.rdbtnOfflineActivation = new System.Windows.Forms.RadioButton();
            this.panel1 = new System.Windows.Forms.Panel();
            this.btnBrowse = new System.Windows.Forms.Button();
            this.txtBoxLicPath = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.IntroText = new System.Windows.Forms.Label();
            this.grp_txtActivation.SuspendLayout();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // grp_txtActivation
            // 
            this.grp_txtActivation.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.grp_txtActivation.Controls.Add(this.txt_ActivationCode);
            this.grp_txtActivation.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.grp_txtActivation.Font = new System.Drawing.Font("Segoe UI Semibold", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.grp_txtActivation.Location = new System.Drawing.Point(48, 60);
            this.grp_txtActivation.Margin = new System.Windows.Forms.Padding(4);
            this.grp_txtActivation.Name = "grp_txtActivation";
            this.grp_txtActivation.Padding = new System.Windows.Forms.Padding(4);
            this.grp_txtActivation.Size = new System.Drawing.Size(530, 208);
            this.grp_txtActivation.TabIndex = 4;
            this.grp_txtActivation.TabStop = false;
            this.grp_txtActivation.Text = "Paste Activation Code here";
            // 
            // txt_ActivationCode
            // 
            this.txt_ActivationCode.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.txt_ActivationCode.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txt_ActivationCode.HideSelection = false;
            this.txt_ActivationCode.Location = new System.Drawing.Point(19, 31);
            this.txt_ActivationCode.Margin = new System.Windows.Forms.Padding(4);
            this.txt_ActivationCode.Multiline = true;
            this.txt_ActivationCode.Name = "txt_ActivationCode";
            this.txt_ActivationCode.Size = new System.Drawing.Size(503, 169);
            this.txt_ActivationCode.TabIndex = 0;
            // 
            // btn_ValidateCode
            // 
            this.btn_ValidateCode.BackColor = System.Drawing.Color.White;
            this.btn_ValidateCode.Font = new System.Drawing.Font("Segoe UI Semibold", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btn_ValidateCode.ForeColor = System.Drawing.Color.MidnightBlue;
            this.btn_ValidateCode.Location = new System.Drawing.Point(105, 301);
            this.btn_ValidateCode.Margin = new System.Windows.Forms.Padding(4);
            this.btn_ValidateCode.Name = "btn_ValidateCode";
            this.btn_ValidateCode.Size = new System.Drawing.Size(139, 47);
            this.btn_ValidateCode.TabIndex = 5;
            this.btn_ValidateCode.Text = "Validate";
            this.btn_ValidateCode.UseVisualStyleBackColor = false;
            this.btn_ValidateCode.Click += new System.EventHandler(this.btn_ValidateCode_Click);
            // 
            // CloseBtn
            // 
            this.CloseBtn.BackColor = System.Drawing.Color.White;
            this.CloseBtn.Font = new System.Drawing.Font("Segoe UI Semibold", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.CloseBtn.ForeColor = System.Drawing.Color.MidnightBlue;
            this.CloseBtn.Location = new System.Drawing.Point(338, 301);
            this.CloseBtn.Margin = new System.Windows.Forms.Padding(4);
            this.CloseBtn.Name = "CloseBtn";
            this.CloseBtn.Size = new System.Drawing.Size(139, 47);
            this.CloseBtn.TabIndex = 6;
            this.CloseBtn.Text = "Close";
            this.CloseBtn.UseVisualStyleBackColor = false;
            this.CloseBtn.Click += new System.EventHandler(this.CloseBtn_Click);
            // 
            // linkLabel
            // 
            this.linkLabel.ActiveLinkColor = System.Drawing.Color.SaddleBrown;
            this.linkLabel.AutoSize = true;
            this.linkLabel.BackColor = System.Drawing.Color.Transparent;
            this.linkLabel.Font = new System.Drawing.Font("Segoe UI Symbol", 11.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.linkLabel.LinkArea = new System.Windows.Forms.LinkArea(15, 7);
            this.linkLabel.Location = new System.Drawing.Point(68, 272);
            this.linkLabel.Name = "linkLabel";
            this.linkLabel.Size = new System.Drawing.Size(462, 25);
            this.linkLabel.TabIndex = 8;
            this.linkLabel.TabStop = true;
            this.linkLabel.Text = "Please contact Support if you have not received Activation Code.";
            this.linkLabel.UseCompatibleTextRendering = true;
            this.linkLabel.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabel_LinkClicked_1);
            // 
            // rdbtnOnlineActivation
            // 
            this.rdbtnOnlineActivation.AutoSize = true;
            this.rdbtnOnlineActivation.BackColor = System.Drawing.SystemColors.GradientInactiveCaption;
            this.rdbtnOnlineActivation.BackgroundImage = global::MailMigrationWizard.Properties.Resources.panelBack;
            this.rdbtnOnlineActivation.Location = new System.Drawing.Point(105, 24);
            this.rdbtnOnlineActivation.Name = "rdbtnOnlineActivation";
            this.rdbtnOnlineActivation.Size = new System.Drawing.Size(105, 17);
            this.rdbtnOnlineActivation.TabIndex = 9;
            this.rdbtnOnlineActivation.TabStop = true;
            this.rdbtnOnlineActivation.Text = "Online Activation";
            this.rdbtnOnlineActivation.UseVisualStyleBackColor = false;
            this.rdbtnOnlineActivation.CheckedChanged += new System.EventHandler(this.rdbtnOnlineActivation_CheckedChanged);
            // 
            // rdbtnOfflineActivation
            // 
            this.rdbtnOfflineActivation.AutoSize = true;
            this.rdbtnOfflineActivation.BackColor = System.Drawing.SystemColors.GradientInactiveCaption;
            this.rdbtnOfflineActivation.BackgroundImage = global::MailMigrationWizard.Properties.Resources.panelBack;
            this.rdbtnOfflineActivation.Location = new System.Drawing.Point(372, 24);
            this.rdbtnOfflineActivation.Name = "rdbtnOfflineActivation";
            this.rdbtnOfflineActivation.Size = new System.Drawing.Size(105, 17);
            this.rdbtnOfflineActivation.TabIndex = 10;
            this.rdbtnOfflineActivation.TabStop = true;
            this.rdbtnOfflineActivation.Text = "Offline Activation";
            this.rdbtnOfflineActivation.UseVisualStyleBackColor = false;
            this.rdbtnOfflineActivation.CheckedChanged += new System.EventHandler(this.rdbtnOfflineActivation_CheckedChanged);
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.Color.Transparent;
            this.panel1.Controls.Add(this.btnBrowse);
            this.panel1.Controls.Add(this.txtBoxLicPath);
            this.panel1.Controls.Add(this.label1);
            this.panel1.Controls.Add(this.IntroText);
            this.panel1.Location = new System.Drawing.Point(48, 104);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(511, 154);
            this.panel1.TabIndex = 11;
            // 
            // btnBrowse
            // 
            this.btnBrowse.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnBrowse.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnBrowse.Location = new System.Drawing.Point(379, 114);
            this.btnBrowse.Name = "btnBrowse";
            this.btnBrowse.Size = new System.Drawing.Size(73, 23);
            this.btnBrowse.TabIndex = 13;
            this.btnBrowse.Text = "Browse";
            this.btnBrowse.UseVisualStyleBackColor = true;
            this.btnBrowse.Click += new System.EventHandler(this.btnBrowse_Click);
            // 
            // txtBoxLicPath
            // 
            this.txtBoxLicPath.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtBoxLicPath.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtBoxLicPath.Location = new System.Drawing.Point(8, 114);
            this.txtBoxLicPath.Name = "txtBoxLicPath";
            this.txtBoxLicPath.Size = new System.Drawing.Size(352, 23);
            this.txtBoxLicPath.TabIndex = 12;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("Segoe UI", 11F);
            this.label1.Location = new System.Drawing.Point(3, 74);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(155, 20);
            this.label1.TabIndex = 11;
            this.label1.Text = "Select the license file: ";
            // 
            // IntroText
            // 
            this.IntroText.AutoSize = true;
            this.IntroText.Font = new System.Drawing.Font("Segoe UI", 11F);
            this.IntroText.Location = new System.Drawing.Point(4, 0);
            this.IntroText.Name = "IntroText";
            this.IntroText.Size = new System.Drawing.Size(448, 60);
            this.IntroText.TabIndex = 10;
            this.IntroText.Text = "Thanks for selecting Fabrikam Export Notes\r\nYou are currently using the evaluation version of the product which\r\nhas limited functionalities.\r\n";
            // 
            // LicenseActivationForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.GradientActiveCaption;
            this.BackgroundImage = global::MailMigrationWizard.Properties.Resources.panelBack;
            this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.ClientSize = new System.Drawing.Size(608, 369);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.rdbtnOfflineActivation);
            this.Controls.Add(this.rdbtnOnlineActivation);
            this.Controls.Add(this.linkLabel);
            this.Controls.Add(this.CloseBtn);
            this.Controls.Add(this.btn_ValidateCode);
            this.Controls.Add(this.grp_txtActivation);
            this.Font = new System.Drawing.Font("Microsoft Sans Serif", 7.8F);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "LicenseActivationForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Fabrikam Outlook to Notes";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.LicenseActivationForm_FormClosed);
            this.grp_txtActivation.ResumeLayout(false);
            this.grp_txtActivation.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
