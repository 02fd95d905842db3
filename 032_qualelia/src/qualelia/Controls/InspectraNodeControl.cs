/*
 * Edits the iocg name of a single iocix node through one text box. The node comes from SetNode, or
 * from the iomid entry iomax, which also fills the box. The name is written back on iomay, on
 * every text change and on validation; the last two also pass the node to iomjp.ape.iomba.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using qualelia;
using qualelia.Utility;
using qualelia.Plugins;
using qualelia.Data;
using qualelia.Processing;
using qualelia.Controls;
using qualelia.Data.Serializing;
using DevExpress.XtraEditors;
using System.Xml.Serialization;
using qualelia.Client;

using qualelia.IoConfiguration;
using cytaRio.Shared.Gui.Inspectra.PropertyGrid;
using cytaRio.Shared.Inspectra;
using cytaRio.Shared;
using cytaRio.Shared.Gui.Inspectra.Controls;
using cytaRio.Shared.Gui.Controls;
using qualelia.Managers;

namespace qualelia.Controls
{
   public class InspectraNodeControl : UserControl, iomid
	{
      private  iocix  node;

      #region controls

      private  System.ComponentModel.IContainer components    = null;
      private  Label      labelName;
      private  TextBox    textBoxName;
      #endregion

      public InspectraNodeControl()
		{
         InitializeComponent();
		}

      public  void  SetNode(iocix  value)
      {
         node = value;
      }

		public void InitControl()
		{
			// SetNode must come first, since node is read directly. Assigning Text raises
			// TextChanged when the value differs, so ApplyName runs and writes the same name back.
			textBoxName.Text = node.iocg;
		}

		public void TransferValues()
		{
         node.iocg = textBoxName.Text;
		}

		void iomid.iomax(object data, object context)
		{
			SetNode(data as iocix);
			InitControl();
		}

		void iomid.iomay()
		{
			TransferValues();
		}

		public void OnControlUpdate(object sender, object e)
		{
			textBoxName.Text = node.iocg;
		}

		private void OnNameValidated(object sender, System.EventArgs e)
		{
			ApplyName();
		}

		private void ApplyName()
		{
			node.iocg = textBoxName.Text;
			// Runs on each keystroke as well as on validation, so the node and iomba see every
			// intermediate name.
			iomjp.ape.iomba(node);
		}

		private void OnNameTextChanged(object sender, System.EventArgs e)
		{
			ApplyName();
      }

      /// <summary> 
      /// Clean up any resources being used.
      /// </summary>
      protected override void Dispose(bool disposing)
      {
         if (disposing && components != null)
         {
            components.Dispose();
         }
         base.Dispose(disposing);
      }


      #region Component Designer generated code
      /// <summary> 
      /// Required method for Designer support - do not modify 
      /// the contents of this method with the code editor.
      /// </summary>
      private void InitializeComponent()
      {
         System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(InspectraNodeControl));
         this.labelName = new System.Windows.Forms.Label();
         this.textBoxName = new System.Windows.Forms.TextBox();
         this.SuspendLayout();
         // 
         // labelName
         // 
         resources.ApplyResources(this.labelName, "labelName");
         this.labelName.Name = "labelName";
         // 
         // textBoxName
         // 
         resources.ApplyResources(this.textBoxName, "textBoxName");
         this.textBoxName.Name = "textBoxName";
         this.textBoxName.TextChanged += new System.EventHandler(this.OnNameTextChanged);
         this.textBoxName.Validated += new System.EventHandler(this.OnNameValidated);
         // 
         // InspectraNodeControl
         // 
         resources.ApplyResources(this, "$this");
         this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
         this.Controls.Add(this.textBoxName);
         this.Controls.Add(this.labelName);
         this.Name = "InspectraNodeControl";
         this.ResumeLayout(false);
         this.PerformLayout();

      }
      #endregion
   }
}
