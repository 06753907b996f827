/*
 * Checks that the reader program, run under Mono from a temporary folder, copies the
 * Interop.Domino.dll of the version registered under Lotus.NotesSession\CurVer, or the one in the
 * Default folder when no version is registered. RunInFolder builds the folder and sets the
 * registry value for the run. It puts the user's value back afterwards.
 */
using System;
using System.Diagnostics;
using System.IO;
using Microsoft.Win32;
using Xunit;

namespace Tests.LotusNotesInteropReaderTests
{
    /// <summary>
    /// Shares a collection with the writer tests because both change the same machine-wide registry
    /// key, so they must not run at the same time.
    /// </summary>
    [Collection("NotesRegistry")]
    public class InteropCopyTests
    {
        private static string RunInFolder(string registeredVersion)
        {
            string dir = Path.Combine(Path.GetTempPath(), "li_" + Guid.NewGuid().ToString("N"));
            // Each copy holds its own folder name as text, so the copied file shows which one was
            // picked; both 6.5 and 6.53 exist, so getting 6.53 shows the whole version is matched.
            foreach (string version in new[] { "Default", "6.5", "6.53", "7.0" })
            {
                Directory.CreateDirectory(Path.Combine(dir, "Assembly", version));
                File.WriteAllText(Path.Combine(dir, "Assembly", version, "Interop.Domino.dll"), version);
            }
            string exe = Path.Combine(dir, "LotusNotesInteropReader.exe");
            File.Copy(System.Reflection.Assembly.Load("LotusNotesInteropReader").Location, exe);

            // The user's value is saved before the key is removed and is restored in the finally
            // block.
            object userVersion = Registry.GetValue(@"HKEY_CLASSES_ROOT\Lotus.NotesSession\CurVer", "", null);
            Registry.ClassesRoot.DeleteSubKeyTree(@"Lotus.NotesSession\CurVer", false);
            if (registeredVersion != null)
                using (RegistryKey key = Registry.ClassesRoot.CreateSubKey(@"Lotus.NotesSession\CurVer"))
                    key.SetValue("", registeredVersion);
            try
            {
                var start = new ProcessStartInfo("mono", "\"" + exe + "\"") { UseShellExecute = false };
                // MONO_IOMAP=all lets the Windows-style paths that the program builds resolve
                // under Mono.
                start.EnvironmentVariables["MONO_IOMAP"] = "all";
                using (Process process = Process.Start(start)) process.WaitForExit();
                return File.ReadAllText(Path.Combine(dir, "Interop.Domino.dll"));
            }
            finally
            {
                Registry.ClassesRoot.DeleteSubKeyTree(@"Lotus.NotesSession\CurVer", false);
                if (userVersion != null) Registry.SetValue(@"HKEY_CLASSES_ROOT\Lotus.NotesSession\CurVer", "", userVersion);
                Directory.Delete(dir, true);
            }
        }

        [Fact]
        public void CopiesTheLibraryOfTheRegisteredVersionElseDefault()
        {
            // "Lotus.NotesSession.6.53" selects folder 6.53; with no key at all the program falls
            // back to Default.
            Assert.Equal("6.53", RunInFolder("Lotus.NotesSession.6.53"));
            Assert.Equal("Default", RunInFolder(null));
        }
    }
}
