// Stand-in for the outside SysFramework library (not served by any registry): a small working
// replacement of the SysFramework.Tools calls the wizard makes - alerts and the About box on
// MessageBox, and the prerequisite check doing the checks its names say (file-system access,
// Lotus Notes installed, nlsxbe registered) and showing the result.
using System;
using System.IO;
using System.Text;
using System.Windows.Forms;
using Microsoft.Win32;

namespace SysFramework.Tools
{
    public enum Choice
    {
        OK,
        YesNo
    }

    public enum IconType
    {
        Information,
        Question,
        Error,
        ERROR,
        STOP
    }

    /// <summary>
    /// Which checks CheckPrerequisite32BitProcess runs.
    /// </summary>
    public class Requisite
    {
        public bool AccessToFileSystem { get; set; }
        public bool LotusNotes { get; set; }
        public bool NLSXBE { get; set; }
    }

    public static class SysUtil
    {
        public static DialogResult ShowAlert(string p_strTitle, string p_strMessage)
        {
            return ShowAlert(p_strTitle, p_strMessage, Choice.OK, IconType.Information);
        }

        public static DialogResult ShowAlert(string p_strTitle, string p_strMessage, Choice p_choice, IconType p_icon)
        {
            MessageBoxButtons buttons = p_choice == Choice.YesNo ? MessageBoxButtons.YesNo : MessageBoxButtons.OK;
            return MessageBox.Show(p_strMessage, p_strTitle, buttons, ToIcon(p_icon));
        }

        public static void ShowAboutUs(string p_strCompany, string p_strAppName, string p_strVersion, string p_strUrl)
        {
            string text = p_strAppName + Environment.NewLine + "Version " + p_strVersion + Environment.NewLine +
                "Copyright (c) " + DateTime.Now.Year + " " + p_strCompany + Environment.NewLine + p_strUrl;
            MessageBox.Show(text, "About " + p_strAppName, MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        /// <summary>
        /// Runs the checks the requisite asks for, shows one result dialog and returns whether all
        /// of them passed.
        /// </summary>
        public static bool CheckPrerequisite32BitProcess(Requisite p_requisite)
        {
            StringBuilder result = new StringBuilder();
            bool allPassed = true;
            if (p_requisite.AccessToFileSystem)
                allPassed &= Report(result, "Access to file system", HasFileSystemAccess());
            if (p_requisite.LotusNotes)
                allPassed &= Report(result, "Lotus Notes installed", IsNotesInstalled());
            if (p_requisite.NLSXBE)
                allPassed &= Report(result, "nlsxbe.dll registered", IsNlsxbeRegistered());
            MessageBox.Show(result.ToString(), "Check Pre-requisite", MessageBoxButtons.OK,
                allPassed ? MessageBoxIcon.Information : MessageBoxIcon.Warning);
            return allPassed;
        }

        private static bool Report(StringBuilder p_result, string p_strCheck, bool p_passed)
        {
            p_result.AppendLine(p_strCheck + ": " + (p_passed ? "OK" : "Not found"));
            return p_passed;
        }

        private static bool HasFileSystemAccess()
        {
            try
            {
                string probe = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, Guid.NewGuid().ToString("N") + ".tmp");
                File.WriteAllText(probe, "");
                File.Delete(probe);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        private static bool IsNotesInstalled()
        {
            return OpenKey(Registry.LocalMachine, @"SOFTWARE\Lotus\Notes") || OpenKey(Registry.ClassesRoot, "Lotus.NotesSession");
        }

        /// <summary>
        /// The Notes session class is registered when its CLSID's in-process server is nlsxbe.dll.
        /// </summary>
        private static bool IsNlsxbeRegistered()
        {
            try
            {
                using (RegistryKey clsidKey = Registry.ClassesRoot.OpenSubKey(@"Lotus.NotesSession\CLSID"))
                {
                    string clsid = clsidKey == null ? null : clsidKey.GetValue("") as string;
                    if (string.IsNullOrEmpty(clsid))
                        return false;
                    using (RegistryKey server = Registry.ClassesRoot.OpenSubKey(@"CLSID\" + clsid + @"\InprocServer32"))
                    {
                        string path = server == null ? null : server.GetValue("") as string;
                        return path != null && path.EndsWith("nlsxbe.dll", StringComparison.OrdinalIgnoreCase);
                    }
                }
            }
            catch (Exception)
            {
                return false;
            }
        }

        private static bool OpenKey(RegistryKey p_root, string p_strName)
        {
            try
            {
                using (RegistryKey key = p_root.OpenSubKey(p_strName))
                    return key != null;
            }
            catch (Exception)
            {
                return false;
            }
        }

        private static MessageBoxIcon ToIcon(IconType p_icon)
        {
            switch (p_icon)
            {
                case IconType.Question: return MessageBoxIcon.Question;
                case IconType.Error:
                case IconType.ERROR: return MessageBoxIcon.Error;
                case IconType.STOP: return MessageBoxIcon.Stop;
                default: return MessageBoxIcon.Information;
            }
        }
    }
}
