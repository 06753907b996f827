namespace MailMigrationWizard.Classes
{
    /// <summary>
    /// Mailbox kinds the wizard can write to. The name is handed to MMWriterManager as the writer
    /// name.
    /// </summary>
    public enum Target
    {
        NSF
    }
}
