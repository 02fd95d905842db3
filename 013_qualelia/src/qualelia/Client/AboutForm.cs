/*
 * Shows an about box with the client version, plus the server version, serial number and customer
 * read from the server when it is connected. Any value that cannot be read is shown as "?". The
 * two links open local files through the shell, and OK closes the form.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using qualelia.Utility;
using System.Diagnostics;


using qualelia;
using qualelia.Controls;
using qualelia.Data;
using qualelia.Logging;
using qualelia.Plugins;
using qualelia.Client.Properties;
using qualelia.Dialogs;

namespace qualelia.Client
{
	public partial class AboutForm : Form
	{
		public AboutForm(cytaRioServerManager server, string version)
		{
			InitializeComponent();

			picIcon.Image = ClientResources.LoadClientImageResource("pdalogo.png");
			lblProduct.Text = string.Format("cytaRio v{0}", version);

			int pos = lblProduct.Top + lblProduct.Height;
			lblCopyRight.Top = pos;
			lblDetail1.Text = version;

			PdaServerVersionInfo versionInfo = null;
			LicenseInfo licenses = null;
			if (server != null && server.Connected)
			{
				// Both calls share one try, so if GetLicenseInfo throws, the version already
				// fetched is still shown.
				try
				{
					versionInfo = server.GetVersionInfo();
					licenses = server.GetLicenseInfo();
				}
				catch (Exception) { }
			}

			lblDetail2.Text = versionInfo?.MainVersion ?? "?";
			lblDetail3.Text = licenses?.SerialNr ?? "?";
			lblDetail4.Text = licenses?.Customer ?? "?";
			lblCaption5.Visible = false;

            // Runs after InitializeComponent has applied the resource text, so the whole label
            // becomes clickable.
            linkLicenses.LinkArea = new LinkArea(0, linkLicenses.Text.Length);
            linkAgreement.LinkArea = new LinkArea(0, linkAgreement.Text.Length);
        } 
        
        void HandleOkButtonClick (Object sender, EventArgs e) 
        {
	        Close ();
        }
        
        void LinkLinkClicked (object sender, LinkLabelLinkClickedEventArgs e)
        {
	        // Errors from opening the file are swallowed, so a failed click does nothing.
	        try
	        { 
		        Process.Start(CPath.GetAbsolutePath("LicenseInformation.txt"));
	        }
	        catch (Exception) {}
        }

        void LinkLinkClicked2(object sender, LinkLabelLinkClickedEventArgs e)
        {
            try
            {
                Process.Start(CPath.GetAbsolutePath("license_cytaRio.pdf"));
            }
            catch (Exception) { }
        }

        protected override void Dispose( bool disposing )
        {
            if( disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose( disposing );
        }
	}
}
