/*
 * Edits a trigger expression of type 2, made of a source signal, a level, a second value from
 * spEpsilon and a dead value shown times 1000. iork loads a TriggerExpression into the controls
 * while the updating flag mutes their events. After that, each user edit runs OnValueChanged,
 * which writes every control back through iorl and asks the owning TriggerExpressionEditor to
 * refresh its selected item. The unit of the chosen signal is looked up in the current
 * configuration and shown beside both number fields.
 */
using System;
using qualelia.Expressions.Functions;
using System.Drawing;
using System.Windows.Forms;

internal class iomaaf : UserControl, ITriggerPage
{
    private dorraDor.SignalTreeComboBox sourceCombo;
    private TriggerExpressionEditor owner;
    private bool updating = default;
    private TriggerExpression trigger;
    private System.ComponentModel.IContainer components = default;
    private Label label9;
    private Label label8;
    private qualelia.View.Utility.FormattedNumericUpDown spDead;
    private Label label7;
    private Label lbUnit;
    private Label label5;
    private qualelia.View.Utility.FormattedNumericUpDown spLevel;
    private Label label4;
    private Label label3;
    private PictureBox pictureBox1;
    private ComboBox cbSourceDummy;
    private qualelia.View.Utility.FormattedNumericUpDown spEpsilon;
    private Label lbUnit2;


    public iomaaf(TriggerExpressionEditor parent)
    {
        InitializeComponent();
        owner = parent;

        // The signal tree combo is built from the placeholder cbSourceDummy, so this must follow
        // InitializeComponent, which creates that placeholder.
        sourceCombo = dorraDor.SignalTreeComboBox.Replace(cbSourceDummy);
        sourceCombo.Config = parent.Configuration;
        sourceCombo.ValueChanged += OnSourceValueChanged;
        FunctionInfo info = FunctionTable.GetFunction(FunctionType.TriggerConstant);
        pictureBox1.Image = info.HelpImage;
    }

    /// <summary>
    /// While updating is true, OnValueChanged drops any change events raised by SetValue, so
    /// loading never writes back into data.
    /// </summary>
    public void iork(TriggerExpression data)
    {
        updating = true;
        trigger = data;

        sourceCombo.Value = qualelia.SignalId.Parse(data.Signal);
        spLevel.SetValue(data.Values[0]);
        // The dead value is shown times 1000, so a stored 0.05 appears as 50, and iorl divides by
        // 1000 again.
        spDead.SetValue(data.Values[2] * 1000);
        // spEpsilon is loaded only when data is already type 2; otherwise it keeps whatever it
        // showed before.
        if (data.Type == 2)
            spEpsilon.SetValue(data.Values[1]);
        updating = false;
    }

    /// <summary>
    /// Overwrites Type, Signal and Values[0..2] of the loaded trigger, then refreshes its text; it
    /// does nothing until iork has supplied a trigger.
    /// </summary>
    public void iorl()
    {
        if (trigger == null)
            return;

        trigger.Type = 2;
        trigger.Signal = sourceCombo.Value.ToString();
        trigger.Values[0] = Convert.ToDouble(spLevel.Value);
        trigger.Values[1] = Convert.ToDouble(spEpsilon.Value);
        trigger.Values[2] = Convert.ToDouble(spDead.Value) / 1000;
        trigger.UpdateText();
    }

    public void iorm(qualelia.IoConfiguration.CIoConfig config)
    {
        sourceCombo.Config = config;
    }

    void OnSourceValueChanged(object sender, qualelia.View.Utility.CustomCombo.EventArgsValueChanged e)
    {
        OnValueChanged(sender, e);
        qualelia.IoConfiguration.CSignal signal = sourceCombo.Config.Search(sourceCombo.Value);
        if (signal == null)
            lbUnit.Text = "";
        else
            lbUnit.Text = signal.Unit;

        // Both unit labels always show the same text, which is empty when the signal is not found
        // in the configuration.
        lbUnit2.Text = lbUnit.Text;
    }

    void OnValueChanged(object sender, EventArgs e)
    {
        if (updating)
            return;

        iorl();
        owner.UpdateSelectedItem();
    }



    protected override void Dispose(bool disposing)
    {
        if (disposing && components != null)
            components.Dispose();
        base.Dispose(disposing);
    }


    /// <summary>
    /// The decimal int[] constructors set the limits: a sign flag of -2147483648 makes spLevel and
    /// spEpsilon run from -1,000,000,000 to 1,000,000,000, while spDead runs from 0 to 1,000,000.
    /// </summary>
    void InitializeComponent()
    {
        System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(iomaaf));
        label9 = new Label();
        label8 = new Label();
        label7 = new Label();
        lbUnit = new Label();
        label5 = new Label();
        label4 = new Label();
        label3 = new Label();
        pictureBox1 = new PictureBox();
        cbSourceDummy = new ComboBox();
        spDead = new qualelia.View.Utility.FormattedNumericUpDown();
        spLevel = new qualelia.View.Utility.FormattedNumericUpDown();
        spEpsilon = new qualelia.View.Utility.FormattedNumericUpDown();
        lbUnit2 = new Label();
        ((System.ComponentModel.ISupportInitialize)pictureBox1).BeginInit();
        ((System.ComponentModel.ISupportInitialize)spDead).BeginInit();
        ((System.ComponentModel.ISupportInitialize)spLevel).BeginInit();
        ((System.ComponentModel.ISupportInitialize)spEpsilon).BeginInit();
        SuspendLayout();
        // 
        // label9
        // 
        resources.ApplyResources(label9, "label9");
        label9.Name = "label9";
        // 
        // label8
        // 
        resources.ApplyResources(label8, "label8");
        label8.Name = "label8";
        // 
        // label7
        // 
        resources.ApplyResources(label7, "label7");
        label7.Name = "label7";
        // 
        // lbUnit
        // 
        resources.ApplyResources(lbUnit, "lbUnit");
        lbUnit.Name = "lbUnit";
        // 
        // label5
        // 
        resources.ApplyResources(label5, "label5");
        label5.Name = "label5";
        // 
        // label4
        // 
        resources.ApplyResources(label4, "label4");
        label4.Name = "label4";
        // 
        // label3
        // 
        resources.ApplyResources(label3, "label3");
        label3.ForeColor = Color.Blue;
        label3.Name = "label3";
        // 
        // pictureBox1
        // 
        resources.ApplyResources(pictureBox1, "pictureBox1");
        pictureBox1.Name = "pictureBox1";
        pictureBox1.TabStop = false;
        // 
        // cbSourceDummy
        // 
        resources.ApplyResources(cbSourceDummy, "cbSourceDummy");
        cbSourceDummy.FormattingEnabled = true;
        cbSourceDummy.Name = "cbSourceDummy";
        // 
        // spDead
        // 
        resources.ApplyResources(spDead, "spDead");
        spDead.Maximum = new decimal(new int[] {
            1000000,
            0,
            0,
            0});
        spDead.Name = "spDead";
        spDead.Notation = qualelia.View.Utility.FormattedNumericUpDown.NotationType.General;
        spDead.ValueChanged += OnValueChanged;
        // 
        // spLevel
        // 
        resources.ApplyResources(spLevel, "spLevel");
        spLevel.Maximum = new decimal(new int[] {
            1000000000,
            0,
            0,
            0});
        spLevel.Minimum = new decimal(new int[] {
            1000000000,
            0,
            0,
            -2147483648});
        spLevel.Name = "spLevel";
        spLevel.Notation = qualelia.View.Utility.FormattedNumericUpDown.NotationType.General;
        spLevel.ValueChanged += OnValueChanged;
        // 
        // spEpsilon
        // 
        resources.ApplyResources(spEpsilon, "spEpsilon");
        spEpsilon.Maximum = new decimal(new int[] {
            1000000000,
            0,
            0,
            0});
        spEpsilon.Minimum = new decimal(new int[] {
            1000000000,
            0,
            0,
            -2147483648});
        spEpsilon.Name = "spEpsilon";
        spEpsilon.Notation = qualelia.View.Utility.FormattedNumericUpDown.NotationType.General;
        spEpsilon.ValueChanged += OnValueChanged;
        // 
        // lbUnit2
        // 
        resources.ApplyResources(lbUnit2, "lbUnit2");
        lbUnit2.Name = "lbUnit2";
        // 
        // TriggerConstantControl
        // 
        resources.ApplyResources(this, "$this");
        AutoScaleMode = AutoScaleMode.Font;
        Controls.Add(lbUnit2);
        Controls.Add(spEpsilon);
        Controls.Add(label9);
        Controls.Add(label8);
        Controls.Add(spDead);
        Controls.Add(label7);
        Controls.Add(lbUnit);
        Controls.Add(label5);
        Controls.Add(spLevel);
        Controls.Add(label4);
        Controls.Add(label3);
        Controls.Add(pictureBox1);
        Controls.Add(cbSourceDummy);
        Name = "TriggerConstantControl";
        ((System.ComponentModel.ISupportInitialize)pictureBox1).EndInit();
        ((System.ComponentModel.ISupportInitialize)spDead).EndInit();
        ((System.ComponentModel.ISupportInitialize)spLevel).EndInit();
        ((System.ComponentModel.ISupportInitialize)spEpsilon).EndInit();
        ResumeLayout(false);
        PerformLayout();
    }
}
