using System.IO;

namespace qualelia.Client.IoManager.Properties
{
    /// <summary>
    /// The resources the pages of qualelia.Client.IoManager.Sinumerik read as Properties.Resources:
    /// Sinumerik_xml, the zip of the NC variable definitions (Sinumerik/ini/ncvarIni.xml and a
    /// folder ncvdb_sw* per software version), embedded as Sinumerik.xml.zip.
    /// </summary>
    internal class Resources
    {
        internal static byte[] Sinumerik_xml
        {
            get
            {
                using (Stream s = typeof(Resources).Assembly.GetManifestResourceStream("qualelia.Client.IoManager.Properties.Sinumerik.xml.zip"))
                using (var m = new MemoryStream())
                {
                    s.CopyTo(m);
                    return m.ToArray();
                }
            }
        }
    }
}
