using TORTEZA.Writer.SysWriterCommon;

namespace TORTEZA.NSFWriter
{
    /// <summary>
    /// The way to the internal LN8_5Writer from outside this library: it loads the shared Notes
    /// session and the address map the writer needs, then creates it.
    /// </summary>
    public static class LN8_5WriterCreator
    {
        public static IWriter CreateWriter(CreateWriterParams p_objCreateParam)
        {
            LN8_5Writer.loadDominoAssembly();
            if (LN8_5Writer.CSVDictionary.Count == 0)
                LN8_5Writer.loadCSVData();
            return new LN8_5Writer(p_objCreateParam);
        }
    }
}
