using qualelia;
using qualelia.IoConfiguration;

/// <summary>The kind of address of an EtherCAT datagram (by its command: physical/auto-increment, fixed or logical).</summary>
public enum EthercatAddressType
{
    Physical,
    Fixed,
    Logical,
}

/// <summary>The frame of a telegram a selection was made in: to the devices (Output) or back to the master (Input).</summary>
public enum DatagramType
{
    Output,
    Input,
}

/// <summary>A direction of an EtherCAT telegram: from the master (Output) or to it (Input).</summary>
public enum EthercatDirection
{
    Output,
    Input,
}

/// <summary>
/// The entry selected in a telegram of the EtherCAT telegram page: the kind of the datagram's address, the
/// frame, the address of the selected data (the datagram's address plus its offset in the datagram), its
/// length and data type. It is the entry the telegram view hands to the module page (an iomaiw: no entry
/// number, output for the output frame, bit 0, the default byte order; the page sets its own byte order).
/// </summary>
public class TelegramDataDefinition : iomaiw
{
    public TelegramDataDefinition(EthercatAddressType addressType, DatagramType datagram, uint address, int length, DataType dataType)
        : base(-1, datagram == DatagramType.Output ? iocsp.ioca : (iocsp)1, address, 0, dataType, default(ByteOrderEnum))
    {
        AddressType = addressType;
        Length = length;
    }

    public EthercatAddressType AddressType { get; private set; }

    public int Length { get; private set; }

    /// <summary>Only data of a logical (process data) datagram with a length can become a signal.</summary>
    public bool IsValid
    {
        get { return AddressType == EthercatAddressType.Logical && Length > 0; }
    }
}
