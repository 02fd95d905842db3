// The Sinumerik connection page (SinumerikConfigControl.cs) names the classes of the built S7/Sinumerik
// connection panel iomacr by readable names: the module (iocalv) and its Sinumerik drive kind (iocbdn,
// its connection SinumerikConfig), the message box iomaq, the PC/CP panel iomaed.
global using ModuleConfiguration = iocalv;
global using SinumerikS7Mco = iocbdn;
global using DiagnosticLogBox = iomaq;

using System;
using System.Windows.Forms;
using qualelia;
using qualelia.IoConfiguration;

public partial class iomaq
{
    /// <summary>Adds a message (bFlush: it replaces the last one), as ioma does.</summary>
    public void AppendMessage(qualeliaMessageType type, string msg, bool bFlush)
    {
        ioma(type, msg, bFlush);
    }
}

/// <summary>
/// The S7 PC/CP connection panel iomaed under the names the Sinumerik connection page calls it by: its
/// Test and Scan buttons, its height change, loading, storing and locking the connection, the connection
/// mode, the indent of its inputs and a device that a scan listed as a link (address, rack, slot).
/// </summary>
public class S7ConnectionPanel : iomaed
{
    public enum ProtocolType { S7isoonTCP = hf.S7isoonTCP, Sinumerik = hf.Sinumerik }

    public S7ConnectionPanel(ProtocolType protocol) : base((hf)protocol) { }

    public Button TestButton => btDescription;

    public Button ScanButton => btConfig;

    public event EventHandler ContentHeightChanged
    {
        add { ControlChanged += value; }
        remove { ControlChanged -= value; }
    }

    public void LoadConfig(CS7PCCPConfig config) => SetValues(config);

    public void SaveConfig(CS7PCCPConfig config) => GetValues(config);

    public S7ConnMode ConnMode
    {
        get { return connMode; }
        set { connMode = value; }
    }

    public int ControlIndent
    {
        get { return InputLeft; }
        set { InputLeft = value; }
    }

    public void ApplyDeviceLink(string address, string rack, string slot) => ConnectToShortName(address, rack, slot);
}

/// <summary>Locks a number box: no typing and no arrow steps (step: the increment while unlocked).</summary>
public static class ControlUtil
{
    public static void SetReadOnly(NumericUpDown upDown, bool readOnly, int step)
    {
        qualeliaLogic.iomjm.ioma(upDown, readOnly, step);
    }
}

/// <summary>
/// Hands a server command's messages, found objects and end to a page (the Sinumerik connection
/// page's test and scan); a MarshalByRefObject, as the server calls it back across remoting.
/// </summary>
public class QualeliaCallback : MarshalByRefObject, IQualeliaCallback2
{
    private readonly IQualeliaCallback2 target;

    public QualeliaCallback(IQualeliaCallback2 target)
    {
        this.target = target;
    }

    public void Report(qualeliaMessageType type, string msg, bool bOverwrite) => target.Report(type, msg, bOverwrite);

    public void Finished() => target.Finished();

    public void ObjectFound(string key, object foundObject) => target.ObjectFound(key, foundObject);
}
