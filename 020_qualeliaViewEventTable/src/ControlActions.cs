/*
 * An empty user control set up by designer code. InitializeComponent applies its resources and
 * font scaling, and Dispose releases the components container when one exists.
 */
using System.Windows.Forms;

namespace qualelia.View.EventTable
{
    public class ControlActions : UserControl
    {
        private System.ComponentModel.IContainer components;

        #region Designer Code
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ControlActions));
            SuspendLayout();
            resources.ApplyResources(this, "$this");
            AutoScaleMode = AutoScaleMode.Font;
            Name = "ControlActions";
            ResumeLayout(false);
        }
        #endregion

        public ControlActions()
        {
            InitializeComponent();
        }       

    }
}
