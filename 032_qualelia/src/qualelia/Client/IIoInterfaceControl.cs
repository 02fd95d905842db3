namespace qualelia.Client
{
    /// <summary>A page of the I/O manager that shows one interface object of the configuration.</summary>
    public interface IIoInterfaceControl
    {
        /// <summary>Shows <paramref name="o"/>; <paramref name="owner"/> is the window or node that shows the page.</summary>
        void UpdateObject(object o, object owner);

        /// <summary>Stops the page's periodic updates.</summary>
        void StopUpdate();
    }
}
