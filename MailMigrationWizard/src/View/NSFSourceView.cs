using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Windows.Forms;
using SysFramework.Tools;

namespace MailMigrationWizard.View
{
    /// <summary>
    /// First step: the list of PST files to migrate, each with a Selected tick.
    /// </summary>
    public class NSFSourceView : UserControl
    {
        #region Declaration
        string CLASS_NAME = "NSFSourceView";
        public static log4net.ILog m_objLogFile = log4net.LogManager.GetLogger("NSFSourceView");

        /// <summary>
        /// Files flagged as damaged (true) or sound (false), keyed by source path.
        /// </summary>
        public static Dictionary<string, bool> corruptedFiles = new Dictionary<string, bool>();

        /// <summary>
        /// When set, every file is migrated with the scan type its flag in corruptedFiles asks for.
        /// </summary>
        public static bool m_DoAdvanceScan = false;

        public MainForm m_objMainForm = null;
        public bool m_IsDemoVersion = false;

        /// <summary>
        /// Column 0 holds the file path, column 1 its Selected tick.
        /// </summary>
        public DataTable m_objSelNsfDataTable = null;

        public DataGridView dtGrdVwFiles;
        public Button btnAdd;
        public Button btnNext;
        #endregion

        public NSFSourceView(MainForm p_objMainForm, bool p_IsDemoVersion)
        {
            m_objMainForm = p_objMainForm;
            m_IsDemoVersion = p_IsDemoVersion;

            m_objSelNsfDataTable = new DataTable();
            m_objSelNsfDataTable.Columns.Add("NSF Name", typeof(string));
            m_objSelNsfDataTable.Columns.Add("Selected", typeof(bool));

            dtGrdVwFiles = new DataGridView();
            dtGrdVwFiles.Dock = DockStyle.Fill;
            dtGrdVwFiles.AllowUserToAddRows = false;
            dtGrdVwFiles.AllowUserToDeleteRows = false;
            dtGrdVwFiles.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            dtGrdVwFiles.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            dtGrdVwFiles.DataSource = m_objSelNsfDataTable;
            dtGrdVwFiles.DataBindingComplete += delegate
            {
                // Only the tick can be changed in the grid.
                if (dtGrdVwFiles.Columns.Count > 1)
                {
                    dtGrdVwFiles.Columns[0].HeaderText = "PST File";
                    dtGrdVwFiles.Columns[0].ReadOnly = true;
                }
            };

            btnAdd = new Button { Text = "Add", Width = 90 };
            btnNext = new Button { Text = "Next", Width = 90 };
            btnAdd.Click += new EventHandler(btnAdd_Click);
            btnNext.Click += new EventHandler(btnNext_Click);

            FlowLayoutPanel objButtons = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 36, FlowDirection = FlowDirection.RightToLeft };
            objButtons.Controls.AddRange(new Control[] { btnNext, btnAdd });

            Controls.Add(dtGrdVwFiles);
            Controls.Add(objButtons);
        }

        #region Events
        private void btnAdd_Click(object sender, EventArgs e)
        {
            try
            {
                using (OpenFileDialog objDialog = new OpenFileDialog())
                {
                    objDialog.Filter = ResourceFile.NSF_FILTER;
                    objDialog.Multiselect = true;
                    if (objDialog.ShowDialog(this) == DialogResult.OK)
                        AddFiles(objDialog.FileNames);
                }
            }
            catch (Exception ex)
            {
                m_objLogFile.Error(CLASS_NAME + "->btnAdd_Click(): ", ex);
            }
        }

        private void btnNext_Click(object sender, EventArgs e)
        {
            try
            {
                ShowNextStep();
            }
            catch (Exception ex)
            {
                m_objLogFile.Error(CLASS_NAME + "->btnNext_Click(): ", ex);
            }
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// Adds each file, ticked. A file already in the list is refused with a message, and the
        /// rest are still added.
        /// </summary>
        public void AddFiles(IEnumerable<string> p_strFiles)
        {
            foreach (string strFile in p_strFiles)
            {
                string strPath = Path.GetFullPath(strFile);
                bool bFound = false;
                foreach (DataRow objDR in m_objSelNsfDataTable.Rows)
                {
                    if (string.Equals(objDR[0].ToString(), strPath, StringComparison.OrdinalIgnoreCase))
                        bFound = true;
                }
                if (bFound)
                {
                    SysUtil.ShowAlert(ResourceFile.APP_NAME, ResourceFile.NSF_FILE_ALREADY_ADDED, Choice.OK, IconType.Information);
                    continue;
                }
                m_objSelNsfDataTable.Rows.Add(strPath, true);
            }
        }

        /// <summary>
        /// Opens the second step with the ticked files, or refuses when none is ticked. This step
        /// stays as it is, for Home to bring back.
        /// </summary>
        public bool ShowNextStep()
        {
            dtGrdVwFiles.EndEdit();
            DataTable objSelected = m_objSelNsfDataTable.Clone();
            foreach (DataRow objDR in m_objSelNsfDataTable.Rows)
            {
                if (objDR[1] is bool && (bool)objDR[1])
                    objSelected.ImportRow(objDR);
            }
            if (objSelected.Rows.Count == 0)
            {
                SysUtil.ShowAlert(ResourceFile.APP_NAME, ResourceFile.SELECT_PST_FILE, Choice.OK, IconType.Information);
                return false;
            }

            SecondStepUserControl objSecondStep = new SecondStepUserControl(m_objMainForm, objSelected, m_objMainForm.m_IsDemoVersion || m_IsDemoVersion);
            objSecondStep.Dock = DockStyle.Fill;
            m_objMainForm.m_objSecondStepUsrCntrl = objSecondStep;
            m_objMainForm.panel_Main.Controls.Clear();
            m_objMainForm.panel_Main.Controls.Add(objSecondStep);
            m_objMainForm.HomeToolStripBtn.Enabled = true;
            return true;
        }
        #endregion
    }
}
