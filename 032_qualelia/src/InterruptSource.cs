using qualelia.IoConfiguration;

/// <summary>
/// Entry of the interrupt source list of the general settings: a PCI board driver (iomc), the
/// FOBDIG board (iomb) or, with neither, the default "no driver" entry. ioma tells whether the
/// stored interrupt settings (interface type, bus, slot, FOBDIG number) select this entry.
/// </summary>
public class InterruptSourceEntry
{
    public InterruptSourceEntry() { }

    public InterruptSourceEntry(iocqp fobDig)
    {
        iomb = fobDig;
    }

    public InterruptSourceEntry(iocarl driver)
    {
        iomc = driver;
    }

    /// <summary>The FOBDIG board; its interrupt type is 8.</summary>
    public iocqp iomb { get; }

    /// <summary>The PCI board driver.</summary>
    public iocarl iomc { get; }

    /// <summary>
    /// The board has no PCI location (bus and slot 0, where no plug-in board sits), as a USB
    /// attached board: it is chosen by its interface number plus one instead of bus and slot.
    /// </summary>
    public bool aok
    {
        get { return iomc != null && iomc.BusNr == 0 && iomc.ioee == 0; }
    }

    public bool ioma(int interruptType, int busNr, int slotNr, int fobDigNr)
    {
        if (iomc != null)
        {
            if (aok)
                return interruptType == 0 && fobDigNr == iomc.iocb.InterfaceNr + 1;
            return interruptType == 5 && busNr == iomc.BusNr && slotNr == iomc.ioee && fobDigNr == 0;
        }
        if (iomb != null)
            return interruptType == 8 && busNr == 0 && slotNr == 0 && fobDigNr == 0;
        return interruptType == 5 && busNr == 0 && slotNr == 0 && fobDigNr == 0;
    }

    public override string ToString()
    {
        if (iomc != null)
            return iomc.ioccz;
        if (iomb != null)
            return iomb.ioccz;
        return "-";
    }
}
