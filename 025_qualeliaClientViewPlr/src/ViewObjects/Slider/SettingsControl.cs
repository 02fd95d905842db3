/*
 * Lets the user edit slider settings. The text boxes and combo boxes built by the designer are
 * placeholders that a PropertyBinder replaces with bound editors. LoadProperties then fills those
 * editors from the SliderSettings instance, and SaveProperties writes them back. After saving,
 * SaveProperties repairs the numeric range so that Minimum ends up below Maximum. In defaults mode
 * the target-signal row is hidden and the saved values also go to the registry.
 */
using System.ComponentModel;
using System.Windows.Forms;
using qualelia.Client.View.Plr.PropertyModel.Core;
using qualelia.Client.View.Plr.PropertyModel.UI.Binder;
using qualelia.Client.View.Plr.ViewObjects.Shared;
using qualelia.View.Utility;

namespace qualelia.Client.View.Plr.ViewObjects.Slider
{
    using Label = System.Windows.Forms.Label;

    using Properties = qualelia.Client.View.Plr.PropertyModel.Core.Properties;

    /// <summary>
    /// Configuration form for slider view
    /// </summary>
    public class SettingsControl : UserControl, IViewPropertyControl
    {
        readonly SliderSettings settings;
        readonly PropertyBinder propertyBinder;
        /// <summary>
        /// True when the default settings are being edited. It decides whether the target channel
        /// selector is bound and whether SaveProperties also saves to the registry.
        /// </summary>
        private bool bDefaults;

        private IContainer components;
        private Label label6;
        private TextBox placeholderTickStyle;
        private ComboBox placeholderTargetSignal;
        private ComboBox placeholderOrientation;
        private Label label5;
        private Label label1;
        private TextBox placeholderBackColor;
        private Label label8;
        private Label label3;
        private TextBox placeholderMinimum;
        private Label label7;
        private TextBox placeholderMaximum;
        private Label label2;
        private TextBox largeChange;
        private Label label4;
        private TextBox smallChange;
        private TextBox placeholderGripperColor;
        private Label label9;

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="settings">The slider view settings used for initialization of view controls. One can change the settings after creation.</param>
        /// <param name="shortcutTag">When accessing the view configuration via a shortcut toolbar button then this parameter will be set. Otherwise it is null.</param>
        /// <param name="bDefaults">Config the default settings (is true)?</param>
        public SettingsControl(SliderSettings settings, object shortcutTag, bool bDefaults, IViewHost3 viewHost3)
        {
            // Must run before binding, because BindAndReplaceControl is given the placeholder
            // controls that this call creates.
            InitializeComponent();

            this.settings = settings;
            this.bDefaults = bDefaults;

            // Bind controls to settings
            propertyBinder = new PropertyBinder(viewHost3);
            propertyBinder.BindAndReplaceControl(placeholderMinimum, Properties.MinimumFloat);
            propertyBinder.BindAndReplaceControl(placeholderMaximum, Properties.MaximumFloat);
            propertyBinder.BindAndReplaceControl(smallChange, Properties.SmallChange);
            propertyBinder.BindAndReplaceControl(largeChange, Properties.LargeChange);
            propertyBinder.BindAndReplaceControl(placeholderTickStyle, Properties.TickStyle);
            propertyBinder.BindAndReplaceControl(placeholderOrientation, Properties.Orientation);
            propertyBinder.BindAndReplaceControl(placeholderBackColor, Properties.BackColor);
            propertyBinder.BindAndReplaceControl(placeholderGripperColor, Properties.GripperColor);

            // Default settings carry no target channel, so its label and selector are hidden and
            // left unbound. Only a concrete view binds NumericTargetChannel.
            if (bDefaults)
            {
                label5.Visible = false;
                placeholderTargetSignal.Visible = false;
            }
            else
            {
                propertyBinder.BindAndReplaceControl(placeholderTargetSignal, Properties.NumericTargetChannel);
            }
        }

        /// <summary>
        /// Load all properies from settings representation into the controls of this control.
        /// </summary>
        public void LoadProperties()
        {
            propertyBinder.LoadSettings(settings);
        }

        /// <summary>
        /// Save all properties from controls to the settings object.
        /// </summary>
        public void SaveProperties()
        {
            propertyBinder.SaveSettings(settings);

            // A reversed range is swapped, e.g. Minimum 5 and Maximum 2 become 2 and 5.
            if (settings.Maximum < settings.Minimum)
            {
                float temp = settings.Minimum;
                settings.Minimum = settings.Maximum;
                settings.Maximum = temp;
            }

            // An empty range is widened by one, e.g. 3 and 3 become 3 and 4, so that SliderView
            // never divides by a Maximum minus Minimum of zero.
            if (settings.Maximum == settings.Minimum)
                settings.Maximum += 1;

            // Only the defaults form saves to the registry; per-view settings stay in the settings
            // object the caller passed in.
            if (bDefaults)
                settings.SaveToRegistry();
        }

        /// <summary>
        /// Not used.
        /// </summary>
        public void CancelProperties()
        {
        }

        /// <summary>
        /// Not used.
        /// </summary>
        public void CloseProperties()
        {
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates the placeholder controls and applies their text, position and size from the
        /// resource file under each control's name. Layout is suspended until every control has
        /// been added.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(SettingsControl));
            this.placeholderBackColor = new TextBox();
            this.label8 = new Label();
            this.placeholderTargetSignal = new ComboBox();
            this.placeholderOrientation = new ComboBox();
            this.label5 = new Label();
            this.label1 = new Label();
            this.label6 = new Label();
            this.placeholderTickStyle = new TextBox();
            this.label3 = new Label();
            this.placeholderMinimum = new TextBox();
            this.label7 = new Label();
            this.placeholderMaximum = new TextBox();
            this.label2 = new Label();
            this.largeChange = new TextBox();
            this.label4 = new Label();
            this.smallChange = new TextBox();
            this.placeholderGripperColor = new TextBox();
            this.label9 = new Label();
            this.SuspendLayout();
            // 
            // placeholderBackColor
            // 
            resources.ApplyResources(this.placeholderBackColor, "placeholderBackColor");
            this.placeholderBackColor.Name = "placeholderBackColor";
            // 
            // label8
            // 
            resources.ApplyResources(this.label8, "label8");
            this.label8.Name = "label8";
            // 
            // placeholderTargetSignal
            // 
            resources.ApplyResources(this.placeholderTargetSignal, "placeholderTargetSignal");
            this.placeholderTargetSignal.DropDownStyle = ComboBoxStyle.DropDownList;
            this.placeholderTargetSignal.FormattingEnabled = true;
            this.placeholderTargetSignal.Name = "placeholderTargetSignal";
            // 
            // placeholderOrientation
            // 
            resources.ApplyResources(this.placeholderOrientation, "placeholderOrientation");
            this.placeholderOrientation.DropDownStyle = ComboBoxStyle.DropDownList;
            this.placeholderOrientation.FormattingEnabled = true;
            this.placeholderOrientation.Items.AddRange(new object[] {
                resources.GetString("placeholderOrientation.Items"),
                resources.GetString("placeholderOrientation.Items1")});
            this.placeholderOrientation.Name = "placeholderOrientation";
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.Name = "label5";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // label6
            // 
            resources.ApplyResources(this.label6, "label6");
            this.label6.Name = "label6";
            // 
            // placeholderTickStyle
            // 
            resources.ApplyResources(this.placeholderTickStyle, "placeholderTickStyle");
            this.placeholderTickStyle.Name = "placeholderTickStyle";
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // placeholderMinimum
            // 
            resources.ApplyResources(this.placeholderMinimum, "placeholderMinimum");
            this.placeholderMinimum.Name = "placeholderMinimum";
            // 
            // label7
            // 
            resources.ApplyResources(this.label7, "label7");
            this.label7.Name = "label7";
            // 
            // placeholderMaximum
            // 
            resources.ApplyResources(this.placeholderMaximum, "placeholderMaximum");
            this.placeholderMaximum.Name = "placeholderMaximum";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // largeChange
            // 
            resources.ApplyResources(this.largeChange, "largeChange");
            this.largeChange.Name = "largeChange";
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // smallChange
            // 
            resources.ApplyResources(this.smallChange, "smallChange");
            this.smallChange.Name = "smallChange";
            // 
            // placeholderGripperColor
            // 
            resources.ApplyResources(this.placeholderGripperColor, "placeholderGripperColor");
            this.placeholderGripperColor.Name = "placeholderGripperColor";
            // 
            // label9
            // 
            resources.ApplyResources(this.label9, "label9");
            this.label9.Name = "label9";
            // 
            // SettingsControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.label2);
            this.Controls.Add(this.largeChange);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.smallChange);
            this.Controls.Add(this.label7);
            this.Controls.Add(this.placeholderMaximum);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.placeholderMinimum);
            this.Controls.Add(this.placeholderGripperColor);
            this.Controls.Add(this.placeholderBackColor);
            this.Controls.Add(this.placeholderOrientation);
            this.Controls.Add(this.label9);
            this.Controls.Add(this.label8);
            this.Controls.Add(this.placeholderTickStyle);
            this.Controls.Add(this.label6);
            this.Controls.Add(this.placeholderTargetSignal);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.label1);
            this.Name = "SettingsControl";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
