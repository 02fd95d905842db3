/*
 * Modal dialog that hosts a settings control for a SignalOrUserCondition, a visibility control or
 * an enabled control depending on the descriptor type. The control loads from the condition when
 * the dialog opens and saves back only when OK is clicked.
 */
using System;
using System.Windows.Forms;
using qualelia.Client.View.Plr.PropertyModel.Core;
using qualelia.Client.View.Plr.PropertyModel.Core.Descriptor;
using qualelia.Client.View.Plr.QPanelSettings;

namespace qualelia.Client.View.Plr.PropertyModel.UI.Editor
{
    public partial class SignalOrUserConditionDetailWindow : Form
    {
        private readonly SignalOrUserCondition signalOrUserCondition;
        /// <summary>
        /// Holds either control type; PlrCommonSettingsEnabledControl can be assigned here because
        /// it derives from PlrCommonSettingsVisibilityControl.
        /// </summary>
        private readonly PlrCommonSettingsVisibilityControl control;

        /// <summary>
        /// Builds only the designer layout; no settings control is created or added to the panel.
        /// </summary>
        public SignalOrUserConditionDetailWindow()
        {
            InitializeComponent();
        }

        public SignalOrUserConditionDetailWindow(IViewHost3 viewHost, Property property)
        {
            InitializeComponent();
            signalOrUserCondition = (SignalOrUserCondition)property.Value;

            if (((SignalOrUserConditionPropertyDescriptor)property.Descriptor).Type ==
                SignalOrUserConditionPropertyDescriptor.PropertyType.Visible)
                control = new PlrCommonSettingsVisibilityControl(signalOrUserCondition, viewHost)
                    {Dock = DockStyle.Fill};
            else
                control = new PlrCommonSettingsEnabledControl(signalOrUserCondition, viewHost)
                    {Dock = DockStyle.Fill};

            // Loads the condition into the control before it is shown in the panel.
            control.LoadProperties();
            panel.Controls.Add(control);
        }

        private void ok_Click(object sender, EventArgs e)
        {
            // Settings are written back to the condition only here; Cancel closes without saving.
            control.SaveProperties();
            DialogResult = DialogResult.OK;
        }

        private void Cancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
        }
    }
}
