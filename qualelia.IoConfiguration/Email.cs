/*
 * Writes and reads the e-mail interface's settings as XML. SaveSettings puts the default account
 * GUID on the interface's element, then writes one Account element per account and a Fields
 * element filled by each EmailField. LoadSettings reads that same layout back and appends to ioca
 * and iocb. Both methods share the attribute names and the integer encoding of the enums, so a
 * change to one must be made in the other.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using qualelia.Utility;
using qualelia.IoConfiguration;

/// <summary>
/// The e-mail interface: its accounts (ioca), the fields its messages may insert (iocb) and the
/// GUID of the default account (iocc).
/// </summary>
public class iocto : iocarg
{
    public iocto(iocagx config, PhysId id, int inputs, int outputs) : base(config, id, inputs, outputs) { }

    /// <summary>
    /// The new modifier hides the base members of the same name, so a caller holding an iocarg
    /// reference sees the base ones, not these lists.
    /// </summary>
    public new List<CEmailAccountSettings> ioca { get; } = new List<CEmailAccountSettings>();
    public new List<EmailField> iocb { get; } = new List<EmailField>();
    public new Guid iocc { get; set; }

    /// <summary>The accounts (their passwords encrypted as the archiver's are), the default account and the fields (as EmailField writes them).</summary>
    internal override void SaveSettings(XmlWriter w)
    {
        w.WriteAttributeString("DefaultAccount", iocc.ToString());
        foreach (CEmailAccountSettings a in ioca)
        {
            w.WriteStartElement("Account");
            w.WriteAttributeString("GUID", a.GUID.ToString());
            w.WriteAttributeString("AccountName", a.AccountName);
            w.WriteAttributeString("FullName", a.FullName);
            w.WriteAttributeString("EmailAddress", a.EmailAddress);
            w.WriteAttributeString("Hostname", a.Hostname);
            w.WriteAttributeString("Port", a.Port.ToString());
            w.WriteAttributeString("TimeOut", a.TimeOut.ToString());
            // Enums are stored as their integer values. On load they are cast back without a range
            // check.
            w.WriteAttributeString("SecurityMode", ((int)a.SecurityMode).ToString());
            w.WriteAttributeString("AuthenticationMethod", ((int)a.AuthenticationMethod).ToString());
            w.WriteAttributeString("Username", a.Username);
            // An empty password is written as empty and is not encrypted, so loading keeps it
            // empty instead of decrypting it.
            w.WriteAttributeString("Password", a.Password == "" ? "" : Crypt.Encrypt(a.Password));
            // On load only "1" counts as true, so a missing attribute reads as false.
            w.WriteAttributeString("ProtocolLogging", a.ProtocolLogging ? "1" : "0");
            w.WriteEndElement();
        }
        // The element is built in a throwaway XmlDocument because EmailField.SaveToXml takes an
        // element. WriteTo then copies it into the writer.
        XmlElement fields = new XmlDocument().CreateElement("Fields");
        foreach (EmailField f in iocb)
            f.SaveToXml(fields);
        fields.WriteTo(w);
    }

    internal override void LoadSettings(XmlElement e)
    {
        Guid guid;
        // A missing or malformed attribute gives Guid.Empty.
        iocc = Guid.TryParse(e.GetAttribute("DefaultAccount"), out guid) ? guid : Guid.Empty;
        // Entries are appended to the existing lists, which are not cleared first.
        foreach (XmlElement a in e.SelectNodes("Account"))
        {
            string password = a.GetAttribute("Password");
            // An account whose GUID does not parse gets a fresh Guid.NewGuid, so its id differs on
            // each load.
            ioca.Add(new CEmailAccountSettings(a.GetAttribute("AccountName"))
            {
                GUID = Guid.TryParse(a.GetAttribute("GUID"), out guid) ? guid : Guid.NewGuid(),
                FullName = a.GetAttribute("FullName"),
                EmailAddress = a.GetAttribute("EmailAddress"),
                Hostname = a.GetAttribute("Hostname"),
                Port = iocagx.Int(a, "Port"),
                TimeOut = iocagx.Int(a, "TimeOut"),
                SecurityMode = (EmailConnSecurity)iocagx.Int(a, "SecurityMode"),
                AuthenticationMethod = (EmailAuthMethod)iocagx.Int(a, "AuthenticationMethod"),
                Username = a.GetAttribute("Username"),
                Password = password == "" ? "" : Crypt.Decrypt(password),
                ProtocolLogging = a.GetAttribute("ProtocolLogging") == "1",
            });
        }
        foreach (XmlElement f in e.SelectNodes("Fields/Field"))
            iocb.Add(EmailField.LoadFromXml(f));
    }
}
