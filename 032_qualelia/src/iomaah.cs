/*
 * Edits a trigger expression of type 0, made of a source signal, a level, an edge direction
 * (rising, falling or both) and a dead value shown times 1000. iork loads the controls while the
 * updating flag suppresses write-back. After that, every change of level, dead value, edge button
 * or source goes through OnValueChanged to iorl, which rewrites the trigger, and then to the owner
 * editor's UpdateSelectedItem. Selecting a digital signal forces the level to 0.5 and locks it.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

internal class iomaah : UserControl, ITriggerPage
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
    private RadioButton rbBoth;
    private RadioButton rbFalling;
    private RadioButton rbRising;
    private Label lbUnit;
    private Label label5;
    private qualelia.View.Utility.FormattedNumericUpDown spLevel;
    private Label label4;
    private Label label3;
    private PictureBox pictureBox1;
    private ComboBox cbSourceDummy;

    public iomaah(TriggerExpressionEditor parent)
    {
        InitializeComponent();
        owner = parent;

        // This uses the placeholder combo from InitializeComponent, so it has to come after that
        // call.
        sourceCombo = dorraDor.SignalTreeComboBox.Replace(cbSourceDummy);
        sourceCombo.Config = parent.Configuration;
        sourceCombo.ValueChanged += OnSourceValueChanged;

        qualelia.Expressions.Functions.FunctionInfo info = qualelia.Expressions.Functions.FunctionTable.GetFunction(qualelia.Expressions.Functions.FunctionType.TriggerEdge);
        pictureBox1.Image = info.HelpImage;
    }


    public void iork(TriggerExpression data)
    {
        updating = true;
        trigger = data;

        sourceCombo.Value = qualelia.SignalId.Parse(data.Signal);
        // For a digital source, 0.5 replaces the stored level, which matches what
        // OnSourceValueChanged enforces.
        spLevel.SetValue(sourceCombo.Value.Digital ? 0.5 : data.Values[0]);
        spDead.SetValue(data.Values[2] * 1000);
        // The edge is read only from a type 0 trigger: a Values[1] of 0 selects both edges, a
        // negative value falling and a positive value rising. For another type the buttons keep
        // their state, with rising checked by default.
        if (data.Type == 0)
        {
            if (data.Values[1] == 0)
                rbBoth.Checked = true;
            else if (data.Values[1] < 0)
                rbFalling.Checked = true;
            else
                rbRising.Checked = true;
        }

        updating = false;
    }

    public void iorl()
    {
        if (trigger == null)
            return;

        trigger.Type = 0;
        trigger.Signal = sourceCombo.Value.ToString();
        trigger.Values[0] = Convert.ToDouble(spLevel.Value);
        // The edge is written back with the same encoding: 0 for both, -1 for falling and 1 for
        // rising.
        if (rbBoth.Checked)
            trigger.Values[1] = 0;
        else if (rbFalling.Checked)
            trigger.Values[1] = -1;
        else
            trigger.Values[1] = 1;
        // spDead is divided by 1000, so a display of 1000 stores 1, and the display maximum of
        // 1,000,000 stores 1000.
        trigger.Values[2] = Convert.ToDouble(spDead.Value) / 1000;
        trigger.UpdateText();
    }

    public void iorm(qualelia.IoConfiguration.CIoConfig config)
    {
        sourceCombo.Config = config;
    }

    void OnSourceValueChanged(object sender, qualelia.View.Utility.CustomCombo.EventArgsValueChanged e)
    {
        // A digital source always uses a level of 0.5, and disabling spLevel stops the user from
        // changing it.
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

        // This runs after the level and unit are updated, so the trigger that is written back
        // reflects the new source.
        OnValueChanged(sender, e);
    }

    private void OnValueChanged(object sender, EventArgs e)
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
    /// One click on an edge button fires CheckedChanged on two buttons, which runs OnValueChanged
    /// twice, but each run stores the same full state.
    /// </summary>
    void InitializeComponent()
    {
        System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(iomaah));
        label9 = new Label();
        label8 = new Label();
        label7 = new Label();
        rbBoth = new RadioButton();
        rbFalling = new RadioButton();
        rbRising = new RadioButton();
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
        // rbBoth
        // 
        resources.ApplyResources(rbBoth, "rbBoth");
        rbBoth.Name = "rbBoth";
        rbBoth.UseVisualStyleBackColor = true;
        rbBoth.CheckedChanged += OnValueChanged;
        // 
        // rbFalling
        // 
        resources.ApplyResources(rbFalling, "rbFalling");
        rbFalling.Name = "rbFalling";
        rbFalling.UseVisualStyleBackColor = true;
        rbFalling.CheckedChanged += OnValueChanged;
        // 
        // rbRising
        // 
        resources.ApplyResources(rbRising, "rbRising");
        rbRising.Checked = true;
        rbRising.Name = "rbRising";
        rbRising.TabStop = true;
        rbRising.UseVisualStyleBackColor = true;
        rbRising.CheckedChanged += OnValueChanged;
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
        // TriggerEdgeControl
        // 
        resources.ApplyResources(this, "$this");
        AutoScaleMode = AutoScaleMode.Font;
        Controls.Add(label9);
        Controls.Add(label8);
        Controls.Add(spDead);
        Controls.Add(label7);
        Controls.Add(rbBoth);
        Controls.Add(rbFalling);
        Controls.Add(rbRising);
        Controls.Add(lbUnit);
        Controls.Add(label5);
        Controls.Add(spLevel);
        Controls.Add(label4);
        Controls.Add(label3);
        Controls.Add(pictureBox1);
        Controls.Add(cbSourceDummy);
        Name = "TriggerEdgeControl";
        ((System.ComponentModel.ISupportInitialize)pictureBox1).EndInit();
        ((System.ComponentModel.ISupportInitialize)spDead).EndInit();
        ((System.ComponentModel.ISupportInitialize)spLevel).EndInit();
        ResumeLayout(false);
        PerformLayout();
    }
}
