// Stand-in for the outside SYSLocalLibrary (not served by any registry): a small working
// replacement of ClassResourceManager that reads a string resource of the given base name and
// assembly, in the given culture, through System.Resources.
using System.Globalization;
using System.Reflection;
using System.Resources;

namespace SYSLocalLibrary
{
    public class ClassResourceManager
    {
        private readonly ResourceManager m_resourceManager;

        public ClassResourceManager(string p_strBaseName, Assembly p_assembly)
        {
            m_resourceManager = new ResourceManager(p_strBaseName, p_assembly);
        }

        public string GetString(string p_strKey, string p_strCulture)
        {
            return m_resourceManager.GetString(p_strKey, CultureInfo.GetCultureInfo(p_strCulture));
        }
    }
}
