/// <summary>
/// Base of iomwn, the MMC address books kept in step with the server: ioma() forces the next check
/// (the main window calls it when it opens). The singleton iomwn.ioma shares the method's name;
/// a call finds this method, a read finds the property.
/// </summary>
public abstract class MmcAddressBookSync : iocakd
{
    public void ioma()
    {
        ForceCheck();
    }

    public abstract void ForceCheck();

    /// <summary>Checks the local address books (against the server when a check is pending) and tells whether programs are there.</summary>
    public bool iokt()
    {
        return iokt(false);
    }
}
