/// <summary>How S7 address book entries name new signals: the name (iocak), comment 1 (iocal) and comment 2 (iocam).</summary>
public static class iocnb
{
    public static iocmz iocak = iocmz.S7Symbol;
    public static iocmz iocal = iocmz.S7Comment;
    public static iocmz iocam = iocmz.DoNotChange;
}
