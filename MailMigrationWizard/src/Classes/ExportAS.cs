namespace MailMigrationWizard
{
    /// <summary>
    /// The output format of a migration. This product writes NSF only.
    /// </summary>
    public enum ExportAS
    {
        NSF
    }
}
