namespace qualelia.IoManagement
{
    // The S5 connection page as a connection page of an S7 request device (iomaeh), as its twin iomaeb is:
    // load a device's settings, store them, read only, the address book (device) name.
    partial class S5Connection : iomaeh
    {
        void iomaeh.iosk(iocayn device, int configIndex) => InitDisplay(device, configIndex);

        void iomaeh.iosl() => SaveConfig();

        void iomaeh.iosm(bool readOnly) => EnableConfig(readOnly);

        void iomaeh.iosn(string addressbook) => SetDeviceName(addressbook);
    }
}
