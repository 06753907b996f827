using System;

namespace TORTEZA.MailExaminerCommon
{
    /// <summary>
    /// How a source is scanned. Each value has two spellings, so ScanType.ADVANCE and
    /// ScanType.Advance are the same value.
    /// </summary>
    public enum ScanType
    {
        NORMAL = 0,
        ADVANCE = 1,
        Normal = NORMAL,
        Advance = ADVANCE
    }

    /// <summary>
    /// What the reader reads: whole messages, or the backup of a whole store.
    /// </summary>
    public enum Mode
    {
        EntireMessage = 0,
        BACKUP = 1
    }

    /// <summary>
    /// The item types to read.
    /// </summary>
    public class CheckItemType
    {
        public bool bCkhMail;
        public bool bCkhContact;
        public bool bCkhCalendar;
        public bool bCkhTask;
        public bool bCkhJournal;
        public bool bCkhNote;
        public bool bCkhDistList;
    }

    /// <summary>
    /// The item types and date ranges the reader keeps. Each bIsXxxFilter flag gates its own
    /// From/To pair.
    /// </summary>
    public class FilterOption
    {
        public CheckItemType ObjChkItemType;
        public bool bIsHTML;
        public bool bExcludeDelItem;
        public bool bIsEmailFilter;
        public DateTime ObjDateMailFrom;
        public DateTime ObjDateMailTo;
        public bool bIsCalFilter;
        public DateTime ObjDateCalFrom;
        public DateTime ObjDateCalTo;
        public bool bIsTaskFilter;
        public DateTime ObjDateTaskFrom;
        public DateTime ObjDateTaskTo;
        public bool bIsJournalFilter;
        public DateTime ObjJournalFrom;
        public DateTime ObjJournalTo;
        public bool bIsContactFilter;
        public DateTime ObjContactFrom;
        public DateTime ObjContactTo;
    }

    /// <summary>
    /// How the items of a folder are fetched.
    /// </summary>
    public class GetParams
    {
        public Mode EnumMode;
        public bool IsCalculateMD5;
        public bool PreviewAll;
        public FilterOption ObjectFilter;
        public AttachFilterOptions AttachFilter;
    }

    /// <summary>
    /// The settings of one scan.
    /// </summary>
    public class ScanParams
    {
        public Mode m_objMode;
        public ScanType m_objScanType;
        public GetParams m_objGetParams;
        public CheckItemType m_ObjScanObjectList;
        public bool m_bMaintainFolderHiearchy;
        public bool m_bSkipSystemFolders;
    }

    /// <summary>
    /// What a reader is created with: the source, the folder for its temporary files and the
    /// demo flag.
    /// </summary>
    public class CreateParam
    {
        public string m_strSourcePath;
        public string m_strDestinationPath;
        public bool m_IsDemoVersion;
    }

    /// <summary>
    /// Creation settings with the Domino mailbox, server and password.
    /// </summary>
    public class NSFCreateParam : CreateParam
    {
        public bool IsDominoMailBox;
        public string DominoServerName;
        public string DominoClientPassword;

        public NSFCreateParam()
        {
        }

        public NSFCreateParam(bool p_IsDominoMailBox, string p_strDominoServerName, string p_strDominoClientPassword)
        {
            IsDominoMailBox = p_IsDominoMailBox;
            DominoServerName = p_strDominoServerName;
            DominoClientPassword = p_strDominoClientPassword;
        }
    }

    /// <summary>
    /// Raised when the reader has given all items of a folder.
    /// </summary>
    public class ClsFolderCompletion
    {
        public object m_objFolderID;
        public uint m_uiFolderItemsCnt;
    }
}
