/// <summary>
/// Column of the connection statistics grid (iomlo); each column's Tag holds one and the cell text is
/// read by it: remote address, protocol, module index, packets ok, incomplete, sequence errors,
/// maximum and actual packet size, actual/minimum/maximum time, mode (passive/active), remote port.
/// </summary>
public enum iomlp
{
    ioma,
    iomb,
    iomc,
    iomd,
    iome,
    iomf,
    iomg,
    iomh,
    iomi,
    iomj,
    iomk,
    ioml,
    iomm
}
