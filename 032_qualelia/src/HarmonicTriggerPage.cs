using System;
using System.Drawing;
using System.Windows.Forms;
using cytaRio.Shared.PQU;
using qualelia;
using qualelia.IoConfiguration;

/// <summary>
/// Page of the trigger expression editor for the harmonic level trigger (type 4,
/// TriggerHarmonicLevel(signal, "limit profile", harmonic)): the signal, the name of the limit
/// profile and the harmonic order; choosing a harmonic channel of a PQU module takes its order.
/// </summary>
internal class HarmonicTriggerPage : UserControl, ITriggerPage
{
    private readonly TriggerExpressionEditor owner;
    private readonly dorraDor.SignalTreeComboBox sourceCombo;
    private readonly TextBox tbProfile = new TextBox { Width = 260 };
    private readonly NumericUpDown spHarmonic = new NumericUpDown { Minimum = 0, Maximum = 1000, Width = 120 };
    private TriggerExpression trigger;
    private bool updating;

    public HarmonicTriggerPage(TriggerExpressionEditor parent)
    {
        owner = parent;
        ComboBox cbSourceDummy = new ComboBox();
        int y = 12;
        ChangeRateTriggerPage.AddRow(this, Txt.Translate("Signal"), cbSourceDummy, ref y);
        ChangeRateTriggerPage.AddRow(this, Txt.Translate("Limit profile"), tbProfile, ref y);
        ChangeRateTriggerPage.AddRow(this, Txt.Translate("Harmonic"), spHarmonic, ref y);
        sourceCombo = dorraDor.SignalTreeComboBox.Replace(cbSourceDummy);
        sourceCombo.Config = parent.Configuration;
        sourceCombo.ValueChanged += OnSourceValueChanged;
        tbProfile.TextChanged += OnValueChanged;
        spHarmonic.ValueChanged += OnValueChanged;
    }

    /// <summary>
    /// The harmonic order of the signal (its id as text) when it is a harmonic channel of a PQU
    /// module of the configuration, else -1.
    /// </summary>
    public static int GetHarmonicIndex(string signal, iocagx configuration)
    {
        iocawd channel = configuration?.GetSignalWithIdString(signal) as iocawd;
        if (channel == null || channel.Order < 0)
            return -1;
        if (channel.iohp == PQUAnalogSignalFunction.HarmonicsVoltageRelative || channel.iohp == PQUAnalogSignalFunction.HarmonicsCurrentRelative)
            return channel.Order;
        return -1;
    }

    public void iork(TriggerExpression data)
    {
        updating = true;
        trigger = data;
        sourceCombo.Value = qualelia.SignalId.Parse(data.Signal);
        // Profile and order are read only from a harmonic trigger; other kinds keep the page's values.
        if (data.Type == 4)
        {
            tbProfile.Text = data.Parameters[0];
            int nr;
            if (int.TryParse(data.Parameters[1], out nr) && nr >= 0)
                spHarmonic.Value = Math.Min(nr, (int)spHarmonic.Maximum);
        }
        updating = false;
    }

    public void iorl()
    {
        if (trigger == null)
            return;
        trigger.Type = 4;
        trigger.Signal = sourceCombo.Value.ToString();
        trigger.Parameters[0] = tbProfile.Text;
        trigger.Parameters[1] = ((int)spHarmonic.Value).ToString();
        trigger.UpdateText();
    }

    public void iorm(CIoConfig config)
    {
        sourceCombo.Config = config;
    }

    private void OnSourceValueChanged(object sender, qualelia.View.Utility.CustomCombo.EventArgsValueChanged e)
    {
        if (!updating)
        {
            int nr = GetHarmonicIndex(sourceCombo.Value.ToString(), owner.ConfigurationDescriptor);
            if (nr >= 0)
            {
                updating = true;
                spHarmonic.Value = Math.Min(nr, (int)spHarmonic.Maximum);
                updating = false;
            }
        }
        OnValueChanged(sender, e);
    }

    private void OnValueChanged(object sender, EventArgs e)
    {
        if (updating)
            return;
        iorl();
        owner.UpdateSelectedItem();
    }
}
