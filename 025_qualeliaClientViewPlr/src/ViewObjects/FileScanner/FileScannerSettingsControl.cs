/*
 * Edits FileScannerSettings either for a single view or as global preferences. Designer-built
 * placeholder controls are replaced by bound editors from a PropertyBinder, each tied to one
 * property name. When no settings object is passed, the control creates its own, and that object
 * starts from the profile defaults. In that preferences mode the editors for folder, target
 * channel and SelectNthNewest are disabled, and saving also writes to the profile. The host is
 * expected to call LoadProperties before editing and SaveProperties to commit.
 */
using qualelia.Client.View.Plr.PropertyModel.Core;
using qualelia.Client.View.Plr.PropertyModel.UI.Binder;
using qualelia.View.Utility;
using System.ComponentModel;
using System.Windows.Forms;

namespace qualelia.Client.View.Plr.ViewObjects.FileScanner
{
    using Label = System.Windows.Forms.Label;

    public class FileScannerSettingsControl : UserControl, IViewPropertyControl
    {
       private readonly FileScannerSettings settings;
       private readonly PropertyBinder propertyBinder;
       /// <summary>
       /// True only when the constructor had to create its own settings, which means it is editing
       /// profile defaults.
       /// </summary>
       private readonly bool preferences;
       private IContainer components;
       private ComboBox placeholderSelectNthNewest;
       private TextBox placeholderMonitorFolder;
       private Label label1;
       private Label label2;
       private CheckBox placeholderIncludeSubfolders;
       private TextBox placeholderPattern;
       private Label label3;
       private Label label4;
       private Label label10;
       private Label label5;
       private ComboBox placeholderTargetChannel;
       private Label label6;
       private ComboBox placeholderSortMode;

        public FileScannerSettingsControl(IViewHost3 viewHost)
          : this(viewHost, (FileScannerSettings) null)
        {
        }

        public FileScannerSettingsControl(IViewHost3 viewHost3, FileScannerSettings settings)
        {
            this.InitializeComponent();
            if (settings == null)
            {
                settings = new FileScannerSettings();
                // The new settings already hold the profile values, so the preferences editor
                // shows and edits the stored defaults.
                this.preferences = true;
            }
            this.settings = settings;
            this.propertyBinder = new PropertyBinder(viewHost3);
            // Each placeholder is swapped for a bound editor; the returned control is the one on
            // screen, so enabling must target it rather than the placeholder.
            Control control1 = (Control) this.propertyBinder.BindAndReplaceControl((Control) this.placeholderMonitorFolder, PropertyModel.Core.Properties.MonitorFolder);
            Control control2 = (Control) this.propertyBinder.BindAndReplaceControl((Control) this.placeholderTargetChannel, PropertyModel.Core.Properties.TargetTextChannel);
            Control control3 = (Control) this.propertyBinder.BindAndReplaceControl((Control) this.placeholderSortMode, PropertyModel.Core.Properties.FileScannerSortMode);
            Control control4 = (Control) this.propertyBinder.BindAndReplaceControl((Control) this.placeholderIncludeSubfolders, PropertyModel.Core.Properties.IncludeSubFolders);
            Control control5 = (Control) this.propertyBinder.BindAndReplaceControl((Control) this.placeholderPattern, PropertyModel.Core.Properties.Pattern);
            Control control6 = (Control) this.propertyBinder.BindAndReplaceControl((Control) this.placeholderSelectNthNewest, PropertyModel.Core.Properties.SelectNthNewest);
           // Only the editors for values persisted by SaveToRegistry stay active in preferences
           // mode; folder, channel and index are not stored in the profile.
           if (!this.preferences)
              return;
            this.label1.Enabled = false;
            control1.Enabled = false;
            this.label5.Enabled = false;
            control2.Enabled = false;
            this.label4.Enabled = false;
            control6.Enabled = false;
        }

        /// <summary>
        /// Copies the settings into the bound editors; it must run before the user sees values.
        /// </summary>
        public void LoadProperties() => this.propertyBinder.LoadSettings(this.settings);

        /// <summary>
        /// The binder writes the edited values into settings first, so SaveToRegistry then persists
        /// the edited values.
        /// </summary>
        public void SaveProperties()
        {
            this.propertyBinder.SaveSettings(this.settings);
            if (!this.preferences)
                return;
            this.settings.SaveToRegistry();
        }

        public void CancelProperties()
        {
        }

        public void CloseProperties()
        {
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && this.components != null)
                this.components.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates the placeholders with layout and text from the resource file; the constructor
        /// runs this before binding, because binding replaces these controls.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof (FileScannerSettingsControl));
            this.placeholderSelectNthNewest = new System.Windows.Forms.ComboBox();
            this.placeholderMonitorFolder = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.placeholderIncludeSubfolders = new System.Windows.Forms.CheckBox();
            this.placeholderPattern = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.label10 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.placeholderTargetChannel = new System.Windows.Forms.ComboBox();
            this.label6 = new System.Windows.Forms.Label();
            this.placeholderSortMode = new System.Windows.Forms.ComboBox();
            this.SuspendLayout();
            resources.ApplyResources((object) this.placeholderSelectNthNewest, "placeholderSelectNthNewest");
            this.placeholderSelectNthNewest.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.placeholderSelectNthNewest.FormattingEnabled = true;
            this.placeholderSelectNthNewest.Name = "placeholderSelectNthNewest";
            resources.ApplyResources((object) this.placeholderMonitorFolder, "placeholderMonitorFolder");
            this.placeholderMonitorFolder.Name = "placeholderMonitorFolder";
            resources.ApplyResources((object) this.label1, "label1");
            this.label1.Name = "label1";
            resources.ApplyResources((object) this.label2, "label2");
            this.label2.Name = "label2";
            resources.ApplyResources((object) this.placeholderIncludeSubfolders, "placeholderIncludeSubfolders");
            this.placeholderIncludeSubfolders.Name = "placeholderIncludeSubfolders";
            this.placeholderIncludeSubfolders.UseVisualStyleBackColor = true;
            resources.ApplyResources((object) this.placeholderPattern, "placeholderPattern");
            this.placeholderPattern.Name = "placeholderPattern";
            resources.ApplyResources((object) this.label3, "label3");
            this.label3.Name = "label3";
            resources.ApplyResources((object) this.label4, "label4");
            this.label4.Name = "label4";
            resources.ApplyResources((object) this.label10, "label10");
            this.label10.Name = "label10";
            resources.ApplyResources((object) this.label5, "label5");
            this.label5.Name = "label5";
            resources.ApplyResources((object) this.placeholderTargetChannel, "placeholderTargetChannel");
            this.placeholderTargetChannel.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.placeholderTargetChannel.FormattingEnabled = true;
            this.placeholderTargetChannel.Name = "placeholderTargetChannel";
            resources.ApplyResources((object) this.label6, "label6");
            this.label6.Name = "label6";
            resources.ApplyResources((object) this.placeholderSortMode, "placeholderSortMode");
            this.placeholderSortMode.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.placeholderSortMode.FormattingEnabled = true;
            this.placeholderSortMode.Name = "placeholderSortMode";
            resources.ApplyResources((object) this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add((System.Windows.Forms.Control) this.placeholderSortMode);
            this.Controls.Add((System.Windows.Forms.Control) this.label6);
            this.Controls.Add((System.Windows.Forms.Control) this.placeholderTargetChannel);
            this.Controls.Add((System.Windows.Forms.Control) this.label5);
            this.Controls.Add((System.Windows.Forms.Control) this.label10);
            this.Controls.Add((System.Windows.Forms.Control) this.label4);
            this.Controls.Add((System.Windows.Forms.Control) this.label3);
            this.Controls.Add((System.Windows.Forms.Control) this.placeholderPattern);
            this.Controls.Add((System.Windows.Forms.Control) this.placeholderIncludeSubfolders);
            this.Controls.Add((System.Windows.Forms.Control) this.label2);
            this.Controls.Add((System.Windows.Forms.Control) this.label1);
            this.Controls.Add((System.Windows.Forms.Control) this.placeholderSelectNthNewest);
            this.Controls.Add((System.Windows.Forms.Control) this.placeholderMonitorFolder);
            this.Name = "FileScannerSettingsControl";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
