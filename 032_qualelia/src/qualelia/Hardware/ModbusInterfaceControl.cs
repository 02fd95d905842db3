/*
 * Edits the Modbus options of a board object on top of the shared board panel. SetObjectInfo lets
 * the base class run first and then copies the ModbusCifXData flags into the check boxes and radio
 * buttons; GetObjectInfo copies them back after its own base call. Float swapping is only offered
 * when the net option is chosen, and the ignore-sequence box also toggles the base's state label
 * and notifies bIgSeqProp.
 */
namespace qualelia.Hardware
{
	using qualelia.Hardware.ModbusCifX;
	using qualelia.Controls;
	using qualelia.Data;
	using qualelia.Utility;
	using System;
	using System.Collections.Generic;
    using System.Windows.Forms;

	internal class ModbusInterfaceControl : BaseProfibusBoardIntfControl
	{
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.CheckBox ckIgnoreSequence;
		private System.Windows.Forms.CheckBox ckSwapFloat;
		private System.Windows.Forms.RadioButton rbUseNet;
		private System.Windows.Forms.RadioButton rbDontUseNet;
		private System.Windows.Forms.CheckBox ckSwapDig;
		private System.Windows.Forms.CheckBox ckSendResponse;

		public ModbusInterfaceControl()
		{
			InitializeComponent();
			// Places slaveStatus 4 pixels below gbProps and fills the rest of the height, less a
			// 4-pixel margin. With Height 400 and gbProps.Bottom 150, it gets top 154 and height
			// 242.
			slaveStatus.SetBounds(slaveStatus.Left, gbProps.Bottom + 4, slaveStatus.Width, Height - gbProps.Bottom - 4 - 4);
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ModbusInterfaceControl));
			this.ckIgnoreSequence = new System.Windows.Forms.CheckBox();
			this.ckSwapFloat = new System.Windows.Forms.CheckBox();
			this.rbUseNet = new System.Windows.Forms.RadioButton();
			this.rbDontUseNet = new System.Windows.Forms.RadioButton();
			this.ckSwapDig = new System.Windows.Forms.CheckBox();
			this.ckSendResponse = new System.Windows.Forms.CheckBox();	
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboBox1)).BeginInit();
			this.gbProps.SuspendLayout();
			this.SuspendLayout();
			// 
			// persistentRepository1
			// 
			this.persistentRepository1.Items.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {this.repositoryItemComboBox1});
			// 
			// repositoryItemComboBox1
			// 
			this.repositoryItemComboBox1.AllowFocused = false;
			this.repositoryItemComboBox1.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
			// 
			// gbProps
			// 
			this.gbProps.Controls.Add(this.ckIgnoreSequence);
			this.gbProps.Controls.Add(this.ckSwapFloat);
			this.gbProps.Controls.Add(this.rbUseNet);
			this.gbProps.Controls.Add(this.rbDontUseNet);
			this.gbProps.Controls.Add(this.ckSwapDig);
			this.gbProps.Controls.Add(this.ckSendResponse);
			resources.ApplyResources(this.gbProps, "gbProps");
			this.gbProps.Controls.SetChildIndex(this.btResetStats, 0);
			this.gbProps.Controls.SetChildIndex(this.ckSendResponse, 0);
			this.gbProps.Controls.SetChildIndex(this.ckSwapDig, 0);
			this.gbProps.Controls.SetChildIndex(this.rbDontUseNet, 0);
			this.gbProps.Controls.SetChildIndex(this.rbUseNet, 0);
			this.gbProps.Controls.SetChildIndex(this.ckSwapFloat, 0);
			this.gbProps.Controls.SetChildIndex(this.ckIgnoreSequence, 0);
			// 
			// btResetStats
			// 
			resources.ApplyResources(this.btResetStats, "btResetStats");
			// 
			// ckIgnoreSequence
			// 
			resources.ApplyResources(this.ckIgnoreSequence, "ckIgnoreSequence");
			this.ckIgnoreSequence.Name = "ckIgnoreSequence";
			this.toolTip.SetSuperTip(this.ckIgnoreSequence, ((DevExpress.Utils.SuperToolTip)(resources.GetObject("ckIgnoreSequence.SuperTip"))));
			this.ckIgnoreSequence.CheckedChanged += new System.EventHandler(this.ckIgnoreSequence_CheckedChanged);
			// 
			// ckSwapFloat
			// 
			resources.ApplyResources(this.ckSwapFloat, "ckSwapFloat");
			this.ckSwapFloat.Name = "ckSwapFloat";
			this.toolTip.SetSuperTip(this.ckSwapFloat, ((DevExpress.Utils.SuperToolTip)(resources.GetObject("ckSwapFloat.SuperTip"))));
			// 
			// rbUseNet
			// 
			resources.ApplyResources(this.rbUseNet, "rbUseNet");
			this.rbUseNet.Name = "rbUseNet";
			this.toolTip.SetSuperTip(this.rbUseNet, ((DevExpress.Utils.SuperToolTip)(resources.GetObject("rbUseNet.SuperTip"))));
			this.rbUseNet.CheckedChanged += new System.EventHandler(this.rbUseNet_CheckedChanged);
			// 
			// rbDontUseNet
			// 
			resources.ApplyResources(this.rbDontUseNet, "rbDontUseNet");
			this.rbDontUseNet.Name = "rbDontUseNet";
			this.toolTip.SetSuperTip(this.rbDontUseNet, ((DevExpress.Utils.SuperToolTip)(resources.GetObject("rbDontUseNet.SuperTip"))));
			// 
			// ckSwapDig
			// 
			resources.ApplyResources(this.ckSwapDig, "ckSwapDig");
			this.ckSwapDig.Name = "ckSwapDig";
			this.toolTip.SetSuperTip(this.ckSwapDig, ((DevExpress.Utils.SuperToolTip)(resources.GetObject("ckSwapDig.SuperTip"))));
			// 
			// ckSendResponse
			// 
			resources.ApplyResources(this.ckSendResponse, "ckSendResponse");
			this.ckSendResponse.Name = "ckSendResponse";
			this.toolTip.SetSuperTip(this.ckSendResponse, ((DevExpress.Utils.SuperToolTip)(resources.GetObject("ckSendResponse.SuperTip"))));
			// 
			// ModbusInterfaceControl
			// 
			resources.ApplyResources(this, "$this");
			this.Name = "ModbusInterfaceControl";
			this.toolTip.SetSuperTip(this, ((DevExpress.Utils.SuperToolTip)(resources.GetObject("$this.SuperTip"))));
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboBox1)).EndInit();
			this.gbProps.ResumeLayout(false);
			this.gbProps.PerformLayout();
			this.ResumeLayout(false);

		}

		public override void SetObjectInfo(object obj, object objConfig)
		{
			base.SetObjectInfo (obj, objConfig);

			// m_obj must be a ModbusCifXData at this point; otherwise the as-cast yields null and
			// the next line throws.
			ModbusCifXData myObj = this.m_obj as ModbusCifXData;

			rbUseNet.Checked = myObj.useNet;
			rbDontUseNet.Checked = !myObj.useNet;

			ckSendResponse.Checked = myObj.sendResponse;

			ckSwapDig.Checked = myObj.swapDig;
			
			// When the net option is off, swapFloat is shown unchecked whatever is stored.
			ckSwapFloat.Enabled = rbUseNet.Checked;
			if (!ckSwapFloat.Enabled)
				ckSwapFloat.Checked = false;
			else
				ckSwapFloat.Checked = myObj.swapFloat;

			// If this changes the check state, it fires ckIgnoreSequence_CheckedChanged, which
			// updates lblState and bIgnoreSeq to match.
			ckIgnoreSequence.Checked = myObj.bIgnoreSequence;
		}

		public override void GetObjectInfo()
		{
			base.GetObjectInfo ();

			ModbusCifXData myObj = this.m_obj as ModbusCifXData;
			myObj.useNet = rbUseNet.Checked;
			myObj.sendResponse = ckSendResponse.Checked;
			myObj.swapDig = ckSwapDig.Checked;
			// The same rule as on load: an unchecked net option always stores swapFloat as false.
			myObj.swapFloat = ckSwapFloat.Enabled && ckSwapFloat.Checked;
			myObj.bIgnoreSequence = ckIgnoreSequence.Checked;
		}

		private void rbUseNet_CheckedChanged(object sender, System.EventArgs e)
		{
			// Only the enabled state changes here, and a stale check may stay; GetObjectInfo masks
			// it with Enabled.
			ckSwapFloat.Enabled = rbUseNet.Checked;
		}

		private void ckIgnoreSequence_CheckedChanged(object sender, System.EventArgs e)
		{
			// The state label is hidden while the sequence is ignored. bIgSeqProp is notified only
			// if it has been set.
			this.lblState.Visible = !ckIgnoreSequence.Checked;
			bIgnoreSeq = ckIgnoreSequence.Checked;
			if (bIgSeqProp != null)
				bIgSeqProp.IgnoreSequenceChanged();
		}
	}
}
