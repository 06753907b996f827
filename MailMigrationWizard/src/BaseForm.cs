using System.Windows.Forms;
using MailMigrationWizard.Classes;

namespace MailMigrationWizard
{
    /// <summary>
    /// Base of the wizard's main window: the kind of mailbox it reads and the kind it writes.
    /// This product reads PST files and writes NSF databases.
    /// </summary>
    public class BaseForm : Form
    {
        public Source SourceType { get; } = Source.PST;

        public Target TargetType { get; } = Target.NSF;
    }
}
