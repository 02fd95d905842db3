/*
 * Dialog that finds multi-station servers through ServiceLocator discovery, lists each responder
 * in a grid, and hands the picked address, port and name back through its public properties.
 * Loading the form starts a 1-second search. Each later manual search runs for 5 seconds. The
 * timer tick ends a running search by calling the same toggle handler the Search button uses.
 * Discovery callbacks are moved onto the UI thread before rows are added. Each row's Tag keeps the
 * response so IsSecondSlave can inspect it later.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;

using qualelia.IoConfiguration;
using qualelia.Logging;
using qualelia.Languages;
using qualelia.Utility;

using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraGrid.Views.Grid;

namespace qualelia.Client.IoManager.MultiStation
{
	class MultiStationServerBrowserForm : Form, IServiceDiscovered
	{
		private System.ComponentModel.Container components;
		private System.Windows.Forms.Button btCancel;
		private System.Windows.Forms.Button btApply;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.TextBox tbPortNr;
		private System.Windows.Forms.Label label3;
		private iomo btSearch;
		private System.Windows.Forms.Panel panel1;
		private iomac progressSearch;
		private System.Windows.Forms.Timer timerBroadcastSearch;
		private System.Windows.Forms.DataGridView grid;
		private System.Windows.Forms.DataGridViewTextBoxColumn colName;
		private System.Windows.Forms.DataGridViewTextBoxColumn colIpAddress;
		private System.Windows.Forms.DataGridViewTextBoxColumn colPortNr;
		private System.Windows.Forms.DataGridViewTextBoxColumn colVersion;
		private System.Windows.Forms.DataGridViewTextBoxColumn colMode;
		private System.Windows.Forms.TextBox tbAddress;
		private string m_sName;
		private MultiStationMode mode;
		public bool bLimitPortNr = false;

		public string STAddress { get { return this.tbAddress.Text; } set { this.tbAddress.Text = value; } }
		public string StationName { get { return this.m_sName; } set { this.m_sName = value; } }
		/// <summary>
		/// Falls back to 9120 when the text is not an integer, for example when it is empty.
		/// </summary>
		public int PortNr { get { int nr; if (!int.TryParse(this.tbPortNr.Text, out nr)) nr = 9120; return nr;  } set { this.tbPortNr.Text = value.ToString(); } }
		public MultiStationMode MasterMode { get { return this.mode; } set { this.mode = value; } }

		/// <summary>
		/// A non-null value means a search is running. btSearch_Click uses this to decide between
		/// starting and stopping.
		/// </summary>
		private IAsyncResult hostSearch;

		public MultiStationServerBrowserForm
			()
		{
			InitializeComponent();
			this.AcceptButton = this.btApply;
			this.CancelButton = this.btCancel;
			this.btSearch.Text = ExternalResStr.Resolve("Search");

			// The tick handler ends the running search, so the interval sets how long a search
			// lasts.
			this.timerBroadcastSearch = new Timer();
			this.timerBroadcastSearch.Interval = 5000;
			this.timerBroadcastSearch.Tick += new EventHandler(timerBroadcastSearchTrick);
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
				components.Dispose();
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MultiStationServerBrowserForm));
			this.btCancel = new System.Windows.Forms.Button();
			this.btApply = new System.Windows.Forms.Button();
			this.label1 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.tbPortNr = new System.Windows.Forms.TextBox();
			this.label3 = new System.Windows.Forms.Label();
			this.btSearch = new iomo();
			this.panel1 = new System.Windows.Forms.Panel();
			this.grid = new System.Windows.Forms.DataGridView();
			this.colName = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.colIpAddress = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.colPortNr = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.colVersion = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.colMode = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.tbAddress = new System.Windows.Forms.TextBox();
			((System.ComponentModel.ISupportInitialize)(this.grid)).BeginInit();
			this.SuspendLayout();
			// 
			// btCancel
			// 
			resources.ApplyResources(this.btCancel, "btCancel");
			this.btCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btCancel.Name = "btCancel";
			this.btCancel.Click += new System.EventHandler(this.btCancel_Click);
			// 
			// btApply
			// 
			resources.ApplyResources(this.btApply, "btApply");
			this.btApply.Name = "btApply";
			this.btApply.Click += new System.EventHandler(this.btApply_Click);
			// 
			// label1
			// 
			resources.ApplyResources(this.label1, "label1");
			this.label1.Name = "label1";
			// 
			// label2
			// 
			resources.ApplyResources(this.label2, "label2");
			this.label2.Name = "label2";
			// 
			// tbPortNr
			// 
			resources.ApplyResources(this.tbPortNr, "tbPortNr");
			this.tbPortNr.Name = "tbPortNr";
			// 
			// label3
			// 
			resources.ApplyResources(this.label3, "label3");
			this.label3.Name = "label3";
			// 
			// btSearch
			// 
			resources.ApplyResources(this.btSearch, "btSearch");
			this.btSearch.Name = "btSearch";
			this.btSearch.ServerBrowseButton += new System.EventHandler(this.btSearch_Click);
			// 
			// panel1
			// 
			resources.ApplyResources(this.panel1, "panel1");
			this.panel1.Name = "panel1";
			// 
			// grid
			// 
			this.grid.AllowUserToAddRows = false;
			this.grid.AllowUserToDeleteRows = false;
			resources.ApplyResources(this.grid, "grid");
			this.grid.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
			this.grid.AutoSizeRowsMode = System.Windows.Forms.DataGridViewAutoSizeRowsMode.AllCells;
			this.grid.BackgroundColor = System.Drawing.SystemColors.Window;
			this.grid.CellBorderStyle = System.Windows.Forms.DataGridViewCellBorderStyle.None;
			this.grid.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			this.grid.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.colName,
            this.colIpAddress,
            this.colPortNr,
            this.colVersion,
            this.colMode});
			this.grid.MultiSelect = false;
			this.grid.Name = "grid";
			this.grid.ReadOnly = true;
			this.grid.RowHeadersVisible = false;
			this.grid.RowTemplate.Resizable = System.Windows.Forms.DataGridViewTriState.False;
			this.grid.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
			this.grid.SelectionChanged += new System.EventHandler(this.grid_SelectionChanged);
			this.grid.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.grid_MouseDoubleClick);
			// 
			// colName
			// 
			this.colName.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
			this.colName.FillWeight = 28F;
			resources.ApplyResources(this.colName, "colName");
			this.colName.Name = "colName";
			this.colName.ReadOnly = true;
			// 
			// colIpAddress
			// 
			this.colIpAddress.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
			this.colIpAddress.FillWeight = 22F;
			resources.ApplyResources(this.colIpAddress, "colIpAddress");
			this.colIpAddress.Name = "colIpAddress";
			this.colIpAddress.ReadOnly = true;
			// 
			// colPortNr
			// 
			this.colPortNr.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
			this.colPortNr.FillWeight = 16F;
			resources.ApplyResources(this.colPortNr, "colPortNr");
			this.colPortNr.Name = "colPortNr";
			this.colPortNr.ReadOnly = true;
			// 
			// colVersion
			// 
			this.colVersion.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
			this.colVersion.FillWeight = 22F;
			resources.ApplyResources(this.colVersion, "colVersion");
			this.colVersion.Name = "colVersion";
			this.colVersion.ReadOnly = true;
			// 
			// colMode
			// 
			this.colMode.FillWeight = 22F;
			resources.ApplyResources(this.colMode, "colMode");
			this.colMode.Name = "colMode";
			this.colMode.ReadOnly = true;
			// 
			// tbAddress
			// 
			resources.ApplyResources(this.tbAddress, "tbAddress");
			this.tbAddress.Name = "tbAddress";
			// 
			// MultiStationServerBrowserForm
			// 
			this.AcceptButton = this.btApply;
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.btCancel;
			this.Controls.Add(this.tbAddress);
			this.Controls.Add(this.grid);
			this.Controls.Add(this.panel1);
			this.Controls.Add(this.btSearch);
			this.Controls.Add(this.label3);
			this.Controls.Add(this.tbPortNr);
			this.Controls.Add(this.btCancel);
			this.Controls.Add(this.btApply);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.label2);
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "MultiStationServerBrowserForm";
			this.ShowInTaskbar = false;
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
			((System.ComponentModel.ISupportInitialize)(this.grid)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion

		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);

			StartInitialSearch();
		}

		void btApply_Click(object sender, EventArgs e)
		{
			this.Cursor = Cursors.WaitCursor;
			DialogResult = DialogResult.OK;
		}

		void btCancel_Click(object sender, EventArgs e)
		{
			DialogResult = DialogResult.Cancel;
		}

		/// <summary>
		/// Stops discovery when the dialog closes so no further callbacks arrive.
		/// </summary>
		protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
		{
			if (this.hostSearch != null)
			{
				this.timerBroadcastSearch.Enabled = false;
				ServiceLocator.StopLocateService(this.hostSearch);
			}
			base.OnClosing(e);
		}

		private void grid_SelectionChanged(object sender, EventArgs e)
		{
			// Interval is 1000 only during the initial search. Any selection made then is cleared
			// instead of being copied into the text boxes.
			if (this.timerBroadcastSearch.Interval != 1000 && grid.SelectedRows.Count > 0)
			{
				this.m_sName = grid.SelectedRows[0].Cells[0].Value.ToString();
				// With bLimitPortNr set and a host name that is unique in the grid, the name
				// becomes the address. Otherwise the IP address is used.
				if (bLimitPortNr && !HasDuplicateName(m_sName))
					tbAddress.Text = m_sName;
				else
					tbAddress.Text = grid.SelectedRows[0].Cells[1].Value.ToString();
				tbPortNr.Text = grid.SelectedRows[0].Cells[2].Value.ToString();
			}
			else
				grid.ClearSelection();
		}

		void grid_MouseDoubleClick(object sender, MouseEventArgs e)
		{
			if (btApply.Enabled)
				btApply_Click(sender, e);
		}

		private void StartInitialSearch()
		{
			// The first search is cut to one second. The tick handler restores 5000 afterwards.
			timerBroadcastSearch.Interval = 1000;
			btSearch_Click(this, EventArgs.Empty);
		}

		private void btSearch_Click(object sender, EventArgs e)
		{
			this.Cursor = Cursors.WaitCursor;
			// Acts as a toggle: a running search is stopped and its progress indicator removed,
			// and with no search running a new one is started.
			if (this.hostSearch != null)
			{
				this.timerBroadcastSearch.Enabled = false;
				try
				{
					ServiceLocator.StopLocateService(this.hostSearch);
				}
				catch (Exception ex)
				{
					qualeliaLogger.Log(Level.Exception, "Error stopping server search : " + ex.Message);
				}

				this.panel1.Controls.Remove(this.progressSearch);
				this.progressSearch.Dispose(); this.progressSearch = null;
				this.hostSearch = null;
				this.btSearch.Text = ExternalResStr.Resolve("Search");
			}
			else
			{
				// A new search discards the previous results.
				this.grid.Rows.Clear();

				// add progress display
				this.progressSearch = new iomac();
				this.progressSearch.Cycles = 20;
				this.progressSearch.StepSize = 2;
				this.progressSearch.Dock = System.Windows.Forms.DockStyle.Fill;
				this.panel1.Controls.Add(this.progressSearch);
				this.btSearch.Text = ExternalResStr.Resolve("Stop");


				try
				{
					// btSearch.Standard chooses a 5-second rather than a 1-second delay for the
					// locator.
					int delaySeconds = this.btSearch.Standard ? 5 : 1;

					this.hostSearch = ServiceLocator.StartLocateService(
						PdaMulticastGroupSettings.ServerGuid
						, PdaMulticastGroupSettings.GroupAddress
						, PdaMulticastGroupSettings.ServerPort
						, this
						, false
						, false
						, delaySeconds);

					this.timerBroadcastSearch.Enabled = true;

				}
				catch (Exception ex)
				{
					qualeliaLogger.Log(Level.Exception, "Error starting server search : " + ex.Message);

					// If starting fails, the UI goes back to the same idle state that stopping a
					// search produces.
					this.panel1.Controls.Remove(this.progressSearch);
					this.progressSearch.Dispose(); this.progressSearch = null;
					this.hostSearch = null;
					this.btSearch.Text = ExternalResStr.Resolve("Search");
				}
			}
			this.Cursor = Cursors.Default;
		}

		#region IServiceDiscovered Members

		private delegate void BroadcastDiscoveredDelegate(ServiceLocator.HostResponse hostResponse);

		public void ServiceDiscovered(ServiceLocator.HostResponse hostResponse)
		{
			// Callbacks can arrive off the UI thread. BeginInvoke queues the same call onto the UI
			// thread without waiting, and this invocation returns.
			if (this.InvokeRequired)
			{
				this.BeginInvoke(
					new BroadcastDiscoveredDelegate(ServiceDiscovered),
					new object[] { hostResponse }
					);
				return;
			}

			// Default row: port 9120, standalone mode and red text. These values are replaced only
			// for servers that report a MinimumClientVersion of at least 6030000.
			string[] items = new string[]
				{
					hostResponse.EndpointProperties["HostName"] as string,
					hostResponse.IPAddress.ToString(),
					"9120",
					hostResponse.EndpointProperties["Version"] as string,
					ExternalResStr.Resolve("MS_Standalone"),
				};

			Color textColor = Color.Red;

			// A missing key or failed cast in this block is swallowed. The row keeps red text and
			// any items already filled before the failure.
			if (hostResponse.EndpointProperties["MinimumClientVersion"] != null &&
				(int)hostResponse.EndpointProperties["MinimumClientVersion"] >= 6030000)
			{
				try
				{
					// The unicast port is preferred unless bLimitPortNr is set.
					if (!bLimitPortNr && hostResponse.EndpointProperties.Contains("MS_UnicastPortNr"))
						items[2] = ((int)hostResponse.EndpointProperties["MS_UnicastPortNr"]).ToString();
					else
						items[2] = ((int)hostResponse.EndpointProperties["MS_PortNr"]).ToString();

					int mode = (int)hostResponse.EndpointProperties["MS_Mode"];
					if (mode == 2) items[4] = ExternalResStr.Resolve("MS_Slave");
					else if (mode == 3) items[4] = ExternalResStr.Resolve("MS_SlaveWithoutMaster");
					else if (mode == 1) items[4] = ExternalResStr.Resolve("MS_Master");
					else items[4] = ExternalResStr.Resolve("MS_Standalone");
					// Green when the reported mode equals MasterMode as an int, otherwise dark
					// orange.
					textColor = (mode == (int)this.MasterMode) ? Color.Green : Color.DarkOrange;
				}
				catch (Exception)
				{
				}
			}


			DataGridViewRow r = grid.Rows[grid.Rows.Add(items)];
			r.DefaultCellStyle.ForeColor = textColor;
			r.Tag = hostResponse;
		}

		#endregion


		/// <summary>
		/// Works as a one-shot: it disables itself and, if a search is still running, stops it
		/// through the toggle.
		/// </summary>
		private void timerBroadcastSearchTrick(object sender, EventArgs e)
		{
			this.timerBroadcastSearch.Enabled = false;

			if (this.hostSearch != null)
				btSearch_Click(this, EventArgs.Empty);

			this.timerBroadcastSearch.Interval = 5000;
		}


		/// <summary>
		/// Matching ignores case. For example, rows "A", "a" and "B" give "A" a count of 2, which
		/// returns true.
		/// </summary>
		private bool HasDuplicateName(string name)
		{
			int cnt = 0;
			foreach (DataGridViewRow r in grid.Rows)
			{
				if (string.Compare(r.Cells[0].Value.ToString(), name, true) == 0)
					cnt++;
			}
			return cnt > 1;

		}



		/// <summary>
		/// Examines only the first row whose name or IP matches the address text, ignoring case.
		/// Returns true when that row is dark orange and its MS_Mode is not 2. Returns false when
		/// no row matches.
		/// </summary>
		public bool IsSecondSlave()
		{
			string addr = this.tbAddress.Text;
			DataGridViewRow r;
			foreach (DataGridViewRow row in grid.Rows)
			{
				if (string.Compare(addr, row.Cells[0].Value.ToString(), true) == 0
					|| string.Compare(addr, row.Cells[1].Value.ToString(), true) == 0)
				{
					r = row;
					ServiceLocator.HostResponse resp = r.Tag as ServiceLocator.HostResponse;
					if (resp != null && r.DefaultCellStyle.ForeColor == Color.DarkOrange
						&& resp.EndpointProperties.Contains("MS_Mode"))
					{
						return ((int)resp.EndpointProperties["MS_Mode"] != 2);
					}
					else
						break;
				}
			}
			return false;
		}

	}
}
