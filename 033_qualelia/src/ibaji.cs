/*
 * Shows only output signals, keeps the MQTT topic configuration of the last updated node, and lets
 * the iomii action flip that configuration's Active flag. UpdateLevel must run first, or iombb has
 * nothing to toggle.
 */
using qualelia.Server.Archiver;
using cytaRio.Shared.Gui.Controls.Tree;

internal class ibaji : ibahk, iomii
{
    #region Constructor

    public ibaji()
    {
        ibaae.Visible = false;
        ibai.Visible = false;
        apg.Visible = false;

        ibat = true;
        ibau = false;
        aph = false;
        api = false;
        apj = true;
        apk = false;
    }

    #endregion

    #region Overrides ibahk

    protected override void CreateSignalTree()
    {
        base.CreateSignalTree();
        apd.Filter = SignalTreeFilter.Outputs;
    }

    protected override void UpdateLevel(ibagr node, ref bool changed)
    {
        var signals = node.ibam;
        // Reference comparison: a different configuration object counts as a change.
        if (topicConfiguration != signals)
        {
            topicConfiguration = signals;
            changed = true;
        }

        var level = node.ibal;
        ibaai = level.Locked;

        // A locked level forces a refresh even when the configuration is unchanged.
        changed |= ibaai;

        if (changed)
        {
            ibaac = signals.Signals;
            ibae();
        }
    }
    #endregion

    #region Interface iomii

    public void iombb()
    {
        // No node has been updated yet, so there is nothing to toggle.
        if (topicConfiguration == null)
            return;

        topicConfiguration.Active = !topicConfiguration.Active;
        // Refreshes the shared tree so it shows the new Active state.
        ibagn.Instance.RefreshTree();
    }

    #endregion

    #region variables
    protected MqttTopicConfiguration topicConfiguration;
    #endregion
}
