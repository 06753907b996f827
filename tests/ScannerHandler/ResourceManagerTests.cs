/*
 * Runs ResourceManager on a generated input XML. Each job starts a shell script that appends
 * "start" and "end" lines with its argument to a log. The test then reads the log to see the order
 * and overlap of the jobs. xUnit makes a new instance per test, so each test gets its own folder,
 * script and log, which Dispose removes.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using ScannerHandler;
using Xunit;

namespace Tests.ScannerHandlerTests
{
    public class ResourceManagerTests : IDisposable
    {
        private readonly string m_dir = Path.Combine(Path.GetTempPath(), "sh_" + Guid.NewGuid().ToString("N"));
        private readonly string m_log;
        private readonly string m_script;

        public ResourceManagerTests()
        {
            Directory.CreateDirectory(m_dir);
            m_log = Path.Combine(m_dir, "runs.txt");
            m_script = Path.Combine(m_dir, "job.sh");
            // The started program: writes when it starts and ends, with the argument it got.
            File.WriteAllText(m_script, "#!/bin/sh\necho \"start $1\" >> '" + m_log + "'\nsleep 0.5\necho \"end $1\" >> '" + m_log + "'\n");
            // The script is started directly, so it needs the execute bit.
            Process.Start("chmod", "+x " + m_script).WaitForExit();
        }

        public void Dispose() => Directory.Delete(m_dir, true);

        // With no ExeToStart the program for each job is read from the console lines given.
        private string[] Run(string corecount, string entries, int jobs, string exeToStart = "", string console = "")
        {
            string xml = Path.Combine(m_dir, "input.xml");
            // The password attribute holds an escaped quote, so the logs show whether p"w reaches
            // the program unchanged.
            File.WriteAllText(xml, "<Inputs><process Corecount=\"" + corecount + "\" ExeToStart=\"" + exeToStart + "\" /><MailClient password=\"p&quot;w\" />" + entries + "</Inputs>");
            // Each job without ExeToStart reads its program path from the next line of this input.
            Console.SetIn(new StringReader(console));
            var manager = new ResourceManager();
            manager.Init(xml);
            manager.EnqueueJobs(xml);
            // Waits up to 100 × 100 ms until there are two log lines per job; the extra 300 ms
            // lets any further start show up in the result.
            for (int i = 0; i < 100 && (!File.Exists(m_log) || File.ReadAllLines(m_log).Length < 2 * jobs); i++) Thread.Sleep(100);
            Thread.Sleep(300);
            return File.ReadAllLines(m_log);
        }

        [Fact]
        public void OneCoreRunsQueuedJobsOfExeToStartOneAfterAnotherAndSkipsBrokenEntry()
        {
            // The Bad entry has no ProductionFilename and never runs, so only two jobs are
            // awaited.
            string[] runs = Run("1", "<entry Name=\"B1\" Csv=\"a.csv\" ProductionFilename=\"a.pst\" /><entry Name=\"Bad\" Csv=\"c.csv\" /><entry Name=\"B2\" Csv=\"b.csv\" ProductionFilename=\"b.pst\" />", 2, m_script);

            // Strict start/end alternation shows that one core never overlaps jobs; the script
            // sleeps half a second between its two lines.
            Assert.Equal(new[]
            {
                "start a.csv,a.pst,p\"w,B1,True ", "end a.csv,a.pst,p\"w,B1,True ",
                "start b.csv,b.pst,p\"w,B2,True ", "end b.csv,b.pst,p\"w,B2,True ",
            }, runs);
        }

        [Fact]
        public void CorecountTwoRunsTwoJobsAtOnce()
        {
            string[] runs = Run("2", "<entry Name=\"B1\" Csv=\"a.csv\" ProductionFilename=\"a.pst\" /><entry Name=\"B2\" Csv=\"b.csv\" ProductionFilename=\"b.pst\" />", 2, "", m_script + "\n" + m_script + "\n");

            Assert.Equal(4, runs.Length);
            // With two cores both jobs start before either one ends.
            Assert.StartsWith("start", runs[0]);
            Assert.StartsWith("start", runs[1]);
        }

        [Fact]
        public void JobWhoseProgramFailsToStartFreesItsCoreAndRunsLater()
        {
            // The first console line names a missing program, so three lines feed two jobs; the
            // log shows B1 runs once a later line supplies a program, still ahead of B2.
            string[] runs = Run("1", "<entry Name=\"B1\" Csv=\"a.csv\" ProductionFilename=\"a.pst\" /><entry Name=\"B2\" Csv=\"b.csv\" ProductionFilename=\"b.pst\" />", 2, "", Path.Combine(m_dir, "missing") + "\n" + m_script + "\n" + m_script + "\n");

            Assert.Equal(new[] { "start a.csv,a.pst,p\"w,B1,True ", "end a.csv,a.pst,p\"w,B1,True ", "start b.csv,b.pst,p\"w,B2,True ", "end b.csv,b.pst,p\"w,B2,True " }, runs);
        }
    }
}
