/*
 * Keeps a reference to the settings manager for a user control with no child controls; its
 * designer setup only applies resources, font scaling and a name.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace FlexibleDiagram.Settings
{
	class ControlValueAxes : UserControl
	{
		private ManagerSettings settings;
		private IContainer components=null;

		public ControlValueAxes(ManagerSettings settings)
		{
			InitializeComponent();
					
			this.settings=settings;
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
					components.Dispose();
			}
			base.Dispose( disposing );
		}
	

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ControlAxisValue));
            this.SuspendLayout();
            // 
            // ControlValueAxes
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "ControlAxisValue";
            this.ResumeLayout(false);

		}
		#endregion

	}
}
