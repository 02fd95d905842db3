namespace qualelia.Client
{
    /// <summary>Page of the Bachmann M1 address books: the M1 address book page iomalm under the page interface of AddressbooksControl.</summary>
    public class Bachmann : iomalm, IIoInterfaceControl
    {
        public void UpdateObject(object o, object owner)
        {
            iomax(o, owner);
        }

        public void StopUpdate()
        {
            iomay();
        }
    }
}
