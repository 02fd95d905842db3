/*
 * Edits a trigger expression of type 1, made of a source signal, a level, an above or below
 * direction and a dead value shown times 1000. iork fills the controls with the updating flag set,
 * so their change events are ignored. After that, each edit of the level, the dead value or the
 * radio buttons, and each change of source, runs OnValueChanged. That handler writes the page back
 * through iorl and asks the owner editor to refresh its selected item. A digital source pins the
 * level to 0.5 and disables its input.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

internal class iomaag : UserControl, ITriggerPage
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
    private RadioButton rbBelow;
    private RadioButton rbAbove;
    private Label lbUnit;
    private Label label5;
    private qualelia.View.Utility.FormattedNumericUpDown spLevel;
    private Label label4;
    private Label label3;
    private PictureBox pictureBox1;
    private ComboBox cbSourceDummy;

    public iomaag(TriggerExpressionEditor parent)
    {
        InitializeComponent();
        owner = parent;

        // This needs the cbSourceDummy that InitializeComponent creates, so the order of these
        // calls is fixed.
        sourceCombo = dorraDor.SignalTreeComboBox.Replace(cbSourceDummy);
        sourceCombo.Config = parent.Configuration;
        sourceCombo.ValueChanged += OnSourceValueChanged;

        qualelia.Expressions.Functions.FunctionInfo info = qualelia.Expressions.Functions.FunctionTable.GetFunction(qualelia.Expressions.Functions.FunctionType.TriggerLevel);
        pictureBox1.Image = info.HelpImage;
    }


    public void iork(TriggerExpression data)
    {
        updating = true;
        trigger = data;

        sourceCombo.Value = qualelia.SignalId.Parse(data.Signal);
        // For a digital source the stored level is ignored and 0.5 is shown instead.
        spLevel.SetValue(sourceCombo.Value.Digital ? 0.5 : data.Values[0]);
        spDead.SetValue(data.Values[2] * 1000);
        // The direction is read only from a type 1 trigger; otherwise the radio buttons keep their
        // state, with rbAbove checked by default, and a Values[1] of 0 selects above.
        if (data.Type == 1)
        {
            if (data.Values[1] < 0)
                rbBelow.Checked = true;
            else
                rbAbove.Checked = true;
        }

        updating = false;
    }

    public void iorl()
    {
        if (trigger == null)
            return;

        trigger.Type = 1;
        trigger.Signal = sourceCombo.Value.ToString();
        trigger.Values[0] = Convert.ToDouble(spLevel.Value);
        // The direction is stored as the sign of Values[1]: -1 for below and 1 for above.
        if (rbBelow.Checked)
            trigger.Values[1] = -1;
        else
            trigger.Values[1] = 1;
        // This reverses the scaling in iork, so 250 in spDead stores 0.25.
        trigger.Values[2] = Convert.ToDouble(spDead.Value) / 1000;
        trigger.UpdateText();
    }


    public void iorm(qualelia.IoConfiguration.CIoConfig config)
    {
        sourceCombo.Config = config;
    }

    void OnSourceValueChanged(object sender, qualelia.View.Utility.CustomCombo.EventArgsValueChanged e)
    {
        if (sourceCombo.Value.Digital)
        {
            spLevel.Value = new decimal(0.5);
            spLevel.Enabled = false;
        }
        else
        {
            spLevel.Enabled = true;
        }

        qualelia.IoConfiguration.CSignal signal = sourceCombo.Config.Search(sourceCombo.Value);
        if (signal == null)
            lbUnit.Text = "";
        else
            lbUnit.Text = signal.Unit;

        // This is called last, so that iorl stores the new signal after the level has been pinned
        // and disabled for a digital source.
        OnValueChanged(sender, e);
    }

    void OnValueChanged(object sender, EventArgs e)
    {
        if (updating)
            return;

        iorl();
        owner.UpdateSelectedItem();
    }

    void cbSourceDummy_SelectedIndexChanged(object sender, EventArgs e)
    {

    }

    protected override void Dispose(bool disposing)
    {
        if (disposing && components != null)
            components.Dispose();
        base.Dispose(disposing);
    }


    /// <summary>
    /// The radio buttons raise CheckedChanged both for the button being unchecked and for the one
    /// being checked, so one click calls OnValueChanged twice. Each call rewrites the whole
    /// trigger, so the result is the same.
    /// </summary>
    void InitializeComponent()
    {
        System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(iomaag));
        label9 = new Label();
        label8 = new Label();
        label7 = new Label();
        rbBelow = new RadioButton();
        rbAbove = new RadioButton();
        lbUnit = new Label();
        label5 = new Label();
        label4 = new Label();
        label3 = new Label();
        pictureBox1 = new PictureBox();
        cbSourceDummy = new ComboBox();
        spDead = new qualelia.View.Utility.FormattedNumericUpDown();
        spLevel = new qualelia.View.Utility.FormattedNumericUpDown();
        ((System.ComponentModel.ISupportInitialize)pictureBox1).BeginInit();
        ((System.ComponentModel.ISupportInitialize)spDead).BeginInit();
        ((System.ComponentModel.ISupportInitialize)spLevel).BeginInit();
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
        // rbBelow
        // 
        resources.ApplyResources(rbBelow, "rbBelow");
        rbBelow.Name = "rbBelow";
        rbBelow.UseVisualStyleBackColor = true;
        rbBelow.CheckedChanged += OnValueChanged;
        // 
        // rbAbove
        // 
        resources.ApplyResources(rbAbove, "rbAbove");
        rbAbove.Checked = true;
        rbAbove.Name = "rbAbove";
        rbAbove.TabStop = true;
        rbAbove.UseVisualStyleBackColor = true;
        rbAbove.CheckedChanged += OnValueChanged;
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
        cbSourceDummy.SelectedIndexChanged += cbSourceDummy_SelectedIndexChanged;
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
        // TriggerLevelControl
        // 
        resources.ApplyResources(this, "$this");
        AutoScaleMode = AutoScaleMode.Font;
        Controls.Add(label9);
        Controls.Add(label8);
        Controls.Add(spDead);
        Controls.Add(label7);
        Controls.Add(rbBelow);
        Controls.Add(rbAbove);
        Controls.Add(lbUnit);
        Controls.Add(label5);
        Controls.Add(spLevel);
        Controls.Add(label4);
        Controls.Add(label3);
        Controls.Add(pictureBox1);
        Controls.Add(cbSourceDummy);
        Name = "TriggerLevelControl";
        ((System.ComponentModel.ISupportInitialize)pictureBox1).EndInit();
        ((System.ComponentModel.ISupportInitialize)spDead).EndInit();
        ((System.ComponentModel.ISupportInitialize)spLevel).EndInit();
        ResumeLayout(false);
        PerformLayout();
    }
}
