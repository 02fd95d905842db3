/*
 * A connection-settings panel edits the `CIec61850ConnectionConfig` held by an `iocacx`.
 * `ioma(iocalv)` copies its fields into the controls, `iomb` writes them back unless the module is
 * read-only, and `ioma(bool)` toggles editing. The network adapter list is fetched lazily through
 * a diagnose provider and mapped by index between display names and `NdisNames`. The Test button
 * saves the fields, then starts a diagnose command with a `TestCallback`. That callback's `Report`
 * and `Finished` marshal onto the UI thread to append status lines and to restore the cursors and
 * the button.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using qualelia.IoConfiguration;
using qualelia.Utility;
using qualelia.View.Utility;

namespace qualelia.Client
{
	
	internal class iomaga : UserControl
	{
		/// <summary>
		/// Matches `Report`'s signature so that the method can re-invoke itself through `Invoke` on
		/// the UI thread.
		/// </summary>
		private delegate void ReportHandler(qualeliaMessageType msgType, string msg, bool partialSuccess);

		/// <summary>
		/// Derives from `MarshalByRefObject`, so it can be called by reference across application
		/// domain boundaries. It forwards to the view only until `Finished` clears it.
		/// </summary>
		private class TestCallback : MarshalByRefObject, IQualeliaCallback
		{
			private iomaga view;

			private DiagCommandType commandType;

			public TestCallback(iomaga view, DiagCommandType dType)
			{
				this.view = view;
				commandType = dType;
			}

			public void Finished()
			{
				if (view != null)
				{
					view.ioma(commandType);
				}
				// Once cleared, later `Report` calls are dropped and a second `Finished` does
				// nothing.
				view = null;
			}

			public void Report(qualeliaMessageType msgType, string msg, bool partialSuccess)
			{
				if (view != null)
				{
					view.ioma(msgType, msg, partialSuccess);
				}
			}
		}

		private const DiagCommandType GetNdisAdaptersCommand = (DiagCommandType)23;

		private const DiagCommandType TestConnectionCommand = (DiagCommandType)96;

		private Container components;

		private iomaq statusView;

		private Panel pnlStatus;

		private GroupBox gbConn;

		private Button btTest;

		private Label label5;

		private Label label6;

		private NumericUpDown spPort;

		private TextBox tbAddress;

		private Label label1;

		private NumericUpDown spTimeout;

		private Label label3;

		private TextBox tbPassDummy;

		private Panel pnlAdvanced;

		private CheckBox ckAdvanced;

		private NumericUpDown spMaxObjectsToRead;

		private Label label2;

		private Label label4;

		private ComboBox cbItf;

		/// <summary>
		/// Set by `ioma(iocalv)`; `iomb` and `btTest_Click` both read its `ioca` config.
		/// </summary>
		private iocacx connModule;

		private PasswordEdit passwordEdit;

		/// <summary>
		/// Null until first loaded. The code treats `Names` (shown in `cbItf`) and `NdisNames`
		/// (stored in config) as parallel arrays with shared indexes.
		/// </summary>
		private NdisAdaptersList adapters;

		/// <summary>
		/// When true, the next `Report` call resets it and throws instead of showing the message.
		/// </summary>
		private bool abortRequested;

		/// <summary>
		/// Replaces the designer placeholder `pnlStatus` with an `iomaq` that takes its dock,
		/// location and size, then disposes the panel. The final call syncs the advanced panel and
		/// group height with the initial checkbox state.
		/// </summary>
		public iomaga()
		{
			this.InitializeComponent();
			base.Dock = DockStyle.Fill;
			statusView = new iomaq();
			statusView.Anchor = (AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right);
			statusView.Dock = pnlStatus.Dock;
			statusView.ReadOnly = true;
			statusView.BackColor = Color.White;
			statusView.Location = pnlStatus.Location;
			statusView.Size = pnlStatus.Size;
			Controls.Remove(pnlStatus);
			Controls.Add(statusView);
			statusView.BringToFront();
			pnlStatus.Dispose();
			passwordEdit = PasswordEdit.ReplaceControl(tbPassDummy);
			ckAdvanced_CheckedChanged(this, EventArgs.Empty);
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			ComponentResourceManager resources = new ComponentResourceManager(typeof(iomaga));
			pnlStatus = new Panel();
			gbConn = new GroupBox();
			label4 = new Label();
			cbItf = new ComboBox();
			pnlAdvanced = new Panel();
			spMaxObjectsToRead = new NumericUpDown();
			label2 = new Label();
			label3 = new Label();
			tbPassDummy = new TextBox();
			label5 = new Label();
			spPort = new NumericUpDown();
			ckAdvanced = new CheckBox();
			label1 = new Label();
			spTimeout = new NumericUpDown();
			btTest = new Button();
			label6 = new Label();
			tbAddress = new TextBox();
			gbConn.SuspendLayout();
			pnlAdvanced.SuspendLayout();
			((ISupportInitialize)spMaxObjectsToRead).BeginInit();
			((ISupportInitialize)spPort).BeginInit();
			((ISupportInitialize)spTimeout).BeginInit();
			SuspendLayout();
			resources.ApplyResources(pnlStatus, "pnlStatus");
			pnlStatus.Name = "pnlStatus";
			gbConn.Controls.Add(label4);
			gbConn.Controls.Add(cbItf);
			gbConn.Controls.Add(pnlAdvanced);
			gbConn.Controls.Add(ckAdvanced);
			gbConn.Controls.Add(label1);
			gbConn.Controls.Add(spTimeout);
			gbConn.Controls.Add(btTest);
			gbConn.Controls.Add(label6);
			gbConn.Controls.Add(tbAddress);
			resources.ApplyResources(gbConn, "gbConn");
			gbConn.Name = "gbConn";
			gbConn.TabStop = false;
			resources.ApplyResources(label4, "label4");
			label4.Name = "label4";
			resources.ApplyResources(cbItf, "cbItf");
			cbItf.DropDownStyle = ComboBoxStyle.DropDownList;
			cbItf.Name = "cbItf";
			pnlAdvanced.Controls.Add(spMaxObjectsToRead);
			pnlAdvanced.Controls.Add(label2);
			pnlAdvanced.Controls.Add(label3);
			pnlAdvanced.Controls.Add(tbPassDummy);
			pnlAdvanced.Controls.Add(label5);
			pnlAdvanced.Controls.Add(spPort);
			resources.ApplyResources(pnlAdvanced, "pnlAdvanced");
			pnlAdvanced.Name = "pnlAdvanced";
			resources.ApplyResources(spMaxObjectsToRead, "spMaxObjectsToRead");
			spMaxObjectsToRead.Maximum = new decimal(65535L);
			spMaxObjectsToRead.Minimum = new decimal(1L);
			spMaxObjectsToRead.Name = "spMaxObjectsToRead";
			spMaxObjectsToRead.Value = new decimal(1L);
			resources.ApplyResources(label2, "label2");
			label2.Name = "label2";
			resources.ApplyResources(label3, "label3");
			label3.Name = "label3";
			resources.ApplyResources(tbPassDummy, "tbPassDummy");
			tbPassDummy.Name = "tbPassDummy";
			tbPassDummy.UseSystemPasswordChar = true;
			resources.ApplyResources(label5, "label5");
			label5.Name = "label5";
			resources.ApplyResources(spPort, "spPort");
			spPort.Maximum = new decimal(65535L);
			spPort.Name = "spPort";
			spPort.Value = new decimal(102L);
			resources.ApplyResources(ckAdvanced, "ckAdvanced");
			ckAdvanced.Name = "ckAdvanced";
			ckAdvanced.UseVisualStyleBackColor = true;
			ckAdvanced.CheckedChanged += ckAdvanced_CheckedChanged;
			resources.ApplyResources(label1, "label1");
			label1.Name = "label1";
			resources.ApplyResources(spTimeout, "spTimeout");
			spTimeout.Maximum = new decimal(300L);
			spTimeout.Minimum = new decimal(1L);
			spTimeout.Name = "spTimeout";
			spTimeout.Value = new decimal(5L);
			resources.ApplyResources(btTest, "btTest");
			btTest.Name = "btTest";
			btTest.UseVisualStyleBackColor = true;
			btTest.Click += btTest_Click;
			resources.ApplyResources(label6, "label6");
			label6.Name = "label6";
			resources.ApplyResources(tbAddress, "tbAddress");
			tbAddress.Name = "tbAddress";
			resources.ApplyResources(this, "$this");
			base.AutoScaleMode = AutoScaleMode.Font;
			Controls.Add(pnlStatus);
			Controls.Add(gbConn);
			base.Name = "Iec61850ConnControl";
			gbConn.ResumeLayout(false);
			gbConn.PerformLayout();
			pnlAdvanced.ResumeLayout(false);
			pnlAdvanced.PerformLayout();
			((ISupportInitialize)spMaxObjectsToRead).EndInit();
			((ISupportInitialize)spPort).EndInit();
			((ISupportInitialize)spTimeout).EndInit();
			ResumeLayout(false);
		}

		public void ioma(IDiagnoseProvider provider, List<DiagnoseRequest> requests, ref int serviceCount)
		{
		}

		public void ioma(object[] e)
		{
		}

		public void ioma(iocalv args)
		{
			// Compared before reassignment, so reloading the same module keeps the existing status
			// text.
			if (connModule != args)
			{
				statusView.Clear();
			}
			connModule = args as iocacx;
			CIec61850ConnectionConfig config = connModule.ioca;
			tbAddress.Text = config.IpAddress;
			NumericUpDownHelper.SetIntValue(spTimeout, config.Timeout);
			ckAdvanced.Checked = config.UseAdvancedSettings;
			NumericUpDownHelper.SetIntValue(spPort, config.PortNr);
			passwordEdit.Password = config.Password;
			NumericUpDownHelper.SetIntValue(spMaxObjectsToRead, config.MaxObjectsPerRead);
			// Adapters are queried and the combo is filled only once per control; later loads
			// reuse the list.
			if (adapters == null)
			{
				cbItf.Items.Clear();
				LoadNetworkAdapters();
				cbItf.Items.AddRange(adapters.Names);
			}
			// Defaults to index 0, so an unmatched adapter selects the first entry. Example:
			// `NdisNames` ["A","B"] with config "B" selects `Names[1]`. With an empty list, 0 < 0
			// fails and nothing is selected.
			int num = 0;
			for (int i = 0; i < adapters.NdisNames.Length; i++)
			{
				if (adapters.NdisNames[i] == config.NetworkAdapter)
				{
					num = i;
					break;
				}
			}
			if (num < adapters.Names.Length)
			{
				cbItf.SelectedIndex = num;
				cbItf.Text = adapters.Names[num];
			}
		}

		public void iomb()
		{
			// Writes nothing when no module is loaded or the module is read-only, so a read-only
			// config is never changed here.
			if (connModule == null || connModule.IsReadOnly)
			{
				return;
			}
			CIec61850ConnectionConfig config = connModule.ioca;
			config.IpAddress = tbAddress.Text;
			config.Timeout = NumericUpDownHelper.GetIntValue(spTimeout);
			config.UseAdvancedSettings = ckAdvanced.Checked;
			config.PortNr = NumericUpDownHelper.GetIntValue(spPort);
			config.Password = passwordEdit.Password;
			config.MaxObjectsPerRead = NumericUpDownHelper.GetIntValue(spMaxObjectsToRead);
			if (adapters == null)
			{
				// Without a loaded list, `NetworkAdapter` keeps its previous value.
				return;
			}
			// `SelectedIndex` is -1 when nothing is chosen; that case and any index past the list
			// store an empty adapter name.
			if (cbItf.SelectedIndex < 0 || cbItf.SelectedIndex >= adapters.NdisNames.Length)
			{
				config.NetworkAdapter = "";
			}
			else
			{
				config.NetworkAdapter = adapters.NdisNames[cbItf.SelectedIndex];
			}
		}

		public void ioma(bool ro)
		{
			tbAddress.ReadOnly = ro;
			iomjm.ioma(spTimeout, ro, 1);
			ckAdvanced.Enabled = !ro;
			iomjm.ioma(spPort, ro, 1);
			passwordEdit.ReadOnly = ro;
			iomjm.ioma(spMaxObjectsToRead, ro, 1);
			cbItf.Enabled = !ro;
			// Disabling Test too means a read-only config cannot be tested.
			btTest.Enabled = !ro;
		}

		/// <summary>
		/// Falls back to an empty `NdisAdaptersList` when there is no `IDiagnoseProvider3` or the
		/// result is not a list, so `adapters` is never null afterwards.
		/// </summary>
		private void LoadNetworkAdapters()
		{
			IDiagnoseProvider3 provider = iomjp.ape.iomhb(false) as IDiagnoseProvider3;
			if (provider == null)
			{
				adapters = new NdisAdaptersList();
				return;
			}
			adapters = provider.DoCommandEx(GetNdisAdaptersCommand, null) as NdisAdaptersList;
			if (adapters == null)
			{
				adapters = new NdisAdaptersList();
			}
		}

		/// <summary>
		/// Completion path for `TestCallback.Finished`. It re-enters on the UI thread, restores the
		/// cursors, re-enables Test and calls `iomagc.ioma.iokf(true)`. Any exception is caught, so
		/// nothing is thrown back to the caller.
		/// </summary>
		public void ioma(DiagCommandType dType)
		{
			try
			{
				if (InvokeRequired)
				{
					Invoke(new Action<DiagCommandType>(ioma), dType);
					return;
				}
				iomjp.ape.Cursor = Cursors.Default;
				statusView.Cursor = Cursors.Default;
				btTest.Enabled = true;
				iomagc.ioma.iokf(true);
			}
			catch (Exception)
			{
			}
		}

		public void ioma(qualeliaMessageType msgType, string msg, bool partialSuccess)
		{
			// This check runs on the calling thread before any marshaling, so the exception goes
			// to whoever called `Report`.
			if (abortRequested)
			{
				abortRequested = false;
				throw new Exception("Aborted by user");
			}
			if (InvokeRequired)
			{
				Invoke(new ReportHandler(ioma), msgType, msg, partialSuccess);
			}
			else
			{
				statusView.ioma(msgType, msg, partialSuccess);
			}
		}

		private void btTest_Click(object sender, EventArgs e)
		{
			// Saves the on-screen values first so the test uses them rather than the stored
			// config.
			iomb();
			btTest.Enabled = false;
			DiagCommandType diagCommandType = TestConnectionCommand;
			IQualeliaCallback callback = new TestCallback(this, diagCommandType);
			IDiagnoseProvider2 diagnoseProvider = iomjp.ape.iomhb(true) as IDiagnoseProvider2;
			if (diagnoseProvider == null)
			{
				// Without a provider, finishing immediately restores the button and cursors.
				callback.Finished();
				return;
			}
			iomjp.ape.Cursor = Cursors.WaitCursor;
			statusView.Cursor = Cursors.WaitCursor;
			statusView.Clear();
			try
			{
				CIec61850ConnectionArgs cIec61850ConnectionArgs = new CIec61850ConnectionArgs(connModule.ioca, connModule.Name, callback);
				// A false result means no completion will come through the callback, so it is
				// finished here. Otherwise Test stays disabled until the callback's `Finished`
				// runs.
				if (!diagnoseProvider.DoCommand(diagCommandType, cIec61850ConnectionArgs))
				{
					callback.Finished();
				}
			}
			catch (Exception ex)
			{
				callback.Report(qualeliaMessageType.Error, ex.Message, false);
				callback.Finished();
			}
		}

		private void ckAdvanced_CheckedChanged(object sender, EventArgs e)
		{
			bool @checked = ckAdvanced.Checked;
			pnlAdvanced.Visible = @checked;
			// Shrinks the group box to hide the panel area. Example: panel Top 120, Bottom 200
			// gives a height of 203 when checked and 120 when unchecked.
			gbConn.Height = (@checked ? (pnlAdvanced.Bottom + 3) : pnlAdvanced.Top);
		}
	}
}
