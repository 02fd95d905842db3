/*
 * Lets the user choose a signal and the value a command button assigns to it. The constructor
 * swaps two designer combo boxes for a ChannelTreeCombobox and a DynValueEditor. Each new control
 * copies its combo's location, size, anchor and tab index, and the combo is then disposed.
 * Choosing a channel switches the value editor between text and numeric filtering, using the
 * channel properties provider. LoadSettings and SaveSettings map an empty channel id to the
 * "unassigned" special node and back.
 */
using System.Windows.Forms;
using qualelia.Client;
using qualelia.Client.Data;
using qualelia.Client.View.Plr.Properties;
using qualelia.Client.View.Plr.ViewObjects.CommandButton.CommandSettingsControl;
using qualelia.Data;
using qualelia.View.Utility;

namespace qualelia.Client.View.Plr.ViewObjects.CommandButton.CommandSettingsControl
{
    internal partial class CommandButtonSetSignalValue : UserControl, ICommandButtonSettingsControl
    {
        private ChannelTreeCombobox cbSignal;
        private DynValueEditor cbValue;
        
        /// <summary>
        /// Key of the special node in the signal combo. It represents "no channel" and is saved as
        /// an empty id.
        /// </summary>
        private const string InvalidId = "unassigned";
        /// <summary>
        /// Stays null when the host is not an IViewHost3 or offers no such service. In that case
        /// channel changes leave the value editor as it is.
        /// </summary>
        private IChannelPropertiesProvider propProvider;

        public CommandButtonSetSignalValue(IViewHost host, bool bPreferences)
        {
            InitializeComponent();
            cbSignal = new ChannelTreeCombobox(host as IViewHost2);
            cbSignal.Tree.Filter = ChannelTreeFilter.AnalogDigital;
            cbSignal.AddSpecialNode(InvalidId, Resources.Unassigned, Resources.Delete);
            cbSignal.Location = cbDummy.Location;
            cbSignal.Size = cbDummy.Size;
            cbSignal.Anchor = cbDummy.Anchor;
            cbSignal.TabIndex = cbDummy.TabIndex;
            cbSignal.ValueChanged += OnChannelIdChanged;
            cbSignal.MultiSource = true;
            
            // The new combo is added to the designer combo's parent before that combo is detached
            // and disposed, so it takes the same spot in the layout.
            cbDummy.Parent.Controls.Add(cbSignal);
            cbDummy.Parent = null;
            cbDummy.Dispose();

            cbValue = new DynValueEditor(host, false);

            cbValue.Tree.Filter = ChannelTreeFilter.Dig1 | ChannelTreeFilter.Dig8 |
                                  ChannelTreeFilter.Dig16 | ChannelTreeFilter.Dig32 |
                                  ChannelTreeFilter.Ana;
            cbValue.Location = cbValueDummy.Location;
            cbValue.Size = cbValueDummy.Size;
            cbValue.Anchor = cbValueDummy.Anchor;
            cbValue.TabIndex = cbValueDummy.TabIndex;
            cbValue.MultiSource = true;

            cbValueDummy.Parent.Controls.Add(cbValue);
            cbValueDummy.Parent = null;
            cbValueDummy.Dispose();

            var chprovider = host as IViewHost3;
            propProvider = chprovider?.GetService(typeof(IChannelPropertiesProvider)) as IChannelPropertiesProvider;

            // In preferences mode both selectors are shown but disabled.
            if (bPreferences)
            {
                cbSignal.Enabled = false;
                cbValue.Enabled = false;
            }
        }

        private void OnChannelIdChanged(object sender, CustomCombo.EventArgsValueChanged e)
        {
            if (propProvider == null)
            {
                return;
            }

            // A text channel limits the editor to Dig32 and Text sources and allows up to 65535
            // characters. Any other channel, including one the provider does not know, restores
            // the numeric filter set in the constructor.
            var ch = propProvider.GetChannel(cbSignal.ChannelId);
            if (ch != null && ch.IsText)
            {
                cbValue.Tree.Filter = ChannelTreeFilter.Dig32 | ChannelTreeFilter.Text;
                cbValue.TextMode = true;
                cbValue.MaxTextLength = 65535;
            }
            else
            {
                cbValue.Tree.Filter = ChannelTreeFilter.Dig1 | ChannelTreeFilter.Dig8 |
                                      ChannelTreeFilter.Dig16 | ChannelTreeFilter.Dig32 |
                                      ChannelTreeFilter.Ana;
                cbValue.TextMode = false;
            }
        }


        public void LoadSettings(CommandButtonCommand settings)
        {
            // A null or empty stored id selects the unassigned node.
            cbSignal.ChannelId = string.IsNullOrEmpty(settings.CommandChannelID) ?
                                    InvalidId : settings.CommandChannelID;
            // The editor gets the result of Clone rather than the settings' own value object.
            cbValue.DynamicValue = (DynValueSettings)settings.Value.Clone();
        }

        public void SaveSettings(CommandButtonCommand settings)
        {
            // The unassigned node is saved as an empty channel id, matching the mapping in
            // LoadSettings.
            if (cbSignal.ChannelId == InvalidId)
            {
                settings.CommandChannelID = "";
            }
            else
            {
                settings.CommandChannelID = cbSignal.ChannelId;
            }

            if (cbValue.DynamicValue is DynValueTextSettings dyntext)
            {
                settings.Value = dyntext.Clone();
            }
        }

        public Control SettingsControl
        {
            get
            {
                return this;
            }
        }
    }
}
