using qualelia.IoConfiguration;
using System.Collections.Generic;
using System.Windows.Forms;

namespace qualelia.Controls
{
    /// <summary>
    /// The right-hand panel of the TAP explorer (PNTapControl): it lists the rows of the selected node (SetLink). For a
    /// device node it adds the request for the device's details to the page's search (SetDiagnoseRequest) and takes the
    /// details from the answers at the same place (FindCPNArguments), keeping them with the page.
    /// </summary>
    internal class MoreNodesPanel : UserControl
    {
        private readonly ListView list;
        private LinkNode link;
        private int requestIndex = -1;
        // A device's node shows the PROFINET device diagnose page (PNDiagDeviceControl, iomaha) above the rows: the
        // device as the explorer's device node (its details are the page's, kept by the TAP's address and its key).
        private iomaha devicePage;

        public MoreNodesPanel()
        {
            list = new ListView { Name = "list", Dock = DockStyle.Fill, View = System.Windows.Forms.View.Details, FullRowSelect = true, HeaderStyle = ColumnHeaderStyle.None };
            list.Columns.Add("", 140);
            list.Columns.Add("", 260);
            Controls.Add(list);
        }

        public void SetLink(LinkNode node)
        {
            link = node;
            requestIndex = -1;
            ShowRows();
        }

        public void SetDiagnoseRequest(List<DiagnoseRequest> requests, int id)
        {
            LinkPNDevice device = link as LinkPNDevice ?? (link as LinkAR)?.Device;
            requestIndex = -1;
            if (device == null)
                return;
            requestIndex = requests.Count;
            requests.Add(new DiagnoseRequest(DiagnoseRequestType.PNSnifferDeviceInfo, id, 0, 0) { Extra = device.Link.Key });
        }

        public void FindCPNArguments(object[] arguments)
        {
            LinkPNDevice device = link as LinkPNDevice ?? (link as LinkAR)?.Device;
            if (device != null && requestIndex >= 0 && arguments != null && requestIndex < arguments.Length)
            {
                CPNDeviceInfo info = arguments[requestIndex] as CPNDeviceInfo;
                if (info != null)
                {
                    device.SetPNDevice(info);
                    device.Tap.Update();
                }
            }
            ShowRows();
        }

        private void ShowDevicePage()
        {
            LinkPNDevice device = link as LinkPNDevice;
            PnTapModuleControl tap = device?.Tap as PnTapModuleControl;
            if (tap == null)
            {
                if (devicePage != null)
                    devicePage.Visible = false;
                return;
            }
            if (devicePage == null)
            {
                devicePage = new iomaha { Dock = DockStyle.Top };
                Controls.Add(devicePage);
            }
            devicePage.Visible = true;
            devicePage.iosx(new qualelia.Client.IoManager.PNDiagDeviceNodeControl(null, device.Link, new PnTapMasterNode(device.Ios.IpAddress), tap));
        }

        private void ShowRows()
        {
            ShowDevicePage();
            list.BeginUpdate();
            list.Items.Clear();
            if (link != null)
            {
                foreach (string[] row in link.GetRows())
                    list.Items.Add(new ListViewItem(row));
            }
            list.EndUpdate();
        }
    }
}

namespace qualelia.Controls
{
    /// <summary>The PN master of a TAP as the explorer's hardware node of its devices: its address.</summary>
    internal class PnTapMasterNode : PNHardwareNode
    {
        public PnTapMasterNode(string ipAddress)
        {
            IpAddress = ipAddress;
        }

        public override ModuleType Type => ModuleType.None;
    }
}
