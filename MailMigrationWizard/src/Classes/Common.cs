using System;
using System.IdentityModel.Tokens.Jwt;
using System.IO;
using System.Security.Claims;
using SysTools.Web.CustomerManagement.Client.Models;

namespace MailMigrationWizard.Classes
{
    /// <summary>
    /// State shared by the main window and the activation dialog: the activation mode picked in
    /// the dialog, the licence quota and the folders the licence files are kept in.
    /// </summary>
    public static class Common
    {
        public static log4net.ILog m_objLogFile = log4net.LogManager.GetLogger("Common");

        public static bool OnlineActivation = false;
        public static bool OfflineActivation = false;

        /// <summary>
        /// Allocated licence quota; zero means the demo.
        /// </summary>
        public static long Quota = 0L;

        /// <summary>
        /// Unsigned token naming this product and machine, made by GenerateToken.
        /// </summary>
        public static string Token = null;

        /// <summary>
        /// Folder of the program's executables.
        /// </summary>
        public static string LauncherEXEPath
        {
            get { return AppDomain.CurrentDomain.BaseDirectory; }
        }

        /// <summary>
        /// Folder of the licence database; callers append the file name directly.
        /// </summary>
        public static string DatabaseFolderPath
        {
            get
            {
                string folder = AppDomain.CurrentDomain.BaseDirectory;
                return folder.EndsWith(Path.DirectorySeparatorChar.ToString()) ? folder : folder + Path.DirectorySeparatorChar;
            }
        }

        public static void GenerateToken()
        {
            try
            {
                JwtSecurityToken token = new JwtSecurityToken(claims: new[]
                {
                    new Claim("productId", CustomerSettings.ProductID),
                    new Claim("machine", System.Environment.MachineName)
                });
                Token = new JwtSecurityTokenHandler().WriteToken(token);
            }
            catch (Exception ex)
            {
                m_objLogFile.Error("Common->GenerateToken()", ex);
            }
        }

        /// <summary>
        /// Asks the licence server for the quota; no answer leaves a quota of zero.
        /// </summary>
        public static void CheckQuotaLimit()
        {
            LicenseQuota quota = new LicenceClass().CheckQuotaDetails();
            Quota = quota == null ? 0L : quota.Quota;
        }
    }
}
