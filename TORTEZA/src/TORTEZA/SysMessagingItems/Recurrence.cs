using System;

namespace TORTEZA.SysMessagingItems
{
    public enum RecType
    {
        DAILY,
        WEEKLY,
        MONTHLY,
        YEARLY,
        ONEMONTH
    }

    public enum RecSubType
    {
        BYDATE,
        BYDAY
    }

    public enum MoveRecurrence
    {
        DEFAULT,
        FIRST_WORKING_DAY_BEFORE,
        FIRST_WORKING_DAY_AFTER,
        NEXT_WORKING_DAY_AFTER
    }

    /// <summary>
    /// The repeat rule of an appointment or task; only the pattern named by RecurrencePattern is
    /// read.
    /// </summary>
    public class Recurrence
    {
        public RecType RecurrencePattern;
        public RecurrenceDetail DailyRecurrence = new RecurrenceDetail();
        public RecurrenceDetail WeeklyRecurrence = new RecurrenceDetail();
        public RecurrenceDetail MonthlyRecurrence = new RecurrenceDetail();
        public RecurrenceDetail YearlyRecurrence = new RecurrenceDetail();
        public MoveRecurrence MoveRecurrence;
        public DateTime RecurrenceStartDate;
        public DateTime RecurrenceEndDate;
    }

    /// <summary>
    /// One pattern's settings. WeekDays and Week_Day are the Notes RepeatAdjust values; WeekEnum
    /// is the week of the month (1 to 5) and WeekDaysEnum the weekday (0 Monday to 6 Sunday).
    /// </summary>
    public class RecurrenceDetail
    {
        public int Occurrence;
        public int Interval = 1;
        public string RepeatforUnit;
        public bool NoEndDate;
        public bool EndBy;
        public bool EndAfter;
        public bool EveryWeekDay;
        public RecSubType RecSubType;
        public string WeekDays;
        public string Week_Day;
        public int DayOfMonth;
        public int WeekEnum;
        public int WeekDaysEnum;
    }
}
