using System;
using System.ComponentModel;
using System.Windows.Forms;
using qualelia.Client.View;
using qualelia.View.Utility;

namespace qualelia.View.selleTro.Settings
{
	/// <summary>
	/// Properties page of the base axis: time axis (memory length, centred) or X/Y mode with the
	/// channel that drives it and its value range.
	/// </summary>
	[ToolboxItem(false)]
	internal class ControlAxisBase : UserControl, IViewPropertyControl
	{
		private readonly bool showingDefaults;
		private readonly AxisBaseSettings settings;
		private readonly ComboBox comboMode = Page.Combo("Time", Properties.Resources.XYMode);
		private readonly CheckBox checkCenter = new CheckBox { Text = "Time centered", AutoSize = true };
		private readonly NumericUpDown udMemory = new NumericUpDown();
		private readonly TextBox tbChannel = new TextBox { Width = 200 };
		private readonly AxisValueEditor valueEditor = new AxisValueEditor();
		private readonly ComboBox comboPosition = Page.Combo("Bottom/right", "Top/left");

		public ControlAxisBase(bool showingDefaults, AxisBaseSettings settings, IViewHost host)
		{
			this.showingDefaults = showingDefaults;
			this.settings = settings;
			// The driving channel belongs to a view, not to the defaults.
			tbChannel.Enabled = !showingDefaults;
			AutoSize = true;
			Controls.Add(Page.Table(
				"Mode", comboMode, "", checkCenter, "Memory length (ms)", udMemory, Properties.Resources.Signal, tbChannel,
				"Position", comboPosition, Properties.Resources.Value, valueEditor));
		}

		public void LoadProperties()
		{
			comboMode.SelectedIndex = settings.baseMode == AxisBaseMode.Value ? 1 : 0;
			checkCenter.Checked = settings.timeCenter;
			udMemory.Minimum = Math.Min(settings.memoryMin, settings.memoryRange);
			udMemory.Maximum = Math.Max(settings.memoryMax, settings.memoryRange);
			udMemory.Value = settings.memoryRange;
			tbChannel.Text = settings.channelId;
			comboPosition.SelectedIndex = settings.position == Position.TopLeft ? 1 : 0;
			valueEditor.Load(settings.valueMode, settings.valueMin, settings.valueMax, settings.valueNotation);
		}

		public void SaveProperties()
		{
			settings.baseMode = comboMode.SelectedIndex == 1 ? AxisBaseMode.Value : AxisBaseMode.Time;
			settings.timeCenter = checkCenter.Checked;
			settings.memoryRange = (int)udMemory.Value;
			settings.channelId = tbChannel.Text;
			settings.position = comboPosition.SelectedIndex == 1 ? Position.TopLeft : Position.BottomRight;
			valueEditor.Save(out settings.valueMode, out settings.valueMin, out settings.valueMax, out settings.valueNotation);
			if (showingDefaults)
				settings.SaveToRegistry();
		}
	}

	/// <summary>
	/// Properties page of the value axes; the combo box picks the axis whose settings are shown.
	/// </summary>
	[ToolboxItem(false)]
	internal class ControlAxisValue : UserControl, IViewPropertyControl
	{
		private readonly bool showingDefaults;
		private readonly ScopeManagerSettings settings;
		private readonly ComboBox comboAxis = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList };
		private readonly AxisValueEditor valueEditor = new AxisValueEditor();
		private readonly ComboBox comboPosition = Page.Combo("Bottom/right", "Top/left");
		private int shown = -1;

		public ControlAxisValue(bool showingDefaults, ScopeManagerSettings settings, int index)
		{
			this.showingDefaults = showingDefaults;
			this.settings = settings;
			for (int i = 0; i < settings.axisValueSettingsList.Count; i++)
				comboAxis.Items.Add(Properties.Resources.ValueAxis + " " + (i + 1));
			comboAxis.Enabled = !showingDefaults;
			shown = Math.Max(0, Math.Min(index, settings.axisValueSettingsList.Count - 1));
			comboAxis.SelectedIndexChanged += (s, e) => { Keep(); Show(comboAxis.SelectedIndex); };
			AutoSize = true;
			Controls.Add(Page.Table(Properties.Resources.ValueAxis, comboAxis, "Position", comboPosition, Properties.Resources.Value, valueEditor));
		}

		private void Show(int i)
		{
			shown = i;
			if (i < 0 || i >= settings.axisValueSettingsList.Count)
				return;
			AxisValueSettings s = settings.axisValueSettingsList[i];
			valueEditor.Load(s.mode, s.min, s.max, s.notation);
			comboPosition.SelectedIndex = s.position == Position.TopLeft ? 1 : 0;
		}

		private void Keep()
		{
			if (shown < 0 || shown >= settings.axisValueSettingsList.Count)
				return;
			AxisValueSettings s = settings.axisValueSettingsList[shown];
			valueEditor.Save(out s.mode, out s.min, out s.max, out s.notation);
			s.position = comboPosition.SelectedIndex == 1 ? Position.TopLeft : Position.BottomRight;
		}

		public void LoadProperties()
		{
			Show(shown);
			if (comboAxis.Items.Count > 0)
				comboAxis.SelectedIndex = shown;
		}

		public void SaveProperties()
		{
			Keep();
			if (showingDefaults && settings.axisValueSettingsList.Count > 0)
				settings.axisValueSettingsList[0].SaveToRegistry();
		}
	}

	/// <summary>Scaling mode, range and notation of an axis showing values.</summary>
	[ToolboxItem(false)]
	internal class AxisValueEditor : UserControl
	{
		private readonly ComboBox comboMode = Page.Combo(Properties.Resources.Fixed, Properties.Resources.AutoScale, Properties.Resources.Auto);
		private readonly NumericUpDown udMin = Page.Number(), udMax = Page.Number();
		private readonly ComboBox comboNotation = Page.Combo(Properties.Resources.Auto, Properties.Resources.Normal, Properties.Resources.Exponential);

		public AxisValueEditor()
		{
			AutoSize = true;
			Controls.Add(Page.Table("Mode", comboMode, "Min", udMin, "Max", udMax, "Notation", comboNotation));
		}

		public void Load(AxisValueMode mode, double min, double max, AxisLayout.Notation notation)
		{
			comboMode.SelectedIndex = (int)mode;
			udMin.Value = (decimal)Math.Max((double)udMin.Minimum, Math.Min((double)udMin.Maximum, min));
			udMax.Value = (decimal)Math.Max((double)udMax.Minimum, Math.Min((double)udMax.Maximum, max));
			comboNotation.SelectedIndex = (int)notation;
		}

		public void Save(out AxisValueMode mode, out double min, out double max, out AxisLayout.Notation notation)
		{
			mode = (AxisValueMode)Math.Max(0, comboMode.SelectedIndex);
			min = (double)udMin.Value;
			max = (double)udMax.Value;
			notation = (AxisLayout.Notation)Math.Max(0, comboNotation.SelectedIndex);
		}
	}

	/// <summary>Small layout helpers of the axis pages: label/control rows in a table.</summary>
	internal static class Page
	{
		public static ComboBox Combo(params string[] items)
		{
			var c = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Width = 150 };
			c.Items.AddRange(items);
			return c;
		}

		public static NumericUpDown Number()
		{
			return new NumericUpDown { DecimalPlaces = 3, Minimum = -1000000000, Maximum = 1000000000, Width = 120 };
		}

		/// <summary>Pairs of label text and control, one row each.</summary>
		public static TableLayoutPanel Table(params object[] rows)
		{
			var t = new TableLayoutPanel { ColumnCount = 2, AutoSize = true };
			for (int i = 0; i + 1 < rows.Length; i += 2)
			{
				t.Controls.Add(new Label { Text = (string)rows[i], AutoSize = true, Anchor = AnchorStyles.Left });
				t.Controls.Add((Control)rows[i + 1]);
			}
			return t;
		}
	}
}
