namespace MailMigrationWizard.Classes
{
    /// <summary>
    /// Mailbox kinds the wizard can read from.
    /// </summary>
    public enum Source
    {
        Notes,
        PST
    }
}
