/*
 * A settings page for a command button that offers the three FormWindowState values in a
 * fixed-list combo box. LoadSettings selects the stored state, and SaveSettings writes back only a
 * state the user has actually selected.
 */
using System.Windows.Forms;

namespace qualelia.Client.View.Plr.ViewObjects.CommandButton.CommandSettingsControl
{
    /// <summary>
    /// Editor for the window state (normal, minimized, maximized) a command button switches the
    /// client's window to.
    /// </summary>
    internal class CommandButtonChangeWindowState : UserControl, ICommandButtonSettingsControl
    {
        private ComboBox cbWindowState;
        private System.Windows.Forms.Label label1;

        public CommandButtonChangeWindowState()
        {
            InitializeComponent();
            // Items are the enum values themselves, so SelectedItem maps straight back.
            cbWindowState.Items.Add(FormWindowState.Normal);
            cbWindowState.Items.Add(FormWindowState.Minimized);
            cbWindowState.Items.Add(FormWindowState.Maximized);
        }

        public void LoadSettings(CommandButtonCommand settings)
        {
            cbWindowState.SelectedItem = settings.WindowState;
        }

        public void SaveSettings(CommandButtonCommand settings)
        {
            // With nothing selected the pattern match fails, so the stored state is kept.
            if (cbWindowState.SelectedItem is FormWindowState state)
                settings.WindowState = state;
        }

        public Control SettingsControl
        {
            get { return this; }
        }

        private void InitializeComponent()
        {
            this.cbWindowState = new System.Windows.Forms.ComboBox();
            this.label1 = new System.Windows.Forms.Label();
            this.SuspendLayout();
            this.cbWindowState.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.cbWindowState.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbWindowState.Location = new System.Drawing.Point(147, 5);
            this.cbWindowState.Name = "cbWindowState";
            this.cbWindowState.Size = new System.Drawing.Size(243, 21);
            this.cbWindowState.TabIndex = 5;
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(3, 9);
            this.label1.Name = "label1";
            this.label1.TabIndex = 4;
            this.label1.Text = "Window state:";
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.cbWindowState);
            this.Controls.Add(this.label1);
            this.Name = "CommandButtonChangeWindowState";
            this.Size = new System.Drawing.Size(393, 32);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
