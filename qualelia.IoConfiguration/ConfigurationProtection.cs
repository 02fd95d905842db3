using System;
using System.Collections.Generic;
using System.Xml;
using cytaRio.Shared;

// The protection of the configuration in its document: the schemes the protection page made and which
// profile each protects (by the profile's identifier), so that Apply hands them to the server and a
// configuration read back keeps them.
public partial class iocagx
{
    private void SaveProtection(XmlDocument doc)
    {
        List<CProtectionScheme> schemes = GetProtectionSchemes();
        if (schemes.Count == 0)
            return;
        XmlElement protection = doc.CreateElement("Protection");
        foreach (CProtectionScheme scheme in schemes)
            protection.AppendChild(scheme.SaveToXml(doc));
        foreach (KeyValuePair<IProtectableElement, CProtectionScheme> pair in GetProtectedElements())
        {
            XmlElement element = doc.CreateElement("Protected");
            element.SetAttribute("Element", pair.Key.Identifier.ToString());
            element.SetAttribute("Scheme", pair.Value.Identifier.FullId.ToString());
            protection.AppendChild(element);
        }
        doc.DocumentElement.AppendChild(protection);
    }

    /// <summary>Reads the schemes and the protected profiles back (after the profiles).</summary>
    private void LoadProtection(XmlElement root)
    {
        XmlElement protection = root["Protection"];
        if (protection == null)
            return;
        foreach (XmlNode node in protection.ChildNodes)
            if (node is XmlElement scheme && scheme.Name == "Scheme")
            {
                CProtectionScheme loaded = new CProtectionScheme();
                loaded.LoadFromXml(scheme);
                AddProtectionScheme(loaded);
            }
        foreach (XmlNode node in protection.ChildNodes)
            if (node is XmlElement element && element.Name == "Protected" && Guid.TryParse(element.GetAttribute("Element"), out Guid id))
                foreach (ProfileBase profile in iocdh.Profiles)
                    if (profile.Identifier == id)
                        ReplaceProtectableElement(profile, new Guid(element.GetAttribute("Scheme")));
    }
}
