using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using qualelia;
using qualelia.IoConfiguration;

// The FOB link network model that FobLinkConfigurationWrapper (a list view of a FOB's channels) is written over: a FOB
// configuration (FobLinkConfiguration) on the network of its parent link, the partner links on that network (IVisiLink,
// their fusion partners IVisiFusionPartner) and placeholder links (VocLink) for unmapped channels. Nothing creates a FOB
// link configuration yet: the built fibre-optic links of the window are iocxh.

/// <summary>The kind of a link on the FOB network; an unused channel gets a placeholder link of kind Unused.</summary>
public enum VisiLinkType
{
    Unused,
    FobLink,
}

/// <summary>The transfer time of a FOB link network.</summary>
public enum FobLinkTransferTime
{
    Default,
}

/// <summary>The bus type of a FOB link network.</summary>
public enum FobLinkBusType
{
    Default,
}

/// <summary>What a FOB reports of its configuration cache.</summary>
public class CacheStatusInformation
{
    public bool Valid { get; set; }
}

/// <summary>Where a link sits on the FOB network.</summary>
public class VisiNetConfiguration
{
    public int Position { get; set; }
}

/// <summary>A link's settings; a locked link is not configured.</summary>
public class VisiLinkSettings
{
    public bool Locked { get; set; }
}

/// <summary>A link on the FOB network: its net position, its settings and the FOB configuration it belongs to.</summary>
public interface IVisiLink
{
    VisiNetConfiguration NetConfiguration { get; }
    VisiLinkSettings Settings { get; }
    FobLinkConfiguration _Configuration { get; }
}

/// <summary>A link that fuses several nets; a flex fusion tells through its partner how many.</summary>
public interface IVisiFusion
{
    bool IsFlexFusion { get; }
}

/// <summary>A link that takes part in a FOB's fusion: which links it accepts, which devices it recommends, which links it holds.</summary>
public interface IVisiFusionPartner
{
    bool IsValid(IVisiLink link, ref string message);
    ModuleType[] GetRecommendedDevices();
    bool IsContainedByFob(IVisiLink link);
}

/// <summary>A FOB link's fusion partner; it uses NetsToUse nets of the network.</summary>
public interface IFobLinkVisiFusionPartner : IVisiFusionPartner
{
    int NetsToUse { get; }
}

/// <summary>A MTCA4 partner link: it takes all eight nets of a FOB address.</summary>
public interface IFobLinkMTCA4
{
}

/// <summary>A hardware diagnose request; one that sets the FOB link mode carries its arguments.</summary>
public interface IHardwareDiagnoseRequest
{
    SetFobLinkModeArgs SetMode { get; }
}

/// <summary>A diagnostic of a FOB: the diagnose request type that reads it.</summary>
public interface IFobDiagnostic
{
    DiagnoseRequestType RequestType { get; }
}

/// <summary>The settings of a FOB link configuration.</summary>
public interface IFobLinkConfiguration
{
    FobLinkConfiguration Original { get; }
    FlexMirrorMode MirrorMode { get; set; }
    int SamplesPerFrame { get; set; }
    bool ExternalClock { get; set; }
    FobLinkTransferTime TransferTime { get; set; }
    FobLinkBusType BusType { get; set; }
    FobLinkProtocolEnum LinkProtocol { get; set; }
    int AddressOffline { get; }
    VisiLinkType LinkType { get; }
    int ChildCount { get; }
    byte AvailableOptions { get; }
    CacheStatusInformation CacheConfiguration { get; }
    byte[] NetSettings { get; set; }
    string ConfigurationClient { get; }
}

/// <summary>The FOB's links on its network and its place there.</summary>
public interface IFobLinkNetwork
{
    List<IVisiLink> VisiLinks { get; }
    int NetIndex { get; set; }
    bool SetTeraNetIndex(IVisiLink link);
}

/// <summary>What a FOB link configuration answers: its hardware diagnose, link mode requests and the channels it holds.</summary>
public interface IFobLinkConfigurationView
{
    byte[] GetHardwareDiagnose(IDiagnoseProvider peer, int nCode, int nExtra);
    void SetHardwareDiagnose(IDiagnoseProvider peer, int nCode, byte[] debugData);
    IFobLinkConfigurationView GetOriginal();
    int GetSamplesPerFrame();
    SetFobLinkModeArgs GetTryActivate();
    SetFobLinkModeArgs GetTryDeactivate();
    bool IsSetHardwareDiagnoseRequest(IHardwareDiagnoseRequest request, out SetFobLinkModeArgs setMode);
    DiagnoseRequest GetDiagnosticRequest(IFobDiagnostic hardwareDiagnostic);
    void SetDiagnosticResult(IDiagnoseProvider2 provider);
    bool IsActive();
    bool Contains(int modIndex);
    bool IsSupported(IVisiLink link, int visiFusionIndex);
    bool IsConfigurable();
    string Description { get; }
}

/// <summary>
/// The configuration of a FOB at an address on the network of its parent link: its settings, its ChildCount channels
/// from NetIndex on, which of them a client maps, and the partner links on the network. Its hardware diagnose is the
/// FOB's memory (read and written through the diagnose provider at the FOB's address).
/// </summary>
public class FobLinkConfiguration : IFobLinkConfigurationView
{
    readonly bool[] clientMapping;

    public FobLinkConfiguration(object parent, int addressOffline, int childCount, VisiLinkType linkType, string description)
    {
        Parent = parent;
        AddressOffline = addressOffline;
        ChildCount = childCount;
        LinkType = linkType;
        Description = description;
        clientMapping = new bool[childCount];
    }

    /// <summary>The parent link (an IVisiLink) whose network the FOB is on.</summary>
    public object Parent { get; }
    public int AddressOffline { get; }
    public int ChildCount { get; }
    public VisiLinkType LinkType { get; }
    public string Description { get; }
    public List<IVisiLink> VisiLinks { get; } = new List<IVisiLink>();
    public FlexMirrorMode MirrorMode { get; set; }
    public int SamplesPerFrame { get; set; }
    public bool ExternalClock { get; set; }
    public FobLinkTransferTime TransferTime { get; set; }
    public FobLinkBusType BusType { get; set; }
    public FobLinkProtocolEnum LinkProtocol { get; set; }
    /// <summary>The FOB's first channel on the network, counted from the first net of its address.</summary>
    public int NetIndex { get; set; }
    public byte AvailableOptions { get; set; }
    public CacheStatusInformation CacheConfiguration { get; } = new CacheStatusInformation();
    public byte[] NetSettings { get; set; }
    /// <summary>The client whose configuration the FOB holds.</summary>
    public string ConfigurationClient { get; set; }

    /// <summary>The channels the FOB's configuration spans: the channels before its first one and its own.</summary>
    public int GetChildCountWithOffset()
    {
        return NetIndex + ChildCount;
    }

    /// <summary>Marks a channel mapped (or not) by a client.</summary>
    public void SetClientMapping(int channel, bool mapped)
    {
        clientMapping[channel] = mapped;
    }

    public bool IsClientMappingValid(int channel)
    {
        return channel >= 0 && channel < clientMapping.Length && clientMapping[channel];
    }

    public byte[] GetHardwareDiagnose(IDiagnoseProvider peer, int nCode, int nExtra)
    {
        return peer.ReadMemory(AddressOffline, nCode, nExtra);
    }

    public void SetHardwareDiagnose(IDiagnoseProvider peer, int nCode, byte[] debugData)
    {
        peer.WriteMemory(AddressOffline, nCode, debugData);
    }

    public IFobLinkConfigurationView GetOriginal()
    {
        return this;
    }

    public int GetSamplesPerFrame()
    {
        return SamplesPerFrame;
    }

    public SetFobLinkModeArgs GetTryActivate()
    {
        return new SetFobLinkModeArgs();
    }

    public SetFobLinkModeArgs GetTryDeactivate()
    {
        return new SetFobLinkModeArgs();
    }

    public bool IsSetHardwareDiagnoseRequest(IHardwareDiagnoseRequest request, out SetFobLinkModeArgs setMode)
    {
        setMode = request?.SetMode;
        return setMode != null;
    }

    public DiagnoseRequest GetDiagnosticRequest(IFobDiagnostic hardwareDiagnostic)
    {
        return new DiagnoseRequest { RequestType = hardwareDiagnostic.RequestType, Id = AddressOffline };
    }

    /// <summary>The provider that answered the FOB's diagnostics; the hardware diagnose goes through it from then on.</summary>
    public void SetDiagnosticResult(IDiagnoseProvider2 provider)
    {
        DiagnoseProvider = provider;
    }

    public IDiagnoseProvider2 DiagnoseProvider { get; private set; }

    /// <summary>The FOB mirrors its network (as master or slave).</summary>
    public bool IsActive()
    {
        return MirrorMode != FlexMirrorMode.Disabled;
    }

    /// <summary>The module index is one of the FOB's channels.</summary>
    public bool Contains(int modIndex)
    {
        return modIndex >= NetIndex && modIndex < NetIndex + ChildCount;
    }

    /// <summary>The net lies within the nets the FOB's configuration spans.</summary>
    public bool IsSupported(IVisiLink link, int visiFusionIndex)
    {
        int first = FlexUtils.GetVisiFusionNetIndex(AddressOffline);
        return visiFusionIndex >= first && visiFusionIndex < first + GetChildCountWithOffset();
    }

    /// <summary>Not while the parent link is locked.</summary>
    public bool IsConfigurable()
    {
        return !(Parent is IVisiLink parent) || !parent.Settings.Locked;
    }

    /// <summary>A partner link of the network sets where the FOB's channels begin; false for a link not on its network.</summary>
    public bool SetTeraNetIndex(IVisiLink link)
    {
        if (!VisiLinks.Contains(link))
            return false;
        NetIndex = link.NetConfiguration.Position - FlexUtils.GetVisiFusionNetIndex(AddressOffline);
        return true;
    }
}

/// <summary>A link of the FOB network that stands for channels of a FOB (a placeholder: Unused, for an unmapped channel).</summary>
public class VocLink
{
    public VocLink(int index, VisiLinkType type, FobLinkConfiguration owner)
    {
        Index = index;
        Type = type;
        Owner = owner;
        Links = new[] { new VocLinkChannel(this) };
    }

    public int Index { get; }
    public VisiLinkType Type { get; }
    public FobLinkConfiguration Owner { get; }
    public VocLinkChannel[] Links { get; }
}

/// <summary>The link of a VocLink on the network: bound by SetLink to a FOB configuration at a net.</summary>
public class VocLinkChannel : IVisiLink
{
    public VocLinkChannel(VocLink owner)
    {
        Owner = owner;
    }

    public VocLink Owner { get; }
    public VisiNetConfiguration NetConfiguration { get; } = new VisiNetConfiguration();
    public VisiLinkSettings Settings { get; } = new VisiLinkSettings();
    public FobLinkConfiguration _Configuration { get; private set; }

    public void SetLink(FobLinkConfiguration configuration, int net)
    {
        _Configuration = configuration;
        NetConfiguration.Position = net;
    }
}

/// <summary>Nets of the FOB network.</summary>
public static class FlexUtils
{
    /// <summary>Each FOB address spans eight nets (a MTCA4 partner takes all of them); the first net of an address.</summary>
    public static int GetVisiFusionNetIndex(int address)
    {
        return address * 8;
    }
}

/// <summary>A fixed number of bits.</summary>
public class BitList
{
    readonly BitArray bits;

    public BitList(int size)
    {
        bits = new BitArray(size);
    }

    public int Size => bits.Length;

    public bool this[int index]
    {
        get { return bits[index]; }
        set { bits[index] = value; }
    }

    public int CountSetBits()
    {
        int count = 0;
        for (int i = 0; i < bits.Length; i++)
            if (bits[i])
                count++;
        return count;
    }
}

/// <summary>The module types of the configuration.</summary>
public static class ModuleTypeInfo
{
    /// <summary>One more than the highest module type value.</summary>
    public static int GetCount()
    {
        return Enum.GetValues(typeof(ModuleType)).Cast<ModuleType>().Max(t => (int)t) + 1;
    }
}

/// <summary>Helpers of the FOB link views.</summary>
public static class Tools
{
    /// <summary>The module types a partner recommends, each once (null for none).</summary>
    public static ModuleType[] GetVisiLinkModuleTypes(ModuleType[] recommended)
    {
        return recommended?.Distinct().ToArray();
    }
}
