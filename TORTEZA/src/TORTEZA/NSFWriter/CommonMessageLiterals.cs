/*
 * Holds shared static strings: messages for null or missing Notes objects and paths, a size limit,
 * and template names and titles for NSF databases.
 */
using System;

namespace TORTEZA.NSFWriter
{
    class CommonMessageLiterals
    {
        /// <summary>
        /// The limit uses binary megabytes: 12.75 × 1,048,576 = 13,369,344, which fits easily in an
        /// int.
        /// </summary>
        internal static int Size = 13369344; //12.75 MB = 13,369,344 bytes

        /// <summary>
        /// These are plain static fields, not const or readonly, so any code in the assembly can
        /// reassign them.
        /// </summary>
        internal static string DBNull = "Lotus Notes Database Null";
        internal static string SessionNull = "Lotus Notes Session Null";
        internal static string DocumentNull = "Lotus Notes Document Null";  
        internal static string VersionNull = "Lotus Notes Version Null";
        internal static string PathNull = "Path  Null or Empty";
        internal static string NoMatchFound = "No Match Found";
        internal static string ObjectNull = "Object Null";

        //NSF Related
        internal static string MailTemplate = "DefaultMailTemplate";
        internal static string NSFTitle = "Converted NSF";
        internal static string NSFNamesTitle = "Converted Names NSF";
        internal static string NSFJournalTitle = "Converted Journal NSF";

        internal static string ContactsTemplate = "Names";
        internal static string JournalTemplate = "JOURNAL";

    }
}
