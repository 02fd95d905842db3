using System.Collections.Generic;
using qualelia.IoConfiguration;

// The readable names the global time base dialog (qualelia.Client.GlobalTimebaseChangedForm, opened by the
// general page's slow interval through iomep) gives the configuration (IoConfig = iocagx) and its modules
// (AnalogIn = iocalv).
public partial class iocagx
{
    /// <summary>The global time base (ioccn), in 100 ns units.</summary>
    public int GlobalTimebase { get { return ioccn; } set { ioccn = value; } }
}

public partial class iocalv
{
    /// <summary>Whether setting a module's time base announces a change it forces; the dialog turns it off before it lists the modules.</summary>
    public static General_TimebaseMessageMode TimebaseMessageMode { get; set; }

    /// <summary>A module that mirrors another one; this configuration holds no such modules.</summary>
    [System.ComponentModel.Browsable(false)]
    public bool is_clone { get { return false; } }

    /// <summary>The module's time base is bound to the configuration's global time base (it has none of its own, iocu).</summary>
    [System.ComponentModel.Browsable(false)]
    public bool UseGlobalTimebase { get { return !iocu; } }

    /// <summary>The configuration document that holds the module (iocc).</summary>
    [System.ComponentModel.Browsable(false)]
    public iocagx config { get { return iocc; } }

    /// <summary>Tree image index of the module (iocv).</summary>
    [System.ComponentModel.Browsable(false)]
    public int nImageIndex { get { return iocv; } }

    /// <summary>The module is valid (iocd).</summary>
    [System.ComponentModel.Browsable(false)]
    public bool IsReady { get { return iocd; } }
}

namespace qualelia.IoConfiguration
{
    /// <summary>When a module's time base change is announced (iocalv.TimebaseMessageMode).</summary>
    public enum General_TimebaseMessageMode
    {
        NEVER_SHOW
    }
}
