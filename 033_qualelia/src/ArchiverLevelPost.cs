/*
 * Lets the user edit the post-processing command, user and password of an
 * ArchiverFileConfiguration. iomax loads them from the ibagr passed in and records its lock state;
 * iomay writes the edits back only when unlocked; ibaby enables or disables the whole control from
 * that same lock state.
 */
using System.ComponentModel;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using qualelia.Client.Archiver;
using qualelia.Client.DevExp;
using qualelia.Client.Properties;
using qualelia.Server.Archiver;
using qualelia.Utility;
using qualelia.View.Utility;

public class ArchiverLevelPost : UserControl, ibagl, iomeg
{
	private TextBox tbPostProc;

	private Label label9;

	private Label label1;

	private Label label2;

	private Label label3;

	private Label label4;

	private Label lbInfoDummy;

	private Label label7;

	private Label label6;

	private Label label5;

	private TextBox tbPassDummy;

	private TextBox tbUser;

	private LabelWithHeader infoHelper;

	private PasswordEdit passwordEdit;

	private Container components;

	private ArchiverFileConfiguration config;

	private bool locked;

	public ArchiverLevelPost()
	{
		this.InitializeComponent();
		// The helpers are built from the designer-created placeholder controls, so this must run
		// after InitializeComponent has created them.
		this.infoHelper = LabelWithHeader.FromControl(lbInfoDummy);
		this.infoHelper.IconType = InfoIconType.Information;
		this.passwordEdit = PasswordEdit.ReplaceControl(this.tbPassDummy);
	}

	protected override void Dispose(bool disposing)
	{
		if (disposing && this.components != null)
		{
			this.components.Dispose();
		}
		base.Dispose(disposing);
	}

	private void InitializeComponent()
	{
		System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ArchiverLevelPost));
		this.tbPostProc = new System.Windows.Forms.TextBox();
		this.label9 = new System.Windows.Forms.Label();
		this.label1 = new System.Windows.Forms.Label();
		this.label2 = new System.Windows.Forms.Label();
		this.label3 = new System.Windows.Forms.Label();
		this.label4 = new System.Windows.Forms.Label();
		this.lbInfoDummy = new System.Windows.Forms.Label();
		this.label7 = new System.Windows.Forms.Label();
		this.label6 = new System.Windows.Forms.Label();
		this.label5 = new System.Windows.Forms.Label();
		this.tbPassDummy = new System.Windows.Forms.TextBox();
		this.tbUser = new System.Windows.Forms.TextBox();
		this.SuspendLayout();
		resources.ApplyResources(this.tbPostProc, "tbPostProc");
		this.tbPostProc.Name = "tbPostProc";
		resources.ApplyResources(this.label9, "label9");
		this.label9.Name = "label9";
		resources.ApplyResources(this.label1, "label1");
		this.label1.Name = "label1";
		resources.ApplyResources(this.label2, "label2");
		this.label2.Name = "label2";
		resources.ApplyResources(this.label3, "label3");
		this.label3.Name = "label3";
		resources.ApplyResources(this.label4, "label4");
		this.label4.Name = "label4";
		resources.ApplyResources(this.lbInfoDummy, "lbInfoDummy");
		this.lbInfoDummy.Name = "lbInfoDummy";
		resources.ApplyResources(this.label7, "label7");
		this.label7.Name = "label7";
		resources.ApplyResources(this.label6, "label6");
		this.label6.Name = "label6";
		resources.ApplyResources(this.label5, "label5");
		this.label5.Name = "label5";
		resources.ApplyResources(this.tbPassDummy, "tbPassDummy");
		this.tbPassDummy.Name = "tbPassDummy";
		resources.ApplyResources(this.tbUser, "tbUser");
		this.tbUser.Name = "tbUser";
		resources.ApplyResources(this, "$this");
		base.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
		base.Controls.Add(this.label7);
		base.Controls.Add(this.label6);
		base.Controls.Add(this.label5);
		base.Controls.Add(this.tbPassDummy);
		base.Controls.Add(this.tbUser);
		base.Controls.Add(this.lbInfoDummy);
		base.Controls.Add(this.label4);
		base.Controls.Add(this.label3);
		base.Controls.Add(this.label2);
		base.Controls.Add(this.label1);
		base.Controls.Add(this.tbPostProc);
		base.Controls.Add(this.label9);
		base.Name = "ArchiverLevelPost";
		this.ResumeLayout(false);
		this.PerformLayout();
	}

	public void iomax(object data)
	{
		// data must be an ibagr: with any other type obj is null and the next line throws.
		ibagr obj = data as ibagr;
		ArchiverFileConfiguration archiverFileConfiguration = obj.ibad;
		this.locked = obj.ibac.Locked;
		// The reload is skipped only for the same, unlocked configuration; a locked one is always
		// reloaded, so anything typed into the boxes is replaced by the stored values.
		if (archiverFileConfiguration == this.config && !this.locked)
		{
			return;
		}
		this.config = archiverFileConfiguration;
		this.tbPostProc.Text = this.config.PostProcCmd;
		this.tbUser.Text = this.config.PostProcUser;
		this.passwordEdit.Password = this.config.PostProcPass;
	}

	public void iomay()
	{
		// When locked, the configuration is left untouched and the edits are dropped.
		if (!this.locked)
		{
			this.config.PostProcCmd = this.tbPostProc.Text;
			this.config.PostProcUser = this.tbUser.Text;
			this.config.PostProcPass = this.passwordEdit.Password;
		}
	}

	public void ibaby()
	{
		Enabled = !this.locked;
	}
}
