/*
 * Edits the display style of a command through a drop-down list limited to seven DisplayStyle
 * values, which the constructor adds in a fixed order. LoadSettings selects the stored value and
 * SaveSettings writes the selected one back.
 */
using qualelia.View.Utility;
using System.Windows.Forms;

namespace qualelia.Client.View.Plr.ViewObjects.CommandButton.CommandSettingsControl
{
    using Label = System.Windows.Forms.Label;

    internal class CommandButtonChangeDisplayStyle : UserControl, ICommandButtonSettingsControl
    {
        private System.ComponentModel.IContainer components;
        private ComboBox cbDisplayStyle;
        private Label label1;

        public CommandButtonChangeDisplayStyle()
        {
            InitializeComponent();
            cbDisplayStyle.Items.Add(DisplayStyle.IfAvailable);
            cbDisplayStyle.Items.Add(DisplayStyle.For4kDisplays);
            cbDisplayStyle.Items.Add(DisplayStyle.For2kDisplays);
            cbDisplayStyle.Items.Add(DisplayStyle.For1kDisplays);
            cbDisplayStyle.Items.Add(DisplayStyle.For2kSmallDisplays);
            cbDisplayStyle.Items.Add(DisplayStyle.For1kSmallDisplays);
            cbDisplayStyle.Items.Add(DisplayStyle.For720Displays);
        }

        public void LoadSettings(CommandButtonCommand settings)
        {
            // The items are boxed enum values, which compare equal by value, so the stored style
            // finds its matching entry in the list.
            cbDisplayStyle.SelectedItem = settings.DisplayStyle;
        }

        public void SaveSettings(CommandButtonCommand settings)
        {
            // The unboxing cast needs an item to be selected; with SelectedItem null it throws
            // instead of writing a value.
            settings.DisplayStyle = (DisplayStyle)cbDisplayStyle.SelectedItem;
        }

        public Control SettingsControl
        {
            get { return this; }
        }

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
            this.cbDisplayStyle = new System.Windows.Forms.ComboBox();
            this.label1 = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // cbDisplayStyle
            // 
            this.cbDisplayStyle.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.cbDisplayStyle.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbDisplayStyle.FormattingEnabled = true;
            this.cbDisplayStyle.Location = new System.Drawing.Point(147, 5);
            this.cbDisplayStyle.Name = "cbDisplayStyle";
            this.cbDisplayStyle.Size = new System.Drawing.Size(243, 21);
            this.cbDisplayStyle.TabIndex = 5;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(3, 9);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(68, 13);
            this.label1.TabIndex = 4;
            this.label1.Text = "Display style:";
            // 
            // CommandButtonChangeDisplayStyle
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.cbDisplayStyle);
            this.Controls.Add(this.label1);
            this.Name = "CommandButtonChangeDisplayStyle";
            this.Size = new System.Drawing.Size(393, 32);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
