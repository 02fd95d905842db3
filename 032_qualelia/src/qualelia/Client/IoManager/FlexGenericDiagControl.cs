/*
 * Extends the version panel with a second group box that shows the name and description of the
 * module's first submodule. These fields are filled after the base has applied the config and
 * started the diagnostic connection.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using qualelia.Utility;
using qualelia.IoConfiguration;

namespace qualelia.Client.IoManager
{
    class FlexGenericDiagControl : CompactModuleDiagControl
    {
        #region Constructor - Destructor

        /// <summary>
        /// Removes all this child controls
        /// </summary>
        /// <param name="disposing">true: dispose the components</param>
        protected override void Dispose(bool disposing)
        {
            // This components field belongs to this class alone, so it is released here and the
            // base then releases its own.
            if (disposing && components != null) { components.Dispose(); }
            base.Dispose(disposing);
        }

        /// <summary>
        /// standard default constructor
        /// </summary>
        public FlexGenericDiagControl()
            : this(null)
        {
        }

        /// <summary>
        /// standard constructor
        /// </summary>
        public FlexGenericDiagControl(IDiagControlParent parent)
            : base(parent)
        {
            // Runs after the base constructor has built its controls, adding groupBox1 on top of
            // them.
            InitializeComponent();
        }

        #endregion

        #region Methods

        /// <summary>
        /// Show name and description of the module
        /// </summary>
        public override void SetNewConfig(ModuleConfig cant)
        {
            base.SetNewConfig(cant);
            FlexModuleConfig pack = cant as FlexModuleConfig;
            // Module configs that are not Flex keep only the base version display.
            if(pack == null)
                return;
            
            // Only the first entry of Modules is shown.
            FlexSubModuleConfig mc = ((ModuleGroupConfig)pack).Modules[0] as FlexSubModuleConfig;

            // When that entry is not a FlexSubModuleConfig, the boxes keep whatever text they had;
            // a missing name or description shows as a question mark.
            if(mc != null)
            {
                TBHelper.Update(tbModName, mc.ModName ?? "?");
                TBHelper.Update(tbModDescr, mc.ModDescription ?? "?");
            }
        }

        #endregion

        #region Windows Forms Designer generated Methods

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FlexGenericDiagControl));
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.tbModDescr = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.tbModName = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Controls.Add(this.tbModDescr);
            this.groupBox1.Controls.Add(this.label2);
            this.groupBox1.Controls.Add(this.tbModName);
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // tbModDescr
            // 
            resources.ApplyResources(this.tbModDescr, "tbModDescr");
            this.tbModDescr.Name = "tbModDescr";
            this.tbModDescr.ReadOnly = true;
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // tbModName
            // 
            resources.ApplyResources(this.tbModName, "tbModName");
            this.tbModName.Name = "tbModName";
            this.tbModName.ReadOnly = true;
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // FlexGenericDiagControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.groupBox1);
            this.Name = "FlexGenericDiagControl";
            this.Controls.SetChildIndex(this.groupBox1, 0);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        #region Windows Forms Designer generated variables

        private System.ComponentModel.IContainer components = null;

        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.TextBox tbModDescr;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox tbModName;
        private System.Windows.Forms.Label label1;

        #endregion

    }
}
