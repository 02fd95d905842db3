/*
 * Edits one rate-of-change trigger expression. iork loads the expression's signal and values into
 * the signal combo and three spinners, turning seconds into milliseconds. Any change by the user
 * runs OnValueChanged, which writes every field back through iorl and asks the owning editor to
 * refresh its selected item. The updating flag keeps the events raised while iork fills the
 * controls from writing a half-loaded trigger back. iorm swaps the configuration the signal combo
 * searches.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using qualelia;
using qualelia.IoConfiguration;

/// <summary>
/// Page of the trigger expression editor for the rate-of-change trigger (type 3,
/// TriggerChangeRate(signal, deltaY, deltaT, deadtime)): the signal, the change of value, the time
/// window and the dead time; the times are shown in milliseconds and stored in seconds.
/// </summary>
internal class ChangeRateTriggerPage : UserControl, ITriggerPage
{
    private readonly TriggerExpressionEditor owner;
    private readonly dorraDor.SignalTreeComboBox sourceCombo;
    private readonly qualelia.View.Utility.FormattedNumericUpDown spDeltaY = NewSpinner(-1000000000, 1000000000);
    private readonly qualelia.View.Utility.FormattedNumericUpDown spDeltaT = NewSpinner(0, 1000000);
    private readonly qualelia.View.Utility.FormattedNumericUpDown spDead = NewSpinner(0, 1000000);
    private readonly Label lbUnit = new Label { AutoSize = true };
    private TriggerExpression trigger;
    /// <summary>
    /// True only while iork fills the controls, so OnValueChanged ignores the change events that
    /// filling raises.
    /// </summary>
    private bool updating;

    public ChangeRateTriggerPage(TriggerExpressionEditor parent)
    {
        owner = parent;
        // The plain combo box takes the signal row's position and width through AddRow, then is
        // handed to SignalTreeComboBox.Replace, whose result is the combo used.
        ComboBox cbSourceDummy = new ComboBox();
        int y = 12;
        AddRow(Txt.Translate("Signal"), cbSourceDummy, ref y);
        AddRow(Txt.Translate("Delta Y"), spDeltaY, ref y);
        lbUnit.Location = new Point(spDeltaY.Right + 6, spDeltaY.Top + 3);
        Controls.Add(lbUnit);
        AddRow(Txt.Translate("Delta T [ms]"), spDeltaT, ref y);
        AddRow(Txt.Translate("Dead time [ms]"), spDead, ref y);
        sourceCombo = dorraDor.SignalTreeComboBox.Replace(cbSourceDummy);
        sourceCombo.Config = parent.Configuration;
        sourceCombo.ValueChanged += OnSourceValueChanged;
        spDeltaY.ValueChanged += OnValueChanged;
        spDeltaT.ValueChanged += OnValueChanged;
        spDead.ValueChanged += OnValueChanged;
    }

    /// <summary>
    /// Three decimals on a millisecond value keep microseconds, e.g. 0.0005 s shows as 0.500.
    /// </summary>
    internal static qualelia.View.Utility.FormattedNumericUpDown NewSpinner(int min, int max)
    {
        return new qualelia.View.Utility.FormattedNumericUpDown
        {
            Minimum = min,
            Maximum = max,
            DecimalPlaces = 3,
            Width = 120,
            Notation = qualelia.View.Utility.FormattedNumericUpDown.NotationType.General
        };
    }

    /// <summary>
    /// Rows are 30 px apart: the first at y 12, the next at 42; labels sit at x 12, editors at x
    /// 130, combo boxes 260 wide.
    /// </summary>
    internal static void AddRow(Control page, string caption, Control editor, ref int y)
    {
        page.Controls.Add(new Label { Text = caption, Location = new Point(12, y + 3), AutoSize = true });
        editor.Location = new Point(130, y);
        if (editor is ComboBox)
            editor.Width = 260;
        page.Controls.Add(editor);
        y += 30;
    }

    private void AddRow(string caption, Control editor, ref int y)
    {
        AddRow(this, caption, editor, ref y);
    }

    public void iork(TriggerExpression data)
    {
        updating = true;
        trigger = data;
        sourceCombo.Value = qualelia.SignalId.Parse(data.Signal);
        spDeltaY.SetValue(data.Values[0]);
        spDead.SetValue(data.Values[2] * 1000);
        // The window is read only from a rate-of-change trigger; another kind's second value is no time.
        if (data.Type == 3)
            spDeltaT.SetValue(data.Values[1] * 1000);
        updating = false;
    }

    public void iorl()
    {
        // Until iork has given a trigger there is nothing to write.
        if (trigger == null)
            return;
        // Writing always makes the trigger type 3, so another kind of trigger that is loaded and
        // then edited becomes a rate-of-change trigger.
        trigger.Type = 3;
        trigger.Signal = sourceCombo.Value.ToString();
        trigger.Values[0] = Convert.ToDouble(spDeltaY.Value);
        // Milliseconds back to seconds: 250 in the spinner stores 0.25.
        trigger.Values[1] = Convert.ToDouble(spDeltaT.Value) / 1000;
        trigger.Values[2] = Convert.ToDouble(spDead.Value) / 1000;
        trigger.UpdateText();
    }

    public void iorm(CIoConfig config)
    {
        sourceCombo.Config = config;
    }

    private void OnSourceValueChanged(object sender, qualelia.View.Utility.CustomCombo.EventArgsValueChanged e)
    {
        OnValueChanged(sender, e);
        // The unit is looked up after the write-back; it is empty without a configuration or when
        // the signal is not found.
        CSignal signal = sourceCombo.Config?.Search(sourceCombo.Value);
        lbUnit.Text = signal == null ? "" : signal.Unit;
    }

    private void OnValueChanged(object sender, EventArgs e)
    {
        if (updating)
            return;
        iorl();
        owner.UpdateSelectedItem();
    }
}
