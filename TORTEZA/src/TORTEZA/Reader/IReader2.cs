using TORTEZA.MailExaminerCommon;
using TORTEZA.SysMessagingItems;

namespace TORTEZA.Reader
{
    #region Reader Events
    public delegate void MailboxFound(object p_objMailbox);
    public delegate void FolderFound(object p_objFolder);
    public delegate void MailFound(object p_objMail);
    public delegate void NoteFound(object p_objNote);
    public delegate void TaskFound(TaskItem p_objTask);
    public delegate void JournalFound(JournalItem p_objJournal);
    public delegate void DistributionListFound(DistListItem p_objDistList);
    public delegate void ContactFound(ContactItem p_objContact);
    public delegate void CalendarFound(AppointmentItem p_objAppointment);
    public delegate void UpdatePercentage(int p_iPercentage);
    public delegate void FolderItemsCompletion(ClsFolderCompletion p_objFolderCompletion);
    #endregion
}

namespace TORTEZA.Reader.Reader2
{
    /// <summary>
    /// A reader plug-in: it walks a mailbox file and raises one event for each mailbox, folder and
    /// item it finds.
    /// </summary>
    public interface IReader2
    {
        event MailboxFound eGetMailbox;
        event FolderFound eGetFolder;
        event MailFound eGetMail;
        event NoteFound eventNoteFound;
        event TaskFound eventTaskFound;
        event JournalFound eventJournalFound;
        event DistributionListFound eventDistListFound;
        event ContactFound eventContactFound;
        event CalendarFound eventCalendarFound;
        event UpdatePercentage eGetPercentage;
        event FolderItemsCompletion eFolderItemsCompletion;

        /// <summary>
        /// Walks the source and blocks until the scan ends.
        /// </summary>
        void Scan(ScanParams p_objScanParams);

        /// <summary>
        /// Raises the items of one folder.
        /// </summary>
        void GetFolderItems(GetParams p_objGetParams, FolderID p_objFolderID);

        void StopProcess();

        void Reset();
    }
}
