using System.ComponentModel;
using System.Windows.Forms;
using qualelia.Data;

namespace cytaRio.Client.iomt
{
	class iomtj : iomjl
	{
		private System.ComponentModel.IContainer components;

		public iomtj()
		{
            // Both handlers share one callback, so edits coming from either of them mark the node.
            this.iomdd.iomh += new iomcc(this.ioma);
            this.iomde.iomh += new iomcc(this.ioma);
		}

        protected void ioma(object sender, iomcd e)
        {
            // Only edits to the default value or its text form flag the signal; any other property
            // change is ignored.
            if (e.iomb != "DefaultValue" && e.iomb != "DefaultTextValue")
                return;

            iocaxm node = e.ioma as iocaxm;           
            if (node != null)
            {
                // Marks the signal's default as edited; nothing here clears the flag again.
                node.iokx = true;
            }
        }

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null) {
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
            this.components = new System.ComponentModel.Container();
            this.AutoScaleMode = AutoScaleMode.Font;
		}
		#endregion
	}
}
