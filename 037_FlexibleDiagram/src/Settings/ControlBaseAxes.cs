/*
 * Keeps a reference to the settings manager for a user control whose designer setup only applies
 * resources, sets font auto-scaling and sets its name, with no child controls.
 */
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;



using qualelia.Processing;
using qualelia.View;



namespace FlexibleDiagram.Settings
{
	internal class ControlBaseAxes : UserControl
	{       
        private ManagerSettings settings;

		private IContainer components = null;

        public ControlBaseAxes(ManagerSettings settings)
		{
			InitializeComponent();
			
            this.settings = settings;
        }
				
		/// <summary>
		/// Disposes only the designer container, and only on explicit disposal; the settings object
		/// passed in by the caller is not disposed here.
		/// </summary>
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ControlBaseAxes));
            this.SuspendLayout();
            // 
            // ControlBaseAxes
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "ControlBaseAxes";
            this.ResumeLayout(false);

		}
		#endregion
	}
}
