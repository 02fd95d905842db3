using System.Collections.Generic;
using qualelia;
using qualelia.Modules;

// A module's link as the device pages read it (032 qualelia/Modules/qualeliaClockModuleControl.cs): its
// connection, the analog signals it delivers (Params, on an input link) or is given (Caps, on an output
// link), each at its byte address in the device's diagnose answer (the signals one after the other, each
// as long as its data type), and the id of the FPGA communication it runs on (its physical address).
public partial class iocals
{
    /// <summary>The link's network connection: that of a device with an IP address (a clock), else null.</summary>
    public object Connection
    {
        get
        {
            ClockDevice clock = ioca as ClockDevice;
            return clock != null && !string.IsNullOrEmpty(clock.IpAddress) ? new TcpConnection(clock.IpAddress) : null;
        }
    }

    public IInputSignal[] Params
    {
        get { return iocc == iocahb.Output ? new IInputSignal[0] : Addressed((s, address) => new AnalogInputSignal(s, address)); }
    }

    public Signal[] Caps
    {
        get { return iocc == iocahb.Output ? Addressed((s, address) => new AnalogOutputSignal(s, address)) : new Signal[0]; }
    }

    public uint FpgaComId
    {
        get { return iocj.Value; }
    }

    private T[] Addressed<T>(System.Func<iocbap, int, T> make)
    {
        List<T> result = new List<T>();
        int address = 0;
        foreach (iocbap signal in iocag)
        {
            result.Add(make(signal, address));
            address += signal.iogt.GetSize();
        }
        return result.ToArray();
    }
}
