/*
 * Each editor panel here is handed an ibagr through iomax, picks from its slots the level,
 * measuring location, product file or stop prevention settings it edits, and copies their values
 * into its controls; iomay copies the control values back and ibaby enables the panel. Most panels
 * build their controls with the ArchiverFormPanel helpers. The two signal panels derive from ibahk
 * and only override UpdateLevel, which swaps in their signal list. The recording mode panels
 * delegate to the database time level's mode control. The performance panel edits nothing: it
 * registers one diagnose request and shows only the replies whose id matches it.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using cytaRio.Gui;
using cytaRio.Shared.Gui.Controls.Tree;
using qualelia;
using qualelia.IoConfiguration;
using qualelia.Server.Archiver;

// Panels of the data store dialog (ibagn) that the tree node classes of ibagq.cs create and the
// dialog drives through ibagl: iomax(ibagr) shows the node's data, iomay() writes the edits back
// (never into a locked level), ibaby() follows the lock.

/// <summary>
/// Layout shared by the simple data store panels: one column of labelled editors, texts from the
/// client's resources (a missing text shows its key).
/// </summary>
internal class ArchiverFormPanel : UserControl
{
	/// <summary>
	/// Two columns, a label and its editor, with one row appended per AddRow call.
	/// </summary>
	protected readonly TableLayoutPanel table = new TableLayoutPanel();

	public ArchiverFormPanel()
	{
		// Column 0 sizes to the widest label, and column 1 takes the rest of the width.
		table.ColumnCount = 2;
		table.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
		table.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100f));
		table.AutoSize = true;
		// Docked to the top with AutoSize, so the table grows downward as rows are added instead
		// of filling the panel.
		table.Dock = DockStyle.Top;
		table.Padding = new Padding(6);
		Controls.Add(table);
		Size = new Size(500, 400);
	}

	protected T AddRow<T>(string textKey, T editor) where T : Control
	{
		// RowCount++ yields the old count as this row's index: the first call gets row 0 and
		// leaves RowCount at 1.
		int row = table.RowCount++;
		table.RowStyles.Add(new RowStyle(SizeType.AutoSize));
		if (textKey != null)
			table.Controls.Add(new Label { Text = ibalm.ibaa(textKey), AutoSize = true, Anchor = AnchorStyles.Left, Margin = new Padding(3, 6, 3, 3) }, 0, row);
		editor.Anchor = AnchorStyles.Left | AnchorStyles.Right;
		// An editor without a label (a check box) spans both columns.
		table.Controls.Add(editor, textKey == null ? 0 : 1, row);
		if (textKey == null)
			table.SetColumnSpan(editor, 2);
		return editor;
	}

	protected CheckBox AddCheck(string textKey)
	{
		return AddRow(null, new CheckBox { Text = ibalm.ibaa(textKey), AutoSize = true });
	}

	protected NumericUpDown AddNumber(string textKey, decimal min, decimal max, int decimals)
	{
		return AddRow(textKey, new NumericUpDown { Minimum = min, Maximum = max, DecimalPlaces = decimals, Width = 120, Anchor = AnchorStyles.Left });
	}

	protected SignalCombo AddSignal(string textKey)
	{
		// The combo box placed in the table is handed to SignalCombo.Create with the analog and
		// digital filter; panels read and write the signal through the returned SignalCombo.
		ComboBox placeholder = AddRow(textKey, new ComboBox());
		return SignalCombo.Create(placeholder, SignalTreeFilter.AnalogAndDigital, true, null, 53);
	}

	protected static void SetValue(NumericUpDown box, double value)
	{
		// Clamps the value into the box's range before assigning it, because NumericUpDown rejects
		// values outside Minimum..Maximum: with spFlush (1..3600), 0.5 becomes 1 and 5000 becomes
		// 3600.
		box.Value = Math.Max(box.Minimum, Math.Min(box.Maximum, (decimal)value));
	}
}

/// <summary>"Buffer": memory and file buffer of a HD, database, Kafka or MQTT level.</summary>
internal class ibahy : ArchiverFormPanel, ibagl
{
	/// <summary>
	/// Null when the node carries none of the buffered level kinds; iomay then writes nothing and
	/// ibaby disables the panel.
	/// </summary>
	IArchiverLevelWithBufferConfiguration level;
	readonly NumericUpDown spMemory;
	readonly NumericUpDown spSegments;
	readonly CheckBox ckFileBuffer;
	readonly TextBox tbPath;
	readonly NumericUpDown spFileSize;
	readonly NumericUpDown spFileHours;
	readonly CheckBox ckPersistent;
	readonly CheckBox ckFlush;
	readonly NumericUpDown spFlush;

	public ibahy()
	{
		spMemory = AddNumber("BufferMaxMemoryMB", 1, 100000, 0);
		spSegments = AddNumber("BufferMinSegments", 1, 1000, 0);
		ckFileBuffer = AddCheck("BufferUseFileBuffer");
		tbPath = AddRow("BufferFilePath", new TextBox());
		spFileSize = AddNumber("BufferMaxFileSizeGB", 0.1m, 100000, 1);
		spFileHours = AddNumber("BufferMaxFileHours", 1, 100000, 0);
		ckPersistent = AddCheck("BufferPersistent");
		ckFlush = AddCheck("BufferPeriodicFlush");
		spFlush = AddNumber("BufferFlushTimeoutS", 1, 3600, 0);
		ckFileBuffer.CheckedChanged += (s, e) => UpdateEnabled();
		ckFlush.CheckedChanged += (s, e) => UpdateEnabled();
	}

	/// <summary>
	/// The first non-null slot wins, in the order ibaf, ibah, ibaj, ibal.
	/// </summary>
	static IArchiverLevelWithBufferConfiguration LevelOf(ibagr args)
	{
		return (IArchiverLevelWithBufferConfiguration)args.ibaf ?? (IArchiverLevelWithBufferConfiguration)args.ibah
			?? (IArchiverLevelWithBufferConfiguration)args.ibaj ?? args.ibal;
	}

	public void iomax(object data)
	{
		level = LevelOf((ibagr)data);
		if (level == null)
			return;
		ArchiverBufferConfiguration buffer = level.BufferConfig;
		SetValue(spMemory, buffer.MaxBufferSizeInMB);
		SetValue(spSegments, buffer.MinimumNumberOfSegments);
		ckFileBuffer.Checked = buffer.UseFileBuffer;
		tbPath.Text = buffer.FileBufferPath;
		SetValue(spFileSize, buffer.MaxFileBufferSizeInGB);
		SetValue(spFileHours, buffer.MaxFileBufferHours);
		ckPersistent.Checked = buffer.PersistentFileBuffer;
		ckFlush.Checked = buffer.PeriodicFlushEnabled;
		// Stored in milliseconds and shown in seconds: 5000 ms shows as 5, and anything under 1000
		// ms is clamped to 1.
		SetValue(spFlush, buffer.PeriodicFlushTimeoutMs / 1000.0);
		// Needed here because assigning Checked its current value raises no CheckedChanged, so the
		// enabled state would otherwise keep the previous node's values.
		UpdateEnabled();
	}

	public void iomay()
	{
		// A locked level keeps its stored buffer settings, and whatever was typed into the panel
		// is dropped.
		if (level == null || level.Locked)
			return;
		ArchiverBufferConfiguration buffer = level.BufferConfig;
		buffer.MaxBufferSizeInMB = (double)spMemory.Value;
		buffer.MinimumNumberOfSegments = (int)spSegments.Value;
		buffer.UseFileBuffer = ckFileBuffer.Checked;
		buffer.FileBufferPath = tbPath.Text.Trim();
		buffer.MaxFileBufferSizeInGB = (double)spFileSize.Value;
		buffer.MaxFileBufferHours = (int)spFileHours.Value;
		buffer.PersistentFileBuffer = ckPersistent.Checked;
		buffer.PeriodicFlushEnabled = ckFlush.Checked;
		// Seconds back to milliseconds: 5 becomes 5000.
		buffer.PeriodicFlushTimeoutMs = (int)(spFlush.Value * 1000);
	}

	public void ibaby()
	{
		Enabled = level != null && !level.Locked;
	}

	void UpdateEnabled()
	{
		// The file buffer fields can only be edited while the file buffer is checked, and the
		// flush timeout only while periodic flush is checked.
		tbPath.Enabled = spFileSize.Enabled = spFileHours.Enabled = ckPersistent.Enabled = ckFileBuffer.Checked;
		spFlush.Enabled = ckFlush.Checked;
	}
}

/// <summary>
/// "ArchiverGlobalStopPreventionControl": the lock signal that keeps the acquisition from being
/// stopped while it is set, and the warning shown then. Edits the QDR level's settings when the
/// node belongs to it, otherwise those of the (first) file level.
/// </summary>
internal class ibagz : ArchiverFormPanel, ibagl
{
	/// <summary>
	/// isLocked is bound to the level that owns config, so iomay and ibaby check the lock of the
	/// right level; its initial true keeps anything from being written before the first iomax.
	/// </summary>
	ArchiverStopPreventionConfig config;
	Func<bool> isLocked = () => true;
	readonly SignalCombo cbLockSignal;
	readonly TextBox tbWarning;

	public ibagz()
	{
		cbLockSignal = AddSignal("StopPreventionLockSignal");
		tbWarning = AddRow("StopPreventionWarning", new TextBox { Multiline = true, Height = 60 });
	}

	public void iomax(object data)
	{
		ibagr args = (ibagr)data;
		// Reset first, so a node that has no stop prevention settings leaves the panel disabled
		// rather than editing the previous node's settings.
		config = null;
		// The QDR level's settings are used only when the node has a QDR level and no file level
		// of its own.
		if (args.ibab?.QdrLevel != null && args.ibac == null)
		{
			QdrLevelConfiguration qdr = args.ibab.QdrLevel;
			config = qdr.StopPrevention;
			isLocked = () => qdr.Locked;
		}
		else
		{
			// Otherwise the node's file level is used, else the first level of ibab, else none;
			// when ibab is null the length test is false.
			ArchiverLevelConfiguration level = args.ibac ?? (args.ibab?.Levels.Length > 0 ? args.ibab.Levels[0] : null);
			if (level != null)
			{
				config = level.StopPrevention;
				isLocked = () => level.Locked;
			}
		}
		if (config == null)
			return;
		cbLockSignal.IoConfig = args.amk;
		cbLockSignal.SignalId = config.LockSignal;
		tbWarning.Text = config.WarningText;
	}

	public void iomay()
	{
		if (config == null || isLocked())
			return;
		config.LockSignal = cbLockSignal.SignalId;
		config.WarningText = tbWarning.Text;
	}

	public void ibaby()
	{
		Enabled = config != null && !isLocked();
	}
}

/// <summary>"ProductFileControl": one product file of the QDR level (ibagr.ibag).</summary>
internal class ibagy : ArchiverFormPanel, ibagl
{
	QdrProductFileConfig file;
	QdrLevelConfiguration qdr;
	readonly CheckBox ckActive;
	readonly TextBox tbName;
	readonly CheckBox ckEntryCoil;
	readonly SignalCombo cbTrigger;
	readonly SignalCombo cbLeave;
	readonly TextBox tbPassword;

	public ibagy()
	{
		ckActive = AddCheck("Active");
		tbName = AddRow("Name", new TextBox());
		ckEntryCoil = AddCheck("ProductFileTriggerOnEntryCoil");
		cbTrigger = AddSignal("ProductFileTrigger");
		cbLeave = AddSignal("ProductFileLeave");
		// Adds entries for always leaving and never leaving, keyed by the CompactNr of the
		// QdrProductFileConfig constants, so these choices can be picked like signals.
		cbLeave.AddSpecialNode(QdrProductFileConfig.AlwaysLeaving.CompactNr, ibalm.ibaa("ProductFileAlwaysLeaving"), 53);
		cbLeave.AddSpecialNode(QdrProductFileConfig.NeverLeaving.CompactNr, ibalm.ibaa("ProductFileNeverLeaving"), 53);
		tbPassword = AddRow("Password", new TextBox { UseSystemPasswordChar = true });
		// The trigger signal can't be chosen while the entry coil triggers the file.
		ckEntryCoil.CheckedChanged += (s, e) => cbTrigger.Enabled = !ckEntryCoil.Checked;
	}

	public void iomax(object data)
	{
		ibagr args = (ibagr)data;
		file = args.ibag as QdrProductFileConfig;
		// With no QDR level there is no lock to check, so the panel stays editable.
		qdr = args.ibab?.QdrLevel;
		if (file == null)
			return;
		ckActive.Checked = file.Active;
		tbName.Text = file.Name;
		ckEntryCoil.Checked = file.IsEntryCoilTrigger;
		cbTrigger.IoConfig = args.amk;
		// An entry coil trigger shows as an unassigned, disabled trigger combo; iomay writes
		// TriggerOnEntryCoil back in its place.
		cbTrigger.SignalId = file.IsEntryCoilTrigger ? SignalId.Unassigned : file.TriggerSignal;
		cbTrigger.Enabled = !file.IsEntryCoilTrigger;
		cbLeave.IoConfig = args.amk;
		cbLeave.SignalId = file.LeaveSignal;
		tbPassword.Text = file.Password;
	}

	public void iomay()
	{
		if (file == null || (qdr != null && qdr.Locked))
			return;
		file.Active = ckActive.Checked;
		// The name is trimmed, but the password is stored exactly as typed.
		file.Name = tbName.Text.Trim();
		file.TriggerSignal = ckEntryCoil.Checked ? QdrProductFileConfig.TriggerOnEntryCoil : cbTrigger.SignalId;
		file.LeaveSignal = cbLeave.SignalId;
		file.Password = tbPassword.Text;
	}

	public void ibaby()
	{
		Enabled = file != null && (qdr == null || !qdr.Locked);
	}
}

/// <summary>
/// "HDLengthCtrl": a measuring location of a HD length level (ibagr.ibag) with its coil id, speed
/// and coil present signals, and the level's maximum speed.
/// </summary>
internal class ibaiu : ArchiverFormPanel, ibagl
{
	HDLengthArchiverLevelConfiguration level;
	HDMeasuringLocation ml;
	readonly CheckBox ckActive;
	readonly TextBox tbName;
	readonly SignalCombo cbCoilId;
	readonly SignalCombo cbSpeed;
	readonly SignalCombo cbCoilPresent;
	readonly CheckBox ckDig512;
	readonly NumericUpDown spMaxSpeed;

	public ibaiu()
	{
		ckActive = AddCheck("Active");
		tbName = AddRow("Name", new TextBox());
		cbCoilId = AddSignal("HDLengthCoilId");
		cbSpeed = AddSignal("HDLengthSpeed");
		cbCoilPresent = AddSignal("HDLengthCoilPresent");
		ckDig512 = AddCheck("WriteDig512SignalsAsBitDecodedValues");
		spMaxSpeed = AddNumber("HDLengthMaxSpeed", 1, 1000, 1);
	}

	public void iomax(object data)
	{
		ibagr args = (ibagr)data;
		level = args.ibaf as HDLengthArchiverLevelConfiguration;
		ml = args.ibag as HDMeasuringLocation;
		// The maximum speed belongs to the level, so it is shown even when the node is the level
		// itself rather than a measuring location.
		if (level != null)
			SetValue(spMaxSpeed, level.MaxSpeed);
		bool hasMl = ml != null;
		// Without a measuring location only the maximum speed stays visible.
		foreach (Control c in new Control[] { ckActive, tbName, cbCoilId, cbSpeed, cbCoilPresent, ckDig512 })
			c.Visible = hasMl;
		if (!hasMl)
			return;
		ckActive.Checked = ml.Active;
		tbName.Text = ml.Name;
		foreach (SignalCombo combo in new[] { cbCoilId, cbSpeed, cbCoilPresent })
			combo.IoConfig = args.amk;
		cbCoilId.SignalId = ml.CoilId;
		cbSpeed.SignalId = ml.Speed;
		cbCoilPresent.SignalId = ml.CoilPresent;
		ckDig512.Checked = ml.WriteDig512SignalsAsBitDecodedValues;
	}

	public void iomay()
	{
		// The level's lock also covers its measuring locations, and the level's maximum speed is
		// written even when there is no measuring location.
		if (level == null || level.Locked)
			return;
		level.MaxSpeed = (float)spMaxSpeed.Value;
		if (ml == null)
			return;
		ml.Active = ckActive.Checked;
		ml.Name = tbName.Text.Trim();
		ml.CoilId = cbCoilId.SignalId;
		ml.Speed = cbSpeed.SignalId;
		ml.CoilPresent = cbCoilPresent.SignalId;
		ml.WriteDig512SignalsAsBitDecodedValues = ckDig512.Checked;
	}

	public void ibaby()
	{
		Enabled = level != null && !level.Locked;
	}
}

/// <summary>"HDTimeSignals": the signals of a HD time level, edited like a file level's signals (ibahk).</summary>
internal class ibaiv : ibahk
{
	HDTimeArchiverLevelConfiguration hdLevel;

	/// <summary>
	/// Swaps in the HD time level's signals; the ref flag, raised when the node's level changed,
	/// tells whether the working signals are rebuilt.
	/// </summary>
	protected override void UpdateLevel(ibagr args, ref bool invalidate)
	{
		HDTimeArchiverLevelConfiguration newLevel = args.ibaf as HDTimeArchiverLevelConfiguration;
		if (hdLevel != newLevel)
		{
			hdLevel = newLevel;
			invalidate = true;
		}
		// The base class edits ArchiverLevelConfiguration objects; this panel has none.
		level = null;
		// A missing or locked level also forces the rebuild, so the working list goes back to the
		// stored signals, or to an empty list when there is no level.
		locked = hdLevel == null || hdLevel.Locked;
		invalidate = invalidate || locked;
		if (invalidate)
		{
			levelSignals = hdLevel != null ? hdLevel.Signals : new List<ArchiverSignal>();
			RebuildWorkingSignals();
		}
	}

	protected override Profile DefaultProfile
	{
		get { return hdLevel?.DefaultProfile; }
		// Without a HD time level, setting the profile does nothing.
		set { if (hdLevel != null) hdLevel.DefaultProfile = value; }
	}
}

/// <summary>"HDLengthLevelSignalsCtrl": the signals of one measuring location of a HD length level.</summary>
internal class ibaim : ibahk
{
	HDLengthArchiverLevelConfiguration hdLevel;
	HDMeasuringLocation ml;

	protected override void UpdateLevel(ibagr args, ref bool invalidate)
	{
		HDMeasuringLocation newMl = args.ibag as HDMeasuringLocation;
		// The level is taken on every call, but only a change of measuring location raises the
		// rebuild flag.
		hdLevel = args.ibaf as HDLengthArchiverLevelConfiguration;
		if (ml != newMl)
		{
			ml = newMl;
			invalidate = true;
		}
		level = null;
		// No measuring location counts as locked, so nothing is edited.
		locked = hdLevel == null || hdLevel.Locked || ml == null;
		invalidate = invalidate || locked;
		if (invalidate)
		{
			levelSignals = ml != null ? ml.Signals : new List<ArchiverSignal>();
			RebuildWorkingSignals();
		}
	}

	/// <summary>A measuring location has no default profile.</summary>
	protected override bool SupportsDefaultProfile
	{
		get { return false; }
	}
}

/// <summary>
/// "PerformanceControl": load, write speed and buffer use of every data store, polled from the
/// archiver's diagnose provider (ibagm). It edits nothing, so it is no ibagl editor.
/// </summary>
internal class ibagx : UserControl, ibagm
{
	readonly Label lbAcq = new Label { Dock = DockStyle.Top, Height = 22, TextAlign = ContentAlignment.MiddleLeft };
	readonly ListView list = new ListView { Dock = DockStyle.Fill, View = System.Windows.Forms.View.Details, FullRowSelect = true, GridLines = true };
	/// <summary>
	/// Replies are used only when their value equals this id, which stays -1 until ibat has
	/// registered the request.
	/// </summary>
	int requestId = -1;

	public ibagx()
	{
		// The Name column is 160 wide and the others 90.
		foreach (string key in new[] { "Name", "StoreType", "Disk", "WriterLoad", "AcqLoad", "WriteSpeed", "BufferSize" })
			list.Columns.Add(ibalm.ibaa(key), key == "Name" ? 160 : 90);
		// Docking runs in reverse order of adding, so the label, added last, takes the top strip
		// and the list fills the rest.
		Controls.Add(list);
		Controls.Add(lbAcq);
		Size = new Size(600, 400);
	}

	public void ibat(IArchiverDiagnoseProvider provider)
	{
		requestId = provider.SetRequests(new[] { new ArchiverDiagnoseRequest { RequestType = ArchiverDiagnoseRequestType.DataStoresPerformance } }, 1000);
	}

	public void ibau(string text, int value, object[] args)
	{
		// Replies to other requests of the same provider are ignored.
		if (value != requestId)
			return;
		// A reply without a performance object clears the list and shows "-" for the acquisition
		// load.
		ArchiverPerformanceDiag diag = args != null && args.Length > 0 ? args[0] as ArchiverPerformanceDiag : null;
		list.BeginUpdate();
		list.Items.Clear();
		if (diag == null)
		{
			lbAcq.Text = ibalm.ibaa("AcqLoad") + ": -";
		}
		else
		{
			// Current load, then average and maximum, with two decimals each: 12.3456, 10 and 50
			// show as "12.35% (10.00% / 50.00%)".
			lbAcq.Text = string.Format("{0}: {1:f2}% ({2:f2}% / {3:f2}%)", ibalm.ibaa("AcqLoad"), diag.AcqThreadLoadAct, diag.AcqThreadLoadAvg, diag.AcqThreadLoadMax);
			foreach (StorePerformanceDiag store in diag.Stores)
			{
				list.Items.Add(new ListViewItem(new[]
				{
					store.Name, store.StoreType.ToString(), store.Disk ?? "",
					store.WriterThreadLoadAct.ToString("f2") + "%",
					store.AcqThreadLoadAct.ToString("f2") + "%",
					store.WriteSpeedAct.ToString("f2"),
					store.BufferSizeAct.ToString("f2")
				}));
			}
		}
		list.EndUpdate();
	}
}

/// <summary>
/// Start/stop mode of a Kafka or MQTT time level: the database time level's mode panel over the
/// recording settings of that level.
/// </summary>
internal abstract class RecordingModePanel : cytaRio.Gui.Archiver.DBTimeLevelModeCtrl, ibagl
{
	IArchiverLevelConfiguration level;
	DBLevelRecordingConfiguration recording;

	/// <summary>
	/// Each subclass picks its level and that level's recording settings from the ibagr; both are
	/// null when the node has no level of that kind.
	/// </summary>
	protected abstract IArchiverLevelConfiguration LevelOf(ibagr args, out DBLevelRecordingConfiguration recording);

	public void iomax(object data)
	{
		ibagr args = (ibagr)data;
		IArchiverLevelConfiguration newLevel = LevelOf(args, out DBLevelRecordingConfiguration newRecording);
		// m_ioConfig is the base control's configuration; a new configuration or a new level makes
		// the controls reload.
		bool changed = m_ioConfig != args.amk || level != newLevel;
		m_ioConfig = args.amk;
		level = newLevel;
		recording = newRecording;
		// A locked level always shows its stored values again.
		if (recording != null && (changed || level.Locked))
			OnUpdateIoConfig(recording);
	}

	public void iomay()
	{
		if (recording == null || level.Locked)
			return;
		// The base control's OnGetIoConfig copies the control values into the recording settings.
		OnGetIoConfig(recording);
	}

	public void ibaby()
	{
		Enabled = level != null && !level.Locked;
	}
}

/// <summary>"KafkaTimeLevelModeCtrl".</summary>
internal class ibahf : RecordingModePanel
{
	protected override IArchiverLevelConfiguration LevelOf(ibagr args, out DBLevelRecordingConfiguration recording)
	{
		// A level of another kind in the ibaj slot gives null here, which leaves the panel
		// disabled.
		KafkaTimeLevelConfiguration level = args.ibaj as KafkaTimeLevelConfiguration;
		recording = level?.Recording;
		return level;
	}
}

/// <summary>"MqttLevelModeCtrl".</summary>
internal class ibahg : RecordingModePanel
{
	protected override IArchiverLevelConfiguration LevelOf(ibagr args, out DBLevelRecordingConfiguration recording)
	{
		// The MQTT level lives in the ibal slot.
		recording = args.ibal?.Recording;
		return args.ibal;
	}
}
