/// <summary>The module's master, as the Sinumerik connection page names it: the number of the device (interface) it sits on.</summary>
public partial class iocalv
{
    [System.ComponentModel.Browsable(false)]
    public int Master => DeviceNr;
}
