using System;
using System.Drawing;
using System.Windows.Forms;
using qualelia.IoConfiguration;
using qualelia.Server.Archiver;

// Editors of the profiles page (ibahr) for the profile types that have no editor of their own in
// the tree: each shows the time reduction of the profile (original / absolute / relative
// timebase with its filter) and, where the type supports it, the compression. ibbk loads a
// profile, ibbl writes the controls back; a null profile is ignored.

/// <summary>Time reduction settings of a profile, the part every editor below shares.</summary>
internal class TimeProfileEditor : UserControl
{
	readonly RadioButton rbOriginal = new RadioButton { AutoSize = true };
	readonly RadioButton rbAbsolute = new RadioButton { AutoSize = true };
	readonly RadioButton rbRelative = new RadioButton { AutoSize = true };
	readonly NumericUpDown spTimebaseMs = new NumericUpDown { DecimalPlaces = 3, Minimum = 0.001m, Maximum = 214748m, Width = 100 };
	readonly NumericUpDown spFactor = new NumericUpDown { Minimum = 2, Maximum = 100000, Width = 100 };
	readonly ComboBox cbFilter = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Width = 120 };
	readonly CheckBox ckCompression = new CheckBox { AutoSize = true };
	readonly NumericUpDown spPrecision = new NumericUpDown { DecimalPlaces = 6, Minimum = 0, Maximum = 1000000, Increment = 0.001m, Width = 100 };
	readonly FlowLayoutPanel panel = new FlowLayoutPanel { Dock = DockStyle.Fill, FlowDirection = FlowDirection.TopDown, WrapContents = false, AutoScroll = true };

	protected TimeProfileEditor(bool supportsCompression)
	{
		rbOriginal.Text = ibalm.ibaa("ProfileOriginalTimebase");
		rbAbsolute.Text = ibalm.ibaa("ProfileAbsoluteTimebase");
		rbRelative.Text = ibalm.ibaa("ProfileRelativeTimebase");
		foreach (FilteringMode mode in Enum.GetValues(typeof(FilteringMode)))
			cbFilter.Items.Add(mode);
		panel.Controls.Add(rbOriginal);
		panel.Controls.Add(rbAbsolute);
		panel.Controls.Add(Row("ProfileTimebaseMs", spTimebaseMs));
		panel.Controls.Add(rbRelative);
		panel.Controls.Add(Row("ProfileRelativeFactor", spFactor));
		panel.Controls.Add(Row("ProfileFilter", cbFilter));
		ckCompression.Text = ibalm.ibaa("ProfileCompression");
		ckCompression.Visible = supportsCompression;
		panel.Controls.Add(ckCompression);
		Control precision = Row("ProfilePrecision", spPrecision);
		precision.Visible = supportsCompression;
		panel.Controls.Add(precision);
		Controls.Add(panel);
		Size = new Size(400, 260);
		EventHandler update = (s, e) => UpdateEnabled();
		rbOriginal.CheckedChanged += update;
		rbAbsolute.CheckedChanged += update;
		rbRelative.CheckedChanged += update;
		ckCompression.CheckedChanged += update;
	}

	static Control Row(string textKey, Control editor)
	{
		FlowLayoutPanel row = new FlowLayoutPanel { AutoSize = true, WrapContents = false, Margin = new Padding(20, 0, 0, 0) };
		row.Controls.Add(new Label { Text = ibalm.ibaa(textKey), AutoSize = true, Margin = new Padding(3, 6, 3, 3) });
		row.Controls.Add(editor);
		return row;
	}

	void UpdateEnabled()
	{
		spTimebaseMs.Enabled = rbAbsolute.Checked;
		spFactor.Enabled = rbRelative.Checked;
		cbFilter.Enabled = !rbOriginal.Checked;
		spPrecision.Enabled = ckCompression.Checked;
	}

	public void ibbk(Profile profile)
	{
		if (profile == null)
			return;
		rbOriginal.Checked = profile.TimeMode == TimingMode.Original;
		rbAbsolute.Checked = profile.TimeMode == TimingMode.Absolute;
		rbRelative.Checked = profile.TimeMode == TimingMode.Relative;
		// The timebase is held in ticks and shown in milliseconds.
		spTimebaseMs.Value = Math.Max(spTimebaseMs.Minimum, Math.Min(spTimebaseMs.Maximum, (decimal)(profile.Timebase / (double)TimeSpan.TicksPerMillisecond)));
		spFactor.Value = Math.Max(spFactor.Minimum, Math.Min(spFactor.Maximum, profile.RelativeTimeFactor));
		cbFilter.SelectedItem = profile.FilterMode;
		ckCompression.Checked = profile.Compression;
		spPrecision.Value = Math.Max(spPrecision.Minimum, Math.Min(spPrecision.Maximum, (decimal)profile.Precision));
		UpdateEnabled();
	}

	public void ibbl(Profile profile)
	{
		if (profile == null || profile.ReadOnly)
			return;
		profile.TimeMode = rbAbsolute.Checked ? TimingMode.Absolute : rbRelative.Checked ? TimingMode.Relative : TimingMode.Original;
		profile.TimeBased = profile.TimeMode != TimingMode.Original;
		profile.Timebase = (int)Math.Round((double)spTimebaseMs.Value * TimeSpan.TicksPerMillisecond);
		profile.RelativeTimeFactor = (int)spFactor.Value;
		if (cbFilter.SelectedItem is FilteringMode mode)
			profile.FilterMode = mode;
		if (ckCompression.Visible)
		{
			profile.Compression = ckCompression.Checked;
			profile.Precision = (double)spPrecision.Value;
		}
	}
}

/// <summary>Editor of IEC 61850 profiles (ibahr creates it with the I/O configuration it shows).</summary>
internal class ibajk : TimeProfileEditor, ibahq
{
	/// <summary>ibahr hands over its I/O configuration; the time settings of the profile do not depend on it.</summary>
	public ibajk(CIoConfig ioConfig)
		: base(false)
	{
	}
}

/// <summary>Editor of ODBC profiles: rows are written per reduced sample, without compression.</summary>
internal class ibajo : TimeProfileEditor, ibahq
{
	public ibajo()
		: base(false)
	{
	}
}

/// <summary>Editor of PlantCommander profiles, which may also be compressed.</summary>
internal class ibaik : TimeProfileEditor, ibahq
{
	public ibaik()
		: base(true)
	{
	}
}
