using System.ComponentModel;
using qualelia.IoConfiguration;

// The readable names the I/O manager's timing page (GeneralTimingControl, on the general page iomjj)
// gives the configuration (ioCfgGlobalx = iocagx) and its modules (iocalv).
public partial class iocagx
{
    /// <summary>The global time base (ioccn), in 100 ns units.</summary>
    public int TimeBase => ioccn;

    /// <summary>The ticker's time base: the fastest global time base allowed (ioccr), in 100 ns units.</summary>
    public int TickerTimebase => ioccr;
}

public partial class iocalv
{
    /// <summary>How module time bases are handled; the timing page sets OldDevice before it lists them.</summary>
    public enum ModuleTimingMode { OldDevice }

    public static ModuleTimingMode TimingMode { get; set; }

    /// <summary>The module's properties as its grids see them (Timebase is among them when the module has one).</summary>
    public PropertyDescriptorCollection GetProperties() => TypeDescriptor.GetProperties(this);

    [Browsable(false)]
    public int ImageIndex => iocv;

    [Browsable(false)]
    public bool IsValid => iocd;

    /// <summary>A calculation module: its signals are expressions and it has no time base of its own to list.</summary>
    [Browsable(false)]
    public bool IsExpressionModule => iojn == ModuleType.CalculationModule;
}
