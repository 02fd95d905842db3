// The EtherNet/IP interface page (qualelia/Client/IoManager/EthernetIPInterfaceControl.cs): what it reads from the
// server, the tooltip of its connection rows, the panel interfaces it implements under its own names, and the hex
// viewer under the names it calls it by (HexEthernetIPControl).

using System;
using System.Text;
using System.Windows.Forms;
using qualelia.Driver;
using qualelia.Utility;

namespace qualelia.Driver
{
    /// <summary>
    /// EtherNet/IP diagnostics of the server (DiagnoseRequestType.EtherNetIP): the telegrams refused for their format,
    /// length or unknown connection id, and one entry per connection.
    /// </summary>
    [Serializable]
    public class CEthernetIPDiag
    {
        public uint InvalidMessageFormatCounter { get; set; }
        public uint InvalidLengthCounter { get; set; }
        public uint UnknownConnectionIDCounter { get; set; }
        public CEthernetIP_ConnectionDiag[] ConnectionDiag { get; set; } = new CEthernetIP_ConnectionDiag[0];
    }
}

namespace qualelia.Client.IoManager
{
    /// <summary>A page the panel hands its object to (ConfigChanged) and asks to store its edits (UpdateConfig).</summary>
    public interface INotifyConfigChange
    {
        void UpdateConfig();
        void ConfigChanged(object obj, object docking);
    }

    /// <summary>A page the panel hands the diagnose provider to (SetupDiag), then each answer (UpdateDiag).</summary>
    public interface IDiagnoseUpdate
    {
        void SetupDiag(IDiagnoseProvider provider);
        void UpdateDiag(string module, int requestId, object[] diag);
    }

    // The main window's panel shows the page (iomid: the interface, then its edits written back) and hands it the
    // diagnose provider and the answers (iomih).
    partial class EthernetIPInterfaceControl : iomid, iomih
    {
        void iomid.iomax(object data, object context) => ConfigChanged(data, context);
        void iomid.iomay() => UpdateConfig();
        void iomih.ionl(IDiagnoseProvider provider) => SetupDiag(provider);
        void iomih.iomac(string name, int id, object[] results) => UpdateDiag(name, id, results);
    }

    /// <summary>The tooltip of a connected row of the EtherNet/IP page: the connection's ids, lengths and addresses.</summary>
    class EthernetIPConnectionToolTip : ToolTip
    {
        public void SetToolTip(Control control, CEthernetIP_ConnectionDiag diag)
        {
            if (diag == null)
            {
                SetToolTip(control, (string)null);
                return;
            }
            StringBuilder text = new StringBuilder();
            text.AppendLine((diag.IsProduced ? "Produced" : "Consumed") + (string.IsNullOrEmpty(diag.ProducedTag) ? "" : ": " + diag.ProducedTag));
            text.AppendLine("Assembly instance: " + diag.AssemblyInstance);
            text.AppendLine(string.Format("Connection id O->T: 0x{0:X8}, T->O: 0x{1:X8}", diag.ConnectionID_OT, diag.ConnectionID_TO));
            text.AppendLine(string.Format("Data length O->T: {0}, T->O: {1}", diag.DataLength_OT, diag.DataLength_TO));
            text.AppendLine("Source: " + TextHelper.PrintIPAddress(diag.RecSourceIpAddress) + ", destination: " + TextHelper.PrintIPAddress(diag.SendDestIpAddress) + (diag.UseMulticast ? " (multicast)" : ""));
            text.Append("Own address: " + TextHelper.PrintIPAddress(diag.PdaIpAddress));
            if (GetToolTip(control) != text.ToString())
                SetToolTip(control, text.ToString());
        }
    }
}

/// <summary>
/// The hex viewer as the EtherNet/IP page calls it: Size is the number of bytes shown (the page reads that range),
/// Offset (HexViewer) the first address shown.
/// </summary>
public class HexEthernetIPControl : HexViewer
{
    /// <summary>The page's write handler: the address and the bytes the user wrote.</summary>
    public delegate void DataWriter(int address, byte[] bytes);

    public new int Size => this.VisibleByteCount;

    public event EventHandler MemoryChanged
    {
        add { this.ViewChanged += value; }
        remove { this.ViewChanged -= value; }
    }

    public event DataWriter MemoryToWrite
    {
        add { this.WriteData += new iomae(value); }
        remove { this.WriteData -= new iomae(value); }
    }

    public void SetBuffer(byte[] content) => this.SetData(content);
    public void SetBuffer(byte[] content, int start, int end) => this.SetData(content, start, end);
    public void SetBuffer(byte[] source, int sourceOffset, int count, int targetOffset) => this.UpdateData(source, sourceOffset, count, targetOffset);
    public void SetBuffer(byte[] source, int sourceOffset, int count, int targetOffset, int minAddress) => this.ReplaceData(source, sourceOffset, count, targetOffset, minAddress);
    public void SetLimit(int size) => this.SetMaxAddress(size);
    public void ShowOffset(int address) => this.GotoAddress(address);

    /// <summary>The memory tab is left: the pending edit (the write dialog) is dropped.</summary>
    public void StopMonitor() => this.iomac();
}

public partial class iomjp
{
    public void ViewPath(string pathName, string fileName) => iomhy(pathName, fileName);
}
