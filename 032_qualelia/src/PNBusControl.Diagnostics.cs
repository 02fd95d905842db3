using System;
using System.Runtime.InteropServices;
using System.Text;
using qualelia;
using qualelia.Client.IoManager.Dpms.PN;
using qualelia.IoConfiguration;

// The PROFINET bus page as a page of the main window (shown for a device interface node X40/X41 of a PN master):
// it is handed the master and the interface (iomid), asks for the interface's diagnostics (iomih.ionl) and shows the
// answer to its own request: the interface's state, addresses, station name and mode, and one row per slot.
//
// The answer (DiagnoseRequestType.PN; Id: the master's diagnose id, Offset: the interface) is one byte block:
//   0 state, 1 mode (PNDeviceMode), 2-3 diagnosis bits (bit 0: diagnosis pending), 4-9 MAC address,
//   10-13 IP address, 14-17 subnet mask, 18-21 gateway, 22-23 number of slots, 24-263 station name (ASCII, 0-padded),
//   then the eight ARs (PNApplicationRelationData) and the slots (PNSlotInfoData).
public partial class PNBusControl : IDiagnoseControl
{
    private const int StationNameOffset = 24;
    private const int StationNameLength = 240;
    private const int ARsOffset = StationNameOffset + StationNameLength;

    void iomid.iomax(object data, object context)
    {
        SetConfig(data, context);
        FillControl();
        tbMode.Text = m_Device.ioca(m_unRefBoardIndex).ToString();
        ShowDiagnostics(null);
    }

    void iomid.iomay()
    {
    }

    void iomih.ionl(IDiagnoseProvider provider)
    {
        UpdateDiagnostics(provider);
    }

    void iomih.iomac(string name, int id, object[] results)
    {
        if (id != m_iDiagRequestId || results == null || results.Length == 0)
            return;
        ShowDiagnostics(results[0] as byte[]);
    }

    // As a panel of the PN master's diagnostics page (PNDiagControl) it drops its requests and reads the answers the same way.
    void IDiagnoseControl.ClearDiagnose(IDiagnoseProvider provider) => provider?.ClearRequests();

    void IDiagnoseControl.UpdateDiagnoseInfo(string text, int type, object[] args) => ((iomih)this).iomac(text, type, args);

    /// <summary>Shows an answer of the interface; none (or one too short) clears the page.</summary>
    private unsafe void ShowDiagnostics(byte[] answer)
    {
        int slots = answer != null && answer.Length >= ARsOffset ? BitConverter.ToUInt16(answer, 22) : 0;
        int slotsOffset = ARsOffset + PNApplicationRelationData.Count * sizeof(PNApplicationRelationData);
        if (answer == null || answer.Length < slotsOffset + slots * sizeof(PNSlotInfoData))
        {
            tbStatus.Text = tbMac.Text = tbDevName.Text = tbIpAddress.Text = tbSubnet.Text = tbGateway.Text = "";
            tbStatus.BackColor = System.Drawing.SystemColors.Control;
            UpdateSlots(null, 0, null);
            return;
        }
        System.Drawing.Color color;
        tbStatus.Text = StateText(answer[0], BitConverter.ToUInt16(answer, 2), out color);
        tbStatus.BackColor = color;
        tbMode.Text = ((PNDeviceMode)answer[1]).ToString();
        tbMac.Text = BitConverter.ToString(answer, 4, 6);
        tbIpAddress.Text = Address(answer, 10);
        tbSubnet.Text = Address(answer, 14);
        tbGateway.Text = Address(answer, 18);
        tbDevName.Text = Encoding.ASCII.GetString(answer, StationNameOffset, StationNameLength).TrimEnd('\0');
        fixed (byte* data = answer)
        {
            UpdateSlots((PNSlotInfoData*)(data + slotsOffset), slots, (PNApplicationRelationData*)(data + ARsOffset));
        }
    }

    private static string Address(byte[] data, int offset)
    {
        return data[offset] + "." + data[offset + 1] + "." + data[offset + 2] + "." + data[offset + 3];
    }

    /// <summary>Whether the interface's firmware (asked with PNDiagCommandType.GetVersion) is 1.4.1 or newer, which a mode switch needs.</summary>
    private bool IsModeSwitchSupported(int netId, IDiagnoseProvider3 provider)
    {
        CPNDiagCommandReply reply = provider.DoCommandEx(DiagCommandType.DpmsSpecific, new CPNDiagCommand(netId, PNDiagCommandType.GetVersion, m_unRefBoardIndex)) as CPNDiagCommandReply;
        Version version;
        return reply != null && reply.ErrorCode == 0 && Version.TryParse((reply.Result as string ?? "").TrimStart('v', 'V'), out version)
            && version >= new Version(1, 4, 1);
    }

    private partial class PNSlotInfo
    {
        /// <summary>The ARs that own the slot, one line each: "AR n: controller MAC", marked when the slot is primary in it.</summary>
        private unsafe string GetAplRelText(PNApplicationRelationData* pARs)
        {
            StringBuilder text = new StringBuilder();
            for (int ar = 0; ar < PNApplicationRelationData.Count; ar++)
            {
                if ((aplRel & (1 << ar)) == 0)
                    continue;
                if (text.Length > 0)
                    text.Append("\r\n");
                text.Append("AR ").Append(ar).Append(": ");
                byte* mac = pARs[ar].ControllerMac;
                for (int i = 0; i < 6; i++)
                    text.Append(i == 0 ? "" : "-").Append(mac[i].ToString("X2"));
                if ((aplRel2 & (1 << ar)) != 0)
                    text.Append(" (primary)");
            }
            return text.ToString();
        }

        /// <summary>The cycle times of the AR the slot is primary in (else of the first that owns it), in ms; empty without an AR.</summary>
        private unsafe void GetCycleTimes(PNApplicationRelationData* pARs, out string outCycle, out string inCycle)
        {
            outCycle = inCycle = "";
            int owner = -1;
            for (int ar = 0; ar < PNApplicationRelationData.Count && owner < 0; ar++)
                if ((aplRel & aplRel2 & (1 << ar)) != 0)
                    owner = ar;
            for (int ar = 0; ar < PNApplicationRelationData.Count && owner < 0; ar++)
                if ((aplRel & (1 << ar)) != 0)
                    owner = ar;
            if (owner < 0)
                return;
            outCycle = (pARs[owner].OutputCycleUs / 1000.0).ToString("0.###") + " ms";
            inCycle = (pARs[owner].InputCycleUs / 1000.0).ToString("0.###") + " ms";
        }
    }
}
