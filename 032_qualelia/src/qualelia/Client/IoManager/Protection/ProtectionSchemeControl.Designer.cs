namespace qualelia.Client.IoManager.Protection
{
  partial class ProtectionSchemeControl
  {
    private System.ComponentModel.IContainer components = null;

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
      this.components = new System.ComponentModel.Container();
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ProtectionSchemeControl));
      this.lbVersion = new System.Windows.Forms.Label();
      this.tbDongleSerialsValue = new System.Windows.Forms.TextBox();
      this.tbCopyrightValue = new System.Windows.Forms.TextBox();
      this.lbCopyright = new System.Windows.Forms.Label();
      this.lbAuthor = new System.Windows.Forms.Label();
      this.lbName = new System.Windows.Forms.Label();
      this.tbNameValue = new System.Windows.Forms.TextBox();
      this.tbAuthorValue = new System.Windows.Forms.TextBox();
      this.tbIdValue = new System.Windows.Forms.TextBox();
      this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
      this.cbCheckDongle = new System.Windows.Forms.CheckBox();
      this.tbVersionValue = new System.Windows.Forms.TextBox();
      this.lbId = new System.Windows.Forms.Label();
      this.btnAddConnectedDongle = new System.Windows.Forms.Button();
      this.SuspendLayout();
      // 
      // lbVersion
      // 
      resources.ApplyResources(this.lbVersion, "lbVersion");
      this.lbVersion.Name = "lbVersion";
      // 
      // tbDongleSerialsValue
      // 
      this.tbDongleSerialsValue.AcceptsReturn = true;
      resources.ApplyResources(this.tbDongleSerialsValue, "tbDongleSerialsValue");
      this.tbDongleSerialsValue.Name = "tbDongleSerialsValue";
      this.tbDongleSerialsValue.TextChanged += new System.EventHandler(this.tb_TextChanged);
      // 
      // tbCopyrightValue
      // 
      this.tbCopyrightValue.AcceptsReturn = true;
      resources.ApplyResources(this.tbCopyrightValue, "tbCopyrightValue");
      this.tbCopyrightValue.Name = "tbCopyrightValue";
      this.tbCopyrightValue.TextChanged += new System.EventHandler(this.tb_TextChanged);
      // 
      // lbCopyright
      // 
      resources.ApplyResources(this.lbCopyright, "lbCopyright");
      this.lbCopyright.Name = "lbCopyright";
      // 
      // lbAuthor
      // 
      resources.ApplyResources(this.lbAuthor, "lbAuthor");
      this.lbAuthor.Name = "lbAuthor";
      // 
      // lbName
      // 
      resources.ApplyResources(this.lbName, "lbName");
      this.lbName.Name = "lbName";
      // 
      // tbNameValue
      // 
      resources.ApplyResources(this.tbNameValue, "tbNameValue");
      this.tbNameValue.Name = "tbNameValue";
      this.tbNameValue.TextChanged += new System.EventHandler(this.tb_TextChanged);
      // 
      // tbAuthorValue
      // 
      resources.ApplyResources(this.tbAuthorValue, "tbAuthorValue");
      this.tbAuthorValue.Name = "tbAuthorValue";
      this.tbAuthorValue.TextChanged += new System.EventHandler(this.tb_TextChanged);
      // 
      // tbIdValue
      // 
      resources.ApplyResources(this.tbIdValue, "tbIdValue");
      this.tbIdValue.Name = "tbIdValue";
      this.tbIdValue.TabStop = false;
      // 
      // cbCheckDongle
      // 
      resources.ApplyResources(this.cbCheckDongle, "cbCheckDongle");
      this.cbCheckDongle.Name = "cbCheckDongle";
      this.cbCheckDongle.UseVisualStyleBackColor = true;
      this.cbCheckDongle.CheckedChanged += new System.EventHandler(this.cbCheckDongle_CheckedChanged);
      // 
      // tbVersionValue
      // 
      resources.ApplyResources(this.tbVersionValue, "tbVersionValue");
      this.tbVersionValue.Name = "tbVersionValue";
      this.tbVersionValue.TabStop = false;
      // 
      // lbId
      // 
      resources.ApplyResources(this.lbId, "lbId");
      this.lbId.Name = "lbId";
      // 
      // btnAddConnectedDongle
      // 
      resources.ApplyResources(this.btnAddConnectedDongle, "btnAddConnectedDongle");
      this.btnAddConnectedDongle.Name = "btnAddConnectedDongle";
      this.btnAddConnectedDongle.UseVisualStyleBackColor = true;
      this.btnAddConnectedDongle.Click += new System.EventHandler(this.btnAddConnectedDongle_Click);
      // 
      // ProtectionSchemeControl
      // 
      resources.ApplyResources(this, "$this");
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(this.btnAddConnectedDongle);
      this.Controls.Add(this.cbCheckDongle);
      this.Controls.Add(this.tbAuthorValue);
      this.Controls.Add(this.tbVersionValue);
      this.Controls.Add(this.tbIdValue);
      this.Controls.Add(this.tbNameValue);
      this.Controls.Add(this.lbId);
      this.Controls.Add(this.lbVersion);
      this.Controls.Add(this.tbDongleSerialsValue);
      this.Controls.Add(this.tbCopyrightValue);
      this.Controls.Add(this.lbCopyright);
      this.Controls.Add(this.lbAuthor);
      this.Controls.Add(this.lbName);
      this.Name = "ProtectionSchemeControl";
      this.ResumeLayout(false);
      this.PerformLayout();
    }

    private System.Windows.Forms.Label lbVersion;
    private System.Windows.Forms.TextBox tbDongleSerialsValue;
    private System.Windows.Forms.TextBox tbCopyrightValue;
    private System.Windows.Forms.Label lbCopyright;
    private System.Windows.Forms.Label lbAuthor;
    private System.Windows.Forms.Label lbName;
    private System.Windows.Forms.TextBox tbNameValue;
    private System.Windows.Forms.TextBox tbAuthorValue;
    private System.Windows.Forms.TextBox tbIdValue;
    private System.Windows.Forms.ToolTip toolTip1;
    private System.Windows.Forms.CheckBox cbCheckDongle;
    private System.Windows.Forms.TextBox tbVersionValue;
    private System.Windows.Forms.Label lbId;
    private System.Windows.Forms.Button btnAddConnectedDongle;
  }
}
