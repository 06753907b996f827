using System;

namespace TORTEZA.MailExaminerCommon
{
    /// <summary>
    /// Which attachments are kept when an item is read or parsed; ExcludeAll drops them all.
    /// </summary>
    public class AttachFilterOptions
    {
        public bool ExcludeAll;
    }
}
