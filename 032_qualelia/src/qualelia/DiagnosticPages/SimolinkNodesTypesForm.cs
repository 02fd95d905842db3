// STAND-IN for the upload from the SIMOLINK ring (a device this program cannot reach): see the summary below.
using System.Linq;
using System.Windows.Forms;
using qualelia.IoConfiguration;

namespace qualelia.DiagnosticPages
{
    /// <summary>
    /// The SIMOLINK module page's upload dialog: the user chooses the nodes (the module's links) whose configuration is to be
    /// uploaded from the SIMOLINK ring. The ring is a device this program cannot reach (STAND-IN for the upload: no device
    /// answers), so Upload reports per chosen node that nothing was read; the module stays as it is.
    /// </summary>
    internal class SimolinkNodesTypesForm : Form
    {
        private readonly CheckedListBox nodes;
        private readonly Label status;

        public SimolinkNodesTypesForm(ConfigPageModule page)
        {
            Text = IOManager.TranslateText("SimolinkUpload");
            ClientSize = new System.Drawing.Size(320, 240);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MinimizeBox = MaximizeBox = false;
            StartPosition = FormStartPosition.CenterParent;
            nodes = new CheckedListBox { Name = "nodes", Location = new System.Drawing.Point(10, 10), Size = new System.Drawing.Size(300, 150), CheckOnClick = true };
            foreach (iocals link in page?.Links ?? new iocals[0])
                nodes.Items.Add(string.IsNullOrEmpty(link.Name) ? link.iocb.ToString() : link.Name, true);
            status = new Label { Name = "status", Location = new System.Drawing.Point(10, 166), Size = new System.Drawing.Size(300, 34) };
            Button upload = new Button { Name = "btUpload", Text = IOManager.TranslateText("Upload"), Location = new System.Drawing.Point(150, 206), Size = new System.Drawing.Size(75, 24) };
            Button close = new Button { Name = "btClose", Text = IOManager.TranslateText("Close"), Location = new System.Drawing.Point(235, 206), Size = new System.Drawing.Size(75, 24), DialogResult = DialogResult.Cancel };
            upload.Click += (s, e) => Upload();
            CancelButton = close;
            Controls.AddRange(new Control[] { nodes, status, upload, close });
        }

        private void Upload()
        {
            string chosen = string.Join(", ", nodes.CheckedItems.Cast<object>());
            status.Text = chosen.Length == 0 ? IOManager.TranslateText("NoNodeChosen")
                : "No SIMOLINK device answers: nothing was uploaded for " + chosen + ".";
        }
    }
}
