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

        private void ShowRows()
        {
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
