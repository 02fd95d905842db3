using System.Collections.Generic;
using qualelia.IoConfiguration;

// The FOB-D card as the time sync page (032 cytaRio/TimeSyncControl.cs) names it when it places the
// clock module: the configuration's FOB-D card (GetFob), its name and its connection points
// (Interfaces), and whether a point can take a link (CanMapLink).
public partial class iocagx
{
    /// <summary>The first FOB-D card of the configuration, or null.</summary>
    public iocarg GetFob()
    {
        return iocd.Find(card => card.iokf is PcInterfaceType.FobD or PcInterfaceType.FobDMode4 or PcInterfaceType.FobDMode6 or PcInterfaceType.qualeliaFOB_D);
    }
}

public partial class iocarg
{
    public string Name => ioccz;

    /// <summary>The card's connection points, inputs first.</summary>
    public IEnumerable<iocarf> Interfaces => All();
}

public partial class iocarf
{
    /// <summary>True when the point is free and of the link's direction.</summary>
    public bool CanMapLink(iocals link)
    {
        return link != null && iocac.Count == 0 && (iocab == iocahb.Output) == (link.iocc == iocahb.Output);
    }
}
