/*
 * Reads an XML input path from the console, sets up the ResourceManager from that first file, then
 * queues the file's entries and keeps reading more paths, queuing each one, until "Exit" is typed.
 */
using Logger;
using System;

namespace ScannerHandler
{
    class Program
    {
        internal static ExceptionLogger _object_LogFile;
        static void Main(string[] args)
        {
            ResourceManager ExecutionManager;
            Console.WriteLine("\n\n");
            Console.WriteLine("------------------ PrinoVex Mail Migration Wizard -------------------------");
            Console.WriteLine("__________________________________________________________________________");
            Console.WriteLine("\n\n-- Enter Input data file. \n\n\t(The xml file is required with the scanning input details.)");
            Console.WriteLine("\n-- Enter 'Exit' to close");



            try
            {
                string inputFile = "";

                inputFile = Console.ReadLine();
                if (inputFile.ToUpper().Equals("EXIT")) return;
                ExecutionManager = new ResourceManager();
                // Init runs only once, so the core count and program path come from the first
                // file; later files only add jobs.
                ExecutionManager.Init(inputFile);
                do
                {

                    ExecutionManager.EnqueueJobs(inputFile);
                    inputFile = Console.ReadLine();
                } while (!inputFile.ToUpper().Equals("EXIT"));
            }
            catch (Exception ex)
            {
                _object_LogFile.LogError("Main", " -- EnqueueJobs --> ", ex);
            }
        }
        /// <summary>
        /// The static constructor creates the shared logger before Main runs, so every class can
        /// log through Program._object_LogFile.
        /// </summary>
        static Program()
        {
            _object_LogFile = new ExceptionLogger("NSF_To_PST Main()");
        }
    }
}
