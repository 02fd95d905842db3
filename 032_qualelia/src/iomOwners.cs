using System;
using System.Collections.Generic;
using qualelia;
using qualelia.IoConfiguration;

// What the connection pages and symbol browsers of the module controls know of their owner (or
// the owner of them).

/// <summary>Connection page of a Codesys (Elau) module: load, store, read only, project names, end of a command.</summary>
public interface iomym
{
    /// <summary>Raised when the user changed a setting.</summary>
    event EventHandler iomae;

    /// <summary>Shows the connection.</summary>
    void ioqq(CCodesysConfig config);

    /// <summary>Stores the edits into the connection shown.</summary>
    void ioqr();

    void ioqs(bool readOnly);

    /// <summary>The projects the PLC offers.</summary>
    void ioqt(string[] names);

    /// <summary>The command started by the page (CodesysConfigPanel.iora) has finished.</summary>
    void ioqu();
}

/// <summary>Owner of a Codesys connection page: runs a server command for it, copies the connection to the custom settings.</summary>
public interface CodesysConfigPanel
{
    /// <summary>Runs the command (e.g. test connection, create address book) for the module; the page is told the end by iomym.ioqu.</summary>
    void iora(DiagCommandType command, object argument);

    /// <summary>Takes the connection over into the custom (ini file) settings.</summary>
    void iomc();
}

/// <summary>Owner of the DTBox symbol browser: takes the picked symbols; told when the address books were read again.</summary>
public interface iomajq
{
    void iorg(List<ioccz> symbols);

    void iook();
}

/// <summary>Owner of the OPC UA client symbol browser: takes the picked tags; told when the address books were read again.</summary>
public interface iomanm
{
    void iorg(List<OpcUATag> tags);

    void iook();

    /// <summary>Has the server read the OPC UA address space again; the callback reports progress and the end.</summary>
    void iory(IQualeliaCallback callback);

    /// <summary>The connection to browse (null: none configured).</summary>
    COpcUAClientConnectionArgs ioso();
}

/// <summary>Owner of the PVI symbol browser: takes the picked variables.</summary>
public interface iomabg
{
    void iorg(List<iocaxc> items);

    /// <summary>Runs the server command (e.g. reading the symbols again); the callback reports progress and the end.</summary>
    void iorh(DiagCommandType command, IQualeliaCallback callback);
}

/// <summary>Owner of the Gocator connection page: the signals of the sensor were generated again.</summary>
public interface iomaic
{
    void ioma();
}

/// <summary>Connection page of a module control: shows the module's connection, stores the edits, read only.</summary>
public interface iomacf
{
    void iosa(iocbmv module);

    void iosb();

    void iosc(bool readOnly);
}
