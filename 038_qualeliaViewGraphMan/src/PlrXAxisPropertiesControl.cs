/*
 * Hosts the editor for a recorder graph's X-axis settings: time or length mode, scroll behaviour,
 * pause and length channels, ranges, unit and date display. The constructor swaps designer
 * placeholders for channel-tree and dynamic-value editors. LoadDatasource copies either a given
 * PlrXAxis's configuration or the global preferences into the working clone prefAxis and fills the
 * controls from it. SaveDatasource reads the controls back into that same clone, clamps the
 * ranges, and pushes the result to Preferences and/or the axis. LoadDatasource must run before
 * SaveDatasource, because prefAxis is only assigned there.
 */
using System;
using System.Windows.Forms;
using qualelia.View.Utility;
using qualelia.Client.View;
using qualelia.View.GraphMan.Utility;
using qualelia.HD.View;

namespace qualelia.View.GraphMan
{
  public class PlrXAxisPropertiesControl : System.Windows.Forms.UserControl, Common.IViewPropertiesNode, IViewPreferencesNode
  {
    private ChannelTreeEdit edPause, edLength;
    private DynamicValueEditor edTimeRange, edLengthRange;
    /// <summary>
    /// True when the control edits global preferences; it decides resolution visibility here and
    /// forces a preferences write in SaveDatasource.
    /// </summary>
    private bool bPreferences;
    /// <summary>
    /// Axis being edited, or null when only preferences are edited.
    /// </summary>
    private PlrXAxis xAxis = null;
    /// <summary>
    /// Working copy that the controls read from and write to; null until LoadDatasource runs.
    /// </summary>
    private PrefPlrXAxis prefAxis;
    /// <summary>
    /// Puts a positive-only DynamicValueEditor in place of ctrl, with the same location, size,
    /// anchor and tab index in the same parent, then disposes ctrl; ctrl must already have a
    /// parent, or c.Controls throws.
    /// </summary>
    private DynamicValueEditor CreateDynamicValueEditor(Control ctrl, ChannelTreeFilter filter, IViewHost host)
    {
      DynamicValueEditor edit = new DynamicValueEditor(host as IViewHost2, null);
      edit.OnlyPositive = true;
      edit.Location = ctrl.Location;
      edit.Size = ctrl.Size;
      edit.Anchor = ctrl.Anchor;
      edit.TabIndex = ctrl.TabIndex;
      edit.Tree.Filter = filter;
      Control c = ctrl.Parent;
      c.Controls.Remove(ctrl);
      c.Controls.Add(edit);
      ctrl.Dispose();
      return edit;
    }

    /// <summary>
    /// Returned by Nodes; nothing in this class adds to it.
    /// </summary>
    private System.Collections.Generic.List<IViewPreferencesNode> nodes = new System.Collections.Generic.List<IViewPreferencesNode>();

    /// <summary>
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.IContainer components = null;
    private Label label2;
    private TextBox tbTimeRangeTemp;
    private Label label1;
    private RadioButton rbTimeAxis;
    private RadioButton rbLengthAxis;
    private Panel pnlTimeAxis;
    private CheckBox ckPauseSignal;
    private ComboBox cbPauseSignalTemp;
    private Panel panel1;
    private Label label3;
    private TextBox tbLengthRangeTemp;
    private Label label5;
    private TextBox tbLengthUnit;
    private Label lbLength;
    private ComboBox cbLengthSignalTemp;
    private Label label4;
    private RadioButton rbTimeFixed;
    private RadioButton rbTimeScrolling;
    private Label label6;
    private Label label7;
    private NumericUpDown spLengthDiff;
    private Label lbLength2;
    private RadioButton rbLengthFixedIncrease;
    private RadioButton rbLengthFixedClear;
    private RadioButton rbLengthScrolling;
    private Label label8;
    private RadioButton rbLengthFixedScroll;
    private FormattedNumericUpDown spLengthRes;
    private Label label9;
    private Label lbLength3;
    private NumericUpDown spIncrementLength;
    private Label lbLength4;
    private RadioButton rbLengthFixedIncrement;
    private CheckBox ckTwoDigitYears;
    private CheckBox ckDate;

    public PlrXAxisPropertiesControl(IViewHost host, HdSignalTree.Properties dummy)
      : this(host, true, dummy)
    {
    }

    public PlrXAxisPropertiesControl(IViewHost host, bool bDisplayLength, HdSignalTree.Properties dummy)
    {
      // Must run first, since the placeholder controls replaced below are created here.
      InitializeComponent();

      IViewHost3 host3 = host as IViewHost3;
      edPause = ChannelTreeHelper.CreateChannelTreeEdit(ChannelTreeFilter.Digital | ChannelTreeFilter.Audit,
        host3, dummy);
      cbPauseSignalTemp.ReplaceControl<ChannelTreeEdit>(edPause);

      edLength = ChannelTreeHelper.CreateChannelTreeEdit(ChannelTreeFilter.Channel | ChannelTreeFilter.Audit,
        host3, dummy);
      cbLengthSignalTemp.ReplaceControl<ChannelTreeEdit>(edLength);

      edTimeRange = CreateDynamicValueEditor(tbTimeRangeTemp, ChannelTreeFilter.Channel | ChannelTreeFilter.Audit, host);
      edLengthRange = CreateDynamicValueEditor(tbLengthRangeTemp, ChannelTreeFilter.Channel | ChannelTreeFilter.Audit, host);

      // The unit text box drives all four unit labels, so typing a unit updates every label at
      // once.
      lbLength.DataBindings.Add("Text", tbLengthUnit, "Text");
      lbLength2.DataBindings.Add("Text", tbLengthUnit, "Text");
      lbLength3.DataBindings.Add("Text", tbLengthUnit, "Text");
      lbLength4.DataBindings.Add("Text", tbLengthUnit, "Text");

      // The increment spinner is enabled only while the fixed-increment mode is selected.
      spIncrementLength.DataBindings.Add("Enabled", rbLengthFixedIncrement, "Checked");

      // Hiding the length controls does not skip them: SaveDatasource still reads their loaded
      // values back.
      if (!bDisplayLength)
      {
        rbLengthAxis.Visible = false;
        panel1.Visible = false;
      }
      // Keeps the two-digit-years option usable only while dates are shown.
      ckDate.CheckedChanged += CkDate_OnCheckedChanged;
    }

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      if (disposing)
      {
        if (components != null)
          components.Dispose();
      }
      base.Dispose(disposing);
    }		

    #region Windows Form Designer generated code
    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PlrXAxisPropertiesControl));
      this.label2 = new System.Windows.Forms.Label();
      this.tbTimeRangeTemp = new System.Windows.Forms.TextBox();
      this.label1 = new System.Windows.Forms.Label();
      this.rbTimeAxis = new System.Windows.Forms.RadioButton();
      this.rbLengthAxis = new System.Windows.Forms.RadioButton();
      this.pnlTimeAxis = new System.Windows.Forms.Panel();
      this.ckTwoDigitYears = new System.Windows.Forms.CheckBox();
      this.ckDate = new System.Windows.Forms.CheckBox();
      this.rbTimeFixed = new System.Windows.Forms.RadioButton();
      this.rbTimeScrolling = new System.Windows.Forms.RadioButton();
      this.cbPauseSignalTemp = new System.Windows.Forms.ComboBox();
      this.ckPauseSignal = new System.Windows.Forms.CheckBox();
      this.label6 = new System.Windows.Forms.Label();
      this.panel1 = new System.Windows.Forms.Panel();
      this.spIncrementLength = new System.Windows.Forms.NumericUpDown();
      this.lbLength4 = new System.Windows.Forms.Label();
      this.rbLengthFixedIncrement = new System.Windows.Forms.RadioButton();
      this.lbLength3 = new System.Windows.Forms.Label();
      this.spLengthRes = new qualelia.View.Utility.FormattedNumericUpDown();
      this.label9 = new System.Windows.Forms.Label();
      this.spLengthDiff = new System.Windows.Forms.NumericUpDown();
      this.rbLengthFixedScroll = new System.Windows.Forms.RadioButton();
      this.rbLengthFixedIncrease = new System.Windows.Forms.RadioButton();
      this.rbLengthFixedClear = new System.Windows.Forms.RadioButton();
      this.rbLengthScrolling = new System.Windows.Forms.RadioButton();
      this.label8 = new System.Windows.Forms.Label();
      this.lbLength2 = new System.Windows.Forms.Label();
      this.label7 = new System.Windows.Forms.Label();
      this.label4 = new System.Windows.Forms.Label();
      this.cbLengthSignalTemp = new System.Windows.Forms.ComboBox();
      this.label5 = new System.Windows.Forms.Label();
      this.tbLengthUnit = new System.Windows.Forms.TextBox();
      this.lbLength = new System.Windows.Forms.Label();
      this.label3 = new System.Windows.Forms.Label();
      this.tbLengthRangeTemp = new System.Windows.Forms.TextBox();
      this.pnlTimeAxis.SuspendLayout();
      this.panel1.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.spIncrementLength)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.spLengthRes)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.spLengthDiff)).BeginInit();
      this.SuspendLayout();
      // 
      // label2
      // 
      resources.ApplyResources(this.label2, "label2");
      this.label2.Name = "label2";
      // 
      // tbTimeRangeTemp
      // 
      resources.ApplyResources(this.tbTimeRangeTemp, "tbTimeRangeTemp");
      this.tbTimeRangeTemp.Name = "tbTimeRangeTemp";
      // 
      // label1
      // 
      resources.ApplyResources(this.label1, "label1");
      this.label1.Name = "label1";
      // 
      // rbTimeAxis
      // 
      resources.ApplyResources(this.rbTimeAxis, "rbTimeAxis");
      this.rbTimeAxis.Name = "rbTimeAxis";
      this.rbTimeAxis.TabStop = true;
      this.rbTimeAxis.UseVisualStyleBackColor = true;
      // 
      // rbLengthAxis
      // 
      resources.ApplyResources(this.rbLengthAxis, "rbLengthAxis");
      this.rbLengthAxis.Name = "rbLengthAxis";
      this.rbLengthAxis.TabStop = true;
      this.rbLengthAxis.UseVisualStyleBackColor = true;
      // 
      // pnlTimeAxis
      // 
      this.pnlTimeAxis.Controls.Add(this.ckTwoDigitYears);
      this.pnlTimeAxis.Controls.Add(this.ckDate);
      this.pnlTimeAxis.Controls.Add(this.rbTimeFixed);
      this.pnlTimeAxis.Controls.Add(this.rbTimeScrolling);
      this.pnlTimeAxis.Controls.Add(this.cbPauseSignalTemp);
      this.pnlTimeAxis.Controls.Add(this.ckPauseSignal);
      this.pnlTimeAxis.Controls.Add(this.label6);
      this.pnlTimeAxis.Controls.Add(this.label1);
      this.pnlTimeAxis.Controls.Add(this.tbTimeRangeTemp);
      this.pnlTimeAxis.Controls.Add(this.label2);
      resources.ApplyResources(this.pnlTimeAxis, "pnlTimeAxis");
      this.pnlTimeAxis.Name = "pnlTimeAxis";
      // 
      // ckTwoDigitYears
      // 
      resources.ApplyResources(this.ckTwoDigitYears, "ckTwoDigitYears");
      this.ckTwoDigitYears.Name = "ckTwoDigitYears";
      // 
      // ckDate
      // 
      resources.ApplyResources(this.ckDate, "ckDate");
      this.ckDate.Name = "ckDate";
      // 
      // rbTimeFixed
      // 
      resources.ApplyResources(this.rbTimeFixed, "rbTimeFixed");
      this.rbTimeFixed.Name = "rbTimeFixed";
      this.rbTimeFixed.TabStop = true;
      this.rbTimeFixed.UseVisualStyleBackColor = true;
      // 
      // rbTimeScrolling
      // 
      resources.ApplyResources(this.rbTimeScrolling, "rbTimeScrolling");
      this.rbTimeScrolling.Name = "rbTimeScrolling";
      this.rbTimeScrolling.TabStop = true;
      this.rbTimeScrolling.UseVisualStyleBackColor = true;
      // 
      // cbPauseSignalTemp
      // 
      this.cbPauseSignalTemp.FormattingEnabled = true;
      resources.ApplyResources(this.cbPauseSignalTemp, "cbPauseSignalTemp");
      this.cbPauseSignalTemp.Name = "cbPauseSignalTemp";
      // 
      // ckPauseSignal
      // 
      resources.ApplyResources(this.ckPauseSignal, "ckPauseSignal");
      this.ckPauseSignal.Name = "ckPauseSignal";
      this.ckPauseSignal.UseVisualStyleBackColor = true;
      // 
      // label6
      // 
      resources.ApplyResources(this.label6, "label6");
      this.label6.Name = "label6";
      // 
      // panel1
      // 
      this.panel1.Controls.Add(this.spIncrementLength);
      this.panel1.Controls.Add(this.lbLength4);
      this.panel1.Controls.Add(this.rbLengthFixedIncrement);
      this.panel1.Controls.Add(this.lbLength3);
      this.panel1.Controls.Add(this.spLengthRes);
      this.panel1.Controls.Add(this.label9);
      this.panel1.Controls.Add(this.spLengthDiff);
      this.panel1.Controls.Add(this.rbLengthFixedScroll);
      this.panel1.Controls.Add(this.rbLengthFixedIncrease);
      this.panel1.Controls.Add(this.rbLengthFixedClear);
      this.panel1.Controls.Add(this.rbLengthScrolling);
      this.panel1.Controls.Add(this.label8);
      this.panel1.Controls.Add(this.lbLength2);
      this.panel1.Controls.Add(this.label7);
      this.panel1.Controls.Add(this.label4);
      this.panel1.Controls.Add(this.cbLengthSignalTemp);
      this.panel1.Controls.Add(this.label5);
      this.panel1.Controls.Add(this.tbLengthUnit);
      this.panel1.Controls.Add(this.lbLength);
      this.panel1.Controls.Add(this.label3);
      this.panel1.Controls.Add(this.tbLengthRangeTemp);
      resources.ApplyResources(this.panel1, "panel1");
      this.panel1.Name = "panel1";
      // 
      // spIncrementLength
      // 
      resources.ApplyResources(this.spIncrementLength, "spIncrementLength");
      this.spIncrementLength.Maximum = new decimal(new int[] {
            100000,
            0,
            0,
            0});
      this.spIncrementLength.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
      this.spIncrementLength.Name = "spIncrementLength";
      this.spIncrementLength.Value = new decimal(new int[] {
            10,
            0,
            0,
            0});
      // 
      // lbLength4
      // 
      resources.ApplyResources(this.lbLength4, "lbLength4");
      this.lbLength4.Name = "lbLength4";
      // 
      // rbLengthFixedIncrement
      // 
      resources.ApplyResources(this.rbLengthFixedIncrement, "rbLengthFixedIncrement");
      this.rbLengthFixedIncrement.Name = "rbLengthFixedIncrement";
      this.rbLengthFixedIncrement.TabStop = true;
      this.rbLengthFixedIncrement.UseVisualStyleBackColor = true;
      // 
      // lbLength3
      // 
      resources.ApplyResources(this.lbLength3, "lbLength3");
      this.lbLength3.Name = "lbLength3";
      // 
      // spLengthRes
      // 
      resources.ApplyResources(this.spLengthRes, "spLengthRes");
      this.spLengthRes.Maximum = new decimal(new int[] {
            100000,
            0,
            0,
            0});
      this.spLengthRes.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            196608});
      this.spLengthRes.Name = "spLengthRes";
      this.spLengthRes.Notation = qualelia.View.Utility.FormattedNumericUpDown.NotationType.Scientific;
      this.spLengthRes.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
      // 
      // label9
      // 
      resources.ApplyResources(this.label9, "label9");
      this.label9.Name = "label9";
      // 
      // spLengthDiff
      // 
      resources.ApplyResources(this.spLengthDiff, "spLengthDiff");
      this.spLengthDiff.Maximum = new decimal(new int[] {
            1000,
            0,
            0,
            0});
      this.spLengthDiff.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
      this.spLengthDiff.Name = "spLengthDiff";
      this.spLengthDiff.Value = new decimal(new int[] {
            10,
            0,
            0,
            0});
      // 
      // rbLengthFixedScroll
      // 
      resources.ApplyResources(this.rbLengthFixedScroll, "rbLengthFixedScroll");
      this.rbLengthFixedScroll.Name = "rbLengthFixedScroll";
      this.rbLengthFixedScroll.TabStop = true;
      this.rbLengthFixedScroll.UseVisualStyleBackColor = true;
      // 
      // rbLengthFixedIncrease
      // 
      resources.ApplyResources(this.rbLengthFixedIncrease, "rbLengthFixedIncrease");
      this.rbLengthFixedIncrease.Name = "rbLengthFixedIncrease";
      this.rbLengthFixedIncrease.TabStop = true;
      this.rbLengthFixedIncrease.UseVisualStyleBackColor = true;
      // 
      // rbLengthFixedClear
      // 
      resources.ApplyResources(this.rbLengthFixedClear, "rbLengthFixedClear");
      this.rbLengthFixedClear.Name = "rbLengthFixedClear";
      this.rbLengthFixedClear.TabStop = true;
      this.rbLengthFixedClear.UseVisualStyleBackColor = true;
      // 
      // rbLengthScrolling
      // 
      resources.ApplyResources(this.rbLengthScrolling, "rbLengthScrolling");
      this.rbLengthScrolling.Name = "rbLengthScrolling";
      this.rbLengthScrolling.TabStop = true;
      this.rbLengthScrolling.UseVisualStyleBackColor = true;
      // 
      // label8
      // 
      resources.ApplyResources(this.label8, "label8");
      this.label8.Name = "label8";
      // 
      // lbLength2
      // 
      resources.ApplyResources(this.lbLength2, "lbLength2");
      this.lbLength2.Name = "lbLength2";
      // 
      // label7
      // 
      resources.ApplyResources(this.label7, "label7");
      this.label7.Name = "label7";
      // 
      // label4
      // 
      resources.ApplyResources(this.label4, "label4");
      this.label4.Name = "label4";
      // 
      // cbLengthSignalTemp
      // 
      this.cbLengthSignalTemp.FormattingEnabled = true;
      resources.ApplyResources(this.cbLengthSignalTemp, "cbLengthSignalTemp");
      this.cbLengthSignalTemp.Name = "cbLengthSignalTemp";
      // 
      // label5
      // 
      resources.ApplyResources(this.label5, "label5");
      this.label5.Name = "label5";
      // 
      // tbLengthUnit
      // 
      resources.ApplyResources(this.tbLengthUnit, "tbLengthUnit");
      this.tbLengthUnit.Name = "tbLengthUnit";
      // 
      // lbLength
      // 
      resources.ApplyResources(this.lbLength, "lbLength");
      this.lbLength.Name = "lbLength";
      // 
      // label3
      // 
      resources.ApplyResources(this.label3, "label3");
      this.label3.Name = "label3";
      // 
      // tbLengthRangeTemp
      // 
      resources.ApplyResources(this.tbLengthRangeTemp, "tbLengthRangeTemp");
      this.tbLengthRangeTemp.Name = "tbLengthRangeTemp";
      // 
      // PlrXAxisPropertiesControl
      // 
      resources.ApplyResources(this, "$this");
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(this.panel1);
      this.Controls.Add(this.pnlTimeAxis);
      this.Controls.Add(this.rbLengthAxis);
      this.Controls.Add(this.rbTimeAxis);
      this.Name = "PlrXAxisPropertiesControl";
      this.pnlTimeAxis.ResumeLayout(false);
      this.pnlTimeAxis.PerformLayout();
      this.panel1.ResumeLayout(false);
      this.panel1.PerformLayout();
      ((System.ComponentModel.ISupportInitialize)(this.spIncrementLength)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.spLengthRes)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.spLengthDiff)).EndInit();
      this.ResumeLayout(false);
      this.PerformLayout();

    }
    #endregion

    public void LoadDatasource(object datasource, bool bPreferences)
    {
      this.bPreferences = bPreferences;
      // This local shadows the field; the field is only assigned when the cast succeeds.
      PlrXAxis xAxis = datasource as PlrXAxis;
      if (xAxis != null)
      {
        this.xAxis = xAxis;
        // All four channel trees get providers from the axis manager; in preferences-only mode
        // they are left as created.
        this.xAxis.Manager.UpdateChannelTreeProviders((edPause.Properties as RepositoryItemChannelTreeEdit).ChannelTree);
        this.xAxis.Manager.UpdateChannelTreeProviders((edLength.Properties as RepositoryItemChannelTreeEdit).ChannelTree);
        this.xAxis.Manager.UpdateChannelTreeProviders(edTimeRange.Tree);
        this.xAxis.Manager.UpdateChannelTreeProviders(edLengthRange.Tree);
        this.xAxis.UpdateConfiguration();
        // Edits go to a clone, so the axis configuration is untouched until SaveDatasource.
        prefAxis = this.xAxis.Config.Clone();
        // Resolution is editable only when no axis is bound.
        spLengthRes.Enabled = false;
      }
      else
      {
        this.xAxis = null;
        prefAxis = Preferences.PlrXAxis.Clone();
        spLengthRes.Enabled = true;
      }
      // Resolution and its labels are shown only in preferences mode.
      spLengthRes.Visible = bPreferences;
      label9.Visible = bPreferences;
      lbLength3.Visible = bPreferences;
      // If Mode is neither Time nor Length, both buttons end up unchecked.
      rbTimeAxis.Checked = prefAxis.Mode == PlrXAxisMode.Time;
      rbLengthAxis.Checked = prefAxis.Mode == PlrXAxisMode.Length;
      rbTimeScrolling.Checked = prefAxis.Scrolling;
      rbTimeFixed.Checked = !prefAxis.Scrolling;
      ckPauseSignal.Checked = prefAxis.UsePauseChannel;
      edPause.EditValue = prefAxis.PauseChannelId;
      edLength.EditValue = prefAxis.LengthChannelId;
      edTimeRange.DynamicValue = prefAxis.TimeRange;
      edLengthRange.DynamicValue = prefAxis.LengthRange;
      tbLengthUnit.Text = prefAxis.LengthUnit;
      // NumericUpDown throws when Value is outside Minimum..Maximum, so stored values are clamped
      // first, e.g. 5000 becomes 1000 and 0 becomes 1.
      spLengthDiff.Value = Math.Max(spLengthDiff.Minimum, Math.Min(spLengthDiff.Maximum, Convert.ToDecimal(prefAxis.DiffLengthReset)));
      spLengthRes.Value = Math.Max(spLengthRes.Minimum, Math.Min(spLengthRes.Maximum, Convert.ToDecimal(prefAxis.LengthResolution)));
      // Exactly one of these five is checked when the mode matches; any other mode leaves all of
      // them unchecked.
      rbLengthScrolling.Checked = prefAxis.LengthScrollMode == PlrLengthScrollMode.Scroll;
      rbLengthFixedClear.Checked = prefAxis.LengthScrollMode == PlrLengthScrollMode.FixedClear;
      rbLengthFixedIncrease.Checked = prefAxis.LengthScrollMode == PlrLengthScrollMode.FixedIncrease;
      rbLengthFixedScroll.Checked = prefAxis.LengthScrollMode == PlrLengthScrollMode.FixedScroll;
      rbLengthFixedIncrement.Checked = prefAxis.LengthScrollMode == PlrLengthScrollMode.FixedIncrement;
      spIncrementLength.Value = Math.Max(spIncrementLength.Minimum, Math.Min(spIncrementLength.Maximum, Convert.ToDecimal(prefAxis.LengthIncrement)));

      ckDate.Checked = prefAxis.ShowDate;
      ckTwoDigitYears.Checked = prefAxis.TwoDigitYears;
      // Sets the initial state that CkDate_OnCheckedChanged maintains afterwards.
      ckTwoDigitYears.Enabled = prefAxis.ShowDate;
    }

    /// <summary>
    /// Writes the controls into the prefAxis loaded by LoadDatasource; when bPreferences is set, or
    /// bApplyToPreferences is true, the global preferences are also replaced.
    /// </summary>
    public void SaveDatasource(bool bApplyToPreferences)
    {
      // Any state other than length selected, including neither button checked, saves as Time.
      if (rbLengthAxis.Checked)
      {
        prefAxis.Mode = PlrXAxisMode.Length;
      }
      else
      {
        prefAxis.Mode = PlrXAxisMode.Time;
      }

      prefAxis.ShowDate = ckDate.Checked;
      prefAxis.TwoDigitYears = ckTwoDigitYears.Checked;
      prefAxis.Scrolling = rbTimeScrolling.Checked;
      prefAxis.UsePauseChannel = ckPauseSignal.Checked;
      prefAxis.PauseChannelId = edPause.EditValue as string;
      prefAxis.LengthChannelId = edLength.EditValue as string;
      prefAxis.TimeRange = edTimeRange.DynamicValue;
      prefAxis.LengthRange = edLengthRange.DynamicValue;

      // Default ranges are bounded: time to 0.001..86400 and length to 0.001..100000, e.g. a time
      // default of 0 becomes 0.001 and 100000 becomes 86400.
      prefAxis.TimeRange.DefaultValue = Math.Max(0.001, Math.Min(86400, prefAxis.TimeRange.DefaultValue));
      prefAxis.LengthRange.DefaultValue = Math.Max(0.001, Math.Min(100000, prefAxis.LengthRange.DefaultValue));


      prefAxis.LengthUnit = tbLengthUnit.Text;
      prefAxis.DiffLengthReset = Convert.ToSingle(spLengthDiff.Value);
      // If no length mode button is checked, LengthScrollMode keeps the value loaded from the
      // source.
      if (rbLengthScrolling.Checked)
      {
        prefAxis.LengthScrollMode = PlrLengthScrollMode.Scroll;
      }
      else if (rbLengthFixedClear.Checked)
      {
        prefAxis.LengthScrollMode = PlrLengthScrollMode.FixedClear;
      }
      else if (rbLengthFixedIncrease.Checked)
      {
        prefAxis.LengthScrollMode = PlrLengthScrollMode.FixedIncrease;
      }
      else if (rbLengthFixedScroll.Checked)
      {
        prefAxis.LengthScrollMode = PlrLengthScrollMode.FixedScroll;
      }
      else if (rbLengthFixedIncrement.Checked)
      {
        prefAxis.LengthScrollMode = PlrLengthScrollMode.FixedIncrement;
      }
      prefAxis.LengthIncrement = Convert.ToSingle(spIncrementLength.Value);
      // Saved even while the spinner is disabled, so an axis keeps the value it was loaded with.
      prefAxis.LengthResolution = Convert.ToSingle(spLengthRes.Value);

      // A separate clone is stored, so later edits to prefAxis do not alter the global
      // preferences.
      if (bPreferences || bApplyToPreferences)
        Preferences.PlrXAxis = prefAxis.Clone();
      // SetConfiguration's return value replaces the stored axis reference.
      if (xAxis != null)
        xAxis = PlrXAxis.SetConfiguration(xAxis, prefAxis);
    }

    #region Properties
    internal static string DisplayName { get { return Properties.Resources.Recorder_PlrAxis; } }

    /// <summary>
    /// Fixed index 2 into the shared preferences image list.
    /// </summary>
    internal static System.Drawing.Image Image
    {
      get { return Preferences.ImageList.Images[2]; }
    }
    #endregion

    #region IViewPropertiesNode Members

    /// <summary>
    /// Static help page name for this node.
    /// </summary>
    internal static string HelpTopic { get { return "631.htm"; } }

    public string NodeName
    {
      get { return DisplayName; }
    }

    public System.Drawing.Image NodeImage
    {
      get { return Image; }
    }


    /// <summary>
    /// The control is its own editor page.
    /// </summary>
    public Control PreferencesControl
    {
      get { return this; }
    }
    #endregion

    #region IViewPreferencesNode Members

    public System.Collections.Generic.List<IViewPreferencesNode> Nodes
    {
      get { return nodes; }
    }

    #endregion

    /// <summary>
    /// Two-digit years only matter when dates are shown, so that option follows the date checkbox.
    /// </summary>
    private void CkDate_OnCheckedChanged(object sender, EventArgs e)
    {
      ckTwoDigitYears.Enabled = ckDate.Checked;
    }
  }
}
