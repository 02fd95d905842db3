using System.Collections.Generic;
using qualelia.IoConfiguration;

// A board as the I/O manager's firmware dialog names it (032 qualelia/Client/FirmwareForm.cs): its driver (the kind
// of interface, shared by the boards that one firmware fits), its address and the configuration holding its siblings.
public partial class iocarg
{
    public string DriverId => iokf.ToString();
    public PhysId ConnId => iocb;
    public iocagx Parent => ioca;
}

public partial class iocagx
{
    /// <summary>The PC interfaces (boards) of the configuration.</summary>
    public List<iocarg> Children => iocd;
}
