/*
 * Edits six unsigned settings of an iocbnk in a modal dialog of NumericUpDown controls. A caller
 * loads the values with ioma, shows the form, and on OK copies them back with iomb; Cancel leaves
 * the settings object untouched because nothing writes to it. The OK and Cancel buttons are also
 * the form's Accept and Cancel buttons, so Enter and Escape close it the same way.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

public class iomaqv : Form
{
  private IContainer components = (IContainer) null;
  private Button btOK;
  private Button btCancel;
  private Label label1;
  private NumericUpDown nudBuildup;
  private Label label2;
  private NumericUpDown nudLifeAckInterval;
  private Label label3;
  private Label label4;
  private Label label5;
  private Label label6;
  private NumericUpDown nudLifeAckBreak;
  private Label label7;
  private Label label8;
  private NumericUpDown nudLostTimeAFrame;
  private Label label13;
  private Label label14;
  private NumericUpDown nudWaitForRetry;
  private Label label9;
  private NumericUpDown nudTotalTimeout;
  private Label label10;
  private Label label15;

  public iomaqv()
  {
    this.InitializeComponent();
  }

  /// <summary>
  /// Clamps each value into its control's range before assigning it, because NumericUpDown throws
  /// ArgumentOutOfRangeException for a Value outside Minimum..Maximum. For example, a stored
  /// 200000000 shows as the designer Maximum of 100000000.
  /// </summary>
  public void ioma(iocbnk settings)
  {
    this.nudTotalTimeout.Value = Math.Max(Math.Min((Decimal) settings.iock, this.nudTotalTimeout.Maximum), this.nudTotalTimeout.Minimum);
    this.nudBuildup.Value = Math.Max(Math.Min((Decimal) settings.iocd, this.nudBuildup.Maximum), this.nudBuildup.Minimum);
    this.nudLifeAckInterval.Value = Math.Max(Math.Min((Decimal) settings.ioce, this.nudLifeAckInterval.Maximum), this.nudLifeAckInterval.Minimum);
    this.nudLifeAckBreak.Value = Math.Max(Math.Min((Decimal) settings.iocf, this.nudLifeAckBreak.Maximum), this.nudLifeAckBreak.Minimum);
    this.nudLostTimeAFrame.Value = Math.Max(Math.Min((Decimal) settings.iocg, this.nudLostTimeAFrame.Maximum), this.nudLostTimeAFrame.Minimum);
    this.nudWaitForRetry.Value = Math.Max(Math.Min((Decimal) settings.iocj, this.nudWaitForRetry.Maximum), this.nudWaitForRetry.Minimum);
  }

  /// <summary>
  /// Writes back all six fields in the same pairing as ioma, and the uint cast truncates any
  /// fractional part.
  /// </summary>
  public void iomb(iocbnk settings)
  {
    settings.iock = (uint) this.nudTotalTimeout.Value;
    settings.iocd = (uint) this.nudBuildup.Value;
    settings.ioce = (uint) this.nudLifeAckInterval.Value;
    settings.iocf = (uint) this.nudLifeAckBreak.Value;
    settings.iocg = (uint) this.nudLostTimeAFrame.Value;
    settings.iocj = (uint) this.nudWaitForRetry.Value;
  }

  private void btOK_Click(object sender, EventArgs e)
  {
    this.DialogResult = DialogResult.OK;
  }

  private void btCancel_Click(object sender, EventArgs e)
  {
    this.DialogResult = DialogResult.Cancel;
  }

  protected override void Dispose(bool disposing)
  {
    if (disposing && this.components != null)
      this.components.Dispose();
    base.Dispose(disposing);
  }

  private void InitializeComponent()
  {
    ComponentResourceManager componentResourceManager = new ComponentResourceManager(typeof (iomaqv));
    this.btOK = new Button();
    this.btCancel = new Button();
    this.label1 = new Label();
    this.nudBuildup = new NumericUpDown();
    this.label2 = new Label();
    this.nudLifeAckInterval = new NumericUpDown();
    this.label3 = new Label();
    this.label4 = new Label();
    this.label5 = new Label();
    this.label6 = new Label();
    this.nudLifeAckBreak = new NumericUpDown();
    this.label7 = new Label();
    this.label8 = new Label();
    this.nudLostTimeAFrame = new NumericUpDown();
    this.label13 = new Label();
    this.label14 = new Label();
    this.nudWaitForRetry = new NumericUpDown();
    this.label9 = new Label();
    this.nudTotalTimeout = new NumericUpDown();
    this.label10 = new Label();
    this.label15 = new Label();
    this.nudBuildup.BeginInit();
    this.nudLifeAckInterval.BeginInit();
    this.nudLifeAckBreak.BeginInit();
    this.nudLostTimeAFrame.BeginInit();
    this.nudWaitForRetry.BeginInit();
    this.nudTotalTimeout.BeginInit();
    this.SuspendLayout();
    componentResourceManager.ApplyResources((object) this.btOK, "btOK");
    this.btOK.Name = "btOK";
    this.btOK.UseVisualStyleBackColor = true;
    this.btOK.Click += new EventHandler(this.btOK_Click);
    componentResourceManager.ApplyResources((object) this.btCancel, "btCancel");
    this.btCancel.DialogResult = DialogResult.Cancel;
    this.btCancel.Name = "btCancel";
    this.btCancel.UseVisualStyleBackColor = true;
    this.btCancel.Click += new EventHandler(this.btCancel_Click);
    componentResourceManager.ApplyResources((object) this.label1, "label1");
    this.label1.Name = "label1";
    componentResourceManager.ApplyResources((object) this.nudBuildup, "nudBuildup");
    NumericUpDown numericUpDown1 = this.nudBuildup;
    int[] bits1 = new int[4]
    {
      100000000,
      0,
      0,
      0
    };
    Decimal num1 = new Decimal(bits1);
    numericUpDown1.Maximum = num1;
    this.nudBuildup.Name = "nudBuildup";
    componentResourceManager.ApplyResources((object) this.label2, "label2");
    this.label2.Name = "label2";
    componentResourceManager.ApplyResources((object) this.nudLifeAckInterval, "nudLifeAckInterval");
    NumericUpDown numericUpDown2 = this.nudLifeAckInterval;
    int[] bits2 = new int[4]
    {
      100000000,
      0,
      0,
      0
    };
    Decimal num2 = new Decimal(bits2);
    numericUpDown2.Maximum = num2;
    this.nudLifeAckInterval.Name = "nudLifeAckInterval";
    componentResourceManager.ApplyResources((object) this.label3, "label3");
    this.label3.Name = "label3";
    componentResourceManager.ApplyResources((object) this.label4, "label4");
    this.label4.Name = "label4";
    componentResourceManager.ApplyResources((object) this.label5, "label5");
    this.label5.Name = "label5";
    componentResourceManager.ApplyResources((object) this.label6, "label6");
    this.label6.Name = "label6";
    componentResourceManager.ApplyResources((object) this.nudLifeAckBreak, "nudLifeAckBreak");
    NumericUpDown numericUpDown3 = this.nudLifeAckBreak;
    int[] bits3 = new int[4]
    {
      100000000,
      0,
      0,
      0
    };
    Decimal num3 = new Decimal(bits3);
    numericUpDown3.Maximum = num3;
    this.nudLifeAckBreak.Name = "nudLifeAckBreak";
    componentResourceManager.ApplyResources((object) this.label7, "label7");
    this.label7.Name = "label7";
    componentResourceManager.ApplyResources((object) this.label8, "label8");
    this.label8.Name = "label8";
    componentResourceManager.ApplyResources((object) this.nudLostTimeAFrame, "nudLostTimeAFrame");
    NumericUpDown numericUpDown4 = this.nudLostTimeAFrame;
    int[] bits4 = new int[4]
    {
      100000000,
      0,
      0,
      0
    };
    Decimal num4 = new Decimal(bits4);
    numericUpDown4.Maximum = num4;
    this.nudLostTimeAFrame.Name = "nudLostTimeAFrame";
    componentResourceManager.ApplyResources((object) this.label13, "label13");
    this.label13.Name = "label13";
    componentResourceManager.ApplyResources((object) this.label14, "label14");
    this.label14.Name = "label14";
    componentResourceManager.ApplyResources((object) this.nudWaitForRetry, "nudWaitForRetry");
    NumericUpDown numericUpDown5 = this.nudWaitForRetry;
    int[] bits5 = new int[4]
    {
      100000000,
      0,
      0,
      0
    };
    Decimal num5 = new Decimal(bits5);
    numericUpDown5.Maximum = num5;
    this.nudWaitForRetry.Name = "nudWaitForRetry";
    componentResourceManager.ApplyResources((object) this.label9, "label9");
    this.label9.Name = "label9";
    componentResourceManager.ApplyResources((object) this.nudTotalTimeout, "nudTotalTimeout");
    NumericUpDown numericUpDown6 = this.nudTotalTimeout;
    int[] bits6 = new int[4]
    {
      100000000,
      0,
      0,
      0
    };
    Decimal num6 = new Decimal(bits6);
    numericUpDown6.Maximum = num6;
    this.nudTotalTimeout.Name = "nudTotalTimeout";
    componentResourceManager.ApplyResources((object) this.label10, "label10");
    this.label10.Name = "label10";
    componentResourceManager.ApplyResources((object) this.label15, "label15");
    this.label15.Name = "label15";
    this.AcceptButton = (IButtonControl) this.btOK;
    componentResourceManager.ApplyResources((object) this, "$this");
    this.AutoScaleMode = AutoScaleMode.Font;
    this.CancelButton = (IButtonControl) this.btCancel;
    this.Controls.Add((Control) this.label15);
    this.Controls.Add((Control) this.label9);
    this.Controls.Add((Control) this.nudTotalTimeout);
    this.Controls.Add((Control) this.label10);
    this.Controls.Add((Control) this.label13);
    this.Controls.Add((Control) this.label14);
    this.Controls.Add((Control) this.nudWaitForRetry);
    this.Controls.Add((Control) this.label7);
    this.Controls.Add((Control) this.label8);
    this.Controls.Add((Control) this.nudLostTimeAFrame);
    this.Controls.Add((Control) this.label5);
    this.Controls.Add((Control) this.label6);
    this.Controls.Add((Control) this.nudLifeAckBreak);
    this.Controls.Add((Control) this.label4);
    this.Controls.Add((Control) this.label3);
    this.Controls.Add((Control) this.nudLifeAckInterval);
    this.Controls.Add((Control) this.label2);
    this.Controls.Add((Control) this.nudBuildup);
    this.Controls.Add((Control) this.label1);
    this.Controls.Add((Control) this.btCancel);
    this.Controls.Add((Control) this.btOK);
    this.MaximizeBox = false;
    this.MinimizeBox = false;
    this.Name = "qualeliaNetETimeoutsForm";
    this.ShowIcon = false;
    this.ShowInTaskbar = false;
    this.nudBuildup.EndInit();
    this.nudLifeAckInterval.EndInit();
    this.nudLifeAckBreak.EndInit();
    this.nudLostTimeAFrame.EndInit();
    this.nudWaitForRetry.EndInit();
    this.nudTotalTimeout.EndInit();
    this.ResumeLayout(false);
    this.PerformLayout();
  }
}
