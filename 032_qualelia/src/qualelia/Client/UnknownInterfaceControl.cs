/*
 * Shows a single label message for IO objects that have no dedicated interface editor: Easygate
 * modules and folders each get their own resource text, and anything else gets a generic
 * unknown-interface text.
 */
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using qualelia.Utility;
using qualelia.Plugins;
using qualelia.Controls;
using qualelia.Data;
using qualelia.IoConfiguration;

namespace qualelia.Client
{
	/// <summary>
	/// Control to be used when the IO interface is unknown
	/// </summary>
	internal class UnknownInterfaceControl : System.Windows.Forms.UserControl, IIoInterfaceControl
	{
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Label lbMessage;

		public UnknownInterfaceControl()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Any other object, including null, falls through to the unknown text; owner is not used.
		/// </summary>
		public void UpdateObject(object o, object owner)
		{
			if (o is CModuleEasygate)
				lbMessage.Text = IOManagerResources.itfEasygate;
			else if (o is CModuleFolder)
				lbMessage.Text = IOManagerResources.itfFolder;
			else
				lbMessage.Text = IOManagerResources.itfUnknown;
		}
		/// <summary>
		/// The label is only set in UpdateObject, so there is nothing to stop.
		/// </summary>
		public void StopUpdate()
		{ }

		#region Dispose
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
					components.Dispose();
			}
			base.Dispose(disposing);
		}

		#endregion

		#region Component Designer generated code
		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UnknownInterfaceControl));
			this.lbMessage = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// lbMessage
			// 
            resources.ApplyResources(this.lbMessage, "lbMessage");
			this.lbMessage.Name = "lbMessage";
			// 
			// UnknownInterfaceControl
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.lbMessage);
			this.Name = "UnknownInterfaceControl";
			this.ResumeLayout(false);

		}
		#endregion

	}
}
