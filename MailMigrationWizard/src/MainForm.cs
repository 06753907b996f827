/*
 * Main wizard window. Construction runs in a fixed order: a five-second splash, then the designer
 * layout, a prerequisite check on first run only, copying a version-matched interop assembly into
 * the startup folder, deleting two saved step-data files, and placing the first-step view when
 * SourceType is PST. License state is settled by a callback queued on the dispatcher. It may show
 * the activation dialog, then decides demo or full through CheckLicenseVersion and records the
 * result in m_IsDemoVersion, LicenceClass.IsDemoVersion and the title bar. Closing asks for
 * confirmation unless m_bIsCancel or m_IsCompleted is set, then kills helper processes by name and
 * deletes working folders.
 */
using MailMigrationWizard.Classes;
using MailMigrationWizard.View;
using Microsoft.Win32;
using Newtonsoft.Json;
using SYSLocalLibrary;
using SysFramework.Tools;
using System;
using System.Configuration;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using System.Windows.Threading;


namespace MailMigrationWizard
{
    public partial class MainForm : BaseForm
    {       
        #region Declaration.       
        /// <summary>
        /// Prefix for every log message from this class; the constructor assigns the same value
        /// again.
        /// </summary>
        string CLASS_NAME = "MainForm";
        /// <summary>
        /// Static logger shared by all instances. LoadDominoDll and LoadDominoAssembly also write
        /// the detected version through Error.
        /// </summary>
        public static readonly log4net.ILog m_objLogFile = log4net.LogManager.GetLogger("MainForm");
        /// <summary>
        /// Stays false until the queued license callback runs. Init runs before that callback, so a
        /// PST view built in Init always receives false.
        /// </summary>
        public bool m_IsDemoVersion = false;
        /// <summary>
        /// Cached first-step view. Init creates it for PST, or HomeToolStripBtn_Click creates it
        /// lazily; after that it is reused, so its contents survive a return to Home.
        /// </summary>
        public NSFSourceView m_objFirstStepUsrCntrl = null;
        public SecondStepUserControl m_objSecondStepUsrCntrl = null;
        public ExpReport m_objExpReport = null;      
        /// <summary>
        /// Read when the queued callback actually runs, not when it is queued. The constructor
        /// clears it so startup only checks the license silently; ActivateBtn_Click sets it so the
        /// dialog is shown.
        /// </summary>
        public bool ShowActivationWindow = false;
        /// <summary>
        /// If either this flag or m_bIsCancel is true, MainForm_FormClosing skips the confirmation
        /// prompt.
        /// </summary>
        public bool m_IsCompleted = false;
        public bool m_bIsCancel = false;
        /// <summary>
        /// Filled by LicenceActivations on a thread-pool thread, and only in the full version.
        /// LicenceInfo reads it after awaiting that work.
        /// </summary>
        public SysTools.Web.CustomerManagement.Client.Models.LicenseQuota Quota = null;
        #endregion

        #region "Constructor"  
        /// <summary>
        /// Order matters: InitializeComponent runs inside LaunchApplication, and Init adds to
        /// panel_Main, which must already exist. The splash runs first, before any controls are
        /// built.
        /// </summary>
        public MainForm()
        {
            CLASS_NAME = "MainForm";
            components = null;
          
            DisplaySplashScreen();          
            // Must come before Init. If InitializeComponent throws here, the exception is logged
            // and panel_Main is never created.
            LaunchApplication();          
            Init();
            ShowActivationWindow = false;
            // Only queues the license work; nothing in it runs until the thread's dispatcher
            // processes the queued item.
            ShowLinceseActivation();          
        }
        #endregion
        /// <summary>
        /// Builds the controls, does the first-run work, and prepares the interop assembly. Any
        /// exception is caught below, so the steps after the failing one are skipped.
        /// </summary>
        public void LaunchApplication()
        {
            try
            {
                InitializeComponent();
                DoubleBuffered = true;

                log4net.Config.XmlConfigurator.Configure();
                // Both sides are upper-cased, so "true", "True" and "TRUE" all count as a first
                // run.
                var isFirstRun = ConfigurationManager.AppSettings["IsFirstRun"].ToUpper();
                if (isFirstRun.ToUpper() == "TRUE".ToUpper())
                {
                    // The prerequisite check runs only on a first run. The flag is then written
                    // back to the exe's config file as "false", and RefreshSection makes
                    // ConfigurationManager re-read it within this process.
                    checkPrerequisite(false);
                    var configfile = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None);
                    configfile.AppSettings.Settings["IsFirstRun"].Value = "false";
                    configfile.Save(ConfigurationSaveMode.Modified);
                    ConfigurationManager.RefreshSection("appSettings");
                }
                LoadDominoDll();

                //Added to clear values saved in MaintainFirstStepData.lnf & MaintainSecondStepData.lnf due to changes
                //in migration routine for single user & duplicate folder issue
                if (File.Exists(Path.Combine(Application.StartupPath, "MaintainSecondStepData.lnf")))
                {
                    File.Delete(Path.Combine(Application.StartupPath, "MaintainSecondStepData.lnf"));
                }

                // These deletions run on every launch, not only on the first.
                if (File.Exists(Path.Combine(Application.StartupPath, "MaintainFirstStepData.lnf")))
                {
                    File.Delete(Path.Combine(Application.StartupPath, "MaintainFirstStepData.lnf"));
                }
            }
            catch (Exception ex)
            {
                // Construction continues after this log entry, so the form can open with only part
                // of its setup done.
                m_objLogFile.Error(CLASS_NAME + "->LaunchApplication()", ex);
            }
        }
        /// <summary>
        /// Only the PST source adds a first-step view. With any other SourceType, panel_Main
        /// stays empty until Home is clicked.
        /// </summary>
        private void Init()
        {
            try
            {
                switch (SourceType)
                {
                    case Classes.Source.PST:
                        // m_IsDemoVersion is still false here because the license check has not
                        // run yet.
                        m_objFirstStepUsrCntrl = new View.NSFSourceView(this, m_IsDemoVersion);
                        m_objFirstStepUsrCntrl.Dock = DockStyle.Fill;
                        panel_Main.Controls.Add(m_objFirstStepUsrCntrl);
                        break;
                }
            }
            catch (Exception ex)
            {
                m_objLogFile.Error(CLASS_NAME + "->Init()", ex);
            }
        }
        /// <summary>
        /// Chooses an interop assembly from the registered version and overwrites the copy in the
        /// startup folder. A value matching the 7.0 case selects Assembly\7.0\Interop.Domino.dll. A
        /// missing key makes ReadRegistry return its default result, which matches no case and uses
        /// the Default folder.
        /// </summary>
        private void LoadDominoDll()
        {
            string strPath = "";
            string strSourcePath = "";
            try
            {
                strPath = Application.StartupPath;

                string strLotusVer = ReadRegistry();

                m_objLogFile.Error(CLASS_NAME + "->LN Version: " + strLotusVer);
                switch (strLotusVer)
                {
                    case "Lotus.NotesSession.6.5":
                        strSourcePath = Path.Combine(strPath, @"Assembly\6.5\Interop.Domino.dll");
                        break;

                    case "Lotus.NotesSession.6.53":
                        strSourcePath = Path.Combine(strPath, @"Assembly\6.53\Interop.Domino.dll");
                        break;
                    case "Lotus.NotesSession.7.0":
                        strSourcePath = Path.Combine(strPath, @"Assembly\7.0\Interop.Domino.dll");
                        break;
                    default:
                        strSourcePath = Path.Combine(strPath, @"Assembly\Default\Interop.Domino.dll");
                        break;
                }
                // If the chosen source file is missing, the existing startup-folder copy is left
                // as it is.
                if (File.Exists(strSourcePath))
                {
                    try
                    {
                        // A failed delete is logged here. File.Copy below doesn't overwrite, so
                        // if the old file is still present it throws, and the outer catch logs
                        // that exception.
                        if (File.Exists(Path.Combine(strPath, "Interop.Domino.dll")))
                            File.Delete(Path.Combine(strPath, "Interop.Domino.dll"));
                    }
                    catch (Exception ex)
                    {
                        m_objLogFile.Error(CLASS_NAME + "->LoadDominoDll()", ex);
                    }
                    // Unlike LoadDominoAssembly, this runs whenever the source exists, so the
                    // startup copy is replaced on each launch.
                    File.Copy(strSourcePath, Path.Combine(strPath, "Interop.Domino.dll"));
                }
            }
            catch (Exception ex)
            {
                m_objLogFile.Error(CLASS_NAME + "->LoadDominoDll()", ex);
            }
        }
        /// <summary>
        /// Runs before InitializeComponent and blocks the UI thread for five seconds. DoEvents lets
        /// the splash paint before the Sleep starts.
        /// </summary>
        private void DisplaySplashScreen()
        {
            try
            {
                Splash_Screen oSplash = new Splash_Screen();
                oSplash.Show();
                Application.DoEvents();
                Thread.Sleep(5000);
                oSplash.Close();


            }
            catch(Exception ex){
                m_objLogFile.Error("MainForm->DisplaySplashScreen(): " + ex.Message);
                m_objLogFile.Error("MainForm->DisplaySplashScreen(): " + ex.StackTrace);

            }
        }

        #region "Form Events"
        /// <summary>
        /// The resource manager is assigned first, ahead of reading the title string from
        /// ResourceFile.
        /// </summary>
        private void MainForm_Load(object sender, EventArgs e)
        {
            // Resource Manager
            ResourceFile.ResourceStrManager = new ClassResourceManager("MailMigrationWizard.MailMigrationWizard", System.Reflection.Assembly.GetExecutingAssembly());

            if (m_IsDemoVersion)
            {
                this.Text = ResourceFile.APP_TITLE + " - Demo Version";
                
            }
            else
            {
                this.Text = ResourceFile.APP_TITLE;
               
            }

            // Maximizes the form and sets its bounds to the primary screen's working area. It also
            // turns MaximizeBox and the sizable border back on, overriding the designer's
            // MaximizeBox = false.
            WindowState = FormWindowState.Maximized;
            this.Bounds = Screen.PrimaryScreen.WorkingArea;
            MaximizeBox = true;
            FormBorderStyle = FormBorderStyle.Sizable;
            // Home starts disabled because the first step is already showing;
            // HomeToolStripBtn_Click disables it again after restoring that step.
            HomeToolStripBtn.Enabled = false;
        }
        #endregion       

        #region "Public Methods"
        /// <summary>
        /// Opens the CurVer key under HKEY_CLASSES_ROOT and returns the data of its first value.
        /// The result is empty if the key is missing or the read throws; the exception is logged.
        /// </summary>
        public string ReadRegistry()
        {
            string strMethodName = "ReadRegistry()";
            string strLotusVer = string.Empty;


            string strKeyName = @"Lotus.NotesSession\CurVer";

            //Get the key version.
            try
            {
                using (RegistryKey objKey = Registry.ClassesRoot.OpenSubKey(strKeyName))
                {
                    if (objKey == null)
                    {
                        return strLotusVer;
                    }
                    string[] strValues = objKey.GetValueNames();

                    // The loop stops after its first pass, so only the first value name returned
                    // is used.
                    foreach (string strVal in strValues)// for single value but return as array
                    {
                        strLotusVer = objKey.GetValue(strVal).ToString();
                        break;
                    }
                }
            }
            catch (Exception ex)
            {
                m_objLogFile.Error(CLASS_NAME + "->" + strMethodName, ex);
            }
            return strLotusVer;
        }
        /// <summary>
        /// Uses the same version-to-folder mapping as LoadDominoDll, but copies only when no
        /// Interop.Domino.dll exists yet, so this method never replaces an existing file.
        /// </summary>
        public void LoadDominoAssembly(string p_strNotesVersion)
        {
            string strPath = "";
            string strSourcePath = "";
            try
            {
                m_objLogFile.Error(CLASS_NAME + "-> Lotus Notes Version : " + p_strNotesVersion);

                strPath = Application.StartupPath;
                switch (p_strNotesVersion)
                {
                    case "Lotus.NotesSession.6.5":
                        strSourcePath = Path.Combine(strPath, @"Assembly\6.5\Interop.Domino.dll");
                        break;

                    case "Lotus.NotesSession.6.53":
                        strSourcePath = Path.Combine(strPath, @"Assembly\6.53\Interop.Domino.dll");
                        break;
                    case "Lotus.NotesSession.7.0":
                        strSourcePath = Path.Combine(strPath, @"Assembly\7.0\Interop.Domino.dll");
                        break;
                    default:
                        strSourcePath = Path.Combine(strPath, @"Assembly\Default\Interop.Domino.dll");
                        break;

                }
                if (!File.Exists(Path.Combine(strPath, "Interop.Domino.dll")))
                    File.Copy(strSourcePath, Path.Combine(strPath, "Interop.Domino.dll"));

            }
            catch (Exception ex)
            {
                m_objLogFile.Error(CLASS_NAME + "->LoadDominoAssembly()", ex);
            }
        }

        #endregion

        #region"Private Events"       
        /// <summary>
        /// Read when the window handle is created. It adds two extended window-style bits to the
        /// base parameters.
        /// </summary>
        protected override CreateParams CreateParams
        {
            get
            {
                var createParams = base.CreateParams;
                createParams.ExStyle |= 0x02000000;
                createParams.ExStyle |= 0x00080000;
                return createParams;
            }
        }
        void MainForm_FormClosing(object sender, FormClosingEventArgs e)
        {

            try
            {
                // The prompt appears only when neither flag is set. Answering No or Cancel cancels
                // the close and returns before any cleanup, so no process is killed and no folder
                // is deleted.
                if (m_bIsCancel == false)
                {
                    if (m_IsCompleted == false)
                    {
                        DialogResult result1 = SysUtil.ShowAlert(MessageClass.strAppName, "Are you sure you want to close the application?", Choice.YesNo, IconType.Question);

                        if (result1 == DialogResult.No || result1 == DialogResult.Cancel)
                        {
                            e.Cancel = true;
                            return;
                        }                           
                    }
                }

                // GetProcessesByName already filters by this name; the inner check repeats that
                // test before each Kill.
                Process[] processes = System.Diagnostics.Process.GetProcessesByName("MailMigrationWCFServiceHost");
                foreach (Process proc in processes)
                {
                    if (proc.ProcessName == "MailMigrationWCFServiceHost")
                    {
                        proc.Kill();
                    }
                }
                //Delete this directory
                try
                {
                    // The EncryptFolderName directory next to the executing assembly is removed
                    // recursively. Errors are swallowed so the steps that follow still run.
                    string strAssemblyPath = Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location);
                    string strEncryptFolderPath = Path.Combine(strAssemblyPath, @"EncryptFolderName");
                    if (Directory.Exists(strEncryptFolderPath))
                        Directory.Delete(strEncryptFolderPath, true);
                }
                catch (Exception ex)
                {

                }
                //Delete temp folder
                try
                {
                    // Built from ApplicationData\BRASATRO\APP_NAME\TEMP_FOLDER_NAME and deleted
                    // recursively.
                    string strTargetFilePath = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + @"\BRASATRO\" + ResourceFile.APP_NAME + @"\" + ResourceFile.TEMP_FOLDER_NAME;
                    if (Directory.Exists(strTargetFilePath))
                        Directory.Delete(strTargetFilePath, true);
                }
                catch (Exception ex)
                { }

                // These processes are killed last, after both folder deletions have been
                // attempted.
                Process[] processestsk = System.Diagnostics.Process.GetProcessesByName("MailMigrationWizard_v5.0");
                foreach (Process proc in processestsk)
                {
                    if (proc.ProcessName == "MailMigrationWizard_v5.0")
                    {
                        proc.Kill();
                    }
                }
            }
            catch (Exception ex)
            {
                m_objLogFile.Error(CLASS_NAME + "->MainForm_FormClosing(): ", ex);

            }
        }
        #endregion

        private void CheckPreReqToolStripMenuItem_Click(object sender, EventArgs e)
        {
            checkPrerequisite(false);            
        }

        /// <summary>
        /// Asks SysUtil for three prerequisite checks: file system access plus the two mail-client
        /// components. The CheckOnce argument is not read here. Failures are logged with their
        /// message and stack trace.
        /// </summary>
        private void checkPrerequisite(bool CheckOnce)
        {
            try
            {
                SysUtil.CheckPrerequisite32BitProcess(new Requisite
                {
                    AccessToFileSystem = true,
                    LotusNotes = true,
                    NLSXBE = true,
                });
            }
            catch (Exception ex)
            {
                m_objLogFile.Error(CLASS_NAME + " -> checkPrerequisite() " + ex.Message);
                m_objLogFile.Error("Stack Strace :: " + ex.StackTrace);
            }
        }

        /// <summary>
        /// Opens the BuyWebsite app setting through the shell. BuyToolStripBtn_Click does the same
        /// thing for the toolbar button.
        /// </summary>
        private void BuyToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                System.Diagnostics.Process.Start(ConfigurationManager.AppSettings["BuyWebsite"]);
            }
            catch (Exception ex)
            {
                m_objLogFile.Error(CLASS_NAME + "->BuyToolStripMenuItem_Click(): ", ex);
            }
        }

        /// <summary>
        /// Shows the about dialog with values from ResourceFile and the ProductUrl setting.
        /// Exceptions are dropped without being logged.
        /// </summary>
        private void AboutUSToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                SysUtil.ShowAboutUs(ResourceFile.COMPANY_NAME, ResourceFile.APP_NAME, ResourceFile.APP_VERSION, ConfigurationManager.AppSettings["ProductUrl"]);
            }
            catch (Exception ex)
            { }
        }

        private void HelpContentsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                System.Diagnostics.Process.Start(ConfigurationManager.AppSettings["HelpLink"]);
            }
            catch (Exception ex)
            {
                m_objLogFile.Error(CLASS_NAME + "->HelpContentsToolStripMenuItem_Click(): ", ex);
            }
        }

        private void ExitToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Clears panel_Main, restores the first-step image, and re-adds the cached view, so data
        /// already entered in it is kept; the view is created only if none exists.
        /// </summary>
        private void HomeToolStripBtn_Click(object sender, EventArgs e)
        {
            try
            {
                panel_Main.Controls.Clear();
                panel_Step.BackgroundImage = MailMigrationWizard.Properties.Resources.FirstStep;
                this.HomeToolStripBtn.Enabled = false;

                if (m_objFirstStepUsrCntrl != null)
                {
                    panel_Main.Controls.Add(m_objFirstStepUsrCntrl);
                }
                else
                {
                    m_objFirstStepUsrCntrl = new View.NSFSourceView(this, m_IsDemoVersion);
                    m_objFirstStepUsrCntrl.Dock = DockStyle.Fill;
                    panel_Main.Controls.Add(m_objFirstStepUsrCntrl);
                }
            }
            catch (Exception ex)
            {
                m_objLogFile.Error( CLASS_NAME + "->HomeToolStripBtn_Click(): ", ex);
            }
        }

        private void ExportToolStripBtn_Click(object sender, EventArgs e)
        {

        }

        private void SupportToolStripBtn_Click(object sender, EventArgs e)
        {

        }

        private void BuyToolStripBtn_Click(object sender, EventArgs e)
        {
            try
            {
                System.Diagnostics.Process.Start(ConfigurationManager.AppSettings["BuyWebsite"]);
            }
            catch (Exception ex)
            {
                m_objLogFile.Error(CLASS_NAME + "->BuyToolStripMenuItem_Click(): ", ex);
            }
        }

        private void HelpToolStripBtn_Click(object sender, EventArgs e)
        {

        }

        private void ExitToolStripBtn_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void pictureBox2_Click(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Setting the flag before queuing makes the callback show the activation dialog this time.
        /// </summary>
        private void ActivateBtn_Click(object sender, EventArgs e)
        {
            ShowActivationWindow = true;
            ShowLinceseActivation();
        }
        /// <summary>
        /// The work is queued on the current thread's dispatcher. If the dialog is requested,
        /// offline activation is disabled when the license is online-activated but not
        /// offline-activated. The callback then generates a token, decides demo or full, and
        /// updates the title bar and the static flag.
        /// </summary>
        private void ShowLinceseActivation()
        {
            Dispatcher.CurrentDispatcher.BeginInvoke(DispatcherPriority.Normal, new Action(() =>
            {
                if (ShowActivationWindow == true)
                {
                    LicenseActivationForm objLicenseActivation = new LicenseActivationForm();
                    if (LicenseActivationForm.IsOfflineActivated == false && LicenseActivationForm.IsOnlineActivated == true)
                        objLicenseActivation.rdbtnOfflineActivation.Enabled = false;
                    objLicenseActivation.ShowDialog();
                }
                Classes.Common.GenerateToken();
                m_IsDemoVersion = CheckLicenseVersion();
                if (m_IsDemoVersion)
                {
                    this.Text = ResourceFile.APP_TITLE + " - Demo Version";                    
                    // In demo mode the license-details button is disabled, since
                    // ToolStripBtn_Lic_Details_Click does nothing in demo mode anyway.
                    ToolStripBtn_Lic_Details.Enabled = false;
                }
                else
                {
                    this.Text = ResourceFile.APP_TITLE + " - Full Version ";
                }
                // A static copy of the result, for code that has no reference to this form.
                LicenceClass.IsDemoVersion = m_IsDemoVersion;
            }));
        }
        /// <summary>
        /// Runs on a thread-pool thread through Task.Run. In demo mode Quota is left unchanged.
        /// </summary>
        void LicenceActivations()
        {
            if (!m_IsDemoVersion)
            {
                LicenceClass objLicenceClass = new LicenceClass();
                Quota = objLicenceClass.CheckQuotaDetails();
            }
        }
        /// <summary>
        /// Returns true for demo and false for full. With neither a settings JSON nor a .Lic file,
        /// the result is demo. If a .Lic file exists and OfflineActivationHelper returns "FULL",
        /// the result is full and both buttons are disabled. Otherwise the quota is checked: a
        /// nonzero Classes.Common.Quota gives full, while zero is logged and gives demo. Any
        /// exception gives demo.
        /// </summary>
        private bool CheckLicenseVersion()
        {
            try
            {
                // Spaces in both settings become underscores: brand "A B" with name "C D" gives
                // "A_B_C_D", and the file "A_B_C_D.Lic" is looked up relative to the current
                // working directory.
                string strLicName = ConfigurationManager.AppSettings["Product Brand"].Replace(" ", "_") + "_" + ConfigurationManager.AppSettings["Product Name"].Replace(" ","_");
                // This instance is only used to call its helper and set properties; it is never
                // shown.
                LicenseActivationForm objLicense = new LicenseActivationForm();

                if (!File.Exists(CustomerSettings.SettingsJsonPath) && !File.Exists(strLicName + ".Lic"))
                {
                    return true;
                }
                if (File.Exists(strLicName + ".Lic"))
                {
                    var result = objLicense.OfflineActivationHelper();
                    if (result.Equals("FULL"))
                    {
                        LicenceClass.m_IsOfflineActivated = true;
                        LicenseActivationForm.IsOfflineActivated = true;
                        ToolStripBtn_Lic_Details.Enabled = false;
                        ActivateBtn.Enabled = false;
                        return false;
                    }
                }
                else
                {
                    if (File.Exists(CustomerSettings.SettingsJsonPath))
                    {
                        // With only the settings JSON present, the form is treated as
                        // online-activated and both buttons are enabled before the quota check
                        // below.
                        ToolStripBtn_Lic_Details.Enabled = true;
                        ActivateBtn.Enabled = true;
                        objLicense.rdbtnOfflineActivation.Enabled = false;
                        LicenseActivationForm.IsOnlineActivated = true;
                    }
                }
                

                Classes.Common.CheckQuotaLimit();
                // Any nonzero quota, not just a positive one, counts as full.
                if (Classes.Common.Quota !=0L)
                {
                    return false;
                }

                else
                {
                    m_objLogFile.Error(CLASS_NAME + "-> \n IsDemoVersion(): \n Message:Quota is" + Classes.Common.Quota.ToString() + "Application will run in DEMO version please update Quota to use FULL version.");
                }



            }
            catch (Exception ex)
            {
                m_objLogFile.Error(CLASS_NAME + "-> \n CheckLicenseVersion(): \n Message:" + ex.Message + "\n", ex);
                return true;
            }
            return true;
        }

        /// <summary>
        /// In demo mode the click does nothing.
        /// </summary>
        private void ToolStripBtn_Lic_Details_Click(object sender, EventArgs e)
        {
            try
            {
                if (!m_IsDemoVersion)
                    LicenceInfo();
            }
            catch(Exception ex)
            {
                m_objLogFile.Error(CLASS_NAME + "ToolStripBtn_Lic_Details_Click ", ex);
            }
        }

        /// <summary>
        /// Being async void, exceptions cannot reach the caller, but the await rethrows background
        /// failures into this try. After the await it continues on the UI context and shows the
        /// allocated, remaining and consumed figures from Quota.
        /// </summary>
        public async void LicenceInfo()
        {
            try
            {
                await Task.Run(new Action(LicenceActivations));

                string message = "Your license quota for Outlook to Notes" + Environment.NewLine + "Allocated Quota: " + Quota.Quota.ToString() + "   Remaining Quota: " + Quota.Remaining.ToString() +
                    "   Consumed Quota: " + Quota.Consumed.ToString();

                SysUtil.ShowAlert(MessageClass.strAppName, message, Choice.OK, IconType.Error);
            }
            catch(Exception ex)
            {
                m_objLogFile.Error(CLASS_NAME + "LicenceInfo()", ex);
            }
        }
        /// <summary>
        /// Close raises FormClosing, so the same confirmation and cleanup apply as for the menu's
        /// Exit.
        /// </summary>
        private void toolStripButton1_Click(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Opens the same HelpLink setting as HelpContentsToolStripMenuItem_Click.
        /// </summary>
        private void toolStripButton2_Click(object sender, EventArgs e)
        {
            try
            {
                System.Diagnostics.Process.Start(ConfigurationManager.AppSettings["HelpLink"]);
            }
            catch (Exception ex)
            {
                m_objLogFile.Error(CLASS_NAME + "->HelpToolStripBtn_Click(): ", ex);
            }
        }
        /// <summary>
        /// Releases the resources used by the Form.
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            // The constructor sets components to null and InitializeComponent never assigns it, so
            // only base.Dispose does the work here.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
