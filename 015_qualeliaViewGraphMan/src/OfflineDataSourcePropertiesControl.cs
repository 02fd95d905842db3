/*
 * Edits the file source settings of an offline graph manager in a three-column table: a label, an
 * editor and an optional browse button per row. LoadDatasource copies a configuration into the
 * controls, or a new default one when the object given is not an OfflineGraphConfig.
 * SaveDatasource builds a clone from the controls, writes it to the registry for the preferences
 * page or on request, and hands it to the manager only from a view's own page and only when it
 * differs from what was loaded. Until LoadDatasource has run, config is null and SaveDatasource
 * does nothing.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using qualelia.Client.View;
using qualelia.View.GraphMan.Common;
using qualelia.View.GraphMan.Properties;

namespace qualelia.View.GraphMan
{
	/// <summary>
	/// Properties page of the data source of the offline trend: which file is shown (one file, the
	/// newest file of a directory, or a file chosen when opened), its extension and password, how
	/// often it is checked and whether the data are length based. Applied to the manager when saved.
	/// </summary>
	[System.ComponentModel.ToolboxItem(false)]
	internal class OfflineDataSourcePropertiesControl : UserControl, IViewPropertiesNode
	{
		/// <summary>
		/// May be null; then SaveDatasource never applies anything to a manager.
		/// </summary>
		private readonly OfflineGraphManager graphManager;
		private readonly List<IViewPreferencesNode> nodes = new List<IViewPreferencesNode>();
		/// <summary>
		/// The configuration last loaded or saved; SaveDatasource compares the edited clone against
		/// it and then replaces it.
		/// </summary>
		private OfflineGraphConfig config;
		/// <summary>
		/// True when the page edits the stored defaults rather than one view's configuration; set
		/// on each LoadDatasource.
		/// </summary>
		private bool bPreferences;

		private readonly ComboBox cbMode = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Width = 200 };
		private readonly TextBox tbFile = new TextBox { Width = 260 };
		private readonly Button btFile = new Button { Text = "...", Width = 28 };
		private readonly TextBox tbDirectory = new TextBox { Width = 260 };
		private readonly Button btDirectory = new Button { Text = "...", Width = 28 };
		private readonly CheckBox ckSubDirs = new CheckBox { Text = "Subdirectories", AutoSize = true };
		private readonly TextBox tbExtension = new TextBox { Width = 60 };
		private readonly TextBox tbPassword = new TextBox { Width = 120, UseSystemPasswordChar = true };
		/// <summary>
		/// LoadDatasource clamps the stored update time into this 0.1 to 3600 second range, so a
		/// stored 0.05 s shows as 0.1 and is saved back as 0.1.
		/// </summary>
		private readonly NumericUpDown spUpdate = new NumericUpDown { Minimum = 0.1m, Maximum = 3600m, DecimalPlaces = 1, Increment = 0.5m, Width = 70 };
		private readonly CheckBox ckLengthBased = new CheckBox { Text = "Length based", AutoSize = true };

		public OfflineDataSourcePropertiesControl(IViewHost host, OfflineGraphManager graphManager)
		{
			this.graphManager = graphManager;
			// The items are the enum values themselves, so SelectedItem can be cast straight back
			// to FileSourceMode.
			foreach (FileSourceMode m in new[] { FileSourceMode.MonitorFile, FileSourceMode.MonitorDirectory, FileSourceMode.OpenFile, FileSourceMode.Technostring })
				cbMode.Items.Add(m);
			TableLayoutPanel table = new TableLayoutPanel { Dock = DockStyle.Top, AutoSize = true, ColumnCount = 3 };
			AddRow(table, "Source", cbMode, null);
			AddRow(table, "File", tbFile, btFile);
			AddRow(table, "Directory", tbDirectory, btDirectory);
			AddRow(table, string.Empty, ckSubDirs, null);
			AddRow(table, "Extension", tbExtension, null);
			AddRow(table, "Password", tbPassword, null);
			AddRow(table, "Update time (s)", spUpdate, null);
			AddRow(table, string.Empty, ckLengthBased, null);
			Controls.Add(table);

			cbMode.SelectedIndexChanged += (s, e) => UpdateEnabled();
			btFile.Click += (s, e) =>
			{
				using (OpenFileDialog dlg = new OpenFileDialog())
				{
					dlg.FileName = tbFile.Text;
					if (dlg.ShowDialog(this) == DialogResult.OK)
						tbFile.Text = dlg.FileName;
				}
			};
			btDirectory.Click += (s, e) =>
			{
				using (FolderBrowserDialog dlg = new FolderBrowserDialog())
				{
					dlg.SelectedPath = tbDirectory.Text;
					if (dlg.ShowDialog(this) == DialogResult.OK)
						tbDirectory.Text = dlg.SelectedPath;
				}
			};
		}

		private static void AddRow(TableLayoutPanel table, string label, Control c, Control extra)
		{
			// RowCount++ yields the old count, so each call fills the next free row: the first
			// call uses row 0 and leaves RowCount at 1.
			int row = table.RowCount++;
			table.Controls.Add(new Label { Text = label, AutoSize = true, Anchor = AnchorStyles.Left }, 0, row);
			table.Controls.Add(c, 1, row);
			if (extra != null)
				table.Controls.Add(extra, 2, row);
		}

		private void UpdateEnabled()
		{
			// With nothing selected the directory mode is assumed; OpenFile and Technostring
			// disable both the file and the directory rows.
			FileSourceMode mode = cbMode.SelectedItem is FileSourceMode ? (FileSourceMode)cbMode.SelectedItem : FileSourceMode.MonitorDirectory;
			tbFile.Enabled = btFile.Enabled = mode == FileSourceMode.MonitorFile;
			tbDirectory.Enabled = btDirectory.Enabled = ckSubDirs.Enabled = mode == FileSourceMode.MonitorDirectory;
		}

		/// <summary>The preferences page edits the stored defaults, a view's page a copy of its configuration.</summary>
		public void LoadDatasource(object datasource, bool bPreferences)
		{
			this.bPreferences = bPreferences;
			config = datasource as OfflineGraphConfig;
			if (config == null)
				config = new OfflineGraphConfig();
			cbMode.SelectedItem = config.FileSourceMode;
			tbFile.Text = config.FileToMonitor;
			tbDirectory.Text = config.DirectoryToMonitor;
			ckSubDirs.Checked = config.MonitorSubDirs;
			tbExtension.Text = config.FileExtension;
			tbPassword.Text = config.FilePassword;
			// Clamped because NumericUpDown.Value throws when set outside Minimum..Maximum.
			spUpdate.Value = Math.Max(spUpdate.Minimum, Math.Min(spUpdate.Maximum, (decimal)config.FileUpdateTime.TotalSeconds));
			ckLengthBased.Checked = config.LengthBased;
			UpdateEnabled();
		}

		public void SaveDatasource(bool bApplyToPreferences)
		{
			if (config == null) return;
			// Works on a clone so config stays as loaded for the IsSame comparison below.
			OfflineGraphConfig newConfig = config.Clone();
			// With no mode selected the previous mode is kept.
			if (cbMode.SelectedItem is FileSourceMode)
				newConfig.FileSourceMode = (FileSourceMode)cbMode.SelectedItem;
			newConfig.FileToMonitor = tbFile.Text;
			newConfig.DirectoryToMonitor = tbDirectory.Text;
			newConfig.MonitorSubDirs = ckSubDirs.Checked;
			// Stored without leading dots: ".csv", "..csv" and "csv" all become "csv".
			newConfig.FileExtension = tbExtension.Text.TrimStart('.');
			newConfig.FilePassword = tbPassword.Text;
			newConfig.FileUpdateTime = TimeSpan.FromSeconds((double)spUpdate.Value);
			newConfig.LengthBased = ckLengthBased.Checked;

			// The preferences page always writes to the registry; a view's page only when the
			// caller asks for it.
			if (bPreferences || bApplyToPreferences)
				newConfig.SaveToRegistry();
			// Only a view's page applies, and only when something changed, so saving an unchanged
			// page does not reconfigure the manager.
			if (graphManager != null && !bPreferences && !newConfig.IsSame(config))
				graphManager.ApplyConfiguration(newConfig, false, false);
			config = newConfig;
		}

		public string NodeName { get { return Resources.PropDataSourceName; } }
		public Image NodeImage { get { return Resources.DatasourceImage; } }
		public Control PreferencesControl { get { return this; } }
		public List<IViewPreferencesNode> Nodes { get { return nodes; } }
	}
}
