// The AN-X DCSNet interface page (qualelia/Client/iomxf.cs, AnxInterfaceControl): its property page interface, the
// server's diagnose of the interface, its hex editor (the tree's hex viewer); it reaches the main window as ClientOp (Program.cs).
global using HexEditControl = HexViewer;

using System;

namespace qualelia.Driver
{
    /// <summary>AN-X DCSNet diagnostics of the server: the interface's error counters and one entry per multicast connection.</summary>
    [Serializable]
    public class CAnxDiag
    {
        public uint NonMulticastMessageErrorCounter { get; set; }
        public uint InvalidLengthCounter { get; set; }
        public uint UnknownSourceErrorCounter { get; set; }
        public uint WrongLengthOrCfgIdErrorCounter { get; set; }
        public uint NoMoreFreeMCEntriesCounter { get; set; }
        public uint LeaveMultiCastErrorCounter { get; set; }
        public CAnxConnection[] Connections { get; set; } = new CAnxConnection[0];

        /// <summary>One connection; Connected is 0 (off) or not 0 (on), addresses lowest byte first.</summary>
        [Serializable]
        public class CAnxConnection
        {
            public uint Connected { get; set; }
            public uint RecMessageCounter { get; set; }
            public uint JoinMultiCastErrorCounter { get; set; }
            public uint RecLen { get; set; }
            public uint RecSourceAddr { get; set; }
            public uint MultiCastIpAddr { get; set; }
            public uint Cfg_Id { get; set; }
        }
    }
}

namespace qualelia.Client
{
    /// <summary>A settings page of an object: LoadData shows it, SaveData writes the edits back.</summary>
    internal interface IPropertyControl
    {
        void LoadData(object dataObject, object source);
        void SaveData();
    }

    // The main window's panel shows the page (iomid: the interface, then its edits written back) and hands it the
    // diagnose provider and the answers (iomih); IDiagnoseControl is the same under its own names.
    internal partial class AnxInterfaceControl : iomid, iomih
    {
        void iomid.iomax(object data, object context) => LoadData(data, context);
        void iomid.iomay() => SaveData();
        void iomih.ionl(IDiagnoseProvider provider) => UpdateDiagnose(provider);
        void iomih.iomac(string name, int id, object[] results) => OnDiagnoseData(name, id, results);
        void IDiagnoseControl.ClearDiagnose(IDiagnoseProvider provider) => provider?.ClearRequests();
        void IDiagnoseControl.UpdateDiagnoseInfo(string text, int type, object[] args) => OnDiagnoseData(text, type, args);
    }
}

// The hex viewer under the AN-X page's names (HexEditControl).
public partial class HexViewer
{
    /// <summary>The first address shown and the number of bytes shown.</summary>
    public int Offset => this.FirstVisibleAddress;
    public int Length => this.VisibleByteCount;

    /// <summary>Raised when the range shown moves or changes size: the page reads the new range.</summary>
    public event EventHandler OffsetChanged
    {
        add { this.ViewChanged += value; }
        remove { this.ViewChanged -= value; }
    }

    /// <summary>Shows the bytes read from <paramref name="start"/> in a memory that ends at <paramref name="end"/>.</summary>
    public void ShowMemory(byte[] content, int start, int end) => this.SetData(content, start, end);

    /// <summary>The bytes read from <paramref name="minAddress"/> on replace the document, the view keeps its addresses.</summary>
    public void UpdateMemoryAt(byte[] source, int sourceOffset, int count, int targetOffset, int minAddress)
        => this.ReplaceData(source, sourceOffset, count, targetOffset, minAddress);

    /// <summary>The page is left: the pending edit (the write dialog) is dropped.</summary>
    public void EndUndo() => this.iomac();
}
