namespace MailMigrationWizard.Classes
{
    /// <summary>
    /// The settings of one file's migration, filled by the second step's presenter and read by
    /// the Manager on the export thread.
    /// </summary>
    public class ExportThreadParams
    {
        public string SourceFilePath;
        public string DestFolderPath;
        public ExportAS ExportType;
        public FilterOptions FilterOptions;
        public bool m_ISMaintainFolderHierarchy;
        public bool m_ExcludeDeletedItems;
        public bool m_ContactNsfCreate;
        public bool m_ISDominoMailBoxSelected;
        public string DominoServerName;
        public string DominoClientPassword;
    }
}
