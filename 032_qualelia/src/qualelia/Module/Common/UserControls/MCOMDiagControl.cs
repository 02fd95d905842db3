using System.ComponentModel;
using System.Windows.Forms;
using qualelia.IoConfiguration;
using qualelia.Module.Common;

namespace qualelia.Module.Common.UserControls
{
    /// <summary>
    /// Diagnostics view for MCOM modules. It stores its owner and item but displays nothing.
    /// </summary>
    public class MCOMDiagControl : UserControl
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;
        private MCOMModuleControl owner;
        private MCOMModuleItem item;

        public MCOMDiagControl() :
            base()
        {
            InitializeComponent();
        }

        public MCOMDiagControl(MCOMModuleControl owner)
        {
            // This call is required by the Windows.Forms Designer.
            InitializeComponent();
            this.owner = owner;
        }

        public void SetItem(CDeviceModuleItem item)
        {
            // Items that are not an MCOMModuleItem leave the field null.
            this.item = item as MCOMModuleItem;
        }


        /// <summary>
        /// This hides Control.Refresh with new, so only calls made through an MCOMDiagControl
        /// reference do nothing. Calls made through a Control reference still refresh.
        /// </summary>
        public new void Refresh()
        {
            return; // do nothing here
        }


        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Windows.Forms Designer Generated Code

    
        // <summary>
        // Required method for Designer support - do not modify
        // the contents of this method with the code editor.
        // </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MCOMDiagControl));
            this.SuspendLayout();
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "MCOMDiagControl";
            this.ResumeLayout(false);
        }
        #endregion
    }
}
