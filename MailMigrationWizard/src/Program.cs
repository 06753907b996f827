/*
 * Starts the wizard: Main exits if another process with the same name is running, then sets up
 * Windows Forms rendering, hooks an idle handler that pumps the WPF dispatcher and runs MainForm.
 * SerializeFirstStepUsrCntrl carries the first wizard step's NSF selection table and demo flag
 * through custom serialization.
 */
using System;
using System.Windows.Forms;
using Microsoft.Win32;
using log4net;
using SysFramework.Tools;
using System.Windows.Threading;


namespace MailMigrationWizard
{
    #region "serializable classes for user control structure"
    /// <summary>
    /// Only the table and the demo flag are written. After deserialization, the Domino flag, server
    /// name and password fall back to their field initializers, which still run before the special
    /// constructor's body.
    /// </summary>
    [Serializable()]
    public class SerializeFirstStepUsrCntrl : System.Runtime.Serialization.ISerializable
    {
        #region Member Variables

        public bool m_IsSelectDominoUsers = false;
        public bool m_IsDemoVersion = false;
        public string m_strDominoServerName = "";
        public string m_strDominoClientPassword = "";
        public System.Data.DataTable m_objSelNsfDataTable = null;

        #endregion

        #region Constructor

        /// <summary>
        /// Builds an empty selection table with a string name column and a bool selected column;
        /// rows added to it must follow this schema.
        /// </summary>
        public SerializeFirstStepUsrCntrl()
        {
            m_objSelNsfDataTable = new System.Data.DataTable();
            m_objSelNsfDataTable.Columns.Add("NSF Name", typeof(string));
            m_objSelNsfDataTable.Columns.Add("Selected", typeof(bool));            
        }
        #endregion
        #region ISerializable Members

        // The method is called when serializing this object.
        public void GetObjectData(
           System.Runtime.Serialization.SerializationInfo info,
           System.Runtime.Serialization.StreamingContext context)
        {
            try
            {
                info.AddValue("SelectedNsfFiles", m_objSelNsfDataTable);
                info.AddValue("IsDemoVersion", m_IsDemoVersion);
            }
            catch (Exception)
            {
            }
        }

        #endregion

        #region Constructor

        // The special constructor is used to deserialize values.
        public SerializeFirstStepUsrCntrl(System.Runtime.Serialization.SerializationInfo info,
           System.Runtime.Serialization.StreamingContext cntxt)
        {
            // If either read throws, the table stays null, unlike the empty table the default
            // constructor builds, and the demo flag stays false.
            m_objSelNsfDataTable = null;
            
            try
            {
                m_objSelNsfDataTable = (System.Data.DataTable)info.GetValue("SelectedNsfFiles", typeof(System.Data.DataTable));
                m_IsDemoVersion = (bool)info.GetValue("IsDemoVersion", typeof(bool));
            }
            catch (Exception)
            {
            }
        }
        #endregion
    }

    #endregion
    static class Program
    {
        private static log4net.ILog m_objLogFile = LogManager.GetLogger("MailMigrationWizard.Program"); 

        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {   try
            {
                // Checked before any window exists, so a second copy shows only the alert and
                // exits without creating forms.
                if (CheckIfAppRunning() == true)
                {
                    SysUtil.ShowAlert(MessageClass.strAppName, "Another instance of " + MessageClass.strAppName + " is already running. Please close the previous instance and try it again.", Choice.OK, IconType.STOP);
                    return;
                }
                
                // Both calls must come before the first window is created;
                // SetCompatibleTextRenderingDefault throws once any window exists.
                Application.EnableVisualStyles();
                Application.SetCompatibleTextRenderingDefault(false);
                // Attached before Run, so the dispatcher is pumped from the very first idle turn.
                Application.Idle += PumpDispatcher;
                Application.Run(new MainForm());
            }
            catch (Exception exp)
            {
                m_objLogFile.Error("MailMigrationWizard.Program", exp);
            }
        }
        /// <summary>
        /// The licence check and the activation dialog are queued on the WPF dispatcher, which the
        /// Windows Forms loop fails to pump under Mono (on .NET Framework it does): each idle turn
        /// runs the queued work, up to a Background-priority item that ends the frame.
        /// </summary>
        internal static void PumpDispatcher(object sender, EventArgs e)
        {
            DispatcherFrame frame = new DispatcherFrame();
            // Background priority ranks below the input and normal priorities, so this stop item
            // runs only after the work queued above it; without it, PushFrame would not return and
            // the forms loop would stall.
            Dispatcher.CurrentDispatcher.BeginInvoke(DispatcherPriority.Background, new Action(() => frame.Continue = false));
            Dispatcher.PushFrame(frame);
        }
        /// <summary>
        /// This Function checks If Process is Already running or not.
        /// </summary>
        /// <returns>true/false</returns>
        private static bool CheckIfAppRunning()
        {
            bool result = false;
            try
            {
                // Matching is by process name alone, and the count includes this process, so more
                // than one means another copy. An exception is logged and returns false, which
                // lets startup continue.
                string currProcName = System.Diagnostics.Process.GetCurrentProcess().ProcessName;
                System.Diagnostics.Process[] UIProcess = System.Diagnostics.Process.GetProcessesByName(currProcName);
                if (UIProcess.Length > 1)
                    result = true;
            }
            catch (Exception exp)
            {
                m_objLogFile.Error("MailMigrationWizard.Program->CheckIfAppRunning(): ", exp);
            }
            return result;
        }
    }
}
