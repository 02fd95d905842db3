/*
 * Edits one MindSphere level configuration held in m_config. LoadData copies it into the controls,
 * and SaveData copies the controls back but writes nothing while the level is locked. The
 * read-only connection fields are filled from pasted JSON connection data via ParseConnectionData,
 * or from the values a connection test returns. The test saves first, sends a base configuration
 * built from m_config through the diagnose provider, then writes the reply back and reloads the
 * controls. LoadData with a non-null config must run before the other members, since they
 * dereference m_config without checks.
 */
using System;
using System.Windows.Forms;
using qualelia.Logging;
using qualelia.Server;
using qualelia.Server.Archiver;
using qualelia.View.Utility;
using qualelia.Utility;
using System.ComponentModel;
using Newtonsoft.Json.Linq;
namespace qualelia.Client
{
	public partial class MindSphereLevelCtrl : UserControl, IDbLevelView, IConfigurationCtrl, IDiagnoseInfoCtrl, ILockableLevelCtrl
	{
		public MindSphereLevelCtrl()
		{
			InitializeComponent();

			// Lines up the SSL checkbox with the test button after the resource-driven layout.
			ckNoSSLCheck.Left = btTestConnection.Left;
		}

		#region IDbLevels

		/// <summary>
		/// A null config re-shows the current m_config, as OnTestConnectionClick does after a test.
		/// A non-null one also records the level and shows its position in the archiver's
		/// MindSphereLevels list.
		/// </summary>
		public void LoadData(object config)
		{
			if (config != null)
			{
				DbLevelNodeData parameters = config as DbLevelNodeData;
				m_config = parameters.Level;
				tbIndex.Text =
					parameters.ArchiverConfig.MindSphereLevels.IndexOf(m_config).ToString();
			}
			// Nothing was ever loaded, so the controls stay as they are.
			if (m_config == null)
				return;

			ckLocked.Checked = m_config.Locked;
			ckActive.Checked = m_config.Active;
			tbDataStoreName.Text = m_config.Name;
			tbClientID.Text = m_config.MindSphereExtra.ClientId;
			tbDataStoreDescription.Text = m_config.ConfigurationDescription;
			tbDatastoreId.Text = m_config.ConfigurationId;
			tbDatabaseAddress.Text = m_config.DbAddress;
			// SaveData recovers AccessByRSA from whether this text starts with "RSA", so both
			// texts here and in OnNewConnectionDataClick must keep that distinction.
			tbAccessMode.Text = m_config.MindSphereExtra.AccessByRSA ? "RSA 3072" : "Shared Secret";
			ckNoSSLCheck.Checked = m_config.MindSphereExtra.NoSSLCheck;
			tbIAT.Text = m_config.MindSphereExtra.InitialAccessToken;
			tbRAT.Text = m_config.MindSphereExtra.RAT;
			tbTenant.Text = m_config.DbUser;
			tbDatabasePort.Text = m_config.Port.ToString();
			// The spinner's designer range is 10 to 1024, default 100.
			NumericUpDownHelper.SetIntValue(spBulkSize, m_config.BatchSize);
			// Only users with the ChangeLockedDataStores right may toggle the lock.
			ckLocked.Enabled = ClientGlobals.MainForm.Connection.UserRights.HasRight(PdaServerRightsFlag.ChangeLockedDataStores);
		}

		/// <summary>
		/// The return on a locked level is why OnLockedChanged saves before setting Locked.
		/// </summary>
		public void SaveData()
		{
			if (m_config.Locked)
			{
				return;
			}
			m_config.Active = ckActive.Checked;
			m_config.ConfigurationDescription = tbDataStoreDescription.Text;
			if (tbDataStoreName.Text != m_config.Name)
			{
				m_config.Name = tbDataStoreName.Text;
				m_config.ConfigurationId = string.Empty;
			}

			m_config.MindSphereExtra.ClientId = tbClientID.Text;
			// The id always ends up as the text box content, which OnClearDatastoreIdClick may
			// have emptied.
			m_config.ConfigurationId = tbDatastoreId.Text;
			m_config.DbAddress = tbDatabaseAddress.Text;
			m_config.MindSphereExtra.AccessByRSA = tbAccessMode.Text.StartsWith("RSA");
			m_config.MindSphereExtra.NoSSLCheck = ckNoSSLCheck.Checked;
			m_config.MindSphereExtra.InitialAccessToken = tbIAT.Text;
			m_config.MindSphereExtra.RAT = tbRAT.Text;
			m_config.DbUser = tbTenant.Text;
			// The port box is read-only and only ever filled from an int, so this parses back that
			// number.
			m_config.Port = int.Parse(tbDatabasePort.Text);
			m_config.BatchSize = NumericUpDownHelper.GetIntValue(spBulkSize);
		}

		#endregion // IDbLevels


		/// <summary>
		/// Only the text box changes; m_config gets the empty id on the next SaveData.
		/// </summary>
		private void OnClearDatastoreIdClick(object sender, EventArgs e)
		{
			tbDatastoreId.Text = string.Empty;
		}

		/// <summary>
		/// Only the controls are updated here; the new values reach m_config on SaveData. Cancel
		/// does nothing, and a parse failure shows an error and leaves every field unchanged.
		/// </summary>
		private void OnNewConnectionDataClick(object sender, EventArgs e)
		{
			MindSphereConnectionDataDlg dlg = new MindSphereConnectionDataDlg();
			if (dlg.ShowDialog() == DialogResult.OK)
			{
				if (ParseConnectionData(dlg.ConnectionData, out string address, out int port,
					out string tenant, out string iat, out bool useRsa))
				{
					tbIAT.Text = iat;
					// The RAT is emptied, so the next SaveData stores no RAT next to the new
					// initial token.
					tbRAT.Text = string.Empty;
					tbDatabaseAddress.Text = address;
					tbDatabasePort.Text = port.ToString();
					tbTenant.Text = tenant;
					tbAccessMode.Text = useRsa ? "RSA 3072" : "Shared Secret";
				}
				else
				{
					MessageBox.Show(this, ClientResources.InvalidConnectionData, ClientResources.InvalidConnectionDataTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
				}
			}
		}

		/// <summary>
		/// All outputs are reset first, so a false result always leaves them at empty, 0 or false.
		/// Empty text, invalid JSON or a missing "content" object yields false. Success depends
		/// only on a non-empty "iat"; every other field is optional.
		/// </summary>
		private bool ParseConnectionData(string connectionData, out string address, out int port, out string tenant, out string initialAccessToken, out bool useRsa)
		{
			address = string.Empty;
			port = 0;
			tenant = string.Empty;
			initialAccessToken = string.Empty;
			useRsa = false;
			if (string.IsNullOrEmpty(connectionData))
				return false;

			JToken content = null;
			try
			{
				var parsed = JObject.Parse(connectionData);
				content = parsed.SelectToken("content");
			}
			catch (Exception)
			{
				return false;
			}
			if (content != null)
			{
				var token = content.SelectToken("iat");
				if (token is JValue v && v.Value != null)
				{
					initialAccessToken = v.Value as string;
				}
				token = content.SelectToken("baseUrl");
				if (token is JValue vv && vv.Value != null)
				{
					address = vv.Value as string;
					// Skipping the scheme keeps its colon from being taken as a port separator.
					int schemeLength = 0;
					if (address.StartsWith("https:")) { port = 443; schemeLength = 7; }
					if (address.StartsWith("http:")) { port = 80; schemeLength = 6; }
					if(address.Substring(schemeLength).Contains(":"))
					{
						string[] baseUrlComponents = address.Trim().Split(new char[] { ':' }, 3);
						// A last part that is not a number gives port 0.
						if (!int.TryParse(baseUrlComponents[baseUrlComponents.Length - 1].Trim(), out port))
							port = 0;

						if(baseUrlComponents.Length > 2)
						{
							address = baseUrlComponents[0] + ":" + baseUrlComponents[1];
						}
						else
						{
							address = baseUrlComponents[0];
						}
					}
					// Without a scheme, as in "host:9000" (port 9000), http is added only for port
					// 80; every other port, 0 included, gets https.
					if(!address.StartsWith("http"))
					{
						if(port == 80)
						{
							address = "http://" + address;
						}
						else
						{
							address = "https://" + address;
						}
					}
				}
				token = content.SelectToken("tenant");
				if (token is JValue tv && tv.Value != null)
				{
					tenant = tv.Value as string;
				}
				// The profile may be an array, whose first element is used, or a single value. An
				// empty array leaves useRsa false.
				token = content.SelectToken("clientCredentialProfile");
				if (token is JArray ar)
				{
					var profile = ar.First;
					if (profile is JValue p && p.Value != null)
						useRsa = (p.Value as string).StartsWith("RSA_");
				}
				else if (token is JValue jValue)
				{
					var profile = jValue;
					if (profile is JValue p && p.Value != null)
						useRsa = (p.Value as string).StartsWith("RSA_");
				}
			}

			return !String.IsNullOrEmpty(initialAccessToken);
		}

		/// <summary>
		/// Shows the library version reported by the provider for MS_GetLibVer.
		/// </summary>
		public void UpdateDiagnostics(IArchiverDiagnoseProvider provider)
		{
			string version = provider.DoCommandEx(ArchiverDiagCommandType.MS_GetLibVer, null)
			 as string;
			TBHelper.Update(tbLibVer, version);
		}

		/// <summary>
		/// Log messages are ignored by this control.
		/// </summary>
		public void OnLogMessage(string message, int level, object[] args)
		{
		}

		/// <summary>
		/// The connection group is disabled as a whole. ckLocked itself is left alone so the level
		/// can still be unlocked.
		/// </summary>
		public void UpdateLockState()
		{
			bool locked = m_config.Locked;
			tbDataStoreName.Enabled = !locked;
			tbDataStoreDescription.Enabled = !locked;
			btClearDatastoreId.Enabled = !locked;
			btNewConnectionData.Enabled = !locked;
			btTestConnection.Enabled = !locked;
			spBulkSize.Enabled = !locked;
			ckActive.Enabled = !locked;
			groupBoxLine2.Enabled = !locked;
		}

		/// <summary>
		/// The change reaches m_config only on the next SaveData.
		/// </summary>
		public void ToggleActive()
		{
			if (!ckLocked.Checked)
				ckActive.Checked = !ckActive.Checked;
		}

		/// <summary>
		/// The tenant travels as DbExtra.Tenant, taken from DbUser, which holds the tenant on the
		/// level configuration.
		/// </summary>
		private MindSphereBaseConfiguration
			CreateBaseConfiguration()
		{
			MindSphereBaseConfiguration baseConfig = new MindSphereBaseConfiguration();
			baseConfig.DbExtra = m_config.MindSphereExtra;
			baseConfig.DbAddress = m_config.DbAddress;
			baseConfig.Port = m_config.Port;
			baseConfig.DbExtra.Tenant = m_config.DbUser;
			baseConfig.ConfigurationId = m_config.ConfigurationId;
			baseConfig.Name = m_config.Name;
			baseConfig.ConfigurationDescription = m_config.ConfigurationDescription;
			baseConfig.MindSphereSignals = m_config.MindSphereSignals;
			baseConfig.MaxBufferSizeInMB = m_config.BufferConfig.MaxBufferSizeInMB;
			return baseConfig;
		}

		/// <summary>
		/// SaveData runs first so the test uses what the controls show. With no diagnose provider
		/// the click does nothing.
		/// </summary>
		private void OnTestConnectionClick(object sender, EventArgs e)
		{
			SaveData();
			try
			{
				IArchiverDiagnoseProvider provider = ClientGlobals.MainForm.GetDiagnoseProvider();
				if (provider == null)
					return;
				using (new WaitCursor())
				{
					object result = provider.DoCommandEx(
						ArchiverDiagCommandType.MS_TestConnection,
						CreateBaseConfiguration());
					// A string or null reply is an error text. It is logged and thrown into the
					// catch below, which shows it to the user.
					if (result is string || result == null)
					{
						string error = result == null ? "Unknown error" : result as string;
						qualeliaLogger.DebugFormat("Failed to connect to MindSphere at {0} : {1}", m_config.DbAddress, error);
						throw new Exception(error);
					}
					MindSphereBaseConfiguration received = result as MindSphereBaseConfiguration;
					m_config.DbExtra = received.DbExtra;
					m_config.DbUser = received.DbExtra.Tenant;
					m_config.DbAddress = received.DbAddress;
					m_config.Port = received.Port;
					m_config.ConfigurationId = received.ConfigurationId;
					m_config.Name = received.Name;
					m_config.ConfigurationDescription = received.ConfigurationDescription;
					m_config.MindSphereSignals = received.MindSphereSignals;

					MessageBox.Show(this, ClientResources.ConnectionTestSucceeded, btTestConnection.Text, MessageBoxButtons.OK, MessageBoxIcon.Information);
					// Re-shows the values just copied from the reply. The name text then equals
					// m_config.Name, so OnDataStoreNameChanged does nothing.
					LoadData(null);
				}
			}
			catch (Exception ex)
			{
				qualeliaLogger.DebugFormat("Failed to test connection: {0}", ex);
				MessageBox.Show(this, ex.Message, btTestConnection.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		/// <summary>
		/// Renames apply at once and refresh the archiver tree so its node text follows. On a
		/// locked level the text is reset, which fires this handler again but then finds the names
		/// equal.
		/// </summary>
		private void OnDataStoreNameChanged(object sender, EventArgs e)
		{
			if (tbDataStoreName.Text != m_config.Name)
			{
				if (m_config.Locked)
				{
					tbDataStoreName.Text = m_config.Name;
				}
				else
				{
					m_config.Name = tbDataStoreName.Text;
					ClientGlobals.MainForm.UpdateArchiverTree();
				}
			}
		}

		/// <summary>
		/// The comparison ignores the event LoadData causes when it sets the checkbox to the stored
		/// value. Unlocking does not save.
		/// </summary>
		private void OnLockedChanged(object sender, EventArgs e)
		{
			if (m_config.Locked != ckLocked.Checked)
			{
				if (ckLocked.Checked)
				{
					// Must happen while Locked is still false, because SaveData writes nothing for
					// a locked level.
					SaveData();
				}
				m_config.Locked = ckLocked.Checked;
				UpdateLockState();
				ClientGlobals.MainForm.UpdateArchiverTree();
			}
		}
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
				components.Dispose();
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Texts, sizes and positions come from the resources. Besides layout, this wires the five
		/// event handlers and makes the connection and id fields read-only.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MindSphereLevelCtrl));
			this.groupBoxLine2 = new qualelia.View.Utility.GroupBoxLine();
			this.tbAccessMode = new System.Windows.Forms.TextBox();
			this.label18 = new System.Windows.Forms.Label();
			this.ckNoSSLCheck = new System.Windows.Forms.CheckBox();
			this.tbTenant = new System.Windows.Forms.TextBox();
			this.label10 = new System.Windows.Forms.Label();
			this.tbDatabasePort = new System.Windows.Forms.TextBox();
			this.label9 = new System.Windows.Forms.Label();
			this.btNewConnectionData = new System.Windows.Forms.Button();
			this.tbClientID = new System.Windows.Forms.TextBox();
			this.label6 = new System.Windows.Forms.Label();
			this.tbRAT = new System.Windows.Forms.TextBox();
			this.label4 = new System.Windows.Forms.Label();
			this.tbIAT = new System.Windows.Forms.TextBox();
			this.label3 = new System.Windows.Forms.Label();
			this.btTestConnection = new System.Windows.Forms.Button();
			this.tbDatabaseAddress = new System.Windows.Forms.TextBox();
			this.label2 = new System.Windows.Forms.Label();
			this.groupBoxLine1 = new qualelia.View.Utility.GroupBoxLine();
			this.label17 = new System.Windows.Forms.Label();
			this.tbLibVer = new System.Windows.Forms.TextBox();
			this.label16 = new System.Windows.Forms.Label();
			this.label11 = new System.Windows.Forms.Label();
			this.spBulkSize = new System.Windows.Forms.NumericUpDown();
			this.label12 = new System.Windows.Forms.Label();
			this.btClearDatastoreId = new System.Windows.Forms.Button();
			this.tbDatastoreId = new System.Windows.Forms.TextBox();
			this.tbDataStoreDescription = new System.Windows.Forms.TextBox();
			this.label8 = new System.Windows.Forms.Label();
			this.label7 = new System.Windows.Forms.Label();
			this.tbIndex = new System.Windows.Forms.TextBox();
			this.label5 = new System.Windows.Forms.Label();
			this.tbDataStoreName = new System.Windows.Forms.TextBox();
			this.ckLocked = new System.Windows.Forms.CheckBox();
			this.ckActive = new System.Windows.Forms.CheckBox();
			this.label1 = new System.Windows.Forms.Label();
			this.groupBoxLine3 = new qualelia.View.Utility.GroupBoxLine();
			this.groupBoxLine2.SuspendLayout();
			this.groupBoxLine1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.spBulkSize)).BeginInit();
			this.SuspendLayout();
			// 
			// groupBoxLine2
			// 
			resources.ApplyResources(this.groupBoxLine2, "groupBoxLine2");
			this.groupBoxLine2.Controls.Add(this.tbAccessMode);
			this.groupBoxLine2.Controls.Add(this.label18);
			this.groupBoxLine2.Controls.Add(this.ckNoSSLCheck);
			this.groupBoxLine2.Controls.Add(this.tbTenant);
			this.groupBoxLine2.Controls.Add(this.label10);
			this.groupBoxLine2.Controls.Add(this.tbDatabasePort);
			this.groupBoxLine2.Controls.Add(this.label9);
			this.groupBoxLine2.Controls.Add(this.btNewConnectionData);
			this.groupBoxLine2.Controls.Add(this.tbClientID);
			this.groupBoxLine2.Controls.Add(this.label6);
			this.groupBoxLine2.Controls.Add(this.tbRAT);
			this.groupBoxLine2.Controls.Add(this.label4);
			this.groupBoxLine2.Controls.Add(this.tbIAT);
			this.groupBoxLine2.Controls.Add(this.label3);
			this.groupBoxLine2.Controls.Add(this.btTestConnection);
			this.groupBoxLine2.Controls.Add(this.tbDatabaseAddress);
			this.groupBoxLine2.Controls.Add(this.label2);
			this.groupBoxLine2.LineColor = System.Drawing.Color.FromArgb(((int)(((byte)(208)))), ((int)(((byte)(208)))), ((int)(((byte)(191)))));
			this.groupBoxLine2.LineWidth = 1F;
			this.groupBoxLine2.Name = "groupBoxLine2";
			this.groupBoxLine2.TabStop = false;
			this.groupBoxLine2.TextColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(70)))), ((int)(((byte)(213)))));
			// 
			// tbAccessMode
			// 
			resources.ApplyResources(this.tbAccessMode, "tbAccessMode");
			this.tbAccessMode.Name = "tbAccessMode";
			this.tbAccessMode.ReadOnly = true;
			// 
			// label18
			// 
			resources.ApplyResources(this.label18, "label18");
			this.label18.Name = "label18";
			// 
			// ckNoSSLCheck
			// 
			resources.ApplyResources(this.ckNoSSLCheck, "ckNoSSLCheck");
			this.ckNoSSLCheck.Name = "ckNoSSLCheck";
			// 
			// tbTenant
			// 
			resources.ApplyResources(this.tbTenant, "tbTenant");
			this.tbTenant.Name = "tbTenant";
			this.tbTenant.ReadOnly = true;
			// 
			// label10
			// 
			resources.ApplyResources(this.label10, "label10");
			this.label10.Name = "label10";
			// 
			// tbDatabasePort
			// 
			resources.ApplyResources(this.tbDatabasePort, "tbDatabasePort");
			this.tbDatabasePort.Name = "tbDatabasePort";
			this.tbDatabasePort.ReadOnly = true;
			// 
			// label9
			// 
			resources.ApplyResources(this.label9, "label9");
			this.label9.Name = "label9";
			// 
			// btNewConnectionData
			// 
			resources.ApplyResources(this.btNewConnectionData, "btNewConnectionData");
			this.btNewConnectionData.Name = "btNewConnectionData";
			this.btNewConnectionData.UseVisualStyleBackColor = true;
			this.btNewConnectionData.Click += new System.EventHandler(this.OnNewConnectionDataClick);
			// 
			// tbClientID
			// 
			resources.ApplyResources(this.tbClientID, "tbClientID");
			this.tbClientID.Name = "tbClientID";
			this.tbClientID.ReadOnly = true;
			// 
			// label6
			// 
			resources.ApplyResources(this.label6, "label6");
			this.label6.Name = "label6";
			// 
			// tbRAT
			// 
			resources.ApplyResources(this.tbRAT, "tbRAT");
			this.tbRAT.Name = "tbRAT";
			this.tbRAT.ReadOnly = true;
			// 
			// label4
			// 
			resources.ApplyResources(this.label4, "label4");
			this.label4.Name = "label4";
			// 
			// tbIAT
			// 
			resources.ApplyResources(this.tbIAT, "tbIAT");
			this.tbIAT.Name = "tbIAT";
			this.tbIAT.ReadOnly = true;
			// 
			// label3
			// 
			resources.ApplyResources(this.label3, "label3");
			this.label3.Name = "label3";
			// 
			// btTestConnection
			// 
			resources.ApplyResources(this.btTestConnection, "btTestConnection");
			this.btTestConnection.Name = "btTestConnection";
			this.btTestConnection.UseVisualStyleBackColor = true;
			this.btTestConnection.Click += new System.EventHandler(this.OnTestConnectionClick);
			// 
			// tbDatabaseAddress
			// 
			resources.ApplyResources(this.tbDatabaseAddress, "tbDatabaseAddress");
			this.tbDatabaseAddress.Name = "tbDatabaseAddress";
			this.tbDatabaseAddress.ReadOnly = true;
			// 
			// label2
			// 
			resources.ApplyResources(this.label2, "label2");
			this.label2.Name = "label2";
			// 
			// groupBoxLine1
			// 
			resources.ApplyResources(this.groupBoxLine1, "groupBoxLine1");
			this.groupBoxLine1.Controls.Add(this.label17);
			this.groupBoxLine1.Controls.Add(this.tbLibVer);
			this.groupBoxLine1.Controls.Add(this.label16);
			this.groupBoxLine1.Controls.Add(this.label11);
			this.groupBoxLine1.Controls.Add(this.spBulkSize);
			this.groupBoxLine1.Controls.Add(this.label12);
			this.groupBoxLine1.Controls.Add(this.btClearDatastoreId);
			this.groupBoxLine1.Controls.Add(this.tbDatastoreId);
			this.groupBoxLine1.Controls.Add(this.tbDataStoreDescription);
			this.groupBoxLine1.Controls.Add(this.label8);
			this.groupBoxLine1.Controls.Add(this.label7);
			this.groupBoxLine1.Controls.Add(this.tbIndex);
			this.groupBoxLine1.Controls.Add(this.label5);
			this.groupBoxLine1.Controls.Add(this.tbDataStoreName);
			this.groupBoxLine1.Controls.Add(this.ckLocked);
			this.groupBoxLine1.Controls.Add(this.ckActive);
			this.groupBoxLine1.Controls.Add(this.label1);
			this.groupBoxLine1.LineColor = System.Drawing.Color.FromArgb(((int)(((byte)(208)))), ((int)(((byte)(208)))), ((int)(((byte)(191)))));
			this.groupBoxLine1.LineWidth = 1F;
			this.groupBoxLine1.Name = "groupBoxLine1";
			this.groupBoxLine1.TabStop = false;
			this.groupBoxLine1.TextColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(70)))), ((int)(((byte)(213)))));
			// 
			// label17
			// 
			resources.ApplyResources(this.label17, "label17");
			this.label17.Name = "label17";
			// 
			// tbLibVer
			// 
			resources.ApplyResources(this.tbLibVer, "tbLibVer");
			this.tbLibVer.Name = "tbLibVer";
			this.tbLibVer.ReadOnly = true;
			// 
			// label16
			// 
			resources.ApplyResources(this.label16, "label16");
			this.label16.Name = "label16";
			// 
			// label11
			// 
			resources.ApplyResources(this.label11, "label11");
			this.label11.Name = "label11";
			// 
			// spBulkSize
			// 
			resources.ApplyResources(this.spBulkSize, "spBulkSize");
			this.spBulkSize.Maximum = new decimal(new int[] {
            1024,
            0,
            0,
            0});
			this.spBulkSize.Minimum = new decimal(new int[] {
            10,
            0,
            0,
            0});
			this.spBulkSize.Name = "spBulkSize";
			this.spBulkSize.Value = new decimal(new int[] {
            100,
            0,
            0,
            0});
			// 
			// label12
			// 
			resources.ApplyResources(this.label12, "label12");
			this.label12.Name = "label12";
			// 
			// btClearDatastoreId
			// 
			resources.ApplyResources(this.btClearDatastoreId, "btClearDatastoreId");
			this.btClearDatastoreId.Name = "btClearDatastoreId";
			this.btClearDatastoreId.UseVisualStyleBackColor = true;
			this.btClearDatastoreId.Click += new System.EventHandler(this.OnClearDatastoreIdClick);
			// 
			// tbDatastoreId
			// 
			resources.ApplyResources(this.tbDatastoreId, "tbDatastoreId");
			this.tbDatastoreId.Name = "tbDatastoreId";
			this.tbDatastoreId.ReadOnly = true;
			// 
			// tbDataStoreDescription
			// 
			resources.ApplyResources(this.tbDataStoreDescription, "tbDataStoreDescription");
			this.tbDataStoreDescription.Name = "tbDataStoreDescription";
			// 
			// label8
			// 
			resources.ApplyResources(this.label8, "label8");
			this.label8.Name = "label8";
			// 
			// label7
			// 
			resources.ApplyResources(this.label7, "label7");
			this.label7.Name = "label7";
			// 
			// tbIndex
			// 
			resources.ApplyResources(this.tbIndex, "tbIndex");
			this.tbIndex.Name = "tbIndex";
			this.tbIndex.ReadOnly = true;
			this.tbIndex.TabStop = false;
			// 
			// label5
			// 
			resources.ApplyResources(this.label5, "label5");
			this.label5.Name = "label5";
			// 
			// tbDataStoreName
			// 
			resources.ApplyResources(this.tbDataStoreName, "tbDataStoreName");
			this.tbDataStoreName.Name = "tbDataStoreName";
			this.tbDataStoreName.TextChanged += new System.EventHandler(this.OnDataStoreNameChanged);
			// 
			// ckLocked
			// 
			resources.ApplyResources(this.ckLocked, "ckLocked");
			this.ckLocked.Name = "ckLocked";
			this.ckLocked.CheckedChanged += new System.EventHandler(this.OnLockedChanged);
			// 
			// ckActive
			// 
			resources.ApplyResources(this.ckActive, "ckActive");
			this.ckActive.Name = "ckActive";
			// 
			// label1
			// 
			resources.ApplyResources(this.label1, "label1");
			this.label1.Name = "label1";
			// 
			// groupBoxLine3
			// 
			resources.ApplyResources(this.groupBoxLine3, "groupBoxLine3");
			this.groupBoxLine3.LineColor = System.Drawing.Color.FromArgb(((int)(((byte)(208)))), ((int)(((byte)(208)))), ((int)(((byte)(191)))));
			this.groupBoxLine3.LineWidth = 1F;
			this.groupBoxLine3.Name = "groupBoxLine3";
			this.groupBoxLine3.TabStop = false;
			this.groupBoxLine3.TextColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(70)))), ((int)(((byte)(213)))));
			// 
			// MindSphereLevelCtrl
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.groupBoxLine3);
			this.Controls.Add(this.groupBoxLine2);
			this.Controls.Add(this.groupBoxLine1);
			this.Name = "MindSphereLevelCtrl";
			this.groupBoxLine2.ResumeLayout(false);
			this.groupBoxLine2.PerformLayout();
			this.groupBoxLine1.ResumeLayout(false);
			this.groupBoxLine1.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.spBulkSize)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Set only by LoadData with a non-null config; null until then.
		/// </summary>
		private MindSphereLevelConfiguration m_config = null;

		private IContainer components;
		private qualelia.View.Utility.GroupBoxLine groupBoxLine2;
		private System.Windows.Forms.Button btTestConnection;
		private System.Windows.Forms.TextBox tbDatabaseAddress;
		private System.Windows.Forms.Label label2;
		private qualelia.View.Utility.GroupBoxLine groupBoxLine1;
		private System.Windows.Forms.TextBox tbIndex;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.TextBox tbDataStoreName;
		private System.Windows.Forms.CheckBox ckLocked;
		private System.Windows.Forms.CheckBox ckActive;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.TextBox tbIAT;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.TextBox tbClientID;
		private System.Windows.Forms.Label label6;
		private System.Windows.Forms.TextBox tbRAT;
		private System.Windows.Forms.Label label4;
        private TextBox tbDataStoreDescription;
        private Label label7;
        private GroupBoxLine groupBoxLine3;
        private Button btNewConnectionData;
        private Button btClearDatastoreId;
        private TextBox tbDatastoreId;
        private Label label8;
        private TextBox tbDatabasePort;
        private Label label9;
        private TextBox tbTenant;
        private Label label10;
        private Label label11;
        private NumericUpDown spBulkSize;
        private Label label12;
        private Label label16;
        private CheckBox ckNoSSLCheck;
		private Label label17;
		private TextBox tbLibVer;
        private TextBox tbAccessMode;
        private Label label18;
    }
}
