// MainWindow is the readable name of the main window iomjp; Window the open one.
global using MainWindow = iomjp;

public partial class iomjp
{
    public static iomjp Window => Instance;
}
