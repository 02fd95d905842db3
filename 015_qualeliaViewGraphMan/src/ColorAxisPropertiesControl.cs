using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using qualelia.Client.View;
using qualelia.View.GraphMan.Common;
using qualelia.View.Utility;

namespace qualelia.View.GraphMan
{
	/// <summary>Codes of the HD channel errors; a channel without error reports SUCCESS.</summary>
	internal static class HdErrors
	{
		public const int SUCCESS = 0;
	}

	/// <summary>
	/// Properties page of the colour axis of 2D graphs (or of its preferences): automatic or manual
	/// range and the colour list, edited as a list of colours with add, change and remove.
	/// </summary>
	[System.ComponentModel.ToolboxItem(false)]
	public class ColorAxisPropertiesControl : UserControl, IViewPropertiesNode
	{
		private readonly CheckBox ckAutoScale = new CheckBox { Text = "Autoscale", AutoSize = true };
		private readonly TextBox tbMin = new TextBox { Width = 80 };
		private readonly TextBox tbMax = new TextBox { Width = 80 };
		private readonly ListBox lbColors = new ListBox { DrawMode = DrawMode.OwnerDrawFixed, Height = 120, Width = 120 };
		private readonly Button btAdd = new Button { Text = "+", Width = 28 };
		private readonly Button btChange = new Button { Text = "...", Width = 28 };
		private readonly Button btRemove = new Button { Text = "-", Width = 28 };
		private readonly CheckBox ckIntermediate = new CheckBox { Text = "Intermediate colors", AutoSize = true };

		private bool bPreferences;
		private ColorAxis axis;
		private PrefColorAxis prefAxis;
		private readonly List<int> colors = new List<int>();
		private readonly List<IViewPreferencesNode> nodes = new List<IViewPreferencesNode>();

		public ColorAxisPropertiesControl(IViewHost host)
		{
			FlowLayoutPanel range = new FlowLayoutPanel { Dock = DockStyle.Top, AutoSize = true };
			range.Controls.AddRange(new Control[] { ckAutoScale, new Label { Text = "Min", AutoSize = true }, tbMin, new Label { Text = "Max", AutoSize = true }, tbMax });
			FlowLayoutPanel buttons = new FlowLayoutPanel { FlowDirection = FlowDirection.TopDown, AutoSize = true };
			buttons.Controls.AddRange(new Control[] { btAdd, btChange, btRemove });
			FlowLayoutPanel list = new FlowLayoutPanel { Dock = DockStyle.Top, AutoSize = true };
			list.Controls.AddRange(new Control[] { lbColors, buttons, ckIntermediate });
			Controls.Add(list);
			Controls.Add(range);

			ckAutoScale.CheckedChanged += (s, e) => tbMin.Enabled = tbMax.Enabled = !ckAutoScale.Checked;
			lbColors.DrawItem += OnDrawColor;
			btAdd.Click += (s, e) => EditColor(-1);
			btChange.Click += (s, e) => EditColor(lbColors.SelectedIndex);
			lbColors.DoubleClick += (s, e) => EditColor(lbColors.SelectedIndex);
			btRemove.Click += (s, e) =>
			{
				// At least two colours make a scale.
				int i = lbColors.SelectedIndex;
				if (i < 0 || colors.Count <= 2) return;
				colors.RemoveAt(i);
				FillList();
			};
		}

		private void FillList()
		{
			lbColors.Items.Clear();
			foreach (int c in colors)
				lbColors.Items.Add(c);
		}

		private void OnDrawColor(object sender, DrawItemEventArgs e)
		{
			e.DrawBackground();
			if (e.Index < 0 || e.Index >= colors.Count) return;
			Rectangle r = e.Bounds;
			r.Inflate(-2, -2);
			using (SolidBrush b = new SolidBrush(Color.FromArgb(colors[e.Index])))
				e.Graphics.FillRectangle(b, r);
			e.DrawFocusRectangle();
		}

		private void EditColor(int index)
		{
			using (ColorDialog dlg = new ColorDialog())
			{
				if (index >= 0 && index < colors.Count)
					dlg.Color = Color.FromArgb(colors[index]);
				if (dlg.ShowDialog(this) != DialogResult.OK) return;
				if (index >= 0 && index < colors.Count)
					colors[index] = dlg.Color.ToArgb();
				else
					colors.Add(dlg.Color.ToArgb());
				FillList();
			}
		}

		public void LoadDatasource(object datasource, bool bPreferences)
		{
			this.bPreferences = bPreferences;
			axis = datasource as ColorAxis;
			prefAxis = axis != null ? axis.Config as PrefColorAxis : datasource as PrefColorAxis;
			if (prefAxis == null) return;
			ckAutoScale.Checked = prefAxis.ScaleMode != ScaleModeEnum.Manual;
			double min = axis != null ? axis.X : prefAxis.ManualScaleMin.DefaultValue;
			double max = axis != null ? axis.Y : prefAxis.ManualScaleMax.DefaultValue;
			tbMin.Text = min.ToString(CultureInfo.CurrentCulture);
			tbMax.Text = max.ToString(CultureInfo.CurrentCulture);
			ColorList list = axis != null ? axis.ColorList : prefAxis.ColorList;
			colors.Clear();
			if (list != null)
			{
				colors.AddRange(list.Colors);
				ckIntermediate.Checked = list.UseIntermediateColors;
			}
			FillList();
		}

		public void SaveDatasource(bool bApplyToPreferences)
		{
			if (prefAxis == null) return;
			double min, max;
			bool manual = !ckAutoScale.Checked
				&& double.TryParse(tbMin.Text, NumberStyles.Float, CultureInfo.CurrentCulture, out min)
				&& double.TryParse(tbMax.Text, NumberStyles.Float, CultureInfo.CurrentCulture, out max) && max > min;
			if (manual)
			{
				double.TryParse(tbMin.Text, NumberStyles.Float, CultureInfo.CurrentCulture, out min);
				double.TryParse(tbMax.Text, NumberStyles.Float, CultureInfo.CurrentCulture, out max);
				prefAxis.ScaleMode = ScaleModeEnum.Manual;
				prefAxis.ManualScaleMin = new PrefDynamicValue(min);
				prefAxis.ManualScaleMax = new PrefDynamicValue(max);
			}
			else if (prefAxis.ScaleMode == ScaleModeEnum.Manual)
				prefAxis.ScaleMode = ScaleModeEnum.Auto;

			// Colours are spread evenly from the minimum to the maximum of the axis.
			ColorList list = new ColorList();
			list.Colors = new List<int>(colors);
			list.Positions = new List<float>();
			for (int i = 0; i < colors.Count; i++)
				list.Positions.Add(colors.Count > 1 ? (float)i / (colors.Count - 1) : 0f);
			list.UseIntermediateColors = ckIntermediate.Checked;
			prefAxis.ColorList = list;

			if (bApplyToPreferences && !bPreferences)
				Preferences.ColorAxis = prefAxis.Clone();
			if (axis == null) return;
			axis.ColorList = list;
			if (manual)
				axis.EnableManualScale();
			else
				axis.AutoScale();
			axis.Graph?.UpdateContent(-1);
		}

		public string NodeName { get { return qualelia.View.Properties.Resources.Recorder_ColorAxis; } }
		public Image NodeImage { get { return Preferences.ImageList.Images[8]; } }
		public Control PreferencesControl { get { return this; } }
		public List<IViewPreferencesNode> Nodes { get { return nodes; } }
	}
}
