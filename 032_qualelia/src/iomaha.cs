/*
 * Shows the fields of one CPNDeviceInfo in read-only text boxes and takes part in a batched
 * diagnose round trip for it. iosx binds the control to a node item and fills the boxes from that
 * item's current info. iosy appends one InitPNDeviceTable request to a shared list and remembers
 * where it went. iosz later reads the answer at that same position, redraws the boxes and stores
 * the answer back on the node item, so iosx must come first and iosz must get results in the order
 * of that list. OnSizeChanged splits each paired row between two boxes.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using qualelia;
using qualelia.IoConfiguration;
using qualelia.Utility;
using qualelia.Client;

internal partial class iomaha : UserControl, iomahe
{
    #region Private fields

    /// <summary>
    /// Shared by every instance and keyed by the 16-bit vendor ID; IDs not listed fall back to hex
    /// only.
    /// </summary>
    static Dictionary<UInt16,string> s_vendorNames = new Dictionary<UInt16,string>() { { 0x1103, "qualelia AG" }, { 0x1D01, "WAGO" }, { 0x2A00, "Siemens AG" } };

    /// <summary>
    /// Gap from the MAC label's left edge to its text box, taken from the designer layout; zero
    /// makes OnSizeChanged skip relayout.
    /// </summary>
    int m_labelOffset;
    /// <summary>
    /// Index of this control's request in the list given to iosy; iosz reads the reply at the same
    /// index.
    /// </summary>
    int m_requestIndex;

    /// <summary>
    /// Pixels between the left box of a row and the label on its right.
    /// </summary>
    const int Spacing = 10;

    /// <summary>
    /// Set by iosx through an as-cast; iosy and iosz read it afterwards.
    /// </summary>
    qualelia.Client.IoManager.PNDiagDeviceNodeControl m_diagItem;

    #endregion

    public iomaha()
    {
        InitializeComponent();
        // Measured once, after InitializeComponent has placed the controls, so later resizes keep
        // the same label-to-box gap.
        m_labelOffset = tbMacAddr.Left - lbMacAddr.Left;
    }

    protected override void OnSizeChanged(EventArgs e)
    {
        base.OnSizeChanged(e);
        if (m_labelOffset == 0)
            return;

        // Example: tbName width 400 and offset 60 give (400 - 60 - 10) / 2 = 165 for each left
        // box; the right boxes then stretch to tbName.Right, so both rows end flush with the name
        // box.
        int wTB = (tbName.Width - m_labelOffset - Spacing) / 2;
        tbIpAddr.Width = tbVendorId.Width = wTB;

        lbMacAddr.Left = lbDevId.Left = tbIpAddr.Right + Spacing;
        tbMacAddr.Left = tbDevId.Left = lbMacAddr.Left + m_labelOffset;
        tbMacAddr.Width = tbDevId.Width = tbName.Right - tbMacAddr.Left;

    }

    #region for implementation of iomahe

    public void iosx(iomls item)
    {
        m_diagItem = item as qualelia.Client.IoManager.PNDiagDeviceNodeControl;
        CPNDeviceInfo deviceInfo = m_diagItem.GetDeviceInfo();
        UpdateDeviceInfo(deviceInfo);
    }

    public void iosy(List<DiagnoseRequest> drList, int first)
    {
        m_requestIndex = drList.Count;
        // Extra carries the bound device's key, or 0 when no item or device is bound.
        drList.Add(new DiagnoseRequest(DiagnoseRequestType.InitPNDeviceTable, first, 0, 0) { Extra = (object)(m_diagItem?.Device?.Key ?? 0UL) });
    }

    public void iosz(object[] info)
    {
        CPNDeviceInfo deviceInfo = null;
        // A missing or too short result array leaves deviceInfo null, which blanks the boxes and
        // also stores null on the node item.
        if (info != null && info.Length > m_requestIndex)
        {
            deviceInfo = info[m_requestIndex] as CPNDeviceInfo;
        }
        UpdateDeviceInfo(deviceInfo);
        m_diagItem.SetDeviceInfo(deviceInfo);
    }

    #endregion

    protected void UpdateDeviceInfo(CPNDeviceInfo deviceInfo)
    {
        // Null clears every box and resets colours; tooltips are cleared only when one is set.
        if (null == deviceInfo)
        {
            TBHelper.Update(tbStatus, "");
            TBHelper.UpdateBackColor(tbStatus, SystemColors.Control);
            TBHelper.Update(tbName, "");
            TBHelper.UpdateBackColor(tbName, SystemColors.Control);
            if (!String.IsNullOrEmpty(toolTip.GetToolTip(tbName)))
                toolTip.SetToolTip(tbName, "");
            TBHelper.Update(tbIpAddr, "");
            TBHelper.Update(tbMacAddr, "");
            TBHelper.UpdateBackColor(tbMacAddr, SystemColors.Control);
            if (!String.IsNullOrEmpty(toolTip.GetToolTip(tbMacAddr)))
                toolTip.SetToolTip(tbMacAddr, "");
            TBHelper.Update(tbVendorId, "");
            TBHelper.Update(tbDevId, "");
            TBHelper.Update(tbVendorInfo, "");

            TBHelper.Update(tbDir, "");
            TBHelper.Update(tbConnections, "");
            TBHelper.Update(tbConnErrors, "");
            return;
        }

        Color color = SystemColors.Control;

        System.Text.StringBuilder statusBuilder = new System.Text.StringBuilder();
        // Bit 0x80 picks the status text and a lime or red background; bits 0x01/0x02 pick the
        // bracketed suffix.
        if ((deviceInfo.Flags & 0x80) != 0)
        {
            statusBuilder.Append(IOManagerResources.iomapv);
            color = Color.Lime;
        }
        else
        {
            statusBuilder.Append(IOManagerResources.iomapu);
            color = Color.Red;
        }

        statusBuilder.AppendFormat(" ({0})", (deviceInfo.Flags & 0x03) != 0
                                                ? IOManagerResources.iomaps
                                                : IOManagerResources.iomapt);
        TBHelper.Update(tbStatus, statusBuilder.ToString());
        TBHelper.UpdateBackColor(tbStatus, color);

        // Bit 0x04 adds a suffix, a yellow background and a tooltip, which is set only if none is
        // present yet.
        if ((deviceInfo.Flags & 0x04) != 0)
        {
            TBHelper.Update(tbName, deviceInfo.Name + IOManagerResources.iomaqm);
            TBHelper.UpdateBackColor(tbName, Color.Yellow);
            if (String.IsNullOrEmpty(toolTip.GetToolTip(tbName)))
                toolTip.SetToolTip(tbName, IOManagerResources.iomaql);
        }
        else
        {
            TBHelper.Update(tbName, deviceInfo.Name);
            TBHelper.UpdateBackColor(tbName, SystemColors.Control);
            if (!String.IsNullOrEmpty(toolTip.GetToolTip(tbName)))
                toolTip.SetToolTip(tbName, "");
        }

        TBHelper.Update(tbIpAddr, deviceInfo.GetIpAddress());
        // Bit 0x08 marks the MAC box the same way bit 0x04 marks the name.
        if ((deviceInfo.Flags & 0x08) != 0)
        {
            TBHelper.Update(tbMacAddr, deviceInfo.GetMacAddress() + IOManagerResources.iomaqm);
            TBHelper.UpdateBackColor(tbMacAddr, Color.Yellow);
            if (String.IsNullOrEmpty(toolTip.GetToolTip(tbMacAddr)))
                toolTip.SetToolTip(tbMacAddr, IOManagerResources.iomaql);
        }
        else
        {
            TBHelper.Update(tbMacAddr, deviceInfo.GetMacAddress());
            TBHelper.UpdateBackColor(tbMacAddr, SystemColors.Control);
            if (!String.IsNullOrEmpty(toolTip.GetToolTip(tbMacAddr)))
                toolTip.SetToolTip(tbMacAddr, "");
        }

        string vendorString;
        // On a miss, vendorString stays null and only the hex ID is shown. For example, 0x1103
        // shows as "qualelia AG (0x1103)".
        s_vendorNames.TryGetValue(deviceInfo.VendorId, out vendorString);

        if (!String.IsNullOrEmpty(vendorString))
        {
            TBHelper.Update(tbVendorId, vendorString + " (0x" + deviceInfo.VendorId.ToString("X4") + ")");
        }
        else
        {
            // X4 pads to four uppercase hex digits, e.g. an unlisted ID 66 shows as "0x0042".
            TBHelper.Update(tbVendorId, "0x" + deviceInfo.VendorId.ToString("X4"));
        }

        TBHelper.Update(tbDevId, "0x" + deviceInfo.DeviceId.ToString("X4"));
        TBHelper.Update(tbVendorInfo, deviceInfo.VendorInfo);
        // Bit 0x80 gates direction and counters; bit 0x01 shows "A", else bit 0x02 shows "B", else
        // empty.
        if ((deviceInfo.TAPDirection & 0x80) != 0)
        {
            if ((deviceInfo.TAPDirection & 0x01) != 0)
                TBHelper.Update(tbDir, "A");
            else if ((deviceInfo.TAPDirection & 0x02) != 0)
                TBHelper.Update(tbDir, "B");
            else
                TBHelper.Update(tbDir, "");
            TBHelper.Update(tbConnections, deviceInfo.ARConnReadyCnt);
            // Errors are tries minus ready, e.g. 7 tries and 5 ready show 2.
            TBHelper.Update(tbConnErrors, deviceInfo.ARConnTriesCnt - deviceInfo.ARConnReadyCnt);
        }
        else
        {
            TBHelper.Update(tbDir, "");
            TBHelper.Update(tbConnections, "");
            TBHelper.Update(tbConnErrors, "");

        }
    }
}
