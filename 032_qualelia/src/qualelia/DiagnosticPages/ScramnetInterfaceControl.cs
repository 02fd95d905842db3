/*
 * Shows diagnostics for one Scramnet PCI interface: read-only PCI and ring fields, a swap-mode
 * selector and a memory panel that can read and write the board's memory. DoSetModule must run
 * first, because every later call reads the slot and swap mode from the stored PciState.
 * DiagProviderChanged fills the PCI fields, reads memory once and registers two cyclic requests,
 * raw memory and Scramnet status. DoSetDiagnoseValue then takes only results whose handle matches
 * the one returned at registration. When the panel's address or size changes, the requests are
 * cleared, the memory is read again and the requests are registered anew.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Text;
using qualelia.Driver;
using qualelia.Client;
using qualelia.Manager;
using qualelia.Utility;
using qualelia.Data;

namespace qualelia.DiagnosticPages
{
	/// <summary>
	/// Diagnose-Sicht fuer das Scramnet-Interface-Module
	/// </summary>
	public partial class ScramnetInterfaceControl : UserControl, IInterfaceDiagnosePage, IDiagnosePage
	{
		#region Window Controls
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.TextBox tbNodeID;
		private System.Windows.Forms.GroupBox gbPci;
		private System.Windows.Forms.TextBox tbDevId;
		private System.Windows.Forms.Label label9;
		private System.Windows.Forms.TextBox tbMemLength;
		private System.Windows.Forms.Label label7;
		private System.Windows.Forms.TextBox tbIOLength;
		private System.Windows.Forms.Label label8;
		private System.Windows.Forms.TextBox tbMemAddr;
		private System.Windows.Forms.Label label6;
		private System.Windows.Forms.TextBox tbIOAddr;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.TextBox tbVendor;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.TextBox tbBusNr;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.TextBox tbSlotNr;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.TextBox tbNumberOfNodes;
		private System.Windows.Forms.Label label10;
		private System.Windows.Forms.TextBox tbLifeCounter;
		private System.Windows.Forms.Label label11;
		private System.Windows.Forms.TextBox tbErrorIndicators;
		private System.Windows.Forms.Label label12;
		private System.Windows.Forms.ComboBox cbSwapMode;
		private System.Windows.Forms.Label label13;

		#endregion //Windows Controls

		#region Privates

		/// <summary>
		/// Created in CreateMemoryPanel rather than the designer; its size and position are set in
		/// OnLoad.
		/// </summary>
		private MemoryPanel panelMemory;
		private System.ComponentModel.Container components = null;
		private PciState state;
		/// <summary>
		/// Handle of the active cyclic request; -1 means none is active, so every incoming result
		/// is dropped.
		/// </summary>
		private int                 diagRequestID  = -1;
		private byte[]              diagBuffer     = new byte[1024];
		/// <summary>
		/// Starts with one null entry, which keeps panelMemoryUpdateValuesHandler idle until
		/// DiagProviderChanged has built the real two-entry array.
		/// </summary>
		private qualelia.DiagnoseRequest[] requests         = new qualelia.DiagnoseRequest[1];
		#endregion //Privates

		#region Constructor
		public ScramnetInterfaceControl()
		{
			InitializeComponent();
			CreateMemoryPanel();

			// initialisieren
			cbSwapMode.SelectedIndexChanged += new EventHandler(ChangeSwap);
		}

		/// <summary>
		/// Bereinigt alle verwendeten Ressourcen.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ScramnetInterfaceControl));
			this.label1 = new System.Windows.Forms.Label();
			this.tbNodeID = new System.Windows.Forms.TextBox();
			this.gbPci = new System.Windows.Forms.GroupBox();
			this.tbDevId = new System.Windows.Forms.TextBox();
			this.label9 = new System.Windows.Forms.Label();
			this.tbMemLength = new System.Windows.Forms.TextBox();
			this.label7 = new System.Windows.Forms.Label();
			this.tbIOLength = new System.Windows.Forms.TextBox();
			this.label8 = new System.Windows.Forms.Label();
			this.tbMemAddr = new System.Windows.Forms.TextBox();
			this.label6 = new System.Windows.Forms.Label();
			this.tbIOAddr = new System.Windows.Forms.TextBox();
			this.label5 = new System.Windows.Forms.Label();
			this.tbVendor = new System.Windows.Forms.TextBox();
			this.label4 = new System.Windows.Forms.Label();
			this.tbBusNr = new System.Windows.Forms.TextBox();
			this.label3 = new System.Windows.Forms.Label();
			this.tbSlotNr = new System.Windows.Forms.TextBox();
			this.label2 = new System.Windows.Forms.Label();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.cbSwapMode = new System.Windows.Forms.ComboBox();
			this.label13 = new System.Windows.Forms.Label();
			this.tbNumberOfNodes = new System.Windows.Forms.TextBox();
			this.label10 = new System.Windows.Forms.Label();
			this.tbLifeCounter = new System.Windows.Forms.TextBox();
			this.label11 = new System.Windows.Forms.Label();
			this.tbErrorIndicators = new System.Windows.Forms.TextBox();
			this.label12 = new System.Windows.Forms.Label();
			this.gbPci.SuspendLayout();
			this.groupBox1.SuspendLayout();
			this.SuspendLayout();
			// 
			// label1
			// 
			resources.ApplyResources(this.label1, "label1");
			this.label1.Name = "label1";
			// 
			// tbNodeID
			// 
			this.tbNodeID.AccessibleDescription = qualelia.Client.IOManagerResources.SizeCounter;
			this.tbNodeID.AccessibleName = qualelia.Client.IOManagerResources.SizeCounter;
			resources.ApplyResources(this.tbNodeID, "tbNodeID");
			this.tbNodeID.Name = "tbNodeID";
			this.tbNodeID.ReadOnly = true;
			// 
			// gbPci
			// 
			this.gbPci.AccessibleDescription = qualelia.Client.IOManagerResources.SizeCounter;
			this.gbPci.AccessibleName = qualelia.Client.IOManagerResources.SizeCounter;
			resources.ApplyResources(this.gbPci, "gbPci");
			this.gbPci.Controls.Add(this.tbDevId);
			this.gbPci.Controls.Add(this.label9);
			this.gbPci.Controls.Add(this.tbMemLength);
			this.gbPci.Controls.Add(this.label7);
			this.gbPci.Controls.Add(this.tbIOLength);
			this.gbPci.Controls.Add(this.label8);
			this.gbPci.Controls.Add(this.tbMemAddr);
			this.gbPci.Controls.Add(this.label6);
			this.gbPci.Controls.Add(this.tbIOAddr);
			this.gbPci.Controls.Add(this.label5);
			this.gbPci.Controls.Add(this.tbVendor);
			this.gbPci.Controls.Add(this.label4);
			this.gbPci.Controls.Add(this.tbBusNr);
			this.gbPci.Controls.Add(this.label3);
			this.gbPci.Controls.Add(this.tbSlotNr);
			this.gbPci.Controls.Add(this.label2);
			this.gbPci.Name = "gbPci";
			this.gbPci.TabStop = false;
			// 
			// tbDevId
			// 
			this.tbDevId.AccessibleDescription = qualelia.Client.IOManagerResources.SizeCounter;
			this.tbDevId.AccessibleName = qualelia.Client.IOManagerResources.SizeCounter;
			resources.ApplyResources(this.tbDevId, "tbDevId");
			this.tbDevId.Name = "tbDevId";
			this.tbDevId.ReadOnly = true;
			// 
			// label9
			// 
			this.label9.AccessibleDescription = qualelia.Client.IOManagerResources.SizeCounter;
			this.label9.AccessibleName = qualelia.Client.IOManagerResources.SizeCounter;
			resources.ApplyResources(this.label9, "label9");
			this.label9.Name = "label9";
			// 
			// tbMemLength
			// 
			this.tbMemLength.AccessibleDescription = qualelia.Client.IOManagerResources.SizeCounter;
			this.tbMemLength.AccessibleName = qualelia.Client.IOManagerResources.SizeCounter;
			resources.ApplyResources(this.tbMemLength, "tbMemLength");
			this.tbMemLength.Name = "tbMemLength";
			this.tbMemLength.ReadOnly = true;
			// 
			// label7
			// 
			this.label7.AccessibleDescription = qualelia.Client.IOManagerResources.SizeCounter;
			this.label7.AccessibleName = qualelia.Client.IOManagerResources.SizeCounter;
			resources.ApplyResources(this.label7, "label7");
			this.label7.Name = "label7";
			// 
			// tbIOLength
			// 
			this.tbIOLength.AccessibleDescription = qualelia.Client.IOManagerResources.SizeCounter;
			this.tbIOLength.AccessibleName = qualelia.Client.IOManagerResources.SizeCounter;
			resources.ApplyResources(this.tbIOLength, "tbIOLength");
			this.tbIOLength.Name = "tbIOLength";
			this.tbIOLength.ReadOnly = true;
			// 
			// label8
			// 
			this.label8.AccessibleDescription = qualelia.Client.IOManagerResources.SizeCounter;
			this.label8.AccessibleName = qualelia.Client.IOManagerResources.SizeCounter;
			resources.ApplyResources(this.label8, "label8");
			this.label8.Name = "label8";
			// 
			// tbMemAddr
			// 
			this.tbMemAddr.AccessibleDescription = qualelia.Client.IOManagerResources.SizeCounter;
			this.tbMemAddr.AccessibleName = qualelia.Client.IOManagerResources.SizeCounter;
			resources.ApplyResources(this.tbMemAddr, "tbMemAddr");
			this.tbMemAddr.Name = "tbMemAddr";
			this.tbMemAddr.ReadOnly = true;
			// 
			// label6
			// 
			this.label6.AccessibleDescription = qualelia.Client.IOManagerResources.SizeCounter;
			this.label6.AccessibleName = qualelia.Client.IOManagerResources.SizeCounter;
			resources.ApplyResources(this.label6, "label6");
			this.label6.Name = "label6";
			// 
			// tbIOAddr
			// 
			this.tbIOAddr.AccessibleDescription = qualelia.Client.IOManagerResources.SizeCounter;
			this.tbIOAddr.AccessibleName = qualelia.Client.IOManagerResources.SizeCounter;
			resources.ApplyResources(this.tbIOAddr, "tbIOAddr");
			this.tbIOAddr.Name = "tbIOAddr";
			this.tbIOAddr.ReadOnly = true;
			// 
			// label5
			// 
			this.label5.AccessibleDescription = qualelia.Client.IOManagerResources.SizeCounter;
			this.label5.AccessibleName = qualelia.Client.IOManagerResources.SizeCounter;
			resources.ApplyResources(this.label5, "label5");
			this.label5.Name = "label5";
			// 
			// tbVendor
			// 
			this.tbVendor.AccessibleDescription = qualelia.Client.IOManagerResources.SizeCounter;
			this.tbVendor.AccessibleName = qualelia.Client.IOManagerResources.SizeCounter;
			resources.ApplyResources(this.tbVendor, "tbVendor");
			this.tbVendor.Name = "tbVendor";
			this.tbVendor.ReadOnly = true;
			// 
			// label4
			// 
			this.label4.AccessibleDescription = qualelia.Client.IOManagerResources.SizeCounter;
			this.label4.AccessibleName = qualelia.Client.IOManagerResources.SizeCounter;
			resources.ApplyResources(this.label4, "label4");
			this.label4.Name = "label4";
			// 
			// tbBusNr
			// 
			this.tbBusNr.AccessibleDescription = qualelia.Client.IOManagerResources.SizeCounter;
			this.tbBusNr.AccessibleName = qualelia.Client.IOManagerResources.SizeCounter;
			resources.ApplyResources(this.tbBusNr, "tbBusNr");
			this.tbBusNr.Name = "tbBusNr";
			this.tbBusNr.ReadOnly = true;
			// 
			// label3
			// 
			this.label3.AccessibleDescription = qualelia.Client.IOManagerResources.SizeCounter;
			this.label3.AccessibleName = qualelia.Client.IOManagerResources.SizeCounter;
			resources.ApplyResources(this.label3, "label3");
			this.label3.Name = "label3";
			// 
			// tbSlotNr
			// 
			this.tbSlotNr.AccessibleDescription = qualelia.Client.IOManagerResources.SizeCounter;
			this.tbSlotNr.AccessibleName = qualelia.Client.IOManagerResources.SizeCounter;
			resources.ApplyResources(this.tbSlotNr, "tbSlotNr");
			this.tbSlotNr.Name = "tbSlotNr";
			this.tbSlotNr.ReadOnly = true;
			// 
			// label2
			// 
			this.label2.AccessibleDescription = qualelia.Client.IOManagerResources.SizeCounter;
			this.label2.AccessibleName = qualelia.Client.IOManagerResources.SizeCounter;
			resources.ApplyResources(this.label2, "label2");
			this.label2.Name = "label2";
			// 
			// groupBox1
			// 
			this.groupBox1.AccessibleDescription = qualelia.Client.IOManagerResources.SizeCounter;
			this.groupBox1.AccessibleName = qualelia.Client.IOManagerResources.SizeCounter;
			resources.ApplyResources(this.groupBox1, "groupBox1");
			this.groupBox1.Controls.Add(this.cbSwapMode);
			this.groupBox1.Controls.Add(this.label13);
			this.groupBox1.Controls.Add(this.label1);
			this.groupBox1.Controls.Add(this.tbNodeID);
			this.groupBox1.Controls.Add(this.tbNumberOfNodes);
			this.groupBox1.Controls.Add(this.label10);
			this.groupBox1.Controls.Add(this.tbLifeCounter);
			this.groupBox1.Controls.Add(this.label11);
			this.groupBox1.Controls.Add(this.tbErrorIndicators);
			this.groupBox1.Controls.Add(this.label12);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.TabStop = false;
			// 
			// cbSwapMode
			// 
			this.cbSwapMode.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbSwapMode.Items.AddRange(new object[] {
															resources.GetString("cbSwapMode.Items"),
															resources.GetString("cbSwapMode.Items1"),
															resources.GetString("cbSwapMode.Items2")});
			resources.ApplyResources(this.cbSwapMode, "cbSwapMode");
			this.cbSwapMode.Name = "cbSwapMode";
			// 
			// label13
			// 
			resources.ApplyResources(this.label13, "label13");
			this.label13.Name = "label13";
			// 
			// tbNumberOfNodes
			// 
			resources.ApplyResources(this.tbNumberOfNodes, "tbNumberOfNodes");
			this.tbNumberOfNodes.Name = "tbNumberOfNodes";
			this.tbNumberOfNodes.ReadOnly = true;
			// 
			// label10
			// 
			resources.ApplyResources(this.label10, "label10");
			this.label10.Name = "label10";
			// 
			// tbLifeCounter
			// 
			resources.ApplyResources(this.tbLifeCounter, "tbLifeCounter");
			this.tbLifeCounter.Name = "tbLifeCounter";
			this.tbLifeCounter.ReadOnly = true;
			// 
			// label11
			// 
			resources.ApplyResources(this.label11, "label11");
			this.label11.Name = "label11";
			// 
			// tbErrorIndicators
			// 
			resources.ApplyResources(this.tbErrorIndicators, "tbErrorIndicators");
			this.tbErrorIndicators.Name = "tbErrorIndicators";
			this.tbErrorIndicators.ReadOnly = true;
			// 
			// label12
			// 
			resources.ApplyResources(this.label12, "label12");
			this.label12.Name = "label12";
			// 
			// ScramnetInterfaceControl
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.gbPci);
			this.Controls.Add(this.groupBox1);
			this.Name = "ScramnetInterfaceControl";
			this.gbPci.ResumeLayout(false);
			this.gbPci.PerformLayout();
			this.groupBox1.ResumeLayout(false);
			this.groupBox1.PerformLayout();
			this.ResumeLayout(false);

		}
		#endregion //Constructor

		#region Overrides
		override protected void OnLoad(EventArgs e)
		{
			base.OnLoad (e);
			// Fills the space under the PCI group with a 3-pixel margin on each side. For example,
			// Height 400 and gbPci.Bottom 150 give 400 - 3 - 150 - 3 = 244.
			panelMemory.Height = this.Height - 3 - gbPci.Bottom - 3;
			// Centres the panel horizontally. Width 600 and panel width 300 give x = 300 - 150 =
			// 150, with y five pixels below the group.
			panelMemory.Location = new System.Drawing.Point(this.Width/2 - panelMemory.Width/2 ,gbPci.Bottom+5);

		}
		#endregion //Overrides

		#region Interface methods

		public void ChangeSwap()
		{
			state.SwapMode = cbSwapMode.SelectedIndex;
			panelMemory.RefreshAll();
		}

		public void DoSetModule(object module, object gs)
		{
			PciState newState = module as PciState;
			// The check compares references, so passing the same PciState object again changes
			// nothing.
			if (newState == state)
				return;

			state = newState;

			// state is stored before this line, so the SelectedIndexChanged handler sees equal
			// values and does not write the swap mode back to the configuration.
			cbSwapMode.SelectedIndex = state.SwapMode;

			// Editing is allowed only when the user's rights include the SetNewIoConfig bit.
			cbSwapMode.Enabled = ((IOManager.ActiveIOManager.UserRights & PdaServerRightsFlag.SetNewIoConfig) != 0);

			tbBusNr.Text = state.BusNr.ToString();
			tbSlotNr.Text = state.DeviceNumber.ToString();
		}

		/// <summary>
		/// Use IDiagnoseProvider from server via Common .NET-interface to get values.
		/// </summary>
		/// <param name="provider">Interface pointer to IDiagnose - .NET interface.</param>
		public void DiagProviderChanged(IDiagnoseProvider provider)
		{
			try
			{
				int slot = (int)state.SlotNumber;

				qualelia.Driver.PciInfo pciInfo =
					(provider as qualelia.IDiagnoseProvider3)?.DoCommandEx(DiagCommandType.GetPciInfo, slot) as qualelia.Driver.PciInfo;
				// These values overwrite the bus and slot numbers that DoSetModule took from the
				// state. If anything here throws, the fields filled so far keep their new values
				// and the rest keep their old ones.
				tbBusNr.Text =   pciInfo.BusNr.ToString();
				tbSlotNr.Text =  pciInfo.SlotNr.ToString();
				tbVendor.Text =  pciInfo.VendorName;
				// The address is shown as eight hex digits, so 0xE000 becomes "0x0000E000". The
				// device ID uses four digits.
				tbIOAddr.Text =  "0x"+pciInfo.IO_Address.ToString("X8");
				tbIOLength.Text =	"0x"+pciInfo.IO_Length.ToString("X8");
				tbMemAddr.Text = "0x"+pciInfo.Mem_Address.ToString("X8");
				tbMemLength.Text =	"0x"+pciInfo.Mem_Length.ToString("X8");
				tbDevId.Text =   "0x"+pciInfo.DeviceId.ToString("X4");

				// Diagnostisches Memory
				diagBuffer = provider.ReadMemory(slot, panelMemory.Addr, panelMemory.Size);
				if (diagBuffer != null)
					panelMemory.FillEditor(diagBuffer, panelMemory.Addr, state.SwapMode);
				else
					panelMemory.ResetBuffer(diagBuffer);

				// Results come back in this order: values[0] holds the raw memory bytes and
				// values[1] holds the Scramnet status. DoSetDiagnoseValue reads them by these
				// positions.
				requests = new qualelia.DiagnoseRequest[2];
				requests[0] = new qualelia.DiagnoseRequest();
				requests[0].RequestType = DiagnoseRequestType.RawRelMemory;
				requests[0].Id = slot;
				requests[0].Offset = panelMemory.Addr;
				requests[0].Size = panelMemory.Size;

				requests[1] = new qualelia.DiagnoseRequest();
				requests[1].RequestType = DiagnoseRequestType.ScramNetDiag;
				requests[1].Id = slot;
				requests[1].Offset = 0;

				diagRequestID = provider.SetRequests(requests, 250); // 4 Hz
			}
			catch (System.Exception)
			{
				// swallow exception: this may happen if selected interface was removed in the meantime...
			}
		}

		public void DoSetDiagnoseValue(string name, int handle, object[] values)
		{
			// Recycled request?
			if (handle != diagRequestID || values == null)  // in progress, no valid data available yet
				return;

			// The memory bytes are placed at offset 0 of the editor, and their length decides how
			// much is shown.
			if (values.Length >= 1 && values[0] != null)
			{
				byte[] val = values[0] as byte[];
				if (val != null)
					panelMemory.FillEditor(val, 0, val.Length, 0);
			}

			if (values.Length >= 2)
				SetScramnetInterfaceInfo(values[1] as qualelia.Driver.DiagScramNet);
		}
		#endregion //InterfacesMethods

		#region Private Methods
		public void SetScramnetInterfaceInfo(qualelia.Driver.DiagScramNet diagScramNet)
		{
			// A null or wrongly typed status leaves the ring fields unchanged. The error
			// indicators are shown as four hex digits.
			if (diagScramNet != null)
			{
				TBHelper.Update(tbNodeID, (int)diagScramNet.NodeId);
				TBHelper.Update(tbNumberOfNodes, (int)diagScramNet.NodeCount);
				TBHelper.UpdateHex(tbErrorIndicators, (int)diagScramNet.ErrorIndicators, 4);
				TBHelper.Update(tbLifeCounter,		diagScramNet.LifeCounter);
			}
		}

		private void CreateMemoryPanel()
		{
			panelMemory = new MemoryPanel();
			// Anchoring to the top and bottom makes the panel stretch vertically when the control
			// is resized.
			panelMemory.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom;
			panelMemory.ResetBuffer(diagBuffer);
			panelMemory.UpdateValues += new EventHandler(panelMemoryUpdateValuesHandler);
			panelMemory.WriteValues  += new WriteMemoryHandler(panelMemoryWriteValuesHandler);
			this.Controls.Add(panelMemory);
		}
		private void panelMemoryUpdateValuesHandler( System.Object sender, System.EventArgs e )
		{
			IDiagnoseProvider provider = IOManager.ActiveIOManager.GetDiagnosticsProvider(false);
			if (provider != null && requests != null && requests[0] != null)
			{
				// The ID is reset before the requests are cleared, so results still arriving for
				// the old request fail the handle check in DoSetDiagnoseValue.
				diagRequestID = -1;
				provider.ClearRequests(); // stop recycle

				int slot = (int)state.SlotNumber;

				// A synchronous read fills the editor at once, instead of waiting for the first
				// cyclic result at the new address.
				diagBuffer = provider.ReadMemory(slot, panelMemory.Addr, panelMemory.Size);
				if (diagBuffer != null)
					panelMemory.UpdateEditor(diagBuffer, 0, diagBuffer.Length, 0, panelMemory.Addr);

				// The existing request object is reused. Only its window changes, then it is
				// registered again under a new handle.
				requests[0].Offset = panelMemory.Addr;
				requests[0].Size = panelMemory.Size;

				diagRequestID = provider.SetRequests(requests, 250);
			}
		}
		private void panelMemoryWriteValuesHandler(int addr, byte[] val)
		{
			IDiagnoseProvider provider = IOManager.ActiveIOManager.GetDiagnosticsProvider(false);
			// Null or empty writes are skipped. The address goes to the provider exactly as the
			// panel supplies it.
			if (provider != null && val != null && val.Length != 0)
			{
				int slot = (int)state.SlotNumber;
				provider.WriteMemory(slot, addr, val);
			}
		}
		private void ChangeSwap(Object sender, EventArgs e)
		{
			// The local state is updated even when the combo box is disabled. In that case the new
			// value is not sent to the I/O manager.
			if (state.SwapMode != cbSwapMode.SelectedIndex)
			{
				state.SwapMode = cbSwapMode.SelectedIndex;
				if (!cbSwapMode.Enabled)
					return;

				IOManager.ActiveIOManager.SetAdvancedConfigValue(state.SlotNumber.InterfaceNr, state.SwapMode);
			}
		}
		#endregion //Private Methods
	}
}
