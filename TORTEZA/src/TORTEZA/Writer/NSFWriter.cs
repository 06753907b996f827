/*
 * Abstract writer that fixes the operations a concrete NSF writer must supply: adding folders,
 * adding single items, adding batches given as items or as create parameters, giving an ID, and
 * releasing. It also supplies the protected helpers the writer calls to report results to
 * subscribers.
 */
using System;
using TORTEZA.SysMessagingItems;
using TORTEZA.Writer.SysWriterCommon;

namespace TORTEZA.Writer
{
    /// <summary>
    /// Base of the NSF writers: the derived writer does the writing and reports each result
    /// through the Raise methods, which hand it on to the caller's events.
    /// </summary>
    public abstract class NSFWriter : IWriter
    {
        public event ExportSuccess eveExportSuccess;
        public event ExportFailure eveExportFailure;
        public event ExportDriveFull eveExportDriveFull;
        public event ExportFileNameChanged eveExportFileNameChanged;
        public event LongPathToExport eveLongPathToExport;

        public abstract bool AddFolder(Folder p_objFolder);
        public abstract bool AddItem(Folder p_objFolder, CreateParams p_objParams);
        public abstract bool AddFolderItems(Folder p_objFolder, GenericMessageItem[] p_objItems);
        public abstract bool AddFolderItems(Folder p_objFolder, CreateParams[] p_objParams);
        public abstract Guid GetWriterID();
        public abstract void Release();

        protected void RaiseOnExportSuccess(ItemInfo p_objItemInfo)
        {
            // Raises the event only when there is a subscriber; an exception thrown by a handler
            // comes back through this call into the derived writer's operation.
            if (eveExportSuccess != null) eveExportSuccess(p_objItemInfo);
        }

        protected void RaiseOnExportFailure(ItemInfo p_objItemInfo)
        {
            if (eveExportFailure != null) eveExportFailure(p_objItemInfo);
        }

        /// <summary>
        /// Carries no item or file details, so a handler learns only that the drive is full.
        /// </summary>
        protected void RaiseOnExportDriveFull()
        {
            if (eveExportDriveFull != null) eveExportDriveFull();
        }

        protected void RaiseOnFileNameChanged(ExportFileInfo p_objEptFileInfo)
        {
            if (eveExportFileNameChanged != null) eveExportFileNameChanged(p_objEptFileInfo);
        }

        protected void RaiseOnLongPathToExport(ExportFileInfo p_objEptFileInfo)
        {
            if (eveLongPathToExport != null) eveLongPathToExport(p_objEptFileInfo);
        }
    }
}
