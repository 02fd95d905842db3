using System;
using System.Xml;
using cytaRio.Shared;
using qualelia.IoConfiguration;

// The rest of iocagx: the debug switch of the drivers (iocas), the automatic restart (iocar), the multi-station role (iocbe) and
// the Inspectra profiles of the configuration (iocdh), whose protection the configuration keeps.
public partial class iocagx : IProtectionScheme
{
    private ProfileManagerBase profiles;

    /// <summary>The drivers write debug messages (saved with the settings).</summary>
    public bool iocas { get; set; }

    /// <summary>Broken request connections (M1) are restarted automatically.</summary>
    public bool iocar { get; set; }

    /// <summary>Role of the station in a multi-station setup (ioca).</summary>
    public class MultiStation
    {
        public MultiStationMode ioca { get; set; }
    }

    public MultiStation iocbe { get; } = new MultiStation();

    /// <summary>The Inspectra profiles of the configuration.</summary>
    public ProfileManagerBase iocdh
    {
        get { return profiles ?? (profiles = new iocjx(this)); }
    }

    /// <summary>Puts a loaded element under the scheme of that id; an unknown scheme leaves it unprotected.</summary>
    public void ReplaceProtectableElement(IProtectableElement e, Guid schemeIdentifier)
    {
        if (e == null)
            return;
        IProtectableElement old = GetProtectableElement(e.Identifier);
        if (old != null)
            RemoveProtectedElement(old);
        CProtectionScheme scheme = GetProtectionScheme(schemeIdentifier.ToString());
        if (scheme != null)
            AddProtectedElement(e, scheme);
    }

    private void SaveMultiStation(XmlWriter w)
    {
        w.WriteStartElement("MultiStation");
        SettingsXml.Write(w, iocbe);
        w.WriteEndElement();
    }
}
