/*
 * Disconnects and restarts one of two client connections and tells the user with a message box; it
 * also sets the kb and hs flags, opens a user string dictionary editor and reads I/O metadata from
 * the I/O manager.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.Remoting;
using System.Security.Cryptography;
using System.Windows.Forms;
using qualelia.Client.Filters;
using qualelia.Client.View;
using qualelia.Data;
using qualelia.Dialogs;
using qualelia.HD.Client.Interfaces;
using qualelia.IoConfiguration;
using qualelia.IOManagement;
using qualelia.Logging;
using qualelia.Plugins;
using qualelia.Properties;
using qualelia.Utility;
using DevExpress.Utils;

namespace qualelia.Client
{
	public partial class ClientInstanceControl : UserControl
	{
		/// <summary>
		/// For pdaClient the connection in hj is disconnected and jv reset to zero; otherwise ha is
		/// disconnected and jw reset to zero.
		/// </summary>
		private void ibaha(bool pdaClient)
        {
			if (pdaClient)
			{
				ibaaj.ibaa.ibad();
				// Any exception from the disconnect is caught so that resetting jv and the restart
				// call below still run.
				try
				{
                    if (hj != null)
                    {
                        hj.Disconnect();
                        ibaaj.ibaa.ibal = true;
                    }
				}
				catch (Exception)
				{
				}
				jv = 0;
			}
			else
			{
				if (null != ha)
				{
					ha.Disconnect();
                    ha.UserLoginOptions = HdUserLoginOptions.None;
				}
				jw = 0;
			}
			if (pdaClient)
			{
				ibaaj.ibaa.ibae();
			}
			else
			{
				// When ha is null, no auto-reconnect is started.
				ha?.StartAutoReconnect();
			}
			ibadj x = new ibadj(ibalm.ibaa("AutoDisconnectClientMessage", pdaClient ? "cytaRio" : "qualeliaHD"), System.DateTime.Now.ToString(), System.Drawing.SystemIcons.Exclamation, new string[] { ibalm.ibaa("OK") }

			);
			x.Show(this);
        }
        
        /// <summary>
        /// kb is set only outside ActiveX and hs only when preventHang is true; neither is cleared
        /// here.
        /// </summary>
        public void ibahb(bool preventHang = false)
		{
			if (!IsActiveX)
				kb = true;

			if (preventHang)
				hs = true;
		}

		public void ibahc(bool force)
        {
            ibae();

			ibabz.ibaa(force);
        }

		private void ibahd(object sender, EventArgs e)
		{
            var stringEditor = new qualelia.View.Utility.UserStrings.UI.UserStringDictionaryEditor
            {
                ViewHost3 = hk
            };
            stringEditor.ShowDialog(this);
		}

		/// <summary>
		/// Retrieve I/O Metadata from the I/O manager
		/// </summary>
		private CIoMetadata ibahe()
		{
			// Returns null when there is no I/O manager, no provider, or a result that is not
			// CIoMetadata, so callers must check for null.
			if (hj?.IoManager == null) return null;

			var metadataProvider = hj.IoManager.CreateInspectraCalculationInformationProvider();
			if (metadataProvider == null) return null;

			var metadata = metadataProvider.GetMetadata() as CIoMetadata;
			if (metadata == null) return null;

			return metadata;
		}
    }
}
