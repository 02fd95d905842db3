// Access of a controller variable.
public enum iocbcw
{
    Read = 1,
    ReadWrite = 3,
    Write = 2,
}
