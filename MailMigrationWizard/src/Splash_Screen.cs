/*
 * Builds a fixed 480 by 240, borderless, centred window that stays out of the taskbar. It shows a
 * stretched background image, a large centred product title, and a version line with a loading
 * note along the bottom.
 */
using System.Drawing;
using System.Windows.Forms;

namespace MailMigrationWizard
{
    /// <summary>
    /// Borderless start-up window showing the product's title and version while the main window
    /// is built.
    /// </summary>
    public class Splash_Screen : Form
    {
        public Splash_Screen()
        {
            FormBorderStyle = FormBorderStyle.None;
            StartPosition = FormStartPosition.CenterScreen;
            ShowInTaskbar = false;
            ClientSize = new Size(480, 240);
            BackColor = Color.White;
            BackgroundImage = Properties.Resources.panelBack;
            BackgroundImageLayout = ImageLayout.Stretch;

            Label title = new Label();
            title.Text = ResourceFile.APP_TITLE;
            title.Font = new Font("Segoe UI", 16F, FontStyle.Bold);
            title.ForeColor = Color.MidnightBlue;
            title.BackColor = Color.Transparent;
            title.TextAlign = ContentAlignment.MiddleCenter;
            title.Dock = DockStyle.Fill;

            Label version = new Label();
            version.Text = "Version " + ResourceFile.APP_VERSION + " - Loading...";
            version.Font = new Font("Segoe UI", 9F);
            version.BackColor = Color.Transparent;
            version.TextAlign = ContentAlignment.MiddleCenter;
            version.Dock = DockStyle.Bottom;
            version.Height = 40;

            // The order matters for docking: the control added last is docked first, so the
            // version label takes its 40 pixels at the bottom before the title fills the rest.
            Controls.Add(title);
            Controls.Add(version);
        }
    }
}
