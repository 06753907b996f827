using System;
using log4net;
using TORTEZA.NSFWriter;
using TORTEZA.Writer;
using TORTEZA.Writer.IMailboxWriter;
using TORTEZA.Writer.SysWriterCommon;

namespace MailMigrationWizard.Model
{
    /// <summary>
    /// This class creates the writer for the chosen target and hands its events on to the
    /// Manager.
    /// </summary>
    class MMWriterManager
    {
        #region Variable Declarations
        string CLASS_NAME = "WriterManager";
        public static ILog m_objLogFile = LogManager.GetLogger("WriterManager");

        /// <summary>
        /// The writer in use, null before GetWriter succeeds and after Release.
        /// </summary>
        public IWriter m_WriterObj = null;

        #region Event and Delegates
        public delegate void ExportDriveFull();
        public event ExportDriveFull eveExportDriveFull;
        public event ExportFailure eveExportFailure;
        public event ExportFileNameChanged eveExportFileNameChanged;
        #endregion
        #endregion

        #region Public Method
        /// <summary>
        /// Creates the writer for p_strTarget from the parameters in p_ObjArr[0] and registers its
        /// events. Returns false, having logged why, when no writer could be created.
        /// </summary>
        internal bool GetWriter(object[] p_ObjArr, string p_strTarget, string p_strWriterName)
        {
            string CURRENT_METHOD = "GetWriter";
            bool bRes = false;
            try
            {
                Release();
                if (p_strTarget == WriterNames.NSFWriter)
                {
                    m_WriterObj = LN8_5WriterCreator.CreateWriter((CreateWriterParams)p_ObjArr[0]);
                }
                if (m_WriterObj != null)
                {
                    RegisterWriterEvents(m_WriterObj);
                    bRes = true;
                }
            }
            catch (Exception ee)
            {
                m_objLogFile.Error(CLASS_NAME + "->" + CURRENT_METHOD + ": " + ee.Message);
                m_objLogFile.Error("Stack Trace : " + ee.StackTrace);
            }
            return bRes;
        }

        /// <summary>
        /// Lets a writer that was paused go on. Writers that cannot pause have nothing to resume.
        /// </summary>
        internal bool Resume()
        {
            string CURRENT_METHOD = "Resume";
            try
            {
                ImailBoxWriter2 objWriter = m_WriterObj as ImailBoxWriter2;
                if (objWriter != null)
                    return objWriter.Resume();
            }
            catch (Exception ee)
            {
                m_objLogFile.Error(CLASS_NAME + "->" + CURRENT_METHOD + ": " + ee.Message);
                m_objLogFile.Error("Stack Trace : " + ee.StackTrace);
            }
            return false;
        }

        /// <summary>
        /// Releases the writer and its events. Releasing twice does nothing more.
        /// </summary>
        internal void Release()
        {
            string CURRENT_METHOD = "Release";
            try
            {
                if (m_WriterObj != null)
                {
                    m_WriterObj.eveExportDriveFull -= new TORTEZA.Writer.ExportDriveFull(m_WriterObj_eveExportDriveFull);
                    m_WriterObj.eveExportFailure -= new ExportFailure(m_WriterObj_eveExportFailure);
                    m_WriterObj.eveExportFileNameChanged -= new ExportFileNameChanged(m_WriterObj_eveExportFileNameChanged);
                    m_WriterObj.Release();
                    m_WriterObj = null;
                }
            }
            catch (Exception ee)
            {
                m_objLogFile.Error(CLASS_NAME + "->" + CURRENT_METHOD + ": " + ee.Message);
                m_objLogFile.Error("Stack Trace : " + ee.StackTrace);
            }
        }
        #endregion

        #region Private method
        private void RegisterWriterEvents(IWriter p_objWriter)
        {
            p_objWriter.eveExportDriveFull += new TORTEZA.Writer.ExportDriveFull(m_WriterObj_eveExportDriveFull);
            p_objWriter.eveExportFailure += new ExportFailure(m_WriterObj_eveExportFailure);
            p_objWriter.eveExportFileNameChanged += new ExportFileNameChanged(m_WriterObj_eveExportFileNameChanged);
        }

        private void m_WriterObj_eveExportDriveFull()
        {
            if (eveExportDriveFull != null)
                eveExportDriveFull();
        }

        private void m_WriterObj_eveExportFailure(ItemInfo p_objItemInfo)
        {
            if (eveExportFailure != null)
                eveExportFailure(p_objItemInfo);
        }

        private void m_WriterObj_eveExportFileNameChanged(ExportFileInfo p_objEptFileInfo)
        {
            if (eveExportFileNameChanged != null)
                eveExportFileNameChanged(p_objEptFileInfo);
        }
        #endregion
    }
}
