using qualelia;
using qualelia.IoConfiguration;

// The EtherCAT telegram view (iomaix) and what it exchanges with its owner and its detail panels.

/// <summary>
/// Owner of the EtherCAT telegram view (the EtherCAT module page): the IP address of the device the
/// telegrams are read from (iomq), whether its entries can be taken over (iomr), the byte order of
/// the module (ioms) and iooc, called when the view's diagnose requests changed.
/// </summary>
public interface iomaiu
{
    string iomq { get; }

    bool iomr { get; }

    ByteOrderEnum ioms { get; set; }

    void iooc();

    /// <summary>Takes an entry picked in a telegram over as a signal of the module; false when it can't.</summary>
    bool ionj(iomaiw telegramEntry);
}

/// <summary>
/// Detail panel of the EtherCAT telegram view: iotg selects a telegram (and a datagram of it, -1:
/// none), ioth shows the telegram list and the data of the selected telegram of the last answer.
/// </summary>
public interface ITelegramControl
{
    void iotg(int telegram, int datagram);

    void ioth(CEtherCATTelegramList list, CEtherCATTelegramData data);
}

/// <summary>
/// An entry picked in an EtherCAT telegram, to be taken over as a signal of the module: its number
/// (csu, kept by the signal as ioctz.iocc / iocua.iocb), the direction (iomb; iocsp.ioca: output),
/// the logical address (iomc), the bit of a single-bit entry (iomd), the data type (iome; default:
/// a single bit) and the byte order of the data (iomf). iomg is the empty entry, given when nothing
/// is selected.
/// </summary>
public class iomaiw
{
    public static readonly iomaiw iomg = new iomaiw(-1, default(iocsp), 0, 0, default(DataType), default(ByteOrderEnum));

    public iomaiw(int index, iocsp direction, uint logicalAddress, int bitNr, DataType dataType, ByteOrderEnum byteOrder)
    {
        this.csu = index;
        this.iomb = direction;
        this.iomc = logicalAddress;
        this.iomd = bitNr;
        this.iome = dataType;
        this.iomf = byteOrder;
    }

    public int csu { get; private set; }

    public iocsp iomb { get; private set; }

    public uint iomc { get; private set; }

    public int iomd { get; private set; }

    public DataType iome { get; private set; }

    public ByteOrderEnum iomf { get; private set; }
}
