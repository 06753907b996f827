using System;
using TORTEZA.SysMessagingItems;

namespace TORTEZA.Writer
{
    public delegate void ExportSuccess(ItemInfo p_objItemInfo);
    public delegate void ExportFailure(ItemInfo p_objItemInfo);
    public delegate void ExportFileNameChanged(ExportFileInfo p_objEptFileInfo);
    public delegate void ExportDriveFull();
    public delegate void LongPathToExport(ExportFileInfo p_objEptFileInfo);

    /// <summary>
    /// Kind of item reported in ItemInfo.
    /// </summary>
    public enum ItemType
    {
        Email,
        Appointment,
        Tasks,
        Contacts,
        ContactGroups,
        Journal,
        Notes
    }

    /// <summary>
    /// One written or failed item, handed to the success and failure events.
    /// </summary>
    public class ItemInfo
    {
        public string FolderPath;
        public string ReaderID;
        public string Subject;
        public ItemType Type;
        public string EmlPath;
        public string ErrorMsg;
    }

    /// <summary>
    /// A folder or item name as given and as it was written after the writer's name rules.
    /// </summary>
    public class ExportFileInfo
    {
        public string OriginalFileName;
        public string ChangedFileName;
    }

    /// <summary>
    /// One item handed to the writer's AddItem and AddFolderItems.
    /// </summary>
    public class CreateParams
    {
        public GenericMessageItem objGenericMsgItem;
    }
}
