/*
 * Property panel that edits a module's listening port and an "allow inaccessible" flag, with its
 * controls placed inside the inherited group box iomam. iomax copies the module's values into the
 * controls when the module casts to iocacg, and iomay writes the port and flag back. The reset
 * button restores the default capture port. The firewall button asks the diagnose provider to open
 * the chosen port and reports success or failure in a message box.
 */
using DevExpress.XtraEditors.Repository;
using qualelia.Utility;
using System;
using System.ComponentModel;
using System.Windows.Forms;

internal class iomyf : iomlo
{
	private Label label1;

	private ErrorProvider errorProvider1;

	private NumericUpDown spPortNr;

	private Button btReset;

	private Button btAddToFirewall;

	private CheckBox ckAllowInaccessible;

	private TextBox tbLicenses;

	private Label label2;

	private IContainer components;

	public iomyf()
	{
		this.InitializeComponent();
		// Stretches iomv to fill the space below the group box, with 4 px gaps above and below;
		// e.g. Height 400 and iomam.Bottom 150 give top 154 and height 242.
		this.iomv.SetBounds(this.iomv.Left, this.iomam.Bottom + 4, this.iomv.Width, base.Height - this.iomam.Bottom - 4 - 4);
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
		this.components = new Container();
		ComponentResourceManager resources = new ComponentResourceManager(typeof(iomyf));
		this.btAddToFirewall = new Button();
		this.spPortNr = new NumericUpDown();
		this.btReset = new Button();
		this.label1 = new Label();
		this.errorProvider1 = new ErrorProvider(this.components);
		this.ckAllowInaccessible = new CheckBox();
		this.tbLicenses = new TextBox();
		this.label2 = new Label();
		((ISupportInitialize)this.iomy).BeginInit();
		this.iomam.SuspendLayout();
		((ISupportInitialize)this.spPortNr).BeginInit();
		((ISupportInitialize)this.errorProvider1).BeginInit();
		this.SuspendLayout();
		this.auy.Items.AddRange(new RepositoryItem[]
		{
			this.iomy
		});
		this.iomam.Controls.Add(this.tbLicenses);
		this.iomam.Controls.Add(this.label2);
		this.iomam.Controls.Add(this.ckAllowInaccessible);
		this.iomam.Controls.Add(this.btAddToFirewall);
		this.iomam.Controls.Add(this.spPortNr);
		this.iomam.Controls.Add(this.btReset);
		this.iomam.Controls.Add(this.label1);
		resources.ApplyResources(this.iomam, "gbProps");
		this.iomam.Controls.SetChildIndex(this.label1, 0);
		this.iomam.Controls.SetChildIndex(this.btReset, 0);
		this.iomam.Controls.SetChildIndex(this.ioman, 0);
		this.iomam.Controls.SetChildIndex(this.spPortNr, 0);
		this.iomam.Controls.SetChildIndex(this.btAddToFirewall, 0);
		this.iomam.Controls.SetChildIndex(this.ckAllowInaccessible, 0);
		this.iomam.Controls.SetChildIndex(this.label2, 0);
		this.iomam.Controls.SetChildIndex(this.tbLicenses, 0);
		resources.ApplyResources(this.ioman, "btResetStats");
		resources.ApplyResources(this.btAddToFirewall, "btAddToFirewall");
		this.btAddToFirewall.Name = "btAddToFirewall";
		this.iomal.SetSuperTip(this.btAddToFirewall, (DevExpress.Utils.SuperToolTip)resources.GetObject("btAddToFirewall.SuperTip"));
		this.btAddToFirewall.UseVisualStyleBackColor = true;
		this.btAddToFirewall.Click += new EventHandler(this.btAddToFirewall_Click);
		resources.ApplyResources(this.spPortNr, "spPortNr");
		this.spPortNr.Maximum = new decimal(new int[]
		{
			65535,
			0,
			0,
			0
		});
		this.spPortNr.Minimum = new decimal(new int[]
		{
			1,
			0,
			0,
			0
		});
		this.spPortNr.Name = "spPortNr";
		this.iomal.SetSuperTip(this.spPortNr, (DevExpress.Utils.SuperToolTip)resources.GetObject("spPortNr.SuperTip"));
		this.spPortNr.Value = new decimal(new int[]
		{
			4170,
			0,
			0,
			0
		});
		resources.ApplyResources(this.btReset, "btReset");
		this.btReset.Name = "btReset";
		this.iomal.SetSuperTip(this.btReset, (DevExpress.Utils.SuperToolTip)resources.GetObject("btReset.SuperTip"));
		this.btReset.UseVisualStyleBackColor = true;
		this.btReset.Click += new EventHandler(this.btReset_Click);
		resources.ApplyResources(this.label1, "label1");
		this.label1.Name = "label1";
		this.iomal.SetSuperTip(this.label1, (DevExpress.Utils.SuperToolTip)resources.GetObject("label1.SuperTip"));
		this.errorProvider1.ContainerControl = this;
		resources.ApplyResources(this.errorProvider1, "errorProvider1");
		resources.ApplyResources(this.ckAllowInaccessible, "ckAllowInaccessible");
		this.ckAllowInaccessible.Name = "ckAllowInaccessible";
		this.iomal.SetSuperTip(this.ckAllowInaccessible, (DevExpress.Utils.SuperToolTip)resources.GetObject("ckAllowInaccessible.SuperTip"));
		this.ckAllowInaccessible.UseVisualStyleBackColor = true;
		resources.ApplyResources(this.tbLicenses, "tbLicenses");
		this.tbLicenses.Name = "tbLicenses";
		this.tbLicenses.ReadOnly = true;
		this.iomal.SetSuperTip(this.tbLicenses, (DevExpress.Utils.SuperToolTip)resources.GetObject("tbLicenses.SuperTip"));
		resources.ApplyResources(this.label2, "label2");
		this.label2.Name = "label2";
		this.iomal.SetSuperTip(this.label2, (DevExpress.Utils.SuperToolTip)resources.GetObject("label2.SuperTip"));
		resources.ApplyResources(this, "$this");
		this.AutoScaleMode = AutoScaleMode.Font;
		this.Name = "QualeliaCaptureHmiInterfaceControl";
		this.iomal.SetSuperTip(this, (DevExpress.Utils.SuperToolTip)resources.GetObject("$this.SuperTip"));
		((ISupportInitialize)this.iomy).EndInit();
		this.iomam.ResumeLayout(false);
		this.iomam.PerformLayout();
		((ISupportInitialize)this.spPortNr).EndInit();
		((ISupportInitialize)this.errorProvider1).EndInit();
		this.ResumeLayout(false);
	}

	public override void iomax(object a, object @as)
	{
		base.iomax(a, @as);
		iocacg module = this.iomap as iocacg;
		if (module == null)
		{
			return;
		}
		// The read-only licenses box shows element 54 of the module's iocab list, reached through
		// the iocarg cast.
		this.tbLicenses.Text = ((iocarg)module).ioca.ioccx.iocab[54].ToString();
		// The spinner only accepts 1 to 65535, so a stored port outside that range makes
		// NumericUpDown throw ArgumentOutOfRangeException here.
		this.spPortNr.Value = module.ioca;
		this.ckAllowInaccessible.Checked = module.iocbw;
	}

	public override void iomay()
	{
		base.iomay();
		iocacg module = this.iomap as iocacg;
		if (module == null)
		{
			return;
		}
		// The spinner's 1 to 65535 range keeps the converted port inside int range.
		module.ioca = Convert.ToInt32(this.spPortNr.Value);
		module.iocbw = this.ckAllowInaccessible.Checked;
	}

	private void btReset_Click(object sender, EventArgs e)
	{
		this.spPortNr.Value = qualelia.Capture.CaptureServerDefaults.PdaDataPortNr;
	}

	private void btAddToFirewall_Click(object sender, EventArgs e)
	{
		try
		{
			// Without a provider of this interface, the click does nothing.
			qualelia.IDiagnoseProvider2 iDiagnoseProvider = iomjp.ape.iomhb(false) as qualelia.IDiagnoseProvider2;
			if (iDiagnoseProvider == null)
			{
				return;
			}
			using (new WaitCursor())
			{
				string strData = NumericUpDownHelper.GetIntValue(this.spPortNr).ToString();
				qualelia.FirewallPortException firewallPortException = new qualelia.FirewallPortException("cytaRio: qualeliaCapture-HMI protocol", strData, false);
				// DoCommand's boolean result picks the success or the failure message; any
				// exception ends the handler without a message.
				if (iDiagnoseProvider.DoCommand(qualelia.DiagCommandType.qualelia_AddFirewallPortException, firewallPortException))
				{
					MessageBox.Show(iomjp.ape, iomf.ioma("AddFirewallExceptionOk"), this.btAddToFirewall.Text, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
				}
				else
				{
					MessageBox.Show(iomjp.ape, iomf.ioma("AddFirewallExceptionFail"), this.btAddToFirewall.Text, MessageBoxButtons.OK, MessageBoxIcon.Hand);
				}
			}
		}
		catch (Exception)
		{
		}
	}
}
