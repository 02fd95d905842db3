/*
 * Lets the user choose an application window, either by picking from running processes or by
 * typing a title, for a command that activates that window. LoadSettings puts the stored title
 * into the combo box text and then refreshes the list, which selects the entry whose title matches
 * that text. SaveSettings and the test button both take the selected ProcessInfo. When nothing
 * from the list is selected, they build one from the typed title, with process id 0.
 */
using System;
using System.Windows.Forms;
using System.Diagnostics;

namespace qualelia.Client.View.Plr.ViewObjects.CommandButton.CommandSettingsControl
{
    using Label = System.Windows.Forms.Label;

    class CommandButtonActivate : UserControl, ICommandButtonSettingsControl
    {
        private System.ComponentModel.IContainer components;
        private Button btUpdateApp;
        private Button btTestActivate;
        private ComboBox cbProcesses;
        private Label label1;

        public CommandButtonActivate()
        {
            InitializeComponent();
        }

        public void LoadSettings(CommandButtonCommand settings)
        {
            cbProcesses.Text = settings.Application.WindowTitle;
            btUpdateApp_Click(btUpdateApp, EventArgs.Empty);
        }

        public void SaveSettings(CommandButtonCommand settings)
        {
            var infoItem = cbProcesses.SelectedItem as CommandSettingsControl.ProcessInfo;
            if (infoItem == null)
                infoItem = new CommandSettingsControl.ProcessInfo(cbProcesses.Text);

            // Replaces the ProcessInfo instance rather than editing it, so a clone that shares the
            // old instance is not changed.
            settings.Application = infoItem;
        }

        public Control SettingsControl
        {
            get { return this; }
        }

        /// <summary>
        /// Rebuilds the list from running processes sorted by process name, keeping only those with
        /// a main window and a non-empty title. The text present before the refresh is saved in
        /// currentText and used to reselect a matching entry. When two windows share that title,
        /// the later one in sort order ends up selected.
        /// </summary>
        private void btUpdateApp_Click(object sender, EventArgs e)
        {
            var currentText = cbProcesses.Text;
            cbProcesses.BeginUpdate();
            cbProcesses.Items.Clear();
            try
            {
                var procs = Process.GetProcesses();
                Array.Sort(procs, (p1, p2) => p1.ProcessName.CompareTo(p2.ProcessName));
                foreach (var proc in procs)
                {
                    if (proc.MainWindowHandle != IntPtr.Zero)
                    {
                        var infoItem = new CommandSettingsControl.ProcessInfo(proc);
                        if (!string.IsNullOrEmpty(infoItem.WindowTitle))
                        {
                            cbProcesses.Items.Add(infoItem);
                            if (infoItem.ToString() == currentText)
                                cbProcesses.SelectedIndex = cbProcesses.Items.Count - 1;
                        }
                    }
                }
            }
            catch (Exception)
            { }
            // Runs after the try block, so the combo box leaves update mode even when enumeration
            // throws. The exception is swallowed, and the list keeps whatever entries were added
            // before it was thrown.
            cbProcesses.EndUpdate();
        }

        private void btTestActivate_Click(object sender, EventArgs e)
        {
            var infoItem = cbProcesses.SelectedItem as CommandSettingsControl.ProcessInfo;
            if (infoItem == null)
                infoItem = new CommandSettingsControl.ProcessInfo(cbProcesses.Text);

            CommandButtonViewObject.ActivateApplication(infoItem);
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CommandButtonActivate));
            this.btUpdateApp = new System.Windows.Forms.Button();
            this.btTestActivate = new System.Windows.Forms.Button();
            this.cbProcesses = new System.Windows.Forms.ComboBox();
            this.label1 = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // btUpdateApp
            // 
            resources.ApplyResources(this.btUpdateApp, "btUpdateApp");
            this.btUpdateApp.Name = "btUpdateApp";
            this.btUpdateApp.UseVisualStyleBackColor = true;
            this.btUpdateApp.Click += new System.EventHandler(this.btUpdateApp_Click);
            // 
            // btTestActivate
            // 
            resources.ApplyResources(this.btTestActivate, "btTestActivate");
            this.btTestActivate.Name = "btTestActivate";
            this.btTestActivate.UseVisualStyleBackColor = true;
            this.btTestActivate.Click += new System.EventHandler(this.btTestActivate_Click);
            // 
            // cbProcesses
            // 
            resources.ApplyResources(this.cbProcesses, "cbProcesses");
            this.cbProcesses.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.Suggest;
            this.cbProcesses.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.ListItems;
            this.cbProcesses.FormattingEnabled = true;
            this.cbProcesses.Name = "cbProcesses";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // CommandButtonActivate
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.label1);
            this.Controls.Add(this.btUpdateApp);
            this.Controls.Add(this.btTestActivate);
            this.Controls.Add(this.cbProcesses);
            this.Name = "CommandButtonActivate";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
