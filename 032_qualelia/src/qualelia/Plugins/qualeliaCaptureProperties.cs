/*
 * Edits capture-server settings inside a user control. SetProperties copies a PluginCaptureGeneral
 * and its CaptureParameters into the controls, and ReadProperties writes them back, converting the
 * quota between bytes and gigabytes and the monitor number between one-based display and
 * zero-based storage. Searching fills a grid of servers, and selecting a row copies its host and
 * port into the address fields. Connecting and disconnecting go through the shared
 * PluginCaptureManager, while Enable switches the connect button label and the path and region
 * buttons. The populatingGrid flag stops selection events raised while rows are added from
 * overwriting the address.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using qualelia.Capture;
using qualelia.View.Utility;
using qualelia.Utility;
using qualelia.Plugins;

namespace qualelia.Plugins
{
	/// <summary>
	/// Summary description for qualeliaCaptureProperties.
	/// </summary>
	internal partial class qualeliaCaptureProperties : System.Windows.Forms.UserControl
	{
        qualeliaCaptureServerConnection captureControl;
        PasswordEdit tbPassword;
        PluginCaptureManager plugCaptureMan;
        /// <summary>
        /// True only while OnSearch adds rows, so serversGrid_SelectionChanged ignores the
        /// selection changes that adding rows causes.
        /// </summary>
        bool populatingGrid;


        public qualeliaCaptureProperties(PluginCaptureManager plugCaptureMan)
		{
			// Must run first, because the lines below read lbPathInfo, lbPathInfo2 and gbFiles.
			InitializeComponent(); 

            Dock = DockStyle.Fill;

            this.plugCaptureMan = plugCaptureMan;

            //CaptureControl
            this.captureControl = new qualeliaCaptureServerConnection();
            this.captureControl.Text = this.lbPathInfo.Text + " " + this.lbPathInfo2.Text;
            this.captureControl.StopCaptureMode = StopCaptureMode.KeepFiles;
            this.captureControl.Location = this.lbPathInfo.Location;
            // Fills the rest of the group box, e.g. a group 400 wide with the label at Left 20
            // gives a width of 375.
            this.captureControl.Width = this.gbFiles.Width - this.lbPathInfo.Left - 5;
            this.captureControl.Height = 36;
            // The label is removed only after its text and location have been copied.
            this.gbFiles.Controls.Remove(this.lbPathInfo);
            this.gbFiles.Controls.Add(this.captureControl);

            btConnect.Text = Loc.GetString("Connect");

            // From here on the password is read and written through tbPassword, not tbPassDummy.
            tbPassword = PasswordEdit.ReplaceControl(tbPassDummy);
        }

        #region properties
        public int MonitorIndex
        {
            // The spinner shows monitors 1 to 8, so this returns 0 to 7.
            get { return Convert.ToInt32(this.spMonIndex.Value) - 1; }
        }

        public void SetProperties(PluginCaptureGeneral plugGeneral, ICaptureServer server)
        {
            tbAddress.Text = plugGeneral.HostToConnectto;
            spPortNr.Value = plugGeneral.HostPort;

            CaptureParameters par = plugGeneral.CaptureParameters;

            tbDir.Text = par.FilePath;
            tbUser.Text = par.FileUserName;
            tbPassword.Password = par.FilePassword;
            // Bytes become gigabytes, clamped to the spinner's range of 0.1 to 10000, because
            // setting Value out of range throws; e.g. 5368709120 bytes gives 5.0, and 0 bytes
            // gives 0.1.
            spQuota.Value = Math.Max(spQuota.Minimum, Math.Min(spQuota.Maximum, Convert.ToDecimal(par.Quota / (1024.0 * 1024 * 1024))));
            // Fractional minutes are cut off, e.g. 10.5 minutes shows as 10.
            spFileTime.Value = (int)par.FileTime.TotalMinutes;

            // All three are cleared first, so a mode the switch does not handle leaves no button
            // checked.
            rbDriver.Checked = false;
            rbDirectX.Checked = false;
            rbGdi.Checked = false;
            switch (par.Mode)
            {
                case CaptureMode.QualeliaDriver:
                    rbDriver.Checked = true;
                    break;

                case CaptureMode.DirectX:
                    rbDirectX.Checked = true;
                    break;

                case CaptureMode.Gdi:
                    rbGdi.Checked = true;
                    break;
            }

            spFps.Value = par.Fps;

            // Converts to one-based and caps at the spinner's maximum of 8.
            spMonIndex.Value = Math.Min(par.MonitorIndex + 1, spMonIndex.Maximum);
            ScreenRegion = par.ScreenRegion;

            // A non-null server puts the controls into the connected state.
            Enable(server != null);
        }

        public void ReadProperties(PluginCaptureGeneral plugGeneral)
        {
            plugGeneral.HostToConnectto = tbAddress.Text;
            plugGeneral.HostPort = Convert.ToInt32(spPortNr.Value);

            CaptureParameters par = plugGeneral.CaptureParameters;
            par.FilePath = tbDir.Text;
            par.FileUserName = tbUser.Text;
            par.FilePassword = tbPassword.Password;
            // Gigabytes back to bytes, e.g. 2.5 gives 2684354560.
            par.Quota = (long)(Convert.ToDouble(spQuota.Value) * 1024.0 * 1024 * 1024);
            par.FileTime = TimeSpan.FromMinutes(Convert.ToDouble(spFileTime.Value));

            // If no button is checked, par.Mode keeps its previous value.
            if (rbDriver.Checked)
                par.Mode = CaptureMode.QualeliaDriver;
            else if (rbDirectX.Checked)
                par.Mode = CaptureMode.DirectX;
            else if (rbGdi.Checked)
                par.Mode = CaptureMode.Gdi;

            par.Fps = Convert.ToInt32(spFps.Value);
            par.MonitorIndex = Convert.ToInt32(spMonIndex.Value) - 1;
            par.ScreenRegion = ScreenRegion;
        }
        #endregion

        private void Enable(bool enable)
        {
            // The label also serves as the connection state that btConnect_Click compares against.
            btConnect.Text = (enable ? Loc.GetString("Disconnect") : Loc.GetString("Connect"));
            btTestPath.Enabled = enable;
            btSelectRegion.Enabled = enable;
        }

        private void OnSearch(object sender, EventArgs e)
        {
            serversGrid.ClearSelection();
            serversGrid.Rows.Clear();

            using (WaitCursor cur = new WaitCursor())
            {
                // Passes 5 when the search button's ExtendedSearch is set, otherwise 1.
                var availableServers = this.plugCaptureMan.Search(btSearch.ExtendedSearch ? 5 : 1);
                if (serversGrid == null || availableServers.Length == 0)
                    return;

                populatingGrid = true;

                foreach (var response in availableServers)
                {
                    string name = null;
                    // A missing or non-string DisplayName falls back to a fixed name instead of
                    // failing the search.
                    try { name = response.EndpointProperties["DisplayName"] as string; }
                    catch (Exception) { }
                    if (name == null)
                        name = "qualeliaCapture-HMI"; //just return something to not make a fuss

                    serversGrid.Rows.Add(new object[]
                    {
                        name,
                        response.EndpointProperties["HostName"],
                        response.IPAddress.ToString(),
                        response.EndpointProperties["PortNr"],
                        response.EndpointProperties["Version"],
                    });
                }
                // Clears the selection caused by adding rows, then re-selects the row whose host
                // name matches tbAddress, ignoring case; that selection fires SelectionChanged,
                // which copies the row's port back.
                serversGrid.ClearSelection();
                populatingGrid = false;

                string address = tbAddress.Text;

                foreach (DataGridViewRow row in serversGrid.Rows)
                {
                    if (String.Compare(row.Cells[this.colComputer.Name].Value.ToString(), address, true) == 0)
                    {
                        row.Selected = true;
                        break;
                    }
                }
            }
        }

        private void serversGrid_SelectionChanged(object sender, EventArgs e)
        {
            // Any failure reading the cells is swallowed, leaving the address and port as they
            // were.
            if (populatingGrid || serversGrid.SelectedRows.Count == 0)
                return;
            try
            {
                DataGridViewRow row = serversGrid.SelectedRows[0];
                tbAddress.Text = row.Cells[this.colComputer.Name].Value.ToString();
                spPortNr.Value = Convert.ToDecimal(row.Cells[this.colPortNr.Name].Value);
            }
            catch (Exception) { }
            return;
        }

        private void serversGrid_DoubleClick(object sender, EventArgs e)
        {
            if (this.serversGrid.SelectedRows.Count > 0)
            {
                // When this Connect overload returns true, nothing more is done; otherwise the
                // current connection is dropped and the private Connect is used.
                if (this.plugCaptureMan.Connect(tbAddress.Text, Convert.ToInt32(spPortNr.Value)))
                    return;
                this.plugCaptureMan.Disconnect();
                Connect();
            }
        }

        private void btConnect_Click(object sender, EventArgs e)
        {
            // Compares with the localized text that Enable sets.
            if (btConnect.Text == Loc.GetString("Connect"))
            {
                Connect();
                return;
            }

            // The button label is changed back only when the public Disconnect below is called.
            this.plugCaptureMan.Disconnect();
            return;
        }

        private void btTestPath_Click(object sender, EventArgs e)
        {
            // Without a server, clicking does nothing.
            ICaptureServer capture = this.plugCaptureMan.TryGetServer();
            if (capture == null)
                return;
            try
            {
                using (WaitCursor cur = new WaitCursor())
                {
                    // TestPath fills error on failure; exceptions are shown as an error message
                    // instead.
                    string error = "";
                    if (capture.TestPath(tbDir.Text, tbUser.Text, tbPassword.Password, ref error))
                        MessageBox.Show(this, Loc.GetString("PathOk"), "", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    else
                        MessageBox.Show(this, error, "", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void Connect()
        {
            try
            {
                string address = this.tbAddress.Text;
                int port = Convert.ToInt32(spPortNr.Value);

                // An empty address is ignored without a message.
                if (address.Length == 0)
                    return;

                // A null result leaves the controls in the disconnected state.
                if (this.plugCaptureMan.Connect(this.plugCaptureMan.profile, address, port) == null)
                    return;

                Enable(true);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }

        }

        public void Disconnect()
        {
            // Only updates the controls; the connection itself is handled by the caller.
            Enable(false);
        }

        private void btSelectRegion_Click(object sender, System.EventArgs e)
        {
            this.plugCaptureMan.SelectRegion();
        }

        public Rectangle ScreenRegion
        {
            get
            {
                // Returns Rectangle.Empty when full screen is chosen, the text is empty, or it
                // cannot be parsed; e.g. "10, 20, 300, 200" gives X 10, Y 20, width 300, height
                // 200 with the converter's culture-specific separator.
                if (rbRegion.Checked && tbRegion.Text.Length > 0)
                    try { return (Rectangle)TypeDescriptor.GetConverter(typeof(Rectangle)).ConvertFromString(tbRegion.Text); }
                    catch (Exception) { }

                return Rectangle.Empty;
            }
            set
            {
                // An empty rectangle means full screen; in that case tbRegion keeps its old text.
                rbScreen.Checked = value.IsEmpty;
                rbRegion.Checked = !rbScreen.Checked;

                if (rbRegion.Checked)
                {
                    TypeConverter _rectConv = TypeDescriptor.GetConverter(typeof(Rectangle));
                    tbRegion.Text = _rectConv.ConvertToString(value);
                }
            }
        }

        private void rbDriver_CheckedChanged(object sender, EventArgs e)
        {
            // Frame rate is editable only when the driver mode is not selected.
            spFps.Enabled = !rbDriver.Checked;
        }

        protected override void Dispose(bool disposing)
        {
            // Only managed components are disposed, and only on an explicit Dispose.
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

	}
}
