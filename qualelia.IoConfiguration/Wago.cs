using System.Collections.Generic;
using qualelia.IoConfiguration;

// The Wago couplers under the readable names their module control (WagoModuleControl) uses: the
// coupler (iocbkb) with its connection and eco mode, its links' devices and its bus terminals.

public partial class iocbkb
{
    /// <summary>How the coupler is connected; decides between the 750 and the 750-609 module type.</summary>
    public WagoConnectionMode ConnectionMode { get; set; }

    /// <summary>The status byte the coupler reported last (0: none yet).</summary>
    public int StatusFlags { get; private set; }

    public bool IsEcoMode()
    {
        return EcoMode;
    }

    /// <summary>Takes the status byte the coupler reported.</summary>
    public void ReadStatusFlags(int flags)
    {
        StatusFlags = flags;
    }

    /// <summary>The module of the index-th terminal with channels of its own (offset addressing), or null.</summary>
    public iocalv GetTerminalModule(iocbgp terminal, int index)
    {
        if (terminal == null || index < 0 || index >= iodr.Count)
            return null;
        return iodr[index];
    }
}

public partial class iocals
{
    /// <summary>The link is assigned to a connection point of an interface.</summary>
    public bool Enabled { get { return iock; } }

    public LinkDirection Direction
    {
        get { return iocc == iocahb.Output || iocc == iocahb.iocez ? LinkDirection.DataOut : LinkDirection.DataIn; }
    }

    /// <summary>The interface the link is assigned to, or null.</summary>
    public iocarg Server { get { return ioch != null ? ioch.iocax : null; } }

    /// <summary>The connection point (device port) the link is assigned to, or null.</summary>
    public iocarf Device { get { return ioch; } }

    /// <summary>The link's analog signals (iocag) and digital signals (iocah), as the generic UDP module page reads them.</summary>
    public iocbap[] Analog { get { return iocag; } }
    public iocbao[] Digital { get { return iocah; } }

    /// <summary>The link is used: assigned to a connection point (as Enabled).</summary>
    public bool Active { get { return iock; } }

    /// <summary>Where the configuration file of the link's signals is kept (the Padu16M page asks the device for the ranges of a link configured on the device).</summary>
    public qualelia.Client.IoManager.ConfigFileLocation ConfigLocation { get; set; }
}

public partial class iocarg
{
    public PcInterfaceType InterfaceType { get { return iokf; } }
}

public partial class iocarf
{
    /// <summary>The connection point's id (its PhysId) as diagnose requests take it.</summary>
    public int DeviceId { get { return (int)ioca; } }
    /// <summary>The id the server knows the port under (its physical id).</summary>
    public uint IoId { get { return ioca.Value; } }
}

public partial class iocbgn
{
    /// <summary>Kind of the terminal's channels.</summary>
    public iocbgg Grid { get { return ioca; } }

    /// <summary>The terminal's channels are modules of their own, addressed by their offset on the bus.</summary>
    public bool IsOffsetAddressing { get { return iocy; } }
}

public partial class iocbgp
{
    /// <summary>Kinds of terminal channels as the Wago pages name them.</summary>
    public static class IoGridType
    {
        public const iocbgg Digital = iocbgg.Digital;
    }

    /// <summary>The terminal's type.</summary>
    public iocbgn Module { get { return iocg; } }

    /// <summary>Module type of the coupler holding the terminal.</summary>
    public int ModuleType { get { return ioca != null ? (int)ioca.iojn : 0; } }
}

public partial class iocbao
{
    /// <summary>
    /// The bus terminal whose channel the signal is: terminals of the signal's kind take the link's
    /// channels in bus order, each as many as it has in the link's direction; null when none does.
    /// </summary>
    public iocbgp WagoModule
    {
        get
        {
            iocbgq module = Link != null ? Link.ioca as iocbgq : null;
            if (module == null)
                return null;
            int position = System.Array.IndexOf<iocbao>(Digital ? Link.iocah : Link.iocag, this);
            if (position < 0)
                return null;
            bool output = Link.Direction == LinkDirection.DataOut;
            foreach (iocbgp terminal in module.iolu)
            {
                if ((terminal.iocg.ioca == iocbgg.iock) != Digital && terminal.iocg.ioca != iocbgg.Special)
                    continue;
                int channels = output ? terminal.iocg.iocg : terminal.iocg.iocf;
                if (position < channels)
                    return terminal;
                position -= channels;
            }
            return null;
        }
    }

    /// <summary>The group the signal is shown in: the bus position of its terminal (null: none).</summary>
    public object GroupRow
    {
        get
        {
            iocbgp terminal = WagoModule;
            return terminal != null ? (object)terminal.iocj : null;
        }
    }
}
