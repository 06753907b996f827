using System;
using TORTEZA.SysMessagingItems;

namespace TORTEZA.Writer.SysWriterCommon
{
    /// <summary>
    /// How the writer opens its output: CREATE on a first open, APPEND on a reopen; smtp is taken
    /// for a Domino server, exchange always starts a fresh numbered file.
    /// </summary>
    public enum Mode
    {
        CREATE,
        APPEND,
        smtp,
        exchange
    }

    /// <summary>
    /// Settings a writer is created with. SizeLimit is in bytes; 0 means no rollover.
    /// </summary>
    public class CreateWriterParams
    {
        public string p_strPath;
        public Mode objMode;
        public long SizeLimit;
        public bool IsHtml;
        public bool create_SepareteNsf;
        public string JournalFileName;
    }

    /// <summary>
    /// Writer settings that also carry the Domino server to write to.
    /// </summary>
    public class NSFWriterParams : CreateWriterParams
    {
        public bool IsDominoServer;
        public string DominoServerName;
        public string DominoClientPassword;
    }

    /// <summary>
    /// Settings handed to a mailbox writer factory.
    /// </summary>
    public class CreateMailboxWriterParams : CreateWriterParams
    {
    }

    /// <summary>
    /// What every writer offers its caller: folders and items in, its events out.
    /// </summary>
    public interface IWriter
    {
        event ExportSuccess eveExportSuccess;
        event ExportFailure eveExportFailure;
        event ExportDriveFull eveExportDriveFull;
        event ExportFileNameChanged eveExportFileNameChanged;
        event LongPathToExport eveLongPathToExport;

        bool AddFolder(Folder p_objFolder);
        bool AddItem(Folder p_objFolder, CreateParams p_objParams);
        bool AddFolderItems(Folder p_objFolder, GenericMessageItem[] p_objItems);
        bool AddFolderItems(Folder p_objFolder, CreateParams[] p_objParams);
        Guid GetWriterID();
        void Release();
    }
}
