// How a power-quality calculation takes the voltages of a three-phase system (the PQU input's choices).
public enum iocavc
{
    PerPhase = 0,
    Delta = 1,
    SymmetricalComponents = 2,
}

// Interrupt modes of a PCI board (the "InterruptModes" texts in this order); 3 is the default.
public enum iocaha
{
    ioem = 1,
    ioen = 2,
    ioep = 3,
}
