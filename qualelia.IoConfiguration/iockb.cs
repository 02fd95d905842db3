// What may be done with a node of the IEC 61850 server configuration.
[System.Flags]
public enum iockb
{
    iocc = 1,
    iocd = 2,
    Copy = iocc,
    Paste = iocd,
}
