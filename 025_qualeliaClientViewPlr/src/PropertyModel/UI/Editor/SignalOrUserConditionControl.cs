/*
 * Edits a SignalOrUserCondition property with a three-entry combo box: two fixed states
 * (Visible/Hidden or Enabled/Disabled, chosen by the descriptor type) and Conditional. Choosing
 * Conditional, or clicking the details button, opens SignalOrUserConditionDetailWindow on the
 * current value and then reloads the control from it. A flag mutes the selection handler while the
 * setter picks an entry, so loading a value never opens the dialog or raises Changed.
 */
using System;
using System.Windows.Forms;
using qualelia.Client.View.Plr.PropertyModel.Core;
using qualelia.Client.View.Plr.PropertyModel.Core.Descriptor;
using qualelia.Client.View.Plr.QPanelSettings;
using SignalOrUserCondition = qualelia.Client.View.Plr.QPanelSettings.SignalOrUserCondition;

namespace qualelia.Client.View.Plr.PropertyModel.UI.Editor
{
    using Properties = Plr.Properties.Resources;

    public partial class SignalOrUserConditionControl : UserControl
    {
        /// <summary>
        /// Set only while the Value setter selects an entry. It also stops the ShowDetailWindow
        /// reload from reopening the dialog in a loop.
        /// </summary>
        private bool disableSelectedIndexChangedEvent;
        private Property value;
        private readonly IViewHost3 viewHost3;

        public Property Value
        {
            get
            {
                // Works on a clone, so the stored condition is not changed by reading the value.
                var condition = ((SignalOrUserCondition)value.Value).Clone();

                // Index 0 forces True and index 1 forces False; with Conditional (index 2) the
                // clone keeps its condition as it is.
                if (comboBox.SelectedIndex == 0)
                    condition.Condition = PropertyCondition.True;
                if (comboBox.SelectedIndex == 1)
                    condition.Condition = PropertyCondition.False;
                return value.NewPropertyWithValue(condition);
            }
            set
            {
                this.value = value;

                var descriptor = (SignalOrUserConditionPropertyDescriptor)value.Descriptor;
                // The list is rebuilt on every set, so entry order is fixed: index 2 is always
                // Conditional.
                comboBox.Items.Clear();
                if (descriptor.Type == SignalOrUserConditionPropertyDescriptor.PropertyType.Visible)
                {
                    comboBox.Items.Add(Properties.Visible);
                    comboBox.Items.Add(Properties.Hidden);
                    comboBox.Items.Add(Properties.Conditional);
                }
                else
                {
                    comboBox.Items.Add(Properties.Enabled);
                    comboBox.Items.Add(Properties.Disabled);
                    comboBox.Items.Add(Properties.Conditional);
                }

                if (!(value.Value is SignalOrUserCondition condition)) return;
                disableSelectedIndexChangedEvent = true;
                
                // Conditions ordered at or below True (plain True or False) count as a fixed
                // state, and DefaultValue picks which one. Anything above True shows as Conditional.
                if (condition.Condition <= PropertyCondition.True)
                {
                    comboBox.SelectedIndex = condition.DefaultValue ? 0 : 1;
                }
                else comboBox.SelectedIndex = 2;

                disableSelectedIndexChangedEvent = false;
            }
        }
        
        
        public event EventHandler Changed;

        public SignalOrUserConditionControl(IViewHost3 viewHost3)
        {
            this.viewHost3 = viewHost3;
            InitializeComponent();
        }

        private void showDetails_click(object sender, EventArgs e)
        {
            ShowDetailWindow();
        }

        private void comboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (disableSelectedIndexChangedEvent)
                return;

            // The details button is enabled only while Conditional is selected by the user.
            showDetails.Enabled = comboBox.SelectedIndex == 2;
            if (comboBox.SelectedIndex == 2)
            {
                ShowDetailWindow();
                return;
            }


            Changed?.Invoke(this, new EventArgs());
        }

        private void ShowDetailWindow()
        {
            // The property built from the current selection, not the one stored earlier, is what
            // the dialog edits.
            var property = Value;
            var form = new SignalOrUserConditionDetailWindow(viewHost3, property);
            form.ShowDialog(this);
            // Reloads the combo box and makes this property the stored value whether the dialog
            // ended with OK or Cancel.
            Value = property;

            // Raised after every dialog, including a cancelled one.
            Changed?.Invoke(this, new EventArgs());
        }
    }
}
