using System;
using System.Diagnostics;
using System.IO;
using Microsoft.Win32;
using qualelia.IoConfiguration;

// The TwinCAT modules: the ADS connection (ioce) their address book is named after, and the request
// modules that read a request block over ADS, by EtherCAT net ids (iocbhs) or by UDP (iocbhr).

/// <summary>A module that reads a TwinCAT controller over ADS (ioce: the connection).</summary>
public class iocbih : iocalv
{
    public new CTwinCATConfig ioce { get; set; } = new CTwinCATConfig();

    internal override void SaveSettings(System.Xml.XmlWriter w)
    {
        w.WriteAttributeString("AdsAddress", ioce.AdsAddress);
        w.WriteAttributeString("AdsPort", ioce.AdsPort.ToString());
        w.WriteAttributeString("ConnectTimeout", ioce.ConnectTimeout.ToString());
        w.WriteAttributeString("UseSymbolFile", ioce.UseSymbolFile ? "1" : "0");
        w.WriteAttributeString("SymbolFile", ioce.SymbolFilePath);
        w.WriteAttributeString("SymbolUser", ioce.SymbolUserName);
        if (ioce.SymbolPassword != "")
            w.WriteAttributeString("SymbolPassword", qualelia.Utility.Crypt.Encrypt(ioce.SymbolPassword));
    }

    internal override void LoadSettings(System.Xml.XmlElement e)
    {
        ioce.AdsAddress = e.GetAttribute("AdsAddress");
        ioce.AdsPort = iocagx.Int(e, "AdsPort");
        ioce.ConnectTimeout = iocagx.Int(e, "ConnectTimeout");
        ioce.UseSymbolFile = iocagx.Int(e, "UseSymbolFile") != 0;
        ioce.SymbolFilePath = e.GetAttribute("SymbolFile");
        ioce.SymbolUserName = e.GetAttribute("SymbolUser");
        string password = e.GetAttribute("SymbolPassword");
        ioce.SymbolPassword = password == "" ? "" : qualelia.Utility.Crypt.Decrypt(password);
    }
}

/// <summary>
/// The level of the TwinCAT request modules that knows the controller's instance name (ioczj) and whether the
/// module's name is still that name (ioca(): the request page renames the module when the controller reports
/// another instance). It sits below iocbhq because there ioca is the comm variable (a string property), which
/// hides no method when a call looks for one.
/// </summary>
public abstract class TwinCATInstanceModule : iocbih
{
    public string ioczj { get; set; } = "";

    /// <summary>The module's name is the controller's instance name.</summary>
    public new bool ioca()
    {
        return Name == ioczj;
    }
}

/// <summary>
/// A TwinCAT request module: the comm variable that holds the request block (ioca), the block's
/// maximum size in bytes (iocb), symbols not found may be kept (iocc), the controller's instance
/// name (ioczj) and the data path its subclass uses (kept as the attribute DataPath, by which the
/// configuration reader makes the subclass).
/// </summary>
public abstract class iocbhq : TwinCATInstanceModule
{
    public new string ioca { get; set; } = "";
    public new int iocb { get; set; }
    public new bool iocc { get; set; }
    public bool AutoEnableDisable { get; set; }

    public abstract TwinCATRequestDataPath DataPathType { get; }

    internal override void SaveSettings(System.Xml.XmlWriter w)
    {
        base.SaveSettings(w);
        w.WriteAttributeString("DataPath", ((int)DataPathType).ToString());
        w.WriteAttributeString("CommVariable", ioca ?? "");
        w.WriteAttributeString("MaxSize", iocb.ToString());
        w.WriteAttributeString("AllowInvalidSymbols", iocc ? "1" : "0");
        w.WriteAttributeString("InstanceName", ioczj ?? "");
        w.WriteAttributeString("AutoEnableDisable", AutoEnableDisable ? "1" : "0");
    }

    internal override void LoadSettings(System.Xml.XmlElement e)
    {
        base.LoadSettings(e);
        ioca = e.GetAttribute("CommVariable");
        iocb = iocagx.Int(e, "MaxSize");
        iocc = e.GetAttribute("AllowInvalidSymbols") == "1";
        ioczj = e.GetAttribute("InstanceName");
        AutoEnableDisable = e.GetAttribute("AutoEnableDisable") == "1";
    }
}

/// <summary>
/// Request data over EtherCAT net ids: the slot symbol of the request block (ioca) in the symbol file of the
/// EtherCAT configuration iocb.
/// </summary>
public class iocbhs : iocbhq
{
    public new string ioca { get; set; } = "";
    public new CEthercatSymbolSettings iocb { get; set; } = new CEthercatSymbolSettings();

    public override TwinCATRequestDataPath DataPathType { get { return TwinCATRequestDataPath.NetIds; } }

    internal override void SaveSettings(System.Xml.XmlWriter w)
    {
        base.SaveSettings(w);
        w.WriteAttributeString("EcatSlot", ioca ?? "");
        w.WriteAttributeString("EcatConfig", iocb.ConfigName ?? "");
        w.WriteAttributeString("EcatSource", iocb.SourcePath ?? "");
        w.WriteAttributeString("EcatUser", iocb.Username ?? "");
        if (!string.IsNullOrEmpty(iocb.Password))
            w.WriteAttributeString("EcatPassword", qualelia.Utility.Crypt.Encrypt(iocb.Password));
    }

    internal override void LoadSettings(System.Xml.XmlElement e)
    {
        base.LoadSettings(e);
        ioca = e.GetAttribute("EcatSlot");
        iocb.ConfigName = e.GetAttribute("EcatConfig");
        iocb.SourcePath = e.GetAttribute("EcatSource");
        iocb.Username = e.GetAttribute("EcatUser");
        string password = e.GetAttribute("EcatPassword");
        iocb.Password = password == "" ? "" : qualelia.Utility.Crypt.Decrypt(password);
    }
}

/// <summary>Request data over UDP: the controller's IP (iocc), the server's IP (iocb) and port (ioca) it sends to.</summary>
public class iocbhr : iocbhq
{
    public new string iocc { get; set; } = "";
    public new string iocb { get; set; } = "";
    public new int ioca { get; set; }

    public override TwinCATRequestDataPath DataPathType { get { return TwinCATRequestDataPath.IpAddress; } }

    internal override void SaveSettings(System.Xml.XmlWriter w)
    {
        base.SaveSettings(w);
        w.WriteAttributeString("UdpTcIp", iocc ?? "");
        w.WriteAttributeString("UdpServerIp", iocb ?? "");
        w.WriteAttributeString("UdpServerPort", ioca.ToString());
    }

    internal override void LoadSettings(System.Xml.XmlElement e)
    {
        base.LoadSettings(e);
        iocc = e.GetAttribute("UdpTcIp");
        iocb = e.GetAttribute("UdpServerIp");
        ioca = iocagx.Int(e, "UdpServerPort");
    }
}

/// <summary>A symbol of a TwinCAT address book (an EtherCAT slot of the request data).</summary>
public class iocuh : CSymbolObject { }

/// <summary>The route editor of the TwinCAT installation on this computer.</summary>
public static class iocbio
{
    /// <summary>Starts the editor of the ADS router's routes; throws when TwinCAT is not installed here.</summary>
    public static void ioca()
    {
        string dir = null;
        using (RegistryKey key = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Beckhoff\TwinCAT3\3.1"))
            dir = key == null ? null : key.GetValue("InstallDir") as string;
        string exe = dir == null ? null : Path.Combine(dir, "System", "TcAmsRemoteMgr.exe");
        if (exe == null || !File.Exists(exe))
            throw new InvalidOperationException("No TwinCAT route editor is installed on this computer.");
        Process.Start(exe);
    }
}
