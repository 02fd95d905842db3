/*
 * Edits the culture code of a command through a drop-down list of the languages offered by the
 * host's language manager, plus a first entry for the system language. Each entry pairs a culture
 * code with a display name. LoadSettings finds the entry by its code and SaveSettings writes the
 * selected entry's code back.
 */
using System.Linq;
using System.Windows.Forms;
using qualelia.Client.View.Plr.Properties;

namespace qualelia.Client.View.Plr.ViewObjects.CommandButton.CommandSettingsControl
{
    using Label = System.Windows.Forms.Label;

    internal class CommandButtonChangeLanguage : UserControl, ICommandButtonSettingsControl
    {
        private readonly ILanguageManager languageManager;
        private System.ComponentModel.IContainer components;
        private Label label1;
        private ComboBox cmbLanguage;

        public CommandButtonChangeLanguage(IViewHost3 viewHost3)
        {
            InitializeComponent();

            languageManager = (ILanguageManager)viewHost3.GetService(typeof(ILanguageManager));
            // The empty code marks the system entry. It matches the empty CultureCode a new
            // command gets, so a new command loads with this entry selected.
            cmbLanguage.Items.Add(new LanguageItem(string.Empty, Resources.System));

            foreach (var culture in languageManager.GetSupportedCultures())
            {
                // Only the two-letter language name is stored, so two cultures of one language,
                // such as en-US and en-GB, both get the code "en", and LoadSettings then picks the
                // first of them.
                cmbLanguage.Items.Add(new LanguageItem(culture.TwoLetterISOLanguageName, culture.NativeName));
            }
        }

        public void LoadSettings(CommandButtonCommand settings)
        {
            // When no entry matches the stored code, selectedItem is null and the list shows no
            // selection.
            LanguageItem selectedItem = cmbLanguage.Items.Cast<LanguageItem>()
                .FirstOrDefault(item => item.CultureCode == settings.CultureCode);
            cmbLanguage.SelectedItem = selectedItem;
        }

        public void SaveSettings(CommandButtonCommand settings)
        {
            LanguageItem selectedItem = cmbLanguage.SelectedItem as LanguageItem;
            // When nothing is selected, the stored code is left as it was.
            if (selectedItem != null)
            {
                settings.CultureCode = selectedItem.CultureCode;
            }
        }

        public Control SettingsControl { get { return this; } }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.label1 = new System.Windows.Forms.Label();
            this.cmbLanguage = new System.Windows.Forms.ComboBox();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(3, 7);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(58, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "Language:";
            // 
            // cmbLanguage
            // 
            this.cmbLanguage.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.cmbLanguage.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbLanguage.FormattingEnabled = true;
            this.cmbLanguage.Location = new System.Drawing.Point(147, 4);
            this.cmbLanguage.Name = "cmbLanguage";
            this.cmbLanguage.Size = new System.Drawing.Size(217, 21);
            this.cmbLanguage.TabIndex = 1;
            // 
            // CommandButtonChangeLanguage
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.cmbLanguage);
            this.Controls.Add(this.label1);
            this.Name = "CommandButtonChangeLanguage";
            this.Size = new System.Drawing.Size(367, 29);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        public class LanguageItem
        {
            private readonly string displayName;

            public string CultureCode { get; }

            public LanguageItem(string cultureCode, string displayName)
            {
                CultureCode = cultureCode;
                this.displayName = displayName;
            }

            /// <summary>
            /// The combo box shows this text for each entry.
            /// </summary>
            public override string ToString()
            {
                return displayName;
            }
        }
    }
}
