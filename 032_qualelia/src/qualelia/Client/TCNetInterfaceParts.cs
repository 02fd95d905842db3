using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using qualelia.IoConfiguration;

// What the TCNet board interface page (qualelia/Client/TCNetInterfaceConfigurationControl.cs) calls: the client window it is shown
// in (ClientApp.ViewParent), the address book editor and the scan block description it hands back, the board
// diagnosis and the station/block view. The interface's settings (CIOManConfigTCNet) are the model's TCnet interface.
namespace qualelia.Client
{
    /// <summary>The client's configuration as the interface pages change it: modules made, added and checked.</summary>
    public class CConfiguration
    {
        private readonly iocagx config;

        public CConfiguration(iocagx config)
        {
            this.config = config;
        }

        /// <summary>A new module of the kind (not yet in the configuration).</summary>
        public iocalv CreateDevice(ModuleType type)
        {
            return config?.iocab(type);
        }

        /// <summary>Puts the module into the configuration.</summary>
        public void AttachNewSignalData(iocalv module)
        {
            config?.iocz(module);
        }

        /// <summary>Checks the configuration (its modules' valid flags).</summary>
        public void SaveConfiguration(bool all)
        {
            config?.ioci(all);
        }
    }

    /// <summary>Whether a symbol editor must be reset.</summary>
    public class IOManagerState
    {
        public static IOManagerState Current { get; } = new IOManagerState();

        /// <summary>The editor is reset when the interface's settings changed.</summary>
        public bool NeedsEditorReset(bool settingsChanged)
        {
            return settingsChanged;
        }
    }

    /// <summary>
    /// The client window the pages are shown in (the I/O manager's main window): its configuration, its diagnose
    /// provider, the pages it holds by name, the forms it owns; ConfigurationChanged when it was told of a change.
    /// </summary>
    public class ClientApp : IWin32Window
    {
        public static ClientApp ViewParent { get; } = new ClientApp();

        public static ClientApp Current => ViewParent;

        public IntPtr Handle => iomjp.ape != null ? iomjp.ape.Handle : IntPtr.Zero;

        public event EventHandler ConfigurationChanged;

        public CConfiguration Configuration => new CConfiguration(iomjp.ape != null && iomjp.ape.HasIoConfig ? iomjp.ape.IoConfig : null);

        /// <summary>The pages the window keeps by name.</summary>
        public Dictionary<string, object> RemoteObjects { get; } = new Dictionary<string, object>();

        public IDiagnoseProvider GetDiagnoseProvider(bool stopIfRunning)
        {
            return iomjp.ape?.iomhb(stopIfRunning);
        }

        /// <summary>Tells the pages the configuration changed.</summary>
        public void NotifyConfiguration()
        {
            ConfigurationChanged?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>The server runs on this computer (the window is connected to it locally).</summary>
        public bool IsOnThisComputer()
        {
            return iomjp.ape == null || iomjp.ape.IsLocalServer();
        }

        public void AddOwnedForm(Form form) { iomjp.ape?.AddOwnedForm(form); }
        public void RemoveOwnedForm(Form form) { iomjp.ape?.RemoveOwnedForm(form); }
        public void Activate() { iomjp.ape?.Activate(); }
    }


    /// <summary>A page the address book editor hands its result back to.</summary>
    public interface IIOManagerLinkedControl
    {
        bool ReadAndTransform(List<CModuleConfig> confs, UnitScanBlockDlg desc, string scanBlockTimeInfo);
        void WriteAndDownload(List<CSignalData> signals, UnitScanBlockDlg desc);
    }

    /// <summary>How the address book editor is opened.</summary>
    public enum XPACTEditorLaunchMode { Addressbook, Symbol }

    /// <summary>The address book editor of a TCNet interface: the address book and structure files it reads.</summary>
    internal class TCNetSymbolEditor : Form
    {
        private readonly IIOManagerLinkedControl page;
        private readonly Label files = new Label { Dock = DockStyle.Fill, Padding = new Padding(8) };

        public TCNetSymbolEditor(IIOManagerLinkedControl page)
        {
            this.page = page;
            Text = "TCNet";
            ClientSize = new Size(480, 200);
            ShowInTaskbar = false;
            Controls.Add(files);
        }

        public XPACTEditorLaunchMode LaunchMode { get; set; }
        public qualelia.Client.IoManager.DataTypeMode DataTypeMode { get; set; }
        public string InitialSymbol { get; set; } = "";

        /// <summary>Shows the interface's address book and structure files.</summary>
        public void ConfigureUseCase(CIOManConfigTCNet settings)
        {
            files.Text = settings == null ? "" : settings.AddrBookFile + "\n" + settings.StructFilesFolder;
        }

        /// <summary>Writes the edited data to the running interface (none is edited here).</summary>
        public void WriteDataRtd()
        {
        }
    }

    /// <summary>A scan block of a unit as the address book describes it.</summary>
    public class UnitScanBlockDlg
    {
        public string Name { get; set; } = "";
    }

    /// <summary>An item of a signal group: a signal (IsSignal) or a sub group.</summary>
    public class CSignalItem
    {
        public virtual bool IsSignal => false;
    }

    /// <summary>A group of signals of a scan block.</summary>
    public class CSignalGroup : CSignalItem
    {
        public List<CSignalItem> Items { get; } = new List<CSignalItem>();
    }

    /// <summary>A signal of a scan block: used, its direction and its symbol.</summary>
    public class CSignalData : CSignalItem
    {
        public override bool IsSignal => true;
        public bool IsUsed { get; set; }
        public bool IsOutput { get; set; }
        public string Name { get; set; } = "";
        public CSignalGroup Parent { get; set; }

        public virtual string GetFullSymbolName()
        {
            return Name;
        }
    }

    /// <summary>Bits start_bit..stop_bit of a signal; one bit of it (its own symbol) when made from another.</summary>
    public class CSignalBitData : CSignalData
    {
        public int start_bit;
        public int stop_bit;
        private readonly int bit = -1;

        public CSignalBitData()
        {
        }

        public CSignalBitData(CSignalBitData source, string symbolName, int bit)
        {
            Name = symbolName;
            IsUsed = source.IsUsed;
            IsOutput = source.IsOutput;
            Parent = source.Parent;
            start_bit = stop_bit = this.bit = bit;
        }

        public string GetSymbolName()
        {
            return Name;
        }

        public override string GetFullSymbolName()
        {
            return bit < 0 ? Name : Name + "." + bit;
        }
    }

    /// <summary>A scan block of the address book: its number, name, unit (Parent) and signals.</summary>
    public class CModuleConfig
    {
        public int ScanBlock { get; set; }
        public string Name { get; set; } = "";
        public UnitInfo Parent { get; set; } = new UnitInfo();
        public CSignalGroup Signals { get; } = new CSignalGroup();

        public class UnitInfo
        {
            public string Name { get; set; } = "";
        }
    }

    internal static class TCNetSymbolsOfLinks
    {
        /// <summary>Takes the signal's symbol at the place.</summary>
        public static void SetSymbol(this CTCNetInS_Symbol place, CSignalData data, UnitScanBlockDlg desc)
        {
            place.Symbol = data.GetFullSymbolName();
        }

        public static void SetSymbol(this CTCNetOutS_Symbol place, CSignalData data, UnitScanBlockDlg desc)
        {
            place.Symbol = data.GetFullSymbolName();
        }

        /// <summary>The TCnet symbol page forgets the symbols its scans found (the next picker scans again).</summary>
        public static void ClearAddressbook(this TCNetSymModuleControl page)
        {
            SymbolScanCache.Instance.ShouldReset(true);
        }
    }

    /// <summary>The TCNet board's identity and versions as its diagnosis reports them.</summary>
    [Serializable]
    public class CTCNetBoardDiag
    {
        public string CardType { get; set; } = "";
        public string LogicalID { get; set; } = "";
        public int RotarySwitch { get; set; }
        public uint DipSwitch { get; set; }
        public uint DriverVersion { get; set; }
        public uint APIVersion { get; set; }
        public uint HWVersion { get; set; }
        public uint FPGAVersion { get; set; }

        /// <summary>The DIP switches, switch 1 first ("1" on, "0" off).</summary>
        public static string DIPToString(uint dip)
        {
            return new string(Enumerable.Range(0, 8).Select(i => (dip & (1u << i)) != 0 ? '1' : '0').ToArray());
        }

        /// <summary>major.minor.build of a version word (8.8.16 bits).</summary>
        public static string DriverVersionToString(uint version)
        {
            return (version >> 24) + "." + ((version >> 16) & 0xFF) + "." + (version & 0xFFFF);
        }

        public static string HWVersionToString(uint version)
        {
            return (version >> 8) + "." + (version & 0xFF);
        }

        public static string FPGAVersionToString(uint version)
        {
            return version.ToString("X8");
        }
    }

    /// <summary>The read timing of a block request: its scan blocks, size and read times (in ticks of TickFrequency).</summary>
    [Serializable]
    public class CTCNetReadBlockDiag
    {
        public double UpdateTime { get; set; }
        public long ActReadTime { get; set; }
        public long MinReadTime { get; set; }
        public long MaxReadTime { get; set; }
        public int RequestSize { get; set; }
        public List<int> ScanBlocks { get; set; } = new List<int>();
    }

    /// <summary>The board's block reads and the frequency of their time ticks.</summary>
    [Serializable]
    public class CTCNetReadDiag
    {
        public long TickFrequency { get; set; } = 1;
        public List<CTCNetReadBlockDiag> ReadBlocks { get; set; } = new List<CTCNetReadBlockDiag>();
    }

    public enum BrickState { Off, Ok, Error }

    /// <summary>A grid of numbered bricks (stations or scan blocks), each marked, selected and coloured by its state.</summary>
    public class BrickView : Panel
    {
        private readonly int brickWidth;
        private readonly int brickHeight;

        public BrickView(int width, int height, int count)
        {
            brickWidth = width;
            brickHeight = height;
            Nodes = Enumerable.Range(0, count).Select(i => new Node(this)).ToArray();
            AutoScroll = true;
            DoubleBuffered = true;
        }

        public Node[] Nodes { get; }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            int columns = Math.Max(1, ClientSize.Width / brickWidth);
            for (int i = 0; i < Nodes.Length; i++)
            {
                var node = Nodes[i];
                var r = new Rectangle((i % columns) * brickWidth + AutoScrollPosition.X, (i / columns) * brickHeight + AutoScrollPosition.Y, brickWidth - 2, brickHeight - 2);
                using (var b = new SolidBrush(node.State == BrickState.Ok ? Color.LimeGreen : node.State == BrickState.Error ? Color.Red : Color.LightGray))
                    e.Graphics.FillRectangle(b, r);
                if (node.IsMarked)
                    e.Graphics.DrawRectangle(Pens.Black, r);
                TextRenderer.DrawText(e.Graphics, node.Text, Font, r, ForeColor);
                node.Invalidate = false;
            }
        }

        public class Node
        {
            private readonly BrickView view;

            internal Node(BrickView view)
            {
                this.view = view;
            }

            public string Text { get; set; } = "";
            public bool IsMarked { get; set; }
            public bool IsSelected { get; set; }
            public BrickState State { get; private set; }

            /// <summary>Set: the view paints the brick anew.</summary>
            public bool Invalidate
            {
                get { return invalidate; }
                set { invalidate = value; if (value) view.Invalidate(); }
            }
            private bool invalidate;

            public void SetState(BrickState state)
            {
                State = state;
            }
        }
    }
}

namespace qualelia.Client.IoManager
{
    /// <summary>A page of the I/O manager that edits interface settings of the other model (the TCNet board interface page).</summary>
    public interface IIOManagerControl
    {
        void SetCIOManObject(object interfaceop, object allinterfaces);
        void UpdateCIOMan();
    }
}

namespace qualelia.Client
{
    // The hardware panel's diagnose calls (qualelia.IDiagnoseControl) reach the page's own: its requests go with the
    // provider, its answers to SetDiagnoseData.
    internal partial class TCNetInterfaceConfigurationControl
    {
        void IDiagnoseControl.ClearDiagnose(IDiagnoseProvider provider)
        {
            provider?.ClearRequests();
            requestId = -1;
        }

        void IDiagnoseControl.UpdateDiagnoseInfo(string text, int type, object[] args)
        {
            SetDiagnoseData(text, type, args);
        }
    }
}
