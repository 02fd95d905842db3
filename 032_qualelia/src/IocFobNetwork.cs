using qualelia.IoConfiguration;

/// <summary>A FOB-F PCI interface group (a fibre-optic network); IsFobX2: the board is an X2 board, which has its own help page.</summary>
public class IocFobNetwork : iocarg
{
    public IocFobNetwork(iocagx config, PhysId id, int inputs, int outputs) : base(config, id, inputs, outputs) { }

    public bool IsFobX2 { get; set; }
}
