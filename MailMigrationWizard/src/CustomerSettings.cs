/*
 * Holds the licence fields in one Settings object for the whole process. The object is read once
 * from CustomerSettings.json in the program folder when the class is first used, and SaveChanges
 * writes it back whole. The static properties only change that object in memory, so nothing
 * reaches the disk until SaveChanges is called. A missing, empty or unreadable file gives default
 * values instead of an exception, and a read failure is logged.
 */
using System;
using System.IO;
using Newtonsoft.Json;

namespace MailMigrationWizard
{
    /// <summary>
    /// The customer's licence settings, kept in a JSON file beside the program. The file exists
    /// only once SaveChanges has written it.
    /// </summary>
    public static class CustomerSettings
    {
        /// <summary>
        /// Must stay above m_settings because static initializers run in textual order, and Load
        /// logs through this logger when reading fails.
        /// </summary>
        public static log4net.ILog m_objLogFile = log4net.LogManager.GetLogger("CustomerSettings");

        private class Settings
        {
            public string ProductID = "1";
            public string ActivationCode = null;
            public long OrderID;
            public long OrderDetailsID;
            public long Certserialnumber;
            public string ValidateLicense = "";
        }

        private static Settings m_settings = Load();

        public static string SettingsJsonPath
        {
            get { return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "CustomerSettings.json"); }
        }

        public static string ProductID { get { return m_settings.ProductID; } }
        public static string ActivationCode { get { return m_settings.ActivationCode; } set { m_settings.ActivationCode = value; } }
        public static long OrderID { get { return m_settings.OrderID; } set { m_settings.OrderID = value; } }
        public static long OrderDetailsID { get { return m_settings.OrderDetailsID; } set { m_settings.OrderDetailsID = value; } }
        public static long Certserialnumber { get { return m_settings.Certserialnumber; } set { m_settings.Certserialnumber = value; } }
        public static string ValidateLicense { get { return m_settings.ValidateLicense; } }

        public static void SaveChanges()
        {
            // Serializes every Settings field, including ones with no setter here such as
            // ProductID, and replaces the file. A write failure is not caught and reaches the
            // caller.
            File.WriteAllText(SettingsJsonPath, JsonConvert.SerializeObject(m_settings, Formatting.Indented));
        }

        private static Settings Load()
        {
            try
            {
                if (File.Exists(SettingsJsonPath))
                    return JsonConvert.DeserializeObject<Settings>(File.ReadAllText(SettingsJsonPath)) ?? new Settings();
            }
            catch (Exception ex)
            {
                m_objLogFile.Error("CustomerSettings->Load()", ex);
            }
            return new Settings();
        }
    }
}
