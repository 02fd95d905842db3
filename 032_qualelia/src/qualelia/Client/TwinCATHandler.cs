namespace qualelia.Client
{
    /// <summary>Page of the TwinCAT address books: the TwinCAT address book page iomzg under the page interface of AddressbooksControl.</summary>
    public class TwinCATHandler : global::IOManager.Modules.TwinCAT.iomzg, IIoInterfaceControl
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
