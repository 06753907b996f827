/*
 * Runs one external program per XML "entry", each pinned to a single CPU core, with no more
 * running at once than there are cores. Init reads the core count and program path and builds the
 * core list and job queue, so it must run before EnqueueJobs. EnqueueJobs parses the entries and
 * AddJob queues each one as a Job; ProcessJob then starts one job on the first free core while
 * holding a lock on the queue. When a process exits, its Job frees the core and raises
 * OnJobCompleted, which calls ProcessJob again, so each finished process starts at most one
 * waiting job.
 */
using Logger;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml;
using System.Xml.Linq;

namespace ScannerHandler
{
    public class ResourceManager
    {
        /// <summary>
        /// Values read from the "process" element; a CoreNumber of 0 makes Init fall back to
        /// Environment.ProcessorCount.
        /// </summary>
        public class Metainfo
        {
            public int CoreNumber;
            public string application;

            public Metainfo()
            {
                CoreNumber = 0;
                application = string.Empty;
            }
        }
        /// <summary>
        /// Arguments for one child process; ProcessXml never sets _merge, so it stays true for
        /// every entry.
        /// </summary>
        public class NodeEntry
        {
            public string _string_csv;
            public string _string_batch;
            public string _string_pst_name;
            public bool _merge;
            public string _password;

            public NodeEntry()
            {
                _string_csv = string.Empty;
                _string_batch = string.Empty;
                _string_pst_name = string.Empty;
                _merge = true;
                _password = string.Empty;
            }
        }
        public enum JobStatus
        {
            Init,

            Processing,

            Completed
        }
        /// <summary>
        /// Number is a zero-based index used as the bit position in the affinity mask; IsBusy is
        /// the only record of whether the core is occupied.
        /// </summary>
        public class CPUCore
        {
            public int Number { get; }

            public bool IsBusy { get; set; }

            public CPUCore(int Number)
            {
                this.Number = Number;
                this.IsBusy = false;
            }
        }

        public delegate void JobCompletedEventHandler(Job Sender);

        public delegate void JobStartedEventHandler(Job Sender);


        /// <summary>
        /// One child-process run whose Status moves from Init to Processing to Completed; it holds
        /// the core from Execute until its process exits.
        /// </summary>
        public class Job
        {

            private string _CLASS_NAME;

            public string Name { get; }
            public NodeEntry NodeEntry;
            public DateTime StartedOn { get; private set; }
            public DateTime CompletedOn { get; private set; }
            public JobStatus Status;

            public Process AssociatedProcess;
            public CPUCore CPUCore;
            public string ExeToStart;

            public event JobCompletedEventHandler OnJobCompleted;

            public event JobStartedEventHandler OnJobStarted;




            public Job(string Name)
            {
                this._CLASS_NAME = " Job ";
                this.Name = Name;
                this.NodeEntry = new NodeEntry();
                this.Status = JobStatus.Init;
            }




            /// <summary>
            /// Returns whether the process started; one that did not start gives its core back.
            /// </summary>
            public bool Execute(CPUCore ToExecuteOnCPUCore)
            {
                string exePath = null;
                bool started = false;
                try
                {
                    // The core is marked busy before the process starts; if starting fails the
                    // exception is logged and the core is freed again.
                    this.CPUCore = ToExecuteOnCPUCore;
                    this.CPUCore.IsBusy = true;
                    this.AssociatedProcess = new Process();

                    // The program to run is the "ExeToStart" attribute; only when that is empty is
                    // it asked for per job.
                    exePath = this.ExeToStart;
                    if (string.IsNullOrEmpty(exePath))
                    {
                        Console.WriteLine("-- Enter the Process to start");
                        exePath = Console.ReadLine();
                    }

                    // All five values are joined by commas inside one pair of quotes, so the child
                    // gets a single argument; for csv "a.csv", pst "out.pst", password "p", batch
                    // "B1" and merge true it is "a.csv,out.pst,p,B1,True " with a space before the
                    // closing quote.
                    this.AssociatedProcess.StartInfo = new ProcessStartInfo(exePath, "\"" + EscapeArgument(this.NodeEntry._string_csv) + "," + EscapeArgument(this.NodeEntry._string_pst_name) + "," + EscapeArgument(this.NodeEntry._password) + "," + EscapeArgument(this.NodeEntry._string_batch) + "," + this.NodeEntry._merge.ToString() + " \"");

                    // Exited is raised only when EnableRaisingEvents is true, and that event is
                    // what frees the core and starts the next job.
                    this.AssociatedProcess.EnableRaisingEvents = true;
                    this.AssociatedProcess.Exited += AssociatedProcess_Exited;




                    started = this.AssociatedProcess.Start();
                    // The affinity mask can only be set on a running process, so it follows Start;
                    // core 2 gives 1L << 2 = 4, which binds the process to logical processor 2.
                    this.AssociatedProcess.ProcessorAffinity = (IntPtr)(1L << this.CPUCore.Number);



                    this.Status = JobStatus.Processing;

                    this.StartedOn = DateTime.Now;





                    Console.WriteLine("\nJob Started {0}", this.Name);

                    this.OnJobStarted?.Invoke(this);
                }

                catch (Exception ex)
                {
                    // The core is freed only if Start did not succeed; after a successful start,
                    // the Exited handler frees it.
                    if (!started) this.CPUCore.IsBusy = false;
                    Program._object_LogFile.LogError(_CLASS_NAME, " -- Execute --> ", ex);
                }
                return started;
            }




            /// <summary>
            /// Backslashes just before a quote are doubled and the quote itself is escaped,
            /// following the Windows command-line quoting rules, so a\"b becomes a\\\"b; null or
            /// empty values are returned unchanged and become empty text in the concatenation.
            /// </summary>
            private static string EscapeArgument(string value)
            {
                if (string.IsNullOrEmpty(value)) return value;
                return Regex.Replace(value, "(\\\\*)\"", "$1$1\\\"");
            }




            /// <summary>
            /// Runs on a thread-pool thread, not the console thread; ProcessJob locks the queue
            /// against AddJob.
            /// </summary>
            private void AssociatedProcess_Exited(object sender, EventArgs e)
            {
                try
                {
                    this.Status = JobStatus.Completed;
                    this.CompletedOn = DateTime.Now;
                    // The core is freed before OnJobCompleted is raised, so the ProcessJob call
                    // that the event chains can find this core free.
                    this.CPUCore.IsBusy = false;
                    this.AssociatedProcess.Dispose();

                    Console.WriteLine("Job Completed {0}", this.Name);
                    this.OnJobCompleted?.Invoke(this);
                }

                catch (Exception ex)
                {
                    Program._object_LogFile.LogError(_CLASS_NAME, " -- AssociatedProcess_Exited --> ", ex);
                }
            }
        }




        private string _CLASS_NAME;

        ObservableCollection<int> Cores;




        /// <summary>
        /// One CPUCore per core, with list index equal to Number; Init fills it.
        /// </summary>
        List<CPUCore> CPUResources;

        /// <summary>
        /// Jobs waiting for a core; this queue also serves as the lock object for choosing cores
        /// and jobs.
        /// </summary>
        Queue<Job> Jobs;

        /// <summary>
        /// The program path from the "process" element, copied to every job in AddJob.
        /// </summary>
        string ExeToStart;




        public ResourceManager()
        {
            _CLASS_NAME = " ResourceManager ";
            Cores = new ObservableCollection<int>();
        }




        /// <summary>
        /// Creates new core and job lists, so jobs queued before a second call are dropped;
        /// Corecount="4" gives cores 0 to 3, and a missing or failed count leaves 0 and uses the
        /// processor count.
        /// </summary>
        public void Init(string xml)
        {
            Metainfo mi = null;
            int numberOfCPUCores = 0;

            try
            {
                this.CPUResources = new List<CPUCore>();
                this.Jobs = new Queue<Job>();

                mi = InitProcessInfo(xml);
                if (mi != null) numberOfCPUCores = mi.CoreNumber;
                this.ExeToStart = mi?.application;
                if (numberOfCPUCores == 0) numberOfCPUCores = Environment.ProcessorCount;

                for (int coreNumber = 0; coreNumber < numberOfCPUCores; coreNumber++)
                    this.CPUResources.Add(new CPUCore(coreNumber));

            }

            catch (Exception ex)
            {
                Program._object_LogFile.LogError(_CLASS_NAME, " -- Init --> ", ex);
            }
        }




        /// <summary>
        /// Each call starts at most one job, so a batch of entries fills the free cores one AddJob
        /// call at a time.
        /// </summary>
        public void AddJob(string Name, NodeEntry nodeEntry)
        {
            Job jobToBeAdded = null;
            try
            {
                jobToBeAdded = new Job(Name);
                jobToBeAdded.NodeEntry = nodeEntry;
                jobToBeAdded.ExeToStart = this.ExeToStart;

                // This lock is needed because Exited handlers on pool threads dequeue from the
                // same queue.
                lock (this.Jobs) this.Jobs.Enqueue(jobToBeAdded);

                this.ProcessJob();
            }

            catch (Exception ex)
            {
                Program._object_LogFile.LogError(_CLASS_NAME, " -- AddJob --> ", ex);
            }
        }




        private void ProcessJob()
        {
            Console.WriteLine("\nJob Processing");

            try
            {
                // One thread at a time picks a core and a job: the console thread in AddJob and
                // pool threads when a job exits.
                lock (this.Jobs)
                {
                    // The search runs in ascending core number, so the lowest free core is taken.
                    CPUCore freeAvailableCore = this.CPUResources.FirstOrDefault(x => x.IsBusy == false);

                    if (freeAvailableCore != null && this.Jobs.Count > 0)
                    {
                        Job JobToProcess = this.Jobs.Dequeue();
                        JobToProcess.OnJobCompleted += new JobCompletedEventHandler(this.JobToProcess_OnJobCompleted);

                        // A job whose process did not start goes back in the queue for the next start.
                        if (!JobToProcess.Execute(freeAvailableCore))
                        {
                            // Removing the handler means a job that is retried holds only one
                            // subscription; the job goes to the back of the queue and waits for
                            // the next AddJob or completion.
                            JobToProcess.OnJobCompleted -= new JobCompletedEventHandler(this.JobToProcess_OnJobCompleted);
                            this.Jobs.Enqueue(JobToProcess);
                        }
                    }
                }
            }

            catch (Exception ex)
            {
                Program._object_LogFile.LogError(_CLASS_NAME, " -- ProcessJob --> ", ex);
            }
        }




        /// <summary>
        /// Runs on the thread that raised Exited; calling ProcessJob here is what keeps the queue
        /// moving once the console stops adding jobs.
        /// </summary>
        private void JobToProcess_OnJobCompleted(Job Sender)
        {
            try
            {
                this.ProcessJob();
            }

            catch (Exception ex)
            {
                Program._object_LogFile.LogError(_CLASS_NAME, " -- JobToProcess_OnJobCompleted --> ", ex);
            }
        }




        /// <summary>
        /// Re-reads the file on each call; if loading fails, ProcessXml returns null and nothing is
        /// queued.
        /// </summary>
        public void EnqueueJobs(string fileName)
        {
            List<NodeEntry> collection = null;
            try
            {
                collection = ProcessXml(fileName);
                if (collection != null)
                {
                    for (int counter = 0; counter < collection.Count; counter++)
                    {
                        AddJob(collection[counter]._string_batch, collection[counter]);

                    }
                }

            }

            catch (Exception ex)
            {
                Program._object_LogFile.LogError(_CLASS_NAME, " -- EnqueueJobs --> ", ex);
            }
        }




        /// <summary>
        /// DTDs are skipped and no external resources are resolved while reading the file.
        /// </summary>
        private static XDocument LoadXml(string xmlfile)
        {
            XmlReaderSettings settings = new XmlReaderSettings { DtdProcessing = DtdProcessing.Ignore, XmlResolver = null };
            using (XmlReader reader = XmlReader.Create(xmlfile, settings))
            {
                return XDocument.Load(reader);
            }
        }




        /// <summary>
        /// Uses the first "process" under "Inputs"; a missing element or attribute throws after mi
        /// is created, so mi comes back with defaults, while a load failure returns null.
        /// </summary>
        private Metainfo InitProcessInfo(string xmlfile)
        {
            XDocument xmlDoc = null;
            XElement xmlElement = null;
            Metainfo mi = null;
            try
            {
                xmlDoc = LoadXml(xmlfile);
                mi = new Metainfo();
                xmlElement = xmlDoc.Descendants("Inputs").Descendants("process").FirstOrDefault();
                // Convert.ToInt16 limits the count to the short range; text that is not a number
                // throws and leaves CoreNumber at 0.
                if (!string.IsNullOrEmpty(xmlElement.Attribute("Corecount").Value)) mi.CoreNumber = Convert.ToInt16(xmlElement.Attribute("Corecount").Value);
                // If ExeToStart is empty, Execute asks on the console for a program for each job.
                mi.application = xmlElement.Attribute("ExeToStart").Value;
            }

            catch (Exception ex)
            {
                Program._object_LogFile.LogError(_CLASS_NAME, " -- InitProcessInfo --> ", ex);
            }
            return mi;
        }




        /// <summary>
        /// The password from the first "MailClient" element is applied to every entry; an entry
        /// missing an attribute, or a file with no MailClient, has that entry logged and skipped,
        /// and a load failure returns null.
        /// </summary>
        private List<NodeEntry> ProcessXml(string xmlfile)
        {
            XDocument xmlDoc = null;
            List<NodeEntry> nodeEntries = null;
            IEnumerable<XElement> entryElements = null;
            NodeEntry nodeEntry = null;
            XElement xmlElement = null;



            try
            {
                xmlDoc = LoadXml(xmlfile);
                nodeEntries = new List<NodeEntry>();

                xmlElement = xmlDoc.Descendants("Inputs").Descendants("MailClient").FirstOrDefault();
                entryElements = xmlDoc.Descendants("Inputs").Descendants("entry");
                foreach (XElement node in entryElements)
                {
                    try
                    {
                        nodeEntry = new NodeEntry();
                        nodeEntry._string_batch = node.Attribute("Name").Value;
                        nodeEntry._string_csv = node.Attribute("Csv").Value;
                        nodeEntry._string_pst_name = node.Attribute("ProductionFilename").Value;
                        nodeEntry._password = xmlElement.Attribute("password").Value;
                        nodeEntries.Add(nodeEntry);
                    }

                    catch (Exception ex)
                    {
                        Program._object_LogFile.LogError(_CLASS_NAME, " -- ProcessXml --> While traversing the Batch ", ex);
                    }
                }
            }

            catch (Exception ex)
            {
                Program._object_LogFile.LogError(_CLASS_NAME, " -- ProcessXml --> ", ex);
            }
            return nodeEntries;
        }
    }
}
