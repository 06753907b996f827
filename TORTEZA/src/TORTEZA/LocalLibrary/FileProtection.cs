// Stand-in for the file decoder of the reader settings (XML\Reader.xml). That file is stored
// encrypted and names the reader plug-in; the rules of this project forbid decoding it, writing it
// in plain text or writing a working decoder. So this stand-in decodes nothing: DecryptXMLFile
// always returns an empty string, no reader is named, and MMReaderManager.IntializeReader returns
// false, so each file of a migration ends in the error state.
namespace TORTEZA.LocalLibrary
{
    public class FileProtection
    {
        /// <summary>
        /// Returns an empty string: the file is not decoded (see the note at the top).
        /// </summary>
        public string DecryptXMLFile(string p_strFilePath)
        {
            return string.Empty;
        }
    }
}
