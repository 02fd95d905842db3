// Stand-in for the start of the kernel-driver wrapper library (drvm.drvfg), which the I/O manager (032 iomjp)
// and the client's data store dialog (033 ibagn) call before they read an I/O configuration. The stand-in's
// boards are plugged with Board.Plug and need no start.
public static class drvm
{
    public static void drvfg()
    {
    }
}
