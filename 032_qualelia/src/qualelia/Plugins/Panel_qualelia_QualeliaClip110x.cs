using System.ComponentModel;
using System.Windows.Forms;
using cytaRio.Shared.Gui.Controls; // Resources
using DevExpress.XtraGrid.Views.Grid; // GridView
using DevExpress.XtraGrid.Columns; // GridColumn
using Crownwood.DotNetMagic.Controls; // TabPage
using cytaRio.Shared.Inspectra; // InspectraProfileBase
using qualelia.Data; // IStorage, StorageType
using System.Drawing;
using qualelia.Utility;
using qualelia.IoConfiguration; // SignalTreeImageList
using qualelia.Logging;

namespace qualelia.Plugins
{
    internal class Panel_qualelia_QualeliaClip110x : iomaqj
	{
        public Panel_qualelia_QualeliaClip110x()
		{
			InitializeComponent();
            // Set before any object is supplied, so the base panel is already in this mode when
            // iomax runs.
            iomjf = true;
            iomja.Visible = false;
        }

		#region Component Designer generated code

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.iomcv.SuspendLayout();
            this.SuspendLayout();
            // 
            // Panel_qualelia_QualeliaClip110x
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.BackColor = System.Drawing.SystemColors.Control;
            this.iomcv.ResumeLayout(false);
            this.ResumeLayout(false);

		}

        // hook added functionality
        protected override void iouc(object sender, LinkLabelLinkClickedEventArgs e)
        {
            base.iouc(sender, e);        // forward the event to base
            // The base handler runs first; iomcz must be an iocjf, because its result is used
            // without a null check.
            iocjf iif = iomcz as iocjf;
            this.ioma(iomaqh.iomd, (iocags)iif.ioca);
        }

        protected override void iomae(object s, PropertyValueChangedEventArgs e)
        {            
            base.iomae(s, e);
        }

        protected override void ioud(object s, InspectraProfileBase profile, InspectraProfileBase diagnosedProfile, int overruleEvent = -1)
        {
            base.ioud(s, profile, diagnosedProfile, overruleEvent);
        }

        public override void iomax(object objectinfo, object eventInfo)
        // called by the IoManager to supply and refresh this panel with an Io object
        {

			iocjf iif = objectinfo as iocjf;
			if (iif != null)
			{
                iocjn nc = iif;
                // Holding Shift while the panel is refreshed sets iocdh on the supplied interface
                // before the base class loads it.
                nc.iocdh = ((Keys)Control.ModifierKeys & Keys.Shift) == Keys.Shift;
			}

			// Must follow the flag assignment so the base class sees the updated value.
			base.iomax(objectinfo, eventInfo);
        }
        #endregion
    }

}
