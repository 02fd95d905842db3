using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using qualelia.IoConfiguration;

namespace qualelia.IoManager.Forms
{
    /// <summary>
    /// Connection tab of the Simotion module page (Panel): the address book the module reads (AdbName, editable
    /// unless the module is read-only) and the state of its connection as the server reports it
    /// (SimotionConnDiag of the module's number).
    /// </summary>
    public class SimotionConnectionComponent
    {
        readonly Panel panel = new Panel();
        readonly TextBox address = new TextBox();
        readonly Label state = new Label();
        IoModuleSimotion module;

        public SimotionConnectionComponent(bool showState)
        {
            panel.Name = "simotionConnection";
            panel.Dock = DockStyle.Fill;
            panel.Controls.Add(new Label { Text = iomf.ioma("AddressBook"), Location = new Point(16, 19), Size = new Size(120, 17) });
            address.Name = "tbAdbName";
            address.Location = new Point(140, 16);
            address.Size = new Size(200, 20);
            address.Leave += (s, e) => { if (module != null && !address.ReadOnly) module.AdbName = address.Text; };
            panel.Controls.Add(address);
            state.Name = "lbState";
            state.Location = new Point(16, 50);
            state.Size = new Size(400, 60);
            state.Visible = showState;
            panel.Controls.Add(state);
        }

        /// <summary>The tab's content.</summary>
        public Control Panel => panel;

        public void SetModule(IoModuleSimotion module)
        {
            this.module = module;
            state.Text = "";
            UpdateView();
        }

        public void SetAddress(string adbName)
        {
            address.Text = adbName ?? "";
        }

        public void SetReadOnly(bool readOnly)
        {
            address.ReadOnly = readOnly;
        }

        /// <summary>Shows the module's address book again.</summary>
        public void UpdateView()
        {
            SetAddress(module?.AdbName);
        }

        public void CollectDiagnoseRequests(IDiagnoseProvider provider, List<DiagnoseRequest> requests, ref int count)
        {
            if (module != null)
                requests.Add(new DiagnoseRequest(DiagnoseRequestType.SimotionConnDiag, module.ModuleNr, 0, 0));
        }

        /// <summary>The connection's state, one line a value of the answer.</summary>
        public void OnDiagnoseResponse(object[] data)
        {
            state.Text = data == null ? "" : string.Join("\n", System.Array.ConvertAll(data, d => System.Convert.ToString(d)));
        }
    }
}
