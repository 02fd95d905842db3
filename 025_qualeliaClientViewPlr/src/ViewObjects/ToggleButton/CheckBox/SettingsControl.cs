/*
 * A property page for check box settings, used either for one view's settings or, when built
 * without any, for the global preferences. The constructor swaps the designer's editors for
 * PropertyBinder-bound controls. LoadProperties fills them from the settings and SaveProperties
 * copies them back; in preferences mode SaveProperties also writes the values to the profile. In
 * preferences mode the target channel and caption editors are disabled, so only look-related
 * defaults can be changed there.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using qualelia.Client.View.Plr.PropertyModel.Core;
using qualelia.Client.View.Plr.PropertyModel.UI.Binder;
using qualelia.View.Utility;

namespace qualelia.Client.View.Plr.ViewObjects.ToggleButton.CheckBox
{
    using Label = System.Windows.Forms.Label;

    using Properties = qualelia.Client.View.Plr.PropertyModel.Core.Properties;

    public class SettingsControl : UserControl, IViewPropertyControl
    {
        private readonly CheckBoxSettings settings;

        private readonly PropertyBinder propertyBinder;

        /// <summary>
        /// True when the page was built without settings, meaning it edits profile defaults rather
        /// than a single view.
        /// </summary>
        private readonly bool preferences;
        private System.ComponentModel.IContainer components;
        private Label label1;
        private System.Windows.Forms.ComboBox cbTargetSignal;
        private TextBox tbFont;
        private Label label6;
        private Label label2;
        private TextBox tbText;
        private Label label7;
        private ComboBox foreColor;
        private ComboBox backColor;
        private Label label8;
        private GroupBox groupBox1;

        /// <summary>
        /// Used by CreatePreferencesNode; the null settings switch the page into preferences mode.
        /// </summary>
        public SettingsControl(IViewHost3 viewHost3) : this(null, viewHost3)
        {
        }
        public SettingsControl(CheckBoxSettings settings, IViewHost3 viewHost3)
        {
            InitializeComponent();

            if (settings == null)
            {
                // A fresh instance is already loaded from the profile, so the page opens showing
                // the current defaults.
                settings = new CheckBoxSettings();
                preferences = true;
            }
            this.settings = settings;

            propertyBinder = new PropertyBinder(viewHost3);
            // The returned control takes the place of the designer control; only the returned ones
            // are kept so that they can be disabled below.
            var complexTargetSignalControl = propertyBinder.BindAndReplaceControl(cbTargetSignal, Properties.NumericTargetChannel);

            var complexText = propertyBinder.BindAndReplaceControl(tbText, Properties.Text);
            propertyBinder.BindAndReplaceControl(tbFont, Properties.Font);
            propertyBinder.BindAndReplaceControl(foreColor, Properties.ForeColor);
            propertyBinder.BindAndReplaceControl(backColor, Properties.BackColor);

            if (preferences)
            {
                complexTargetSignalControl.Enabled = false;
                complexText.Enabled = false;
            }
        }

        public void LoadProperties()
        {
            propertyBinder.LoadSettings(settings);
        }

        /// <summary>
        /// Edits reach the settings object only here, which is why cancelling and closing need no
        /// work.
        /// </summary>
        public void SaveProperties()
        {
            propertyBinder.SaveSettings(settings);

            if (preferences)
            {
                settings.SaveToRegistry();
            }
        }

        public void CancelProperties()
        {
        }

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
        /// Builds the layout from resources; the combo boxes and text boxes are placeholders that
        /// the binder replaces in the constructor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SettingsControl));
            this.label1 = new System.Windows.Forms.Label();
            this.cbTargetSignal = new System.Windows.Forms.ComboBox();
            this.tbFont = new System.Windows.Forms.TextBox();
            this.label6 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.tbText = new System.Windows.Forms.TextBox();
            this.label7 = new System.Windows.Forms.Label();
            this.foreColor = new System.Windows.Forms.ComboBox();
            this.backColor = new System.Windows.Forms.ComboBox();
            this.label8 = new System.Windows.Forms.Label();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // cbTargetSignal
            // 
            resources.ApplyResources(this.cbTargetSignal, "cbTargetSignal");
            this.cbTargetSignal.FormattingEnabled = true;
            this.cbTargetSignal.Name = "cbTargetSignal";
            // 
            // tbFont
            // 
            resources.ApplyResources(this.tbFont, "tbFont");
            this.tbFont.Name = "tbFont";
            // 
            // label6
            // 
            resources.ApplyResources(this.label6, "label6");
            this.label6.Name = "label6";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // tbText
            // 
            resources.ApplyResources(this.tbText, "tbText");
            this.tbText.Name = "tbText";
            // 
            // label7
            // 
            resources.ApplyResources(this.label7, "label7");
            this.label7.Name = "label7";
            // 
            // foreColor
            // 
            this.foreColor.FormattingEnabled = true;
            resources.ApplyResources(this.foreColor, "foreColor");
            this.foreColor.Name = "foreColor";
            // 
            // backColor
            // 
            this.backColor.FormattingEnabled = true;
            resources.ApplyResources(this.backColor, "backColor");
            this.backColor.Name = "backColor";
            // 
            // label8
            // 
            resources.ApplyResources(this.label8, "label8");
            this.label8.Name = "label8";
            // 
            // groupBox1
            // 
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Controls.Add(this.label8);
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Controls.Add(this.backColor);
            this.groupBox1.Controls.Add(this.foreColor);
            this.groupBox1.Controls.Add(this.cbTargetSignal);
            this.groupBox1.Controls.Add(this.label7);
            this.groupBox1.Controls.Add(this.tbText);
            this.groupBox1.Controls.Add(this.label2);
            this.groupBox1.Controls.Add(this.label6);
            this.groupBox1.Controls.Add(this.tbFont);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // SettingsControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.groupBox1);
            this.Name = "SettingsControl";
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.ResumeLayout(false);

        }
    }
}
