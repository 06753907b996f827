/*
 * Defines the item-name strings for Notes documents as static fields: a base class of common
 * names, with derived classes for calendar entries, contacts and groups, mail, tasks and journal
 * entries. Static fields are inherited, so a base name such as Subject can be reached through any
 * derived class name, and each derived class adds its own names. A few derived fields reuse a base
 * field's name and hide it while carrying the same value. None of the fields is const or readonly,
 * so a reassignment anywhere changes the string for every later reader.
 */
using System;

namespace TORTEZA.NSFWriter
{
    /// <summary>
    /// Base class for every other literals class in this file. No derived class redeclares Subject,
    /// so CommonMailLiterals.Subject and CommonItemLiterals.Subject are the same field and both
    /// yield "Subject".
    /// </summary>
    class CommonItemLiterals
    {
        internal static string Subject = "Subject";
        internal static string Body = "Body";
        internal static string From = "From";
        internal static string DueState = "DueState";
        internal static string Form = "Form";
        internal static string Type = "Type";
        //Calendar Related
        internal static string AppointmentType = "AppointmentType";
        internal static string Categories = "Categories";

        /// <summary>
        /// The start and end names are cased differently (STARTDATETIME beside EndDateTime,
        /// STARTDATE beside EndDate). Ordinary string comparison is case-sensitive, so each value
        /// must be kept exactly as written.
        /// </summary>
        internal static string CalendarDateTime = "CalendarDateTime";
        internal static string STARTDATETIME = "STARTDATETIME";
        internal static string EndDateTime = "EndDateTime";

        internal static string STARTDATE = "STARTDATE";
        internal static string EndDate = "EndDate";

        internal static string StartTime = "StartTime";
        internal static string EndTime = "EndTime";

        internal static string Attachment = "Attachment";       
        internal static string Confidential = "Confidential";
        /// <summary>
        /// The leading dollar sign is part of the name. CommonCalLiterals and CommonTaskLiterals
        /// redeclare these fields with identical values.
        /// </summary>
        internal static string PublicAccess = "$PublicAccess";
        internal static string BusyPriority = "$BusyPriority";

        internal static string StartTimeZone = "StartTimeZone";
        internal static string EndTimeZone = "EndTimeZone";

        //Custom related
        internal static string LocalTimeZone = "LocalTimeZone";
        
    }

    /// <summary>
    /// PublicAccess, BusyPriority and AppointmentType here hide the base fields of the same name.
    /// Both copies hold the same text, so either one yields the same string, but reassigning one
    /// leaves the other unchanged.
    /// </summary>
    class CommonCalLiterals : CommonItemLiterals
    {
        internal static string AltChair = "AltChair";
        internal static string Chair = "Chair";
        /// <summary>
        /// The value carries a tmp prefix that the field name lacks, and lookups see only the
        /// value.
        /// </summary>
        internal static string InviteeName = "tmpInviteeName";
        internal static string Owner = "Owner";

        internal static string CopyTo = "CopyTo"; //CC
        internal static string BlindCopyTo = "BlindCopyTo";
        internal static string OrgConfidential = "OrgConfidential";
        internal static string PublicAccess = "$PublicAccess";
        /// <summary>
        /// IsPrivate and OrgConfidential hold the same value, so both field names address one item.
        /// </summary>
        internal static string IsPrivate = "OrgConfidential";

        internal static string BusyPriority = "$BusyPriority";
        /// <summary>
        /// Unlike the single-word names around it, this value has spaces and a trailing colon, and
        /// it must be matched exactly, including both.
        /// </summary>
        internal static string ShowAs = "Show As :";

        /// <summary>
        /// Each attendee role comes as a family of plain, Alt, INet and tmp forms. The plain
        /// optional-role name, OptionalAttendees, is declared further down beside CopyToAttendees.
        /// </summary>
        internal static string AltFYINames = "AltFYINames";
        internal static string FYIAttendees = "FYIAttendees";
        internal static string INetFYINames = "INetFYINames";
        internal static string tmpFYIAttendees = "tmpFYIAttendees";

        internal static string RequiredAttendees = "RequiredAttendees";
        internal static string AltRequiredNames = "AltRequiredNames";
        internal static string INetRequiredNames = "INetRequiredNames";
        internal static string tmpRequiredAttendees = "tmpRequiredAttendees";

        internal static string AltOptionalNames = "AltOptionalNames";
        internal static string INetOptionalNames = "INetOptionalNames";
        internal static string tmpOptionalAttendees = "tmpOptionalAttendees";

        /// <summary>
        /// This repeats the value of CopyTo above, so one item has two field names.
        /// </summary>
        internal static string CopyToAttendees = "CopyTo"; //CC
        internal static string OptionalAttendees = "OptionalAttendees"; 

        internal static string EnterCopyTo = "EnterCopyTo";//secure copy
        internal static string AltCopyTo = "AltCopyTo";//secure copy

        internal static string Location = "Location";
        /// <summary>
        /// The alarm names keep their leading dollar sign as part of the value.
        /// </summary>
        internal static string Alarm = "$Alarm";
        internal static string AlarmOffset = "$AlarmOffset";
        internal static string AlarmUnit = "$AlarmUnit";

        /// <summary>
        /// Item value "1" marks a repeating entry; a single entry has no such item.
        /// </summary>
        internal static string Repeats = "Repeats";// 1 - Repeats
        internal static string OrgRepeats = "OrgRepeats";// 1 - Repeats

        internal static string RepeatForUnit = "RepeatForUnit"; //repeat every day(s)
        /// <summary>
        /// Each tmp-prefixed, _1-suffixed field here pairs with a plain one (RepeatUnit,
        /// RepeatInterval, RepeatHow), and the trailing comments give both members of a pair the
        /// same meaning.
        /// </summary>
        internal static string tmpRepeatUnit_1 = "tmpRepeatUnit_1";//repeat every day(s)
        internal static string RepeatUnit = "RepeatUnit"; //repeat every day(s)
        internal static string RepeatInterval = "RepeatInterval"; // 1 -Daily, 2 - Weekly, 3 - Monthly, 4 - Yearly
        internal static string tmpRepeatInterval_1 = "tmpRepeatInterval_1"; // 1 -Daily, 2 - Weekly, 3 - Monthly, 4 - Yearly

        internal static string RepeatHow = "RepeatHow";
        internal static string tmpRepeatHow_1 = "tmpRepeatHow_1";
        /// <summary>
        /// These and RepeatsType_W hold single-letter values rather than item names. Their case
        /// must be preserved for them to compare equal.
        /// </summary>
        internal static string RepeatHow_U = "U";//doesn't repeat so Ignore
        internal static string RepeatHow_F = "F";//every... month

        internal static string RepeatsType_W = "W";//Week every

        internal static string RepeatStartDate = "RepeatStartDate";
        internal static string RepeatInstanceDates = "RepeatInstanceDates";
        internal static string RepeatEndDates = "RepeatEndDates";
        internal static string RepeatUntil = "RepeatUntil";
        internal static string RepeatFor = "RepeatFor";//dspNum + tmpRepeatFor_2
        internal static string dspNum = "dspNum";
        internal static string txtNum = "txtNum";
        internal static string RepeatAdjust = "RepeatAdjust";
        internal static string RepeatWeekends = "RepeatWeekends";

        /// <summary>
        /// This hides the base AppointmentType with the same value.
        /// </summary>
        internal static string AppointmentType = "AppointmentType";
    }

    /// <summary>
    /// Holds the contact names, plus group and personal-detail names in the later sections.
    /// </summary>
    class CommonContactsLiterals : CommonItemLiterals
    {
        internal static string FirstName = "FirstName";
        internal static string MiddleInitial = "MiddleInitial";
        internal static string LastName = "LastName";
        internal static string Suffix = "Suffix";
        /// <summary>
        /// From IM through AssistantTelephoneNumber the values are spaced text ending in a colon,
        /// not single-word names. They must be written or matched exactly, spaces and colon
        /// included.
        /// </summary>
        internal static string IM = "IM Address :";
        internal static string FileAs = "File As :";
        internal static string TTYTDDTelephoneNumber = "TTY/TDD :";
        internal static string RadioTelephoneNumber = "Radio Phone:";
        internal static string ISDNNumber = "ISDN :";
        internal static string CarTelephoneNumber = "Car :";
        internal static string CallbackTelephoneNumber = "Callback :";
        internal static string TelexNumber = "Telex :";
        internal static string CompanyMainTelephoneNumber = "Comapny Main Phone :";
        internal static string InternetFreeBusyAddress = "Internet Free/Busy Address :";
        internal static string OtherFaxNumber = "Other Fax :";
        internal static string GovernmentIDNumber = "Government ID Number :";
        internal static string AssistantTelephoneNumber = "Assistant's Phone :";
        internal static string Website = "Website";
        internal static string AltFullName = "AltFullName";
        internal static string Comment = "Comment";
        internal static string Department = "Department";
        internal static string CompanyName = "CompanyName";
        internal static string JobTitle = "JobTitle";
        internal static string InternetAddress = "InternetAddress";
        internal static string PhoneNumber_6 = "PhoneNumber_6";//pager number
        internal static string OfficePhoneNumber = "OfficePhoneNumber";
        internal static string OfficeFaxPhoneNumber = "OfficeFaxPhoneNumber";
        internal static string OfficeCity = "OfficeCity";
        internal static string OfficeZip = "OfficeZip";
        internal static string OfficeState = "OfficeState";
        internal static string OfficeStreetAddress = "OfficeStreetAddress";
        internal static string OfficeCountry = "OfficeCountry";
        internal static string PhoneNumber = "PhoneNumber";
        internal static string HomePhoneNumber2 = "HomePhoneNumber2";
        internal static string HomeFaxPhoneNumber = "HomeFaxPhoneNumber";
        internal static string City = "City"; //home
        internal static string Country = "Country";
        internal static string Zip = "Zip";
        internal static string State = "State";
        internal static string StreetAddress = "StreetAddress";
        internal static string OtherCity = "OtherCity";
        internal static string OtherCountry = "OtherCountry";
        internal static string OtherZip = "OtherZip";
        internal static string OtherState = "OtherState";
        internal static string OtherStreetAddress = "OtherStreetAddress";
        internal static string MailAddress = "MailAddress";
        /// <summary>
        /// Despite the plural field name, this holds "Location", the same string as
        /// CommonCalLiterals.Location.
        /// </summary>
        internal static string Locations = "Location";   
        internal static string dspEmail1 = "dspEmail1";
        internal static string dspEmail2 = "dspEmail2";
        internal static string MiscPhone1 = "MiscPhone1";
        internal static string MiscPhone2 = "MiscPhone2";
        internal static string CellPhoneNumber = "CellPhoneNumber";

        //Groups
        internal static string Group = "Group";
        /// <summary>
        /// GroupForm and Group both hold "Group".
        /// </summary>
        internal static string GroupForm = "Group";
        internal static string ListName = "ListName";
        internal static string DisplayName = "DisplayName";
        internal static string Members = "Members";

        //HR Assistant
        internal static string Spouse = "Spouse";
        /// <summary>
        /// These field names differ from their values: for example, ManagerName holds "Manager",
        /// BirthdayDate holds "Birthday" and Pager holds "dspPager". Pager is a separate string
        /// from PhoneNumber_6.
        /// </summary>
        internal static string ManagerName = "Manager";
        internal static string AssistantName = "Assistant";
        internal static string BirthdayDate = "Birthday";
        internal static string AnniversaryDate = "Anniversary";
        internal static string Pager = "dspPager";
    }

    /// <summary>
    /// CopyTo and BlindCopyTo repeat values that are also declared in CommonCalLiterals. The two
    /// classes are siblings, so neither field hides the other.
    /// </summary>
    class CommonMailLiterals : CommonItemLiterals
    {
        internal static string SendTo = "SendTo";
        internal static string BlindCopyTo = "BlindCopyTo";
        internal static string CopyTo = "CopyTo";
        internal static string Memo = "Memo";
        internal static string DeliveryPriority = "DeliveryPriority";
        internal static string Importance = "Importance";
        /// <summary>
        /// These three are single-letter values rather than item names. Case matters when comparing
        /// them.
        /// </summary>
        internal static string Importance_L = "L";
        internal static string Importance_H = "H";
        internal static string Importance_N = "N";
        internal static string KeepPrivate = "$KeepPrivate";
        internal static string OrgConfidential = "OrgConfidential";        
        /// <summary>
        /// Both values are upper-case, and SENTITEMS contains a space. A case-sensitive comparison
        /// with "Sent Items" would therefore fail to match.
        /// </summary>
        internal static string SENTITEMS = "SENT ITEMS";
        internal static string PostedDate = "PostedDate";
        internal static string DRAFTS = "DRAFTS";
        internal static string DocCreatedDate = "DocCreatedDate";
        internal static string DisplayDate = "DisplayDate";
        internal static string DeliveredDate = "DeliveredDate";

    }
    /// <summary>
    /// CopyTo and Owner repeat values found in the calendar class. PublicAccess hides the base
    /// field while holding the same "$PublicAccess".
    /// </summary>
    class CommonTaskLiterals : CommonItemLiterals
    {
        internal static string CopyTo = "CopyTo";
        internal static string Task = "Task";
        internal static string DueDate = "DueDate";
        internal static string Importance = "Importance";
        internal static string Owner = "Owner";
        internal static string PublicAccess = "$PublicAccess";
    }

    class CommonJournalLiterals : CommonItemLiterals
    {
        /// <summary>
        /// The value is "DiaryDate". Lookups see only the value, so the spelling of the field name
        /// has no effect on them.
        /// </summary>
        internal static string DairyDate = "DiaryDate";
        internal static string TimeCreated = "TimeCreated";
        internal static string JournalEntry = "JournalEntry";
    }
}
