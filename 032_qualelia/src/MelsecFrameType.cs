/// <summary>
/// The MC protocol frame a Melsec PLC type talks: the 1E frame of the older series addresses the PLC
/// directly, the 4E frame also routes through a network number, a module I/O number and a station number.
/// </summary>
public enum MelsecFrameType
{
    Frame1,
    Frame4
}
