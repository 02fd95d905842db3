namespace cytaRio
{
    partial class HDEventsCtrl2
    {
        private System.ComponentModel.IContainer components = null;

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(HDEventsCtrl2));
            this.ctlEvent = new global::qualelia.HD.Client.Dialogs.ControlEventConfig();
            this.SuspendLayout();
            // 
            // ctrlEvent
            // 
            this.ctlEvent.AllowDrop = true;
            resources.ApplyResources(this.ctlEvent, "ctrlEvent");
            this.ctlEvent.Name = "ctrlEvent";
            // 
            // HDEventsCtrl2
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.ctlEvent);
            this.Name = "HDEventsCtrl2";
            this.ResumeLayout(false);
        }

        private global::qualelia.HD.Client.Dialogs.ControlEventConfig ctlEvent;
    }
}
