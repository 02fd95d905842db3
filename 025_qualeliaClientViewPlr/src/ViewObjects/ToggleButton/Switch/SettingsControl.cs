/*
 * Properties page for a switch, with the designer's combo boxes, text boxes and check box bound to
 * named property-model properties through a PropertyBinder. It runs in two modes. For an existing
 * view it edits the SwitchSettings passed in. When built without settings it works as a
 * preferences page: it creates fresh SwitchSettings, disables the target-signal input and writes
 * the settings to the registry on save. The host calls LoadProperties to fill the controls and
 * SaveProperties to copy them back.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using qualelia.Client.Data;
using qualelia.Client.View.Plr.PropertyModel.UI.Binder;
using qualelia.View.Utility;

namespace qualelia.Client.View.Plr.ViewObjects.ToggleButton.Switch
{
    public class SettingsControl : UserControl, IViewPropertyControl
    {
        private readonly SwitchSettings settings;
        private readonly PropertyBinder propertyBinder;
        /// <summary>
        /// True only when the constructor received no settings, meaning the page edits stored
        /// defaults rather than one view.
        /// </summary>
        private readonly bool preferences;

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ComboBox cbTargetSignal;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.TextBox tbOnImage;
        private System.Windows.Forms.TextBox tbOffImage;
        private System.Windows.Forms.TextBox tbDisabledOffImage;
        private System.Windows.Forms.TextBox tbDisabledOnImage;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.CheckBox ckSaveImageInLayout;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.ComboBox backColor;


        /// <summary>
        /// Entry point for the preferences mode, since settings is passed as null.
        /// </summary>
        public SettingsControl(IViewHost3 viewHost) :
            this(null, viewHost)
        {
        }

        public SettingsControl(SwitchSettings settings, IViewHost3 viewHost3)
        {
            InitializeComponent();

            if (settings == null)
            {
                settings = new SwitchSettings(viewHost3);
                preferences = true;
            }
            this.settings = settings;

            propertyBinder = new PropertyBinder(viewHost3);
            // The control returned for the target signal is kept because it, not cbTargetSignal,
            // is the one disabled in preferences mode.
            var bindControl = propertyBinder.BindAndReplaceControl(cbTargetSignal, PropertyModel.Core.Properties.NumericTargetChannel);
            propertyBinder.BindAndReplaceControl(tbOnImage, PropertyModel.Core.Properties.OnImage);
            propertyBinder.BindAndReplaceControl(tbOffImage, PropertyModel.Core.Properties.OffImage);
            propertyBinder.BindAndReplaceControl(tbDisabledOnImage, PropertyModel.Core.Properties.DisabledOnImage);
            propertyBinder.BindAndReplaceControl(tbDisabledOffImage, PropertyModel.Core.Properties.DisabledOffImage);
            propertyBinder.BindAndReplaceControl(ckSaveImageInLayout, PropertyModel.Core.Properties.SaveInLayout);
            propertyBinder.BindAndReplaceControl(backColor, PropertyModel.Core.Properties.BackColor);

            if (preferences)
            {
                this.label1.Enabled = false;
                bindControl.Enabled = false;
            }
        }

        #region implement IViewPropertyControl

        public void LoadProperties()
        {
            propertyBinder.LoadSettings(settings);
        }

        /// <summary>
        /// The binder copies the control values into settings; in preferences mode they are also
        /// persisted to the registry, while a view's settings are applied by whoever hosts the
        /// page.
        /// </summary>
        public void SaveProperties()
        {
            propertyBinder.SaveSettings(settings);
            if (preferences)
            {
                settings.SaveToRegistry();
            }
        }

        /// <summary>
        /// Edits stay in the controls until SaveProperties copies them, so cancelling has nothing
        /// to undo here.
        /// </summary>
        public void CancelProperties()
        {
        }

        public void CloseProperties()
        {
        }

        #endregion


        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer-generated layout; text, positions and sizes come from the resource file under
        /// each control's name.
        /// </summary>
        private void InitializeComponent()
        {
            var resources = new System.ComponentModel.ComponentResourceManager(typeof(SettingsControl));
            this.label1 = new System.Windows.Forms.Label();
            this.cbTargetSignal = new System.Windows.Forms.ComboBox();
            this.label2 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.tbOnImage = new System.Windows.Forms.TextBox();
            this.tbOffImage = new System.Windows.Forms.TextBox();
            this.tbDisabledOffImage = new System.Windows.Forms.TextBox();
            this.tbDisabledOnImage = new System.Windows.Forms.TextBox();
            this.label6 = new System.Windows.Forms.Label();
            this.label7 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.ckSaveImageInLayout = new System.Windows.Forms.CheckBox();
            this.label8 = new System.Windows.Forms.Label();
            this.backColor = new System.Windows.Forms.ComboBox();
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
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // tbOnImage
            // 
            resources.ApplyResources(this.tbOnImage, "tbOnImage");
            this.tbOnImage.Name = "tbOnImage";
            // 
            // tbOffImage
            // 
            resources.ApplyResources(this.tbOffImage, "tbOffImage");
            this.tbOffImage.Name = "tbOffImage";
            // 
            // tbDisabledOffImage
            // 
            resources.ApplyResources(this.tbDisabledOffImage, "tbDisabledOffImage");
            this.tbDisabledOffImage.Name = "tbDisabledOffImage";
            // 
            // tbDisabledOnImage
            // 
            resources.ApplyResources(this.tbDisabledOnImage, "tbDisabledOnImage");
            this.tbDisabledOnImage.Name = "tbDisabledOnImage";
            // 
            // label6
            // 
            resources.ApplyResources(this.label6, "label6");
            this.label6.Name = "label6";
            // 
            // label7
            // 
            resources.ApplyResources(this.label7, "label7");
            this.label7.Name = "label7";
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // ckSaveImageInLayout
            // 
            resources.ApplyResources(this.ckSaveImageInLayout, "ckSaveImageInLayout");
            this.ckSaveImageInLayout.Name = "ckSaveImageInLayout";
            this.ckSaveImageInLayout.UseVisualStyleBackColor = true;
            // 
            // label8
            // 
            resources.ApplyResources(this.label8, "label8");
            this.label8.Name = "label8";
            // 
            // backColor
            // 
            this.backColor.FormattingEnabled = true;
            resources.ApplyResources(this.backColor, "backColor");
            this.backColor.Name = "backColor";
            // 
            // SettingsControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.label8);
            this.Controls.Add(this.backColor);
            this.Controls.Add(this.ckSaveImageInLayout);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.cbTargetSignal);
            this.Controls.Add(this.tbDisabledOffImage);
            this.Controls.Add(this.tbDisabledOnImage);
            this.Controls.Add(this.label6);
            this.Controls.Add(this.label7);
            this.Controls.Add(this.tbOffImage);
            this.Controls.Add(this.tbOnImage);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.label2);
            this.Name = "SettingsControl";
            this.ResumeLayout(false);
            this.PerformLayout();

        }

    }
}
