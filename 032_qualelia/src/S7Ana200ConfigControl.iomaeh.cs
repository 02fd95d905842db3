// The S7-200 PC/CP page as a connection page of an S7 request device (IPCSetupControl = iomaeh), as
// S5Connection is: load a device's connection, store it, read only, the address book name (the page takes
// no address book: SetSelection).
public partial class S7Ana200ConfigControl
{
    void iomaeh.iosk(iocayn device, int configIndex) => LoadData(device, configIndex);

    void iomaeh.iosl() => SaveData();

    void iomaeh.iosm(bool readOnly) => SetReadOnly(readOnly);

    void iomaeh.iosn(string addressbook) => SetSelection(addressbook);
}
