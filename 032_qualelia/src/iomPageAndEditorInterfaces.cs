using System.Collections.Generic;
using System.Windows.Forms;
using qualelia;
using qualelia.IoConfiguration;

/// <summary>
/// Page of the trigger editor form for one kind of trigger: loads a trigger expression (iork),
/// writes the edits back into it (iorl), gets the configuration (iorm). The editor's pages are
/// ITriggerPage (SetExpression, UpdateExpression, SetConfiguration) in TriggerExpressionEditor.
/// </summary>
internal interface ITriggerPage
{
    void iork(TriggerExpression trigger);

    void iorl();

    void iorm(CIoConfig config);
}

/// <summary>Connection page of an S7 request device (TCP/IP or PC/CP): loads the device's settings, stores them, read only, address book name.</summary>
internal interface iomaeh
{
    void iosk(iocayn device, int configIndex);

    void iosl();

    void iosm(bool readOnly);

    void iosn(string addressbook);
}

/// <summary>Editor of the PC/CP connection settings of an S7 interface: loads and stores the configuration, read only.</summary>
public interface PCCPConfigExtraAddressBase
{
    void iosh(CS7PCCPConfig config);

    void iosi(CS7PCCPConfig config);

    void iosj(bool readOnly);
}

/// <summary>Diagnose page of a tree item: takes the item, adds its requests from the first id on, shows the answers.</summary>
internal interface iomahe
{
    void iosx(iomls item);

    void iosy(List<DiagnoseRequest> requests, int first);

    void iosz(object[] info);
}

/// <summary>Connection page of an M1 module: the device's IP address, load, store, read only.</summary>
internal interface iomall
{
    string ionj { get; }

    void iotn(iocajo module);

    void ioto();

    void iotp(bool readOnly);
}

/// <summary>Time synchronisation page of an interface, one per sync mode: configuration, load, store, diagnose requests and answers.</summary>
internal interface iomamh
{
    TimeSyncMode ionk { get; }

    void iots(CIoConfig config);

    void iott(iocagx settings);

    void iotu(iocagx settings);

    void iotv(List<DiagnoseRequest> requests);

    void iotw(object[] results);
}

/// <summary>Diagnose view of a SiLink module: shows given or online data, the module, its control.</summary>
public interface iomho
{
    Control iomp { get; }

    void ionw(iocalv module);

    void ionx();

    void ioma(byte[] data, bool isOnline);

    byte[] ioma(out bool isOnline);
}

/// <summary>Settings panel of one kind of data source connection (database server).</summary>
public interface iomda
{
}

/// <summary>Cached page of an IXS connection: told when the IXS address books were read again.</summary>
internal interface iomabs
{
    void iook();
}

/// <summary>Owner of the Simotion symbol browser (iomadg): takes the picked data points; told when the address books were read again.</summary>
internal interface iomadd
{
    void iorg(List<iocbdc> datapoints);

    void iook();
}
