/*
 * Wraps a writer failure as an exception, built either from free text or from an error code that
 * is mapped to a fixed message and number.
 */
using System;
using System.Collections.Concurrent;
using System.IO;
namespace ICSWriter
{
    // Custom Exception For *.ics Writer
    class ICSWriterException : System.Exception
    {
        String f_Message;
        int f_ErrorCode;

        /// <summary>
        /// The base constructor gets no message, so callers must read this property rather than
        /// Exception.Message to see the text.
        /// </summary>
        public string WriterMessage { get { return f_Message; } }

        /// <summary>
        /// Stays 0 when built from a custom message.
        /// </summary>
        public int ErrorCode { get { return f_ErrorCode; } }

        // Constructors
        // Constructor - Custom Message
        internal ICSWriterException(String p_Message)
            
        {
           
            f_Message = p_Message;
        }

        // Constructor - Error codes
        internal ICSWriterException(ICSErrorCode p_objErrorCode)
            
        {
            
            switch (p_objErrorCode)
            {
                case ICSErrorCode.PathNull:
                    f_Message = "Path is Null";
                    f_ErrorCode = 1;
                    break;

                case ICSErrorCode.ObjectNull:
                    f_Message = "Object is Null";
                    f_ErrorCode = 2;
                    break;

                case ICSErrorCode.FileNotSaved:
                    f_Message = "File Not Saved";
                    f_ErrorCode = 3;
                    break;
                // An unmatched code leaves WriterMessage null and ErrorCode 0.
                default:
                    break;
            }
        }
    }
}
