using System.Collections.Generic;
using System.Xml;
using cytaRio.Shared;
using cytaRio.Shared.Inspectra;

/// <summary>
/// Reads the Inspectra profiles of a text (XML) file that holds a profile list as a configuration
/// writes it ("InspectraProfiles" under the root, see ProfileManagerBase.SaveToXml). Each profile
/// read is handed to the importing manager as an element to protect and listed with its position
/// in the file (LoadedInspectraProfiles).
/// </summary>
public class CExportImportInspectraProfiles
{
    private readonly string fileName;

    public CExportImportInspectraProfiles(string fileName)
    {
        this.fileName = fileName;
    }

    /// <summary>The profiles of the last import, in file order.</summary>
    public List<CLoadedInspectraProfile> LoadedInspectraProfiles { get; } = new List<CLoadedInspectraProfile>();

    /// <summary>
    /// Reads the file's profiles into the manager; with publicOnly internal profiles are skipped.
    /// A file without a profile list is refused.
    /// </summary>
    public void ImportInspectraProfiles(IProtectableElementsManager manager, bool publicOnly)
    {
        XmlDocument doc = new XmlDocument();
        doc.Load(fileName);
        XmlNode list = doc.DocumentElement == null ? null : doc.DocumentElement["InspectraProfiles"];
        if (list == null)
            throw new AlviTroException("InvalidIoConfigFile");
        LoadedInspectraProfiles.Clear();
        int index = 0;
        foreach (XmlNode node in list.ChildNodes)
        {
            ProfileBase profile = node is XmlElement ? ProfileBase.LoadFromXmlStatic(node) : null;
            if (profile == null)
                continue;
            if (!publicOnly || profile.IsPublic)
            {
                manager.AddProtectableElement(profile);
                LoadedInspectraProfiles.Add(new CLoadedInspectraProfile { Profile = profile, ProfileIndex = index });
            }
            index++;
        }
    }
}
