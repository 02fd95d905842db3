// The OPC client module of the I/O configuration (iocamj) under the names its page in 032
// (OPCModuleControl) uses: where the OPC server runs, how to log on to it and the OPC items it reads,
// which are the signals of its link (iocamk: analog items in iocag, binary ones in iocah).
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing.Design;
using System.Linq;
using qualelia;
using qualelia.IoConfiguration;

namespace OPC.Common
{
    /// <summary>
    /// Where an OPC server runs and how to log on to it: the computer (HostName), the server's name
    /// there (ServerName) and the account (Domain, UserName, Password). MinTimebase is the fastest
    /// update time (ms) the connected server allows. It is what the server is asked to connect to.
    /// </summary>
    [Serializable]
    public class Host
    {
        public string HostName { get; set; } = "";
        public string ServerName { get; set; } = "";
        public string Domain { get; set; } = "";
        public string UserName { get; set; } = "";
        public string Password { get; set; } = "";
        public int MinTimebase { get; set; }

        /// <summary>The account as the property grid shows it.</summary>
        public override string ToString()
        {
            return string.IsNullOrEmpty(Domain) ? UserName : Domain + "\\" + UserName;
        }
    }
}

namespace qualelia.IoConfiguration
{
    /// <summary>
    /// What the I/O configuration asks of the I/O manager's user interface while one of its
    /// settings is edited: the account to log on to an OPC server, an OPC item of the server.
    /// </summary>
    public interface IIoConfigHandler
    {
        OPC.Common.Host AuthenticateUser(OPC.Common.Host host);
        object SelectOPCItem(ITypeDescriptorContext context, IServiceProvider srvprovider, object value);
    }

    /// <summary>The user interface the I/O configuration's editors ask (the OPC module page shown last), or null.</summary>
    public static class IoConfigHandlerRegistry
    {
        public static IIoConfigHandler Handler { get; set; }
    }

    /// <summary>Edits the account of an OPC module through the registered handler's log-on dialog.</summary>
    public class OpcUserAccountEditor : UITypeEditor
    {
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            return UITypeEditorEditStyle.Modal;
        }

        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            OPC.Common.Host host = value as OPC.Common.Host;
            IIoConfigHandler handler = IoConfigHandlerRegistry.Handler;
            return host == null || handler == null ? value : handler.AuthenticateUser(host);
        }
    }

    /// <summary>Picks the tag of an OPC item in the server's browser (through the registered handler).</summary>
    public class OpcItemTagEditor : UITypeEditor
    {
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            return UITypeEditorEditStyle.Modal;
        }

        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            IIoConfigHandler handler = IoConfigHandlerRegistry.Handler;
            return handler == null ? value : handler.SelectOPCItem(context, provider, value);
        }
    }

    /// <summary>An analog OPC item of an OPC module.</summary>
    public class OPCAnalogItem : iocamk { }

    /// <summary>A binary OPC item of an OPC module.</summary>
    public class OPCBinaryItem : iocamk
    {
        public OPCBinaryItem()
        {
            Digital = true;
            iogt = DataType.Digital;
        }
    }
}

/// <summary>
/// An OPC item as the module pages handle it (IoSignal): its tag (ItemTag, kept as the signal's
/// Source), the server's answer when it was added (ErrorCode, 0: ok, ErrorDescription) and the
/// value a diagnose answer brings (SetValue; a binary item takes the bits of LinkedValue).
/// </summary>
[TypeDescriptionProvider(typeof(OpcItemDescriptionProvider))]
public partial class iocamk : IoSignal
{
    public int ErrorCode { get { return responseResult; } }

    [Editor(typeof(OpcItemTagEditor), typeof(UITypeEditor))]
    public string ItemTag
    {
        get { return Path ?? ""; }
        set { Path = value; }
    }

    string IoSignal.Symbol
    {
        get { return ItemTag; }
        set { ItemTag = value; }
    }

    qualelia.IoConfiguration.Sinumerik.NckVariable IoSignal.Variable { get { return null; } }

    [Browsable(false)]
    public int LinkedValue { get; set; }

    public void SetValue(byte[] data, int offset)
    {
        if (!Digital)
        {
            SetCurrentValue(data, offset);
            return;
        }
        if (data == null || offset < 0 || offset >= data.Length)
            CurrentValue = null;
        else
            CurrentValue = (data[offset] & LinkedValue) != 0 ? 1 : 0;
    }

    [Browsable(false)]
    public string ErrorDescription
    {
        get { return responseResult == 0 ? "" : string.Format("OPC error 0x{0:X8}", responseResult); }
    }
}

/// <summary>
/// The settings of the OPC client module: the computer and the OPC server it reads (kept in Host,
/// which the server is asked to connect to), the time allowed to connect (s) and the account to
/// log on with. Its OPC items are the signals of its first link.
/// </summary>
public partial class iocamj
{
    readonly OPC.Common.Host host = new OPC.Common.Host();

    [Category("OPC")]
    public string ComputerName
    {
        get { return host.HostName; }
        set { host.HostName = value ?? ""; }
    }

    [Category("OPC")]
    public string OPCServerName
    {
        get { return host.ServerName; }
        set { host.ServerName = value ?? ""; }
    }

    [Category("OPC")]
    public int ConnectTimeout { get; set; } = 60;

    /// <summary>The account to log on with; a copy, so a changed account can be told from the one read before.</summary>
    [Category("OPC"), Editor(typeof(OpcUserAccountEditor), typeof(UITypeEditor))]
    public OPC.Common.Host UserAccount
    {
        get { return new OPC.Common.Host { HostName = host.HostName, ServerName = host.ServerName, Domain = host.Domain, UserName = host.UserName, Password = host.Password }; }
        set
        {
            if (value == null)
                return;
            host.Domain = value.Domain ?? "";
            host.UserName = value.UserName ?? "";
            host.Password = value.Password ?? "";
        }
    }

    [Browsable(false)]
    public OPC.Common.Host Host { get { return host; } }

    iocals ItemLink
    {
        get
        {
            if (Links.Length == 0)
                Links = new[] { new iocals { ioca = this, iocc = iocahb.Input, iocd = iojn, Name = Name } };
            return Links[0];
        }
    }

    /// <summary>
    /// Adds an OPC item as a signal of the module: binary for the digital data type, else analog,
    /// numbered after the last one of its kind; index >= 0 picks an element of an array item
    /// (tag "id[index_]"), an empty tag makes a row the user fills in.
    /// </summary>
    public iocamk AddOPCItem(string itemID, string name, int index, DataType type)
    {
        iocals link = ItemLink;
        bool digital = type.IsDigital();
        iocamk item = digital ? (iocamk)new OPCBinaryItem() : new OPCAnalogItem();
        item.Path = index >= 0 ? string.Format("{0}[{1}_]", itemID, index) : itemID;
        item.Name = name;
        item.iogt = type;
        item.Digital = digital;
        item.Link = link;
        if (digital)
        {
            item.SignalNr = link.iocah.Length == 0 ? 0 : link.iocah.Max(s => s.SignalNr) + 1;
            link.iocah = link.iocah.Concat(new iocbao[] { item }).ToArray();
        }
        else
        {
            item.SignalNr = link.iocag.Length == 0 ? 0 : link.iocag.Max(s => s.SignalNr) + 1;
            link.iocag = link.iocag.Concat(new iocbap[] { item }).ToArray();
        }
        return item;
    }

    /// <summary>Takes a signal (OPC item) out of the module.</summary>
    public void RemoveSignal(IoSignal signal)
    {
        foreach (iocals link in Links)
        {
            link.iocag = link.iocag.Where(s => !ReferenceEquals(s, signal)).ToArray();
            link.iocah = link.iocah.Where(s => !ReferenceEquals(s, signal)).ToArray();
        }
    }

    /// <summary>Takes all OPC items out of the module.</summary>
    public void Clear()
    {
        foreach (iocals link in Links)
        {
            link.iocag = new iocbap[0];
            link.iocah = new iocbao[0];
        }
    }
}

// The OPC module's settings are stored as attributes of its element; the password encrypted (Crypt).
public partial class iocamj
{
    internal override void SaveSettings(System.Xml.XmlWriter w)
    {
        w.WriteAttributeString("Computer", ComputerName);
        w.WriteAttributeString("OpcServer", OPCServerName);
        w.WriteAttributeString("ConnectTimeout", ConnectTimeout.ToString());
        w.WriteAttributeString("Domain", host.Domain);
        w.WriteAttributeString("User", host.UserName);
        if (host.Password != "")
            w.WriteAttributeString("Password", qualelia.Utility.Crypt.Encrypt(host.Password));
    }

    internal override void LoadSettings(System.Xml.XmlElement e)
    {
        ComputerName = e.GetAttribute("Computer");
        OPCServerName = e.GetAttribute("OpcServer");
        if (e.HasAttribute("ConnectTimeout"))
            ConnectTimeout = iocagx.Int(e, "ConnectTimeout");
        host.Domain = e.GetAttribute("Domain");
        host.UserName = e.GetAttribute("User");
        string password = e.GetAttribute("Password");
        host.Password = password == "" ? "" : qualelia.Utility.Crypt.Decrypt(password);
    }
}

/// <summary>
/// The properties an OPC item shows (its columns in the module page's grids): number, name, tag,
/// whether it is acquired, unit and the value read.
/// </summary>
public class OpcItemDescriptionProvider : TypeDescriptionProvider
{
    static readonly string[] shown = { "SignalNr", "Name", "ItemTag", "Active", "Unit", "CurrentValue" };

    public OpcItemDescriptionProvider() : base(TypeDescriptor.GetProvider(typeof(iocbap))) { }

    public override ICustomTypeDescriptor GetTypeDescriptor(Type objectType, object instance)
    {
        return new Descriptor(base.GetTypeDescriptor(objectType, instance));
    }

    class Descriptor : CustomTypeDescriptor
    {
        public Descriptor(ICustomTypeDescriptor parent) : base(parent) { }

        public override PropertyDescriptorCollection GetProperties() { return Shown(base.GetProperties()); }

        public override PropertyDescriptorCollection GetProperties(Attribute[] attributes) { return Shown(base.GetProperties(attributes)); }

        static PropertyDescriptorCollection Shown(PropertyDescriptorCollection all)
        {
            return new PropertyDescriptorCollection(shown.Select(n => all.Find(n, false)).Where(p => p != null).ToArray(), true);
        }
    }
}
