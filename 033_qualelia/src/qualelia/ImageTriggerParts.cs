using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Crownwood.DotNetMagic.Controls;
using qualelia.IoConfiguration;
using qualelia.Server.Archiver;

namespace qualelia
{
	/// <summary>
	/// Keeps the expanded nodes and the selection of a tree (by node key) while the user works with
	/// it, and puts them back after the tree was rebuilt. Changes made while Updating is set (the
	/// rebuild itself) are not recorded.
	/// </summary>
	public class TreeStateHelper
	{
		private readonly TreeControl tree;
		private readonly HashSet<object> expanded = new HashSet<object>();
		private object selectedKey;

		public bool Updating;

		public TreeStateHelper(TreeControl tree)
		{
			this.tree = tree;
			tree.AfterExpand += (s, e) => { if (!Updating && e.Node.Key != null) expanded.Add(e.Node.Key); };
			tree.AfterCollapse += (s, e) => { if (!Updating && e.Node.Key != null) expanded.Remove(e.Node.Key); };
			tree.AfterSelect += (s, e) => { if (!Updating) selectedKey = e.Node == null ? null : e.Node.Key; };
		}

		public void RestoreState()
		{
			foreach (object key in expanded)
			{
				Node node = tree.GetNodeFromKey(key);
				if (node != null)
					node.Expand();
			}
			if (selectedKey != null)
			{
				Node node = tree.GetNodeFromKey(selectedKey);
				if (node != null)
					tree.SelectedNode = node;
			}
		}
	}

	/// <summary>
	/// Editor of one image trigger channel: name, camera, pre-trigger time, dead time and retries.
	/// Edits are written to the trigger by ApplyChanges; a locked level is shown read-only.
	/// </summary>
	public class ImageTriggerCtrl : UserControl
	{
		private readonly IImageTriggerOwner owner;
		private ImageTriggerChannelConfiguration trigger;
		private CIoConfig ioConfig;
		private bool locked;
		private bool loading;
		private readonly TextBox tbName = new TextBox();
		private readonly Label lbSignal = new Label { AutoSize = true };
		private readonly NumericUpDown spCamera = new NumericUpDown { Minimum = 0, Maximum = 1000 };
		private readonly NumericUpDown spPreTrigger = new NumericUpDown { Minimum = 0, Maximum = 3600000 };
		private readonly NumericUpDown spDeadTime = new NumericUpDown { Minimum = 0, Maximum = 3600000 };
		private readonly NumericUpDown spRetries = new NumericUpDown { Minimum = 0, Maximum = 100 };

		public ImageTriggerCtrl(IImageTriggerOwner owner)
		{
			this.owner = owner;
			Dock = DockStyle.Fill;
			TableLayoutPanel table = new TableLayoutPanel { Dock = DockStyle.Fill, ColumnCount = 2 };
			AddRow(table, "Signal", lbSignal);
			AddRow(table, "Name", tbName);
			AddRow(table, "Camera", spCamera);
			AddRow(table, "Pre-trigger time [ms]", spPreTrigger);
			AddRow(table, "Dead time [ms]", spDeadTime);
			AddRow(table, "Retries", spRetries);
			Controls.Add(table);
			// The tree shows the new name while it is typed; the trigger gets it with ApplyChanges.
			tbName.TextChanged += (s, e) =>
			{
				if (trigger != null && !locked && !loading && owner != null)
					owner.UpdateTriggerName(tbName.Text);
			};
		}

		private static void AddRow(TableLayoutPanel table, string text, Control control)
		{
			table.Controls.Add(new Label { Text = text, AutoSize = true, Anchor = AnchorStyles.Left });
			control.Anchor = AnchorStyles.Left | AnchorStyles.Right;
			table.Controls.Add(control);
		}

		/// <summary>The I/O configuration the trigger signals are looked up in (for their names).</summary>
		public void SetIoConfig(CIoConfig config)
		{
			ioConfig = config;
		}

		public bool HasTrigger()
		{
			return trigger != null;
		}

		public void LoadTrigger(ImageTriggerChannelConfiguration config, bool locked)
		{
			trigger = config;
			this.locked = locked;
			Enabled = config != null && !locked;
			if (config == null)
				return;
			CSignal signal = ioConfig == null ? null : ioConfig.Search(config.Id);
			lbSignal.Text = config.Id + (signal != null ? ": " + signal.Name : "");
			loading = true;
			tbName.Text = config.Name;
			loading = false;
			spCamera.Value = Math.Max(spCamera.Minimum, Math.Min(spCamera.Maximum, config.CameraIndex));
			spPreTrigger.Value = Clamp(spPreTrigger, config.PreTriggerTime.TotalMilliseconds);
			spDeadTime.Value = Clamp(spDeadTime, config.TriggerDeadTime.TotalMilliseconds);
			spRetries.Value = Clamp(spRetries, config.MaxRetries);
			// Editing needs the server's camera list, so without a connection the camera stays as it is.
			spCamera.Enabled = owner == null || owner.IsConnected;
		}

		private static decimal Clamp(NumericUpDown sp, double value)
		{
			return Math.Max(sp.Minimum, Math.Min(sp.Maximum, (decimal)value));
		}

		public void ApplyChanges()
		{
			if (trigger == null || locked)
				return;
			trigger.Name = tbName.Text;
			trigger.CameraIndex = (int)spCamera.Value;
			trigger.PreTriggerTime = TimeSpan.FromMilliseconds((double)spPreTrigger.Value);
			trigger.TriggerDeadTime = TimeSpan.FromMilliseconds((double)spDeadTime.Value);
			trigger.MaxRetries = (int)spRetries.Value;
		}
	}

	/// <summary>
	/// Editor of a camera's storage: its subdirectory below the server's image folder and its quota
	/// (MB); the resulting path is shown under it.
	/// </summary>
	public class CameraFileNameCtrl : UserControl
	{
		private ImageTriggerCameraConfig camera;
		private ArchiverFileConfiguration fileConfig;
		private bool locked;
		private readonly TextBox tbDirectory = new TextBox();
		private readonly NumericUpDown spQuota = new NumericUpDown { Minimum = 0, Maximum = int.MaxValue };
		private readonly Label lbPath = new Label { AutoSize = true };

		public CameraFileNameCtrl()
		{
			Dock = DockStyle.Fill;
			TableLayoutPanel table = new TableLayoutPanel { Dock = DockStyle.Fill, ColumnCount = 2 };
			table.Controls.Add(new Label { Text = "Subdirectory", AutoSize = true });
			table.Controls.Add(tbDirectory);
			table.Controls.Add(new Label { Text = "Quota [MB]", AutoSize = true });
			table.Controls.Add(spQuota);
			table.Controls.Add(new Label { Text = "Path", AutoSize = true });
			table.Controls.Add(lbPath);
			Controls.Add(table);
			tbDirectory.TextChanged += (s, e) => ShowPath();
		}

		private void ShowPath()
		{
			string baseDir = fileConfig == null ? "" : fileConfig.BaseDirectory ?? "";
			try { lbPath.Text = System.IO.Path.Combine(baseDir, tbDirectory.Text); }
			catch (ArgumentException) { lbPath.Text = ""; }
		}

		public void LoadData(ImageTriggerCameraConfig config, ArchiverFileConfiguration fileConfig, bool locked)
		{
			camera = config;
			this.fileConfig = fileConfig;
			this.locked = locked;
			Enabled = config != null && !locked;
			if (config == null)
				return;
			tbDirectory.Text = config.Directory;
			spQuota.Value = Math.Max(0, config.Quota);
			ShowPath();
		}

		public void ApplyChanges()
		{
			if (camera == null || locked)
				return;
			camera.Directory = tbDirectory.Text;
			camera.Quota = (int)spQuota.Value;
		}
	}
}
