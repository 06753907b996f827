/*
 * Serves the wizard's bitmaps from the assembly's embedded resources through one lazily created
 * ResourceManager. Each image property fetches its image by name on every read, using Culture;
 * when Culture is left null, the lookup uses the current UI culture.
 */
using System.Drawing;
using System.Globalization;
using System.Resources;

namespace MailMigrationWizard.Properties
{
    /// <summary>
    /// The wizard's images, read from Resources.resx.
    /// </summary>
    internal class Resources
    {
        private static ResourceManager s_resourceManager;

        internal static ResourceManager ResourceManager
        {
            get
            {
                // Created on first use only, so later reads reuse the same manager.
                if (s_resourceManager == null)
                    s_resourceManager = new ResourceManager("MailMigrationWizard.Properties.Resources", typeof(Resources).Assembly);
                return s_resourceManager;
            }
        }

        internal static CultureInfo Culture { get; set; }

        private static Bitmap GetBitmap(string p_strName)
        {
            // A name with no resource gives null, and a resource that is not an image makes the
            // cast throw.
            return (Bitmap)ResourceManager.GetObject(p_strName, Culture);
        }

        internal static Bitmap m_exit { get { return GetBitmap("m_exit"); } }
        internal static Bitmap help2 { get { return GetBitmap("help2"); } }
        internal static Bitmap About { get { return GetBitmap("About"); } }
        internal static Bitmap buy { get { return GetBitmap("buy"); } }
        internal static Bitmap alert32 { get { return GetBitmap("alert32"); } }
        internal static Bitmap m_home { get { return GetBitmap("m_home"); } }
        internal static Bitmap key16 { get { return GetBitmap("key16"); } }
        internal static Bitmap panelBack { get { return GetBitmap("panelBack"); } }
        internal static Bitmap steps1 { get { return GetBitmap("steps1"); } }
        internal static Bitmap FirstStep { get { return GetBitmap("FirstStep"); } }
    }
}
