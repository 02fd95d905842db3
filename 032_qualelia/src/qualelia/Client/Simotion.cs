namespace qualelia.Client
{
    /// <summary>Page of the SIMOTION address books: the Simotion address book page iomacz under the page interface of AddressbooksControl.</summary>
    public class Simotion : global::iomacz, IIoInterfaceControl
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
