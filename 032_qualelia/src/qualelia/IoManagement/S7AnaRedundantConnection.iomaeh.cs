namespace qualelia.IoManagement
{
    // The redundant S7 connection page as a connection page of an S7 request device (iomaeh), as its S5
    // twin S5Connection is: load a device's connection, store it, read only, the address book (device) name.
    partial class S7AnaRedundantConnection : iomaeh
    {
        void iomaeh.iosk(iocayn device, int configIndex) => InitDisplay(device, configIndex);

        void iomaeh.iosl() => SaveConfig();

        void iomaeh.iosm(bool readOnly) => EnableConfig(readOnly);

        void iomaeh.iosn(string addressbook) => SetDeviceName(addressbook);
    }
}
