/*
 * Exception for the NSF writer that keeps its NSFErrorCode and takes its message from
 * CommonMessageLiterals for that code.
 */
using System;
using TORTEZA.NSFWriter;

namespace TORTEZA.Writer
{
    public enum NSFErrorCode
    {
        DatabaseNull,
        SessionNull,
        VersionNull,
        PathNull
    }

    /// <summary>
    /// Raised by the NSF writer; the message is the writer's status text for the code.
    /// </summary>
    public class NSFWriterException : Exception
    {
        public NSFErrorCode ErrorCode { get; }

        /// <summary>
        /// The message is worked out in a static call, because the base constructor runs before
        /// this body.
        /// </summary>
        public NSFWriterException(NSFErrorCode p_objErrorCode) : base(GetMessage(p_objErrorCode))
        {
            ErrorCode = p_objErrorCode;
        }

        private static string GetMessage(NSFErrorCode p_objErrorCode)
        {
            switch (p_objErrorCode)
            {
                case NSFErrorCode.DatabaseNull: return CommonMessageLiterals.DBNull;
                case NSFErrorCode.SessionNull: return CommonMessageLiterals.SessionNull;
                case NSFErrorCode.VersionNull: return CommonMessageLiterals.VersionNull;
                // PathNull and any value outside the four named members both get the PathNull
                // text, because the default branch catches them.
                default: return CommonMessageLiterals.PathNull;
            }
        }
    }
}
