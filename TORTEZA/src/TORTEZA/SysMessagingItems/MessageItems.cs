/*
 * Plain data objects for the kinds of message-store items: mail, calendar entries, tasks, journal
 * entries, notes, contacts and distribution lists. Each kind derives from GenericMessageItem,
 * which holds the subject, body, recipient, sender and attachment fields they share. Each kind's
 * parameterless constructor passes its own IPMClassType to the base, so the tag is set before any
 * field is filled. The classes hold no logic and check nothing: every field is public, and a
 * caller fills and reads the fields directly.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace TORTEZA.SysMessagingItems
{
    /// <summary>
    /// No values are given, so the members are numbered from 0 in the order declared (MAIL is 0,
    /// NOTES is 6); inserting or reordering a member shifts every later value wherever the number,
    /// not the name, is stored or compared.
    /// </summary>
    public enum IPMClassType
    {
        MAIL,
        APPOINTMENT,
        TASK,
        CONTACT,
        DISTLIST,
        JOURNAL,
        NOTES
    }

    /// <summary>
    /// Fields every item kind carries; m_objIPMClassType is set by each kind's constructor and
    /// picks the writer's branch. Importance, Sensitivity and FlagStatus are -1 when unset.
    /// </summary>
    public abstract class GenericMessageItem
    {
        /// <summary>
        /// A public field, so it can be reassigned after construction; nothing keeps it in step
        /// with the object's runtime type.
        /// </summary>
        public IPMClassType m_objIPMClassType;
        public string Subject;
        public string Body;
        public string HTMLBody;
        public long Size;
        /// <summary>
        /// DateTime is a value type, so this and every other DateTime field in these classes reads
        /// DateTime.MinValue when never set, not -1 or null.
        /// </summary>
        public DateTime CreationTime;
        public string Categories;
        /// <summary>
        /// Starts as an empty list, so a new item can take attachments at once, and an item without
        /// any has a count of zero rather than null.
        /// </summary>
        public List<Attachment> Attachments = new List<Attachment>();
        public string To;
        public string CC;
        public string BCC;
        public string SenderEmailAddress;
        public string SenderName;
        public int Importance = -1;
        public int Sensitivity = -1;
        public int FlagStatus = -1;

        protected GenericMessageItem(IPMClassType p_objIPMClassType)
        {
            m_objIPMClassType = p_objIPMClassType;
        }
    }

    [Serializable]
    public class Attachment
    {
        public string FileName;
        public string Extension;
        /// <summary>
        /// Holds the whole attachment content in memory; nothing here limits its size or ties it to
        /// FileName and Extension.
        /// </summary>
        public byte[] AsArray;
    }

    public class Mail : GenericMessageItem
    {
        public ItemID m_objMailID;
        public string m_strEMLFilePath;
        public string m_strFolderPath;
        public string TransportMessageHeader;
        public int FlagIcon;
        public string FlagRequest;
        public int Flags;
        public DateTime FlagStartBy;
        public DateTime FlagDueBy;
        public int BodyFormat;
        public bool UnRead;
        public DateTime SentOn;
        public DateTime ReceivedDateTime;

        public Mail() : base(IPMClassType.MAIL) { }
    }

    public class NoteItem : GenericMessageItem
    {
        public ItemID Note_ID;
        public DateTime SentOn;
        public bool UnRead;

        public NoteItem() : base(IPMClassType.NOTES) { }
    }

    public class AppointmentItem : GenericMessageItem
    {
        public ItemID Appointment_ID;
        public string ICSPath;
        public DateTime Start;
        public DateTime End;
        public string StartTimeZone;
        public string EndTimeZone;
        public bool AllDayEvent;
        /// <summary>
        /// Like the base's Importance, -1 marks these two as unset; int fields without an
        /// initializer, such as ReminderMinutesBeforeStart here or TaskItem.Status, start at 0,
        /// which cannot be told apart from a real 0.
        /// </summary>
        public int BusyStatus = -1;
        public int MeetingStatus = -1;
        public string Location;
        public string RequiredAttendees;
        public string OptionalAttendees;
        public string Resources;
        public bool ReminderSet;
        public int ReminderMinutesBeforeStart;
        public bool IsPrivate;
        public bool IsRecurring;
        public Recurrence RecurrenceObject;
        /// <summary>
        /// RecurrenceObject and RecurrenceString are separate fields; nothing here derives one from
        /// the other or keeps them consistent.
        /// </summary>
        public string RecurrenceString;

        public AppointmentItem() : base(IPMClassType.APPOINTMENT) { }
    }

    public class TaskItem : GenericMessageItem
    {
        public ItemID Task_ID;
        public DateTime StartDate;
        public DateTime DueDate;
        public string Owner;
        public int Status;
        public bool Private;
        public bool ReminderSet;
        public int ReminderMinutesBeforeStart;
        public Recurrence ObjectRecurrence;

        public TaskItem() : base(IPMClassType.TASK) { }
    }

    public class JournalItem : GenericMessageItem
    {
        public ItemID Journal_ID;
        public DateTime Start;
        public bool Private;

        public JournalItem() : base(IPMClassType.JOURNAL) { }
    }

    public class ContactItem : GenericMessageItem
    {
        public ItemID Contact_ID;
        public string Title, FirstName, MiddleName, LastName, Suffix, NickName, FileAs, IMAddress;
        public string CompanyName, Department, JobTitle, ManagerName, AssistantName, Spouse, Location, WebPage;
        public string Email1Address, Email2Address, Email3Address;
        public string BusinessTelephoneNumber, BusinessFaxNumber, HomeTelephoneNumber, Home2TelephoneNumber, HomeFaxNumber;
        public string MobileTelephoneNumber, PagerNumber, AssistantTelephoneNumber, CallbackTelephoneNumber, CarTelephoneNumber;
        public string CompanyMainTelephoneNumber, ISDNNumber, RadioTelephoneNumber, TTYTDDTelephoneNumber, TelexNumber, OtherFaxNumber;
        public string InternetFreeBusyAddress, GovernmentIDNumber;
        public string BusinessAddressStreet, BusinessAddressCity, BusinessAddressState, BusinessAddressPostalCode, BusinessAddressCountry;
        public string HomeAddressStreet, HomeAddressCity, HomeAddressState, HomeAddressPostalCode, HomeAddressCountry;
        public string OtherAddressStreet, OtherAddressCity, OtherAddressState, OtherAddressPostalCode, OtherAddressCountry;
        public DateTime Birthday;
        public DateTime Anniversary;
        public bool IsPrivate;

        public ContactItem() : base(IPMClassType.CONTACT) { }
    }

    public class DistListEntry
    {
        public string Name;
        public string EmailID;
    }

    public class DistListItem : GenericMessageItem
    {
        public ItemID DistList_ID;
        public string DLName;
        public List<DistListEntry> Members = new List<DistListEntry>();
        /// <summary>
        /// Null until a caller assigns it, unlike Members, which starts empty; its keys and values
        /// are untyped objects.
        /// </summary>
        public Hashtable m_objCustomPropertiesHash;

        public DistListItem() : base(IPMClassType.DISTLIST) { }
    }
}
