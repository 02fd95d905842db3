/*
 * Edits a CS7PCCPConfig through a panelled user control. LoadSettings copies the config into the
 * widgets with m_updating raised, so change handlers ignore the programmatic edits, and
 * SaveSettings writes the widgets back. ConfigureGroupBoxes decides which panels and address
 * widgets show from the connection mode and the selected access point's protocol, then
 * UpdateHeight resizes the control and raises onInvalidated. Constructor feature flags cap which
 * panels can appear at all. In Ethernet mode, access points come from a diagnose provider, and
 * when the process in m_PgConfig exits, the settings are saved, rescanned and reloaded on the UI
 * thread.
 */
using System;
using System.Diagnostics;
using System.Windows.Forms;

namespace qualelia.Controls
{
	public partial class PCCPConfigControl : UserControl
	{
		/// <summary>
		/// Flags combine bitwise; HasFeature requires every bit of its argument, so a combined
		/// value tests true only if all its parts are set.
		/// </summary>
		[Flags]
		public enum EControlFeatures
		{
			None = 0,
			Proxy = 1 << 0,
			Routing = 1 << 1,
			ExtraAddress = 1 << 2,

			ExtraPort = 1 << 4,

			SearchButton = 1 << 5,

			PLCConn = 1 << 6,

			/// <summary>
			/// All sets bits 0 to 7, so it contains every named flag, and constructors strip single
			/// features from it with &amp; ~flag.
			/// </summary>
			All = 0xff
		}

		/// <summary>
		/// Replaces tbPassDummy after construction; password text and horizontal position are read
		/// and set on this wrapper, not on the textbox.
		/// </summary>
		private qualelia.View.Utility.PasswordEdit m_textBoxWrapper;
		/// <summary>
		/// Stays null until LoadSettings or SaveSettings runs; while null, S7ConnMode reports
		/// Ethernet and ignores assignments.
		/// </summary>
		private qualelia.IoConfiguration.CS7PCCPConfig m_config = null;

		#region Feature flags

		/// <summary>
		/// Start from the feature flags, but ConfigureGroupBoxes recomputes them for each
		/// connection mode; UpdateHeight reads them to choose the control's bottom edge.
		/// </summary>
		private bool m_hasProxy = false;
		private bool m_hasRouting = false;
		private bool m_hasPLCConn = false;
		#endregion

		/// <summary>
		/// Set only when ExtraAddress or ExtraPort is enabled; if both are, ExtraAddress wins.
		/// </summary>
		private PCCPConfigExtraAddressBase m_extrapanel = null;
		private EControlFeatures m_features;
		/// <summary>
		/// True while LoadSettings fills the widgets, so OnAccessPointChanged and OnRoutingChanged
		/// skip events raised by those assignments.
		/// </summary>
		private bool m_updating = false;

		private const int m_normAddrLeft = 1;
		private const int m_pcidLeft = 0;
		private const int m_tcpipLeft = 1;
		private const int m_slipLeft = 2;
		private const int m_plcconnLeft = 3;
		private const int m_normalLeft = 4;
		private Process m_PgConfig = null;
		/// <summary>
		/// False until LoadSettings finishes; it gates the proxy result message box, the gateway
		/// focus and the rescan on proxy uncheck, so these happen only on user actions after a
		/// load.
		/// </summary>
		private bool m_reloaded = false;
		public event EventHandler onInvalidated;

		/// <summary>
		/// Left edge used for the address box and password box in SoftNetServer mode; defaults to
		/// tbAddress's designer position.
		/// </summary>
		protected int m_extraAddLeft = 0;

		public PCCPConfigControl() : this(false)
		{
		}

		/// <summary>
		/// Example: withProxy false gives 0xFF &amp; ~0x01 &amp; ~0x10 = 0xEE, leaving Routing,
		/// ExtraAddress, SearchButton and PLCConn; withProxy true gives 0xEF. ExtraPort is always
		/// removed here.
		/// </summary>
		public PCCPConfigControl(bool withProxy) : this((withProxy ? EControlFeatures.All : EControlFeatures.All & ~EControlFeatures.Proxy) &
				~EControlFeatures.ExtraPort
			)
		{
		}

		public PCCPConfigControl(EControlFeatures features)
		{
			// Must run first, since every following line reads designer-created controls.
			InitializeComponent();
			m_features = features;
			m_extraAddLeft = this.tbAddress.Left;
			btScan.Text = global::qualelia.Resources.Res.StrScan;
			m_hasProxy = HasFeature(EControlFeatures.Proxy);
			this.pnlProxyContainer.Visible = m_hasProxy;
			m_hasRouting = HasFeature(EControlFeatures.Routing);
			this.pnlRoutingContainer.Visible = m_hasRouting;
			m_hasPLCConn = HasFeature(EControlFeatures.PLCConn);
			this.pnlPassword.Visible = m_hasPLCConn;
			m_textBoxWrapper = qualelia.View.Utility.PasswordEdit.ReplaceControl(this.tbPassDummy);
			if (HasFeature(EControlFeatures.ExtraAddress))
			{
				var ctrl = new PCCPConfigExtraAddress();
				pnlExtraAddress.Controls.Add(ctrl);
				m_extrapanel = ctrl;
			}
			else if (HasFeature(EControlFeatures.ExtraPort))
			{
				var ctrl = new PCCPConfigExtraPortExtra();
				pnlExtraAddress.Controls.Add(ctrl);
				m_extrapanel = ctrl;
			}

			// Example: label7.Right 100 and cbAP.Left 120 give a diff of -6, so Left becomes 114
			// and Width grows by 6, keeping the right edge fixed.
			int accessLabelDiff = this.label7.Right + 14 - this.cbAP.Left; //first measure how far over cbAp to the right
			if (accessLabelDiff != 0) //try to let cbAP end up at label.right + 14
			{
				this.cbAP.Left += accessLabelDiff;
				this.cbAP.Width -= accessLabelDiff;
			}
			//we could also have been moved too far to the right, limited by our configureButton
			int extraWidth = this.btConfigPcPg.Left - 6 - this.cbAP.Right;
			if (extraWidth != 0)
				this.cbAP.Width += extraWidth;

			// set other features visibility
			ckRoutingOrPcConfig_CheckedChanged(this, EventArgs.Empty);

			// With m_config still null and m_reloaded false, this call only sets proxy panel
			// visibility and the button text.
			if (HasFeature(EControlFeatures.Proxy))
			{
				ckUseProxy_CheckedChanged(this, EventArgs.Empty);
			}
		}

		/// <summary>
		/// Exited is detached before disposing the process so PgConfig_Exited no longer runs
		/// against this control.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (m_PgConfig != null)
				{
					m_PgConfig.Exited	-= PgConfig_Exited;
					m_PgConfig.Dispose();
					m_PgConfig = null;
				}

				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		/*
		** return true if the given feature is enabled for this control
		 */
		private bool HasFeature(EControlFeatures flag)
		{
			// Example: with features 0xEE, HasFeature(Routing) is true but HasFeature(Proxy |
			// Routing) is false.
			return (m_features & flag) == flag;
		}

		public void LoadSettings(qualelia.IoConfiguration.CS7PCCPConfig config)
		{
			// Raised first so the Checked, SelectedItem and Text assignments below don't trigger
			// reconfiguration through the handlers.
			m_updating = true;
			m_reloaded = false;
			m_config = config;

			if (HasFeature(EControlFeatures.Proxy))
			{
				tbProxyAddress.Text = config.ProxyAddress;
				numProxyPort.Value = config.ProxyPort;
				ckUseProxy.Checked = config.UseProxy;
			}

			// connection type
			btConfigPcPg.Text = config.UseProxy ? global::qualelia.Resources.Res.S7PCCPBtnProxy : global::qualelia.Resources.Res.S7PCCPBtnLocal;
			// configure panels with new config
			tbAddress.Text = config.Dest;
			// NumericUpDown rejects values outside 0 to 255 with an exception, so PLCNr must lie
			// in that range.
			spAddr.Value = (decimal)config.PLCNr;
			// Fires ckRoutingOrPcConfig_CheckedChanged, which toggles pnlRouting and resizes;
			// m_reloaded is false here, so no focus change happens.
			ckRouting.Checked = config.UseRouting;
			tbGateway.Text = config.GatewayAddress;
			tbSubnet.Text = config.SubnetIdAsString;

			// load extra address panel
			if (m_extrapanel != null)
				m_extrapanel.LoadSettings(config);
			m_textBoxWrapper.Password = config.Password;

			// Selection is cleared before the text is set, so the stored name shows even when it
			// matches no listed item.
			cbAP.SelectedItem = null;
			cbAP.Text = config.AccessPoint;
			if (Common.Ape.ConfigurationMode)
			{
				if (cbAP.Items.Count > 0)
					cbAP.Items.Clear();
			}
			else
			{
				// Fills the list only in Ethernet mode; since m_reloaded is false, no proxy
				// message box appears during a load.
				ScanAccessPoints();
				//try to see if what we have already exists
				if (!string.IsNullOrEmpty(config.AccessPoint))
				{ // mark as invalid until it is found in the list
					// Placeholder text; it is replaced below when an item's Name equals the stored
					// name, and that item's DisplayName is shown instead.
					cbAP.Text = string.Format("{0} => {1}", config.AccessPoint, global::qualelia.Resources.Res.Invalid);
				}
				foreach (qualelia.IoConfiguration.CS7PCCPAccessPoint apitem in cbAP.Items)
				{
					if (apitem == null)
						continue;
					if (apitem.Name == config.AccessPoint)
					{
						cbAP.SelectedItem = apitem;
						cbAP.Text = apitem.DisplayName;
						break;
					}
				}
			}
			// Cleared before ConfigureGroupBoxes(true), which may write default addresses into
			// tbAddress or tbGateway.
			m_updating = false;
			// now we need to show correct subpanels
			ConfigureGroupBoxes(true);

			//activate PLCConfig
			btConfigPcPg.Enabled = config.ConnMode == qualelia.IoConfiguration.S7ConnMode.Ethernet && Common.Ape.hasDecrypter();

			// Set last so handlers fired during the load above behave as non-user changes.
			m_reloaded = true;
		}

		/// <summary>
		/// Adopts the passed config as m_config; the access point isn't written here, because
		/// OnAccessPointChanged stores it in m_config directly.
		/// </summary>
		public void SaveSettings(qualelia.IoConfiguration.CS7PCCPConfig config)
		{
			m_config = config;

			// hostname from address
			config.Dest = this.tbAddress.Text;
			config.PLCNr = System.Convert.ToInt32(spAddr.Value);

			//extra values
			if (this.ckRouting.Checked)
			{
				config.GatewayAddress = this.tbGateway.Text;
				config.SubnetIdAsString = this.tbSubnet.Text;
			}
			else
			{
				// With routing off, gateway and subnet are stored as empty strings rather than
				// keeping stale values.
				config.GatewayAddress = "";
				config.SubnetIdAsString = "";
			}

			if (m_extrapanel != null)
				m_extrapanel.SaveSettings(config);

			config.Password = m_textBoxWrapper.Password;

			// Without the Proxy feature, the proxy fields in config are left untouched.
			if (HasFeature(EControlFeatures.Proxy))
			{
				config.UseProxy = ckUseProxy.Checked;
				config.ProxyAddress = tbProxyAddress.Text;
				config.ProxyPort = Decimal.ToInt32(numProxyPort.Value);
			}
		}

		/// <summary>
		/// read true makes the address, routing, proxy and access point inputs read-only or
		/// disabled; false restores them.
		/// </summary>
		public void SetReloadingValues(bool read)
		{
			tbProxyAddress.ReadOnly = read;
			numProxyPort.SetReadOnly(read);
			ckUseProxy.Enabled = (!read);
			btConfigPcPg.Enabled = !read;
			tbAddress.ReadOnly = read;
			spAddr.SetReadOnly(read);
			ckRouting.Enabled = !read;
			tbGateway.ReadOnly = read;
			tbSubnet.ReadOnly = read;
			m_extrapanel?.SetReloading(read);
			btScan.Enabled = !read;
			btTest.Enabled = !read;
			cbAP.Enabled = !read;
		}

		public qualelia.IoConfiguration.S7ConnMode S7ConnMode
		{
			get
			{
				if (m_config == null)
					return qualelia.IoConfiguration.S7ConnMode.Ethernet;
				return m_config.ConnMode;
			}
			set
			{
				if (m_config == null)
					return;
				// Only a real change rescans access points and reapplies panel defaults for the
				// new mode.
				if (m_config.ConnMode != value)
				{
					m_config.ConnMode = value;
					// rescan access points
					this.ScanAccessPoints();
					// update the panels
					ConfigureGroupBoxes(true);
				}
			}
		}

		/// <summary>
		/// Only Ethernet mode fetches; configuration mode just empties the list. A result that is
		/// not a CS7PCCPAccessPoint array leaves the list empty. After a load with a proxy, a
		/// message reports success when an array came back and an error otherwise. Exceptions are
		/// swallowed, and the cursor is reset afterwards in both cases.
		/// </summary>
		private void ScanAccessPoints()
		{
			if (this.S7ConnMode == qualelia.IoConfiguration.S7ConnMode.Ethernet) // access points are only used in this mode
			{
				if (Common.Ape.ConfigurationMode)
				{
					cbAP.Items.Clear();
					return;
				}
				// update access points
				qualelia.IDiagnoseProvider3 plc = Common.Ape.CreateDiagProvider(false) as qualelia.IDiagnoseProvider3;
				if (plc == null)
					return;
				Common.Ape.Cursor = Cursors.WaitCursor;
				try
				{
					object results = plc.DoCommandEx(qualelia.DiagCommandType.PCCP_ListAP, m_config);
					qualelia.IoConfiguration.CS7PCCPAccessPoint[] arr = results as qualelia.IoConfiguration.CS7PCCPAccessPoint[];
					cbAP.Items.Clear();
					if (arr != null)
						cbAP.Items.AddRange(arr);
					if (m_config.UseProxy && m_reloaded)
					{
						MessageBox.Show(global::qualelia.Resources.Res.Format(arr == null ? "S7PCCPProxyError" : "S7PCCPProxySuccess",
							m_config.ProxyAddress, m_config.ProxyPort)
							);
					}
				}
				catch (Exception ex)
				{
					_ = ex;
				}
				Common.Ape.Cursor = Cursors.Default;
			}
		}

		/// <summary>
		/// A selected item copies its Name and ProtType into m_config; no selection outside
		/// configuration mode resets them to empty and 0; in configuration mode, an empty selection
		/// leaves m_config unchanged.
		/// </summary>
		private void OnAccessPointChanged(object sender, EventArgs e)
		{
			if (m_updating)
				return;

			if (cbAP.SelectedItem != null)
			{
				// read name from access point object
				qualelia.IoConfiguration.CS7PCCPAccessPoint pap = cbAP.SelectedItem as qualelia.IoConfiguration.CS7PCCPAccessPoint;
				m_config.AccessPoint = pap.Name;
				m_config.ProtType = pap.ProtType;
			}
			else if (!Common.Ape.ConfigurationMode)
			{
				// use local name and default proto
				m_config.AccessPoint = "";
				m_config.ProtType = 0;
			}
			ConfigureGroupBoxes(true);
		}

		/// <summary>
		/// proto picks the address layout: Mpi and SoftNetServer force 4, which falls to the
		/// default branch; other modes use the selected access point's ProtType, or 0 with none
		/// selected.
		/// </summary>
		private void ConfigureGroupBoxes(bool setDefaults)
		{
			int proto = 0;
			// get the protocol part of the selected access point
			bool emptyAddress = false;
			if (S7ConnMode == qualelia.IoConfiguration.S7ConnMode.Mpi)
			{
				this.pnlExtraAddress.Visible = true;
				m_hasProxy = false;
				m_hasRouting = HasFeature(EControlFeatures.Routing);
				m_hasPLCConn = false;
				this.pnlAccessPoint.Visible = false;
				this.cbAP.Enabled = false;
				btConfigPcPg.Enabled = false;
				proto = 4;
			}
			else if (S7ConnMode == qualelia.IoConfiguration.S7ConnMode.SoftNetServer)
			{
				this.pnlExtraAddress.Visible = false;
				m_hasProxy = false;
				m_hasRouting = false;
				m_hasPLCConn = HasFeature(EControlFeatures.PLCConn);
				emptyAddress = true;
				this.pnlAccessPoint.Visible = false;
				this.cbAP.Enabled = false;
				btConfigPcPg.Enabled = false;
				proto = 4;
			}
			else
			{
				this.pnlExtraAddress.Visible = true;
				m_hasProxy = HasFeature(EControlFeatures.Proxy);
				m_hasRouting = HasFeature(EControlFeatures.Routing);
				m_hasPLCConn = false;
				this.pnlAccessPoint.Visible = true;
				this.cbAP.Enabled = true;
				btConfigPcPg.Enabled = Common.Ape.hasDecrypter();
				qualelia.IoConfiguration.CS7PCCPAccessPoint sel = cbAP.SelectedItem as qualelia.IoConfiguration.CS7PCCPAccessPoint;
				if (sel != null)
					proto = sel.ProtType;
			}

			// update locations of address fields
			this.tbAddress.Left = emptyAddress ? m_extraAddLeft : this.spAddr.Left;
			// The password wrapper follows the address box: m_extraAddLeft for SoftNetServer,
			// otherwise spAddr's left edge.
			m_textBoxWrapper.Left = emptyAddress ? m_extraAddLeft : this.spAddr.Left;

			// The previous value is restored afterwards, so a call made inside LoadSettings keeps
			// suppression until LoadSettings clears it.
			bool wasUpdating = this.m_updating;
			this.m_updating = true;
			this.pnlRoutingContainer.Visible = m_hasRouting;
			this.pnlPassword.Visible = m_hasPLCConn;

			// When routing is active and a gateway is entered, the address stays free text, and
			// protocol defaults apply to the gateway instead.
			if (m_hasRouting && !String.IsNullOrEmpty(this.tbGateway.Text.Trim()))
			{
				this.tbAddress.Visible = true;
				this.btScan.Visible = false;
				this.spAddr.Visible = false;
				if (setDefaults)
				{
					switch (proto)
					{
						case 0:
							break;
						case 1:
							{
								bool dochange = true;
								string stext = this.tbGateway.Text;
								Int32 num;
								if (stext.Length > 0 && Int32.TryParse(stext, out num))
									dochange = false;
								if (dochange)
									this.tbGateway.Text = "1";
								break;
							}
						case 3:
							{
								bool dochange = true;
								string stext = this.tbGateway.Text;
								if (stext.Length > 0)
									dochange = stext.Split('-').Length != 6;
								if (dochange)
									this.tbGateway.Text = "08-00-06-01-00-00";
								break;
							}
						default:
							{
								// update the address fields with default values
								bool dochange = true;
								string stext = this.tbGateway.Text;
								if (stext.Length > 0)
									dochange = (stext.Split('-').Length == 6);
								if (dochange)
									this.tbGateway.Text = "192.168.123.1";
								break;
							}
					}
				}
			}
			else
			{
				// update view mode of address settings
				switch (proto)
				{
					// No access point protocol: plain text address, no default written.
					case 0:
						this.tbAddress.Visible = true;
						this.btScan.Visible = false;
						this.spAddr.Visible = false;
						break;
					case 1:
						// numeric station address
						this.tbAddress.Visible = false;
						// The search button appears only with the SearchButton feature.
						this.btScan.Visible = HasFeature(EControlFeatures.SearchButton);
						this.spAddr.Visible = true;
						break;
					case 3:
						{
							// MAC address
							this.tbAddress.Visible = true;
							this.btScan.Visible = false;
							this.spAddr.Visible = false;
							bool dochange = true;
							string stext = this.tbAddress.Text;
							if (stext.Length > 0)
								dochange = (stext.Split('-').Length != 6);
							if (dochange)
								this.tbAddress.Text = "08-00-06-01-00-00";
							break;
						}
					default:
						{
							// update address to default values
							this.tbAddress.Visible = true;
							this.btScan.Visible = false;
							this.spAddr.Visible = false;
							bool dochange = true;
							string stext = this.tbAddress.Text;
							if (stext.Length > 0)
								dochange = (stext.Split('-').Length == 6);
							if (dochange)
								this.tbAddress.Text = "192.168.123.1";
							break;
						}
				}
			}
			// only show proxy panel if it is supported in this mode
			this.pnlProxyContainer.Visible = m_hasProxy;
			// Called after the visibility changes above, because the height is derived from which
			// panels are showing.
			UpdateHeight();
			this.m_updating = wasUpdating;
		}

		/*
		** ConfigureGroupBoxes() will configure if these pannels need to be shown
		** but need to calculate the complete size for this config 
		 */
		private void UpdateHeight()
		{
			// Forces a layout while hidden so the Bottom values read below are current.
			if (!this.Visible)
				this.PerformLayout();
			// The bottom edge comes from the first section that applies, in this order: proxy,
			// routing (checkbox bottom plus 3 when unchecked), password, general. onInvalidated
			// fires only when the height actually changes.
			int height = Height;
			if (m_hasProxy)
				height = pnlProxyContainer.Bottom;
			else if (m_hasRouting)
			{
				if (ckRouting.Checked)
					height = pnlRoutingContainer.Top + pnlRouting.Bottom;
				else
					height = pnlRoutingContainer.Top + ckRouting.Bottom + 3;
			}
			else if (m_hasPLCConn)
				height = pnlPassword.Bottom;
			else
				height = pnlGeneral.Bottom;
			if (Height != height)
			{
				// change the height
				this.Height = height;
				// notify parent control of height change
				if (onInvalidated != null)
					onInvalidated(this, EventArgs.Empty);
			}
		}

		/// <summary>
		/// Ignored during loads; passes false so defaults don't overwrite a gateway the user is
		/// typing.
		/// </summary>
		private void OnRoutingChanged(object sender, EventArgs e)
		{
			if (m_updating)
				return;
			ConfigureGroupBoxes(false);
		}

		/// <summary>
		/// Process.Exited may arrive off the UI thread, so the handler re-posts itself via
		/// BeginInvoke, and it returns if no window handle exists. Saving first keeps UI edits
		/// before the rescan and reload. The process is then detached and disposed, and exceptions
		/// are swallowed.
		/// </summary>
		private void PgConfig_Exited(object sender, EventArgs e)
		{
			try
			{
				if (!this.IsHandleCreated)
					return;
				if (this.InvokeRequired)
				{
					this.BeginInvoke(new EventHandler(PgConfig_Exited));
					return;
				}
				// update UI
				this.SaveSettings(m_config);
				this.ScanAccessPoints(); // update the pc port list

				this.LoadSettings(m_config); // reload the settings into the UI

				m_PgConfig.Exited	-= PgConfig_Exited;
				m_PgConfig.Dispose();
				m_PgConfig = null;
			}
			catch (Exception ex)
			{
				_ = ex;
			}
		}

		public System.Windows.Forms.Button BtScan
		{
			get { return btScan; }
		}

		public System.Windows.Forms.Button BtTest
		{
			get { return btTest; }
		}

		/// <summary>
		/// addr goes into whichever address widget is visible; the values are forwarded only if the
		/// extra panel is the ExtraAddress variant.
		/// </summary>
		public void AddExtraParam(string addr, string gateway, string subnet)
		{
			if (spAddr.Visible)
			{
				spAddr.Text = addr; // assume first param is address
			}
			else
			{
				tbAddress.Text = addr;
			}
			// continue to next 
			PCCPConfigExtraAddress ctrl = m_extrapanel as PCCPConfigExtraAddress;
			if (ctrl != null)
				ctrl.AddExtraParam(addr, gateway, subnet);

		}

		/// <summary>
		/// Focuses the gateway only after a load, when routing gets checked with an empty gateway.
		/// </summary>
		private void ckRoutingOrPcConfig_CheckedChanged(object sender, EventArgs e)
		{
			pnlRouting.Visible = ckRouting.Checked;
			UpdateHeight();
			if (m_reloaded && ckRouting.Checked && tbGateway.Text.Length == 0)
				tbGateway.Focus();
		}

		/// <summary>
		/// Writes UseProxy straight into m_config; only unchecking after a load triggers a rescan.
		/// </summary>
		private void ckUseProxy_CheckedChanged(object sender, EventArgs e)
		{
			this.pnlProxyConfig.Visible = ckUseProxy.Checked;
			btConfigPcPg.Text = ckUseProxy.Checked ? global::qualelia.Resources.Res.S7PCCPBtnProxy : global::qualelia.Resources.Res.S7PCCPBtnLocal;
			// check if configuration object is set already
			if (m_config != null)
				m_config.UseProxy = ckUseProxy.Checked;
			// only scan if setting is reloaded
			if (m_reloaded && !ckUseProxy.Checked)
				ScanAccessPoints(); // refresh access points with pg settings
		}

		public int ExtraAddLeft
		{
			get
			{
				return m_extraAddLeft;
			}
			set
			{
				// Reconfigures only in SoftNetServer, the only mode that places the address box at
				// this left edge.
				if (value != m_extraAddLeft)
				{
					m_extraAddLeft = value;
					if (S7ConnMode == qualelia.IoConfiguration.S7ConnMode.SoftNetServer)
						ConfigureGroupBoxes(true);
				}
			}
		}
	}
}
