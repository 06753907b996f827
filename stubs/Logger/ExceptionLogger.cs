// Stand-in for the outside Logger library (not served by any registry): a small working
// replacement that appends each call, with a time stamp, to a log file named after the logger
// in the system's temp folder.
using System;
using System.IO;

namespace Logger
{
    public class ExceptionLogger
    {
        private static readonly object s_lock = new object();

        private readonly string m_LogFilePath;

        public ExceptionLogger(string name)
        {
            foreach (char c in Path.GetInvalidFileNameChars()) name = name.Replace(c, '_');
            m_LogFilePath = Path.Combine(Path.GetTempPath(), name + ".log");
        }

        public void LogError(string className, string methodName, Exception ex)
        {
            Write("ERROR", className + " " + methodName + " " + ex);
        }

        public void LogError(string className, string methodName, string message)
        {
            Write("ERROR", className + " " + methodName + " " + message);
        }

        public void LogError(string className, string methodName, string message, Exception ex)
        {
            Write("ERROR", className + " " + methodName + " " + message + " " + ex);
        }

        public void LogInformation(string message)
        {
            Write("INFO", message);
        }

        private void Write(string level, string text)
        {
            lock (s_lock)
            {
                File.AppendAllText(m_LogFilePath, DateTime.Now.ToString("s") + " " + level + " " + text + Environment.NewLine);
            }
        }
    }
}
