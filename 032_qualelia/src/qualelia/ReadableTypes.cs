// The I/O configuration document callers name IoConfig is iocagx (MainForm.Instance.IoConfig hands an iocagx).
global using IoConfig = iocagx;

// Readable types of the I/O manager that the tree uses and nobody declares.
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace qualelia
{
    /// <summary>A module of the I/O explorer's device model as its pages are handed it: Data is what the page shows (the TAP page: its IOStructure), Links its bus links (a rack interface module's own at index 1), ModuleType its kind.</summary>
    public class IOModule
    {
        public object Data { get; set; }
        public iocals[] Links { get; set; } = new iocals[0];
        public qualelia.IoConfiguration.ModuleType ModuleType { get; set; }
    }
    /// <summary>The I/O manager's page base (built as the module page iomjl): GetConfigModule is the module the page shows (null: none).</summary>
    public partial class IOManagerControlBase : UserControl
    {
        public virtual qualelia.IoConfiguration.IoModule GetConfigModule() => _module;
    }

    /// <summary>Arguments of the diagnose command that creates a Logix address book; the server reports failures in ErrorMessage.</summary>
    [Serializable]
    public class CLogixAdbCreateArgs
    {
        public CLogixAdbCreateArgs(object parameters)
        {
            Parameters = parameters;
        }

        public object Parameters { get; }
        public string ErrorMessage { get; set; } = "";
    }

    /// <summary>Diagnose data of a FOB-D link (DMA buffers, image generator, message counters) as the driver reports it;
    /// the arrays hold actual, minimum and maximum.</summary>
    [Serializable]
    public class CFobDLinkDiagnose
    {
        public uint blocksInDMABuffer;
        public uint[] blocksProcessedFromLink = new uint[3];
        public uint counterCopy;
        public uint counterZeroNoDataInDMABuffer;
        public uint dmaRxBufferElementSize;
        public uint dmaRxBufferSize;
        public uint dmaTxBufferSize;
        public uint imageGenRegister;
        public uint imageSampleRate;
        public uint imageSize;
        public uint linkRateRegister;
        public uint[] messageTime = new uint[3];
        public int mirrorMode;
        public uint msgCountRegister;
    }

    /// <summary>Arguments of the address book diagnose commands: the index of the PC interface and its settings.</summary>
    [Serializable]
    public class AddressbookArgs
    {
        public AddressbookArgs(int interfaceIndex)
        {
            InterfaceIndex = interfaceIndex;
        }

        public int InterfaceIndex { get; }
        public object Settings { get; set; }
    }

    /// <summary>Time synchronisation settings of the configuration, one part per mode.</summary>
    public class TimeSyncConfig
    {
        public PTPSettings PTP { get; } = new PTPSettings();
    }
}

namespace qualelia.IoConfiguration
{
    public class CSymbolIOConfigurationItem
    {
        public virtual bool IsBit { get { return false; } }
    }

    /// <summary>A machine vision program of a server with the modules it exchanges data through (the server's program information, in the program list).</summary>
    [Serializable]
    public class CPdaMVProgramInfo : qualelia.Capture.MachineVision.MVProgramInfo
    {
        public CPdaMVProgramInfo(qualelia.Capture.MachineVision.CMVModuleInfo[] modules, string name, uint id)
        {
            InputModules = modules ?? new qualelia.Capture.MachineVision.CMVModuleInfo[0];
            OutputModules = modules ?? new qualelia.Capture.MachineVision.CMVModuleInfo[0];
            Name = name;
            Id = id;
        }

        public override string ToString()
        {
            return Name;
        }
    }
}

namespace qualelia.Client
{
    public class InspectraSignalItemObject
    {
        public string Description { get; set; } = "";
        public bool HasCompilationErrors { get; set; }
    }

    /// <summary>Result codes of the certificate diagnose commands.</summary>
    public enum DiagnoseErrors
    {
        NoError,
        Unknown,
        ErrorFileNotFound,
        ErrorTemporarily,
        ErrorNotAuthorized,
        ErrorPrivKeyNotFound,
        ErrorHasPrivKeyPassword,
        ErrorWrongPrivKeyPassword,
        PrivKeyExported
    }

    /// <summary>The trigger page: holds the configuration the trigger line editors read and hears of their changes.</summary>
    public partial class TriggerPanel : UserControl
    {
        public qualelia.IoConfiguration.CIoConfig CurrentIO { get; set; }

        /// <summary>Raised when an editor changed the current trigger line.</summary>
        public event EventHandler ValuesChangedEvent;

        public void ValuesChanged()
        {
            ValuesChangedEvent?.Invoke(this, EventArgs.Empty);
        }
    }

    /// <summary>
    /// One line of the trigger list: its type code (3 rate of change, 4 harmonic level, 5 custom expression),
    /// the signal it watches and the numbers/texts of its type.
    /// </summary>
    public class TriggerLines
    {
        public int m_triggerType;
        public string m_szTriggerVariable = "";
        public string m_szCustom = "";
        public double[] m_lpvTriggerData = new double[3];
        public string[] m_szTriggerData = new string[2];

        /// <summary>Raised when the line's values changed so that the list shows them again.</summary>
        public event EventHandler Changed;

        public void UpdateListView()
        {
            Changed?.Invoke(this, EventArgs.Empty);
        }
    }

    /// <summary>The e-mail fields dragged from the field tree of the e-mail message page.</summary>
    public class FieldDragInfo
    {
        public System.Collections.Generic.List<EmailFieldInfo> Fields { get; } = new System.Collections.Generic.List<EmailFieldInfo>();
    }

    /// <summary>Row of the EtherCAT signal grid: a signal and the symbol it is connected to.</summary>
    public class EtherCATSymbolConnector : qualelia.IoConfiguration.CDig512Connector
    {
        public string Symbol { get; set; } = "";

        /// <summary>Diagnose placeholders carry no symbol of their own.</summary>
        public bool IsDummyDiagSignal()
        {
            return string.IsNullOrEmpty(Symbol);
        }
    }
}

namespace qualelia.Client.IoManager
{
    public interface IDaqController
    {
        qualelia.IoConfiguration.ModuleType[] GetAllowedChildModuleTypes();
    }


    public class PdaSignal : qualelia.IoConfiguration.IoSignalBase
    {
        public string NameWithoutPrefix { get; set; } = "";
        public bool Digital { get; set; }
    }

}

namespace qualelia.Client.IoManager.Eventbook
{
    /// <summary>One eventbook entry as the server reads it: the raw bytes, starting with the 64-bit timestamp.</summary>
    [Serializable]
    public class CEventbookRawEntry
    {
        public CEventbookRawEntry(ArraySegment<byte> data)
        {
            Data = data;
        }

        public ArraySegment<byte> Data { get; }
    }
}

namespace qualelia.Manager
{
    /// <summary>A panel of the manager that shows and edits the selected object.</summary>
    public interface IContentProvider
    {
        void SetObject(object obj, object selectionEvent);
        void ApplyChangesToObject();
    }

    /// <summary>A login remembered for a server during the session.</summary>
    public class UserCacheEntry
    {
        public UserCacheEntry(string userName, string password, bool savePassword)
        {
            UserName = userName;
            Password = password;
            SavePassword = savePassword;
        }

        public string UserName { get; }
        public string Password { get; }
        public bool SavePassword { get; }
    }
}

namespace qualelia.Plugins
{
    /// <summary>Diagnose state of one technology connection.</summary>
    [Serializable]
    public class TechnoConnectionDiag
    {
        public string Module { get; set; }
        public uint MessageCounter { get; set; }
        public long LastMessageTime { get; set; } // ticks (UTC); 0: no message yet
        public bool StatusOk { get; set; }
        public string Status { get; set; }
    }
}



/// <summary>
/// One channel of the bus voltage plot (iomajz): its number (iomb), whether it is active (cvy), the
/// measured voltage (iomd), the lowest and highest voltage since the last reset (iome, iomf) and a tooltip (iomc).
/// </summary>
public class iomajy
{
    public readonly int iomb;
    public readonly bool cvy;
    public readonly string iomc;
    public float iomd;
    public float iome = float.MaxValue;
    public float iomf = float.MinValue;

    public iomajy(int number, bool active, float voltage, string toolTip)
    {
        iomb = number;
        cvy = active;
        iomc = toolTip;
        ioma(voltage);
    }

    /// <summary>Takes a new reading and widens the min/max range with it.</summary>
    public void ioma(float voltage)
    {
        iomd = voltage;
        if (!cvy)
            return;
        iome = Math.Min(iome, voltage);
        iomf = Math.Max(iomf, voltage);
    }

    /// <summary>Resets the min/max range ("no range yet").</summary>
    public void ioma()
    {
        iome = float.MaxValue;
        iomf = float.MinValue;
    }
}
