namespace qualelia.Client.View.Plr.ViewObjects.SignalTreeControl
{
    partial class SignalTreeSettingsControl
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if(disposing && (this.components != null))
            {
                this.components.Dispose();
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SignalTreeSettingsControl));
            this.gbSignalSources = new System.Windows.Forms.GroupBox();
            this.ckHd = new System.Windows.Forms.CheckBox();
            this.ckPda = new System.Windows.Forms.CheckBox();
            this.ckEvent = new System.Windows.Forms.CheckBox();
            this.ckCamera = new System.Windows.Forms.CheckBox();
            this.ckVector = new System.Windows.Forms.CheckBox();
            this.ckTechnostring = new System.Windows.Forms.CheckBox();
            this.ckDigital = new System.Windows.Forms.CheckBox();
            this.ckAnalog = new System.Windows.Forms.CheckBox();
            this.gbSignalTypes = new System.Windows.Forms.GroupBox();
            this.gbSignalSelection = new System.Windows.Forms.GroupBox();
            this.lblDisplayMode = new System.Windows.Forms.Label();
            this.cbDisplayMode = new System.Windows.Forms.ComboBox();
            this.gbSignalSources.SuspendLayout();
            this.gbSignalTypes.SuspendLayout();
            this.gbSignalSelection.SuspendLayout();
            this.SuspendLayout();
            // 
            // gbSignalSources
            // 
            resources.ApplyResources(this.gbSignalSources, "gbSignalSources");
            this.gbSignalSources.Controls.Add(this.ckHd);
            this.gbSignalSources.Controls.Add(this.ckPda);
            this.gbSignalSources.Name = "gbSignalSources";
            this.gbSignalSources.TabStop = false;
            // 
            // ckHd
            // 
            resources.ApplyResources(this.ckHd, "ckHd");
            this.ckHd.Name = "ckHd";
            this.ckHd.UseVisualStyleBackColor = true;
            // 
            // ckPda
            // 
            resources.ApplyResources(this.ckPda, "ckPda");
            this.ckPda.Name = "ckPda";
            this.ckPda.UseVisualStyleBackColor = true;
            // 
            // ckEvent
            // 
            resources.ApplyResources(this.ckEvent, "ckEvent");
            this.ckEvent.Name = "ckEvent";
            this.ckEvent.UseVisualStyleBackColor = true;
            // 
            // ckCamera
            // 
            resources.ApplyResources(this.ckCamera, "ckCamera");
            this.ckCamera.Name = "ckCamera";
            this.ckCamera.UseVisualStyleBackColor = true;
            // 
            // ckVector
            // 
            resources.ApplyResources(this.ckVector, "ckVector");
            this.ckVector.Name = "ckVector";
            this.ckVector.UseVisualStyleBackColor = true;
            // 
            // ckTechnostring
            // 
            resources.ApplyResources(this.ckTechnostring, "ckTechnostring");
            this.ckTechnostring.Name = "ckTechnostring";
            this.ckTechnostring.UseVisualStyleBackColor = true;
            // 
            // ckDigital
            // 
            resources.ApplyResources(this.ckDigital, "ckDigital");
            this.ckDigital.Name = "ckDigital";
            this.ckDigital.UseVisualStyleBackColor = true;
            // 
            // ckAnalog
            // 
            resources.ApplyResources(this.ckAnalog, "ckAnalog");
            this.ckAnalog.Name = "ckAnalog";
            this.ckAnalog.UseVisualStyleBackColor = true;
            // 
            // gbSignalTypes
            // 
            resources.ApplyResources(this.gbSignalTypes, "gbSignalTypes");
            this.gbSignalTypes.Controls.Add(this.ckDigital);
            this.gbSignalTypes.Controls.Add(this.ckAnalog);
            this.gbSignalTypes.Controls.Add(this.ckEvent);
            this.gbSignalTypes.Controls.Add(this.ckTechnostring);
            this.gbSignalTypes.Controls.Add(this.ckCamera);
            this.gbSignalTypes.Controls.Add(this.ckVector);
            this.gbSignalTypes.Name = "gbSignalTypes";
            this.gbSignalTypes.TabStop = false;
            // 
            // gbSignalSelection
            // 
            resources.ApplyResources(this.gbSignalSelection, "gbSignalSelection");
            this.gbSignalSelection.Controls.Add(this.lblDisplayMode);
            this.gbSignalSelection.Controls.Add(this.cbDisplayMode);
            this.gbSignalSelection.Name = "gbSignalSelection";
            this.gbSignalSelection.TabStop = false;
            // 
            // lblDisplayMode
            // 
            resources.ApplyResources(this.lblDisplayMode, "lblDisplayMode");
            this.lblDisplayMode.Name = "lblDisplayMode";
            // 
            // cbDisplayMode
            // 
            this.cbDisplayMode.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbDisplayMode.FormattingEnabled = true;
            this.cbDisplayMode.Items.AddRange(new object[] {
            resources.GetString("cbDisplayMode.Items"),
            resources.GetString("cbDisplayMode.Items1"),
            resources.GetString("cbDisplayMode.Items2")});
            resources.ApplyResources(this.cbDisplayMode, "cbDisplayMode");
            this.cbDisplayMode.Name = "cbDisplayMode";
            // 
            // SignalTreeSettingsControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.gbSignalSelection);
            this.Controls.Add(this.gbSignalTypes);
            this.Controls.Add(this.gbSignalSources);
            this.Name = "SignalTreeSettingsControl";
            this.gbSignalSources.ResumeLayout(false);
            this.gbSignalSources.PerformLayout();
            this.gbSignalTypes.ResumeLayout(false);
            this.gbSignalTypes.PerformLayout();
            this.gbSignalSelection.ResumeLayout(false);
            this.gbSignalSelection.PerformLayout();
            this.ResumeLayout(false);

        }
        #endregion

        private System.Windows.Forms.GroupBox gbSignalSources;
        private System.Windows.Forms.CheckBox ckEvent;
        private System.Windows.Forms.CheckBox ckCamera;
        private System.Windows.Forms.CheckBox ckVector;
        private System.Windows.Forms.CheckBox ckTechnostring;
        private System.Windows.Forms.CheckBox ckDigital;
        private System.Windows.Forms.CheckBox ckAnalog;
        private System.Windows.Forms.GroupBox gbSignalTypes;
        private System.Windows.Forms.CheckBox ckHd;
        private System.Windows.Forms.CheckBox ckPda;
        private System.Windows.Forms.GroupBox gbSignalSelection;
        private System.Windows.Forms.Label lblDisplayMode;
        private System.Windows.Forms.ComboBox cbDisplayMode;
    }
}
