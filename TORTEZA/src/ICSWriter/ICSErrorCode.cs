namespace ICSWriter
{
    // Error codes of the *.ics writer, turned into text by ICSWriterException
    enum ICSErrorCode
    {
        PathNull,
        ObjectNull,
        FileNotSaved
    }
}
