using System;

namespace TORTEZA.SysMessagingItems
{
    public class MailboxID
    {
        public string m_strReaderID;
        public string m_strfileID;
    }

    public class Mailbox
    {
        public MailboxID m_objMailboxID;
        public string m_strMailboxName;
    }

    public class FolderID
    {
        public string m_strFolderID;
        public MailboxID m_objMailboxId;
    }

    /// <summary>
    /// A source folder; m_folderPath is its backslash-separated path.
    /// </summary>
    public class Folder
    {
        public FolderID m_objFolderID;
        public string m_folderPath;
        public string m_strMailboxName;
        public int FolderItemCount;
    }

    /// <summary>
    /// Identifies an item by the folder it was read from.
    /// </summary>
    public class ItemID
    {
        public FolderID m_objFolderID;
    }
}
