/*
 * Lets the user choose an audio recording device and how many of its channels an
 * AudioConfiguration uses. UpdateData and the update button queue the AUDIO_GETDEVICES diagnose
 * command on a thread-pool thread and show a wait cursor. The resulting list is marshalled back to
 * the UI thread to refill the device combo. A configured device that is not in the list is added
 * as a dummy entry, so its name stays selectable. UpdateAudio writes the combo selections back
 * into the configuration and reports whether the device or channel count changed.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using qualelia;
using qualelia.Client;
using qualelia.IoConfiguration;

public class AudioDeviceControl : UserControl
{
	private AudioConfiguration _audio;

	private string _ipAddress;

	/// <summary>
	/// Device name as of the last UpdateData or UpdateAudio; UpdateAudio compares against it to
	/// detect a device change.
	/// </summary>
	private string _savedAudioDeviceName;

	/// <summary>
	/// False for the fetch started by UpdateData and true for the one started by the update button;
	/// it is passed to the command in CAudioGetDeviceArgs.
	/// </summary>
	private bool _diagInProg;

	private IContainer components;

	private Panel pnlStatus;

	private GroupBox grpConnection;

	private Label lblBrokerAddress;

	private Button btUpdateDevices;

	private ToolTip toolTip;

	private System.Windows.Forms.ComboBox cbAudioDevices;

	private Label label2;

	private System.Windows.Forms.ComboBox cbChannels;

	public Control Control => this;

	public AudioDeviceControl()
	{
		InitializeComponent();
		Dock = DockStyle.Fill;
		_diagInProg = false;
	}

	public void UpdateData(qualelia.IDiagnoseProvider diagnoseProvider, System.Collections.Generic.List<qualelia.DiagnoseRequest> diagRequests, ref int stringId)
	{
	}

	public void UpdateData(object[] deviceData)
	{
	}

	/// <summary>
	/// Clears the stored address when a different configuration object arrives. It then starts a
	/// background device fetch and matches the configured name against the items already in the
	/// combo. The fetch result later replaces these items through UpdateDeviceListUI.
	/// </summary>
	public void UpdateData(IoIpProperty audioConfig)
	{
		if (_audio != audioConfig)
		{
			_ipAddress = string.Empty;
		}
		_audio = audioConfig as AudioConfiguration;
		_savedAudioDeviceName = _audio?.AudioRecordingDeviceName;
		_diagInProg = false;
		ThreadPool.QueueUserWorkItem(OnComboOpened, this);
		ConfigurationWindow2.Instance.Cursor = Cursors.WaitCursor;
		bool audioFound = false;
		foreach (AudioRecordingDevice audioRecordingDevice in cbAudioDevices.Items)
		{
			if (audioRecordingDevice.DeviceName == _audio.AudioRecordingDeviceName)
			{
				UpdateChannelNumbers(audioRecordingDevice.NumberOfChannels);
				cbAudioDevices.SelectedItem = audioRecordingDevice;
				audioFound = true;
				break;
			}
		}
		// Keeps a configured device that is not currently listed, built from the saved count and
		// frequency and marked as a dummy.
		if (!audioFound && !string.IsNullOrEmpty(_audio.AudioRecordingDeviceName))
		{
			AudioRecordingDevice ard = new AudioRecordingDevice
			{
				DeviceName = _audio.AudioRecordingDeviceName,
				NumberOfChannels = _audio.NumberOfChannels,
				Frequency = _audio.Frequency,
				IsDummy = true
			};
			cbAudioDevices.Items.Add(ard);
			cbAudioDevices.SelectedItem = ard;
		}
		// Channel usage maps to combo indexes: -1 → 0, -2 → 1, any other value → 2. These are the
		// three entries UpdateChannelNumbers adds.
		if (cbChannels.Items.Count > 0)
		{
			if (_audio.AudioChannelsUsed == -1)
			{
				cbChannels.SelectedIndex = 0;
			}
			else if (_audio.AudioChannelsUsed == -2)
			{
				cbChannels.SelectedIndex = 1;
			}
			else
			{
				cbChannels.SelectedIndex = 2;
			}
		}
	}

	/// <summary>
	/// Rebuilds the three channel entries, with the device's count formatted into the third one
	/// (e.g. 2 channels). The current index is kept unless the list was empty, in which case it is
	/// derived from AudioChannelsUsed.
	/// </summary>
	private void UpdateChannelNumbers(int numchans)
	{
		int selIndex = cbChannels.SelectedIndex;
		if (cbChannels.Items.Count == 0)
		{
			if (_audio.AudioChannelsUsed == -1)
			{
				selIndex = 0;
			}
			else if (_audio.AudioChannelsUsed == -2)
			{
				selIndex = 1;
			}
			else
			{
				selIndex = 2;
			}
		}
		cbChannels.Items.Clear();
		cbChannels.Items.Add(IOManagerResources.UseNoChannel);
		cbChannels.Items.Add(IOManagerResources.UseAllChannels);
		cbChannels.Items.Add(string.Format(IOManagerResources.UseNumberOfChannels, numchans));
		cbChannels.SelectedIndex = selIndex;
	}

	private void UpdateDeviceListUI(List<AudioRecordingDevice> audioRecordingDevices)
	{
		try
		{
			// Called from the thread-pool thread, so it re-invokes itself on the UI thread before
			// touching controls.
			if (InvokeRequired)
			{
				Invoke(new Action<List<AudioRecordingDevice>>(UpdateDeviceListUI), new object[1] { audioRecordingDevices });
				return;
			}
			// A null or empty result leaves the combo unchanged; only the cursor is reset.
			if (audioRecordingDevices != null && audioRecordingDevices.Count > 0)
			{
				string currentDevice = (cbAudioDevices.SelectedItem as AudioRecordingDevice)?.DeviceName;
				if (currentDevice == null)
				{
					currentDevice = null;
				}
				string selectedAudio = currentDevice;
				if (string.IsNullOrEmpty(selectedAudio))
				{
					selectedAudio = _audio.AudioRecordingDeviceName;
				}
				cbAudioDevices.Items.Clear();
				AudioRecordingDevice sel = null;
				foreach (AudioRecordingDevice ard in audioRecordingDevices)
				{
					cbAudioDevices.Items.Add(ard);
					if (ard.DeviceName == selectedAudio)
					{
						sel = ard;
					}
				}
				// Selection order: the device previously selected by name, else the first device
				// if none is configured, else a dummy entry for the configured name.
				if (sel != null)
				{
					cbAudioDevices.SelectedItem = sel;
				}
				else if (string.IsNullOrEmpty(_audio.AudioRecordingDeviceName))
				{
					cbAudioDevices.SelectedIndex = 0;
				}
				else
				{
					AudioRecordingDevice ard2 = new AudioRecordingDevice
					{
						DeviceName = _audio.AudioRecordingDeviceName,
						NumberOfChannels = _audio.NumberOfChannels,
						Frequency = _audio.Frequency,
						IsDummy = true
					};
					cbAudioDevices.Items.Add(ard2);
					cbAudioDevices.SelectedItem = ard2;
				}
			}
			ConfigurationWindow2.Instance.Cursor = Cursors.Default;
		}
		catch (Exception)
		{
		}
	}

	/// <summary>
	/// Returns false without writing anything when there is no configuration or it is read-only. A
	/// channel index of 0 or 1 stores -1 or -2. Index 2 stores the selected device's channel count,
	/// or 1 with no device selected. The result is true when NumberOfChannels differs from its
	/// value before these writes, or when the device name differs from the one saved earlier.
	/// </summary>
	public bool UpdateAudio()
	{
		if (_audio == null || ((IoIpProperty)_audio).IsReadOnly)
		{
			return false;
		}
		string orgAudioDeviceName = _savedAudioDeviceName;
		if (cbAudioDevices.SelectedItem != null)
		{
			_audio.AudioRecordingDeviceName = (cbAudioDevices.SelectedItem as AudioRecordingDevice).DeviceName;
		}
		else
		{
			_audio.AudioRecordingDeviceName = string.Empty;
		}
		_savedAudioDeviceName = _audio.AudioRecordingDeviceName;
		int orgChannels = _audio.NumberOfChannels;
		if (cbChannels.SelectedIndex == 0)
		{
			_audio.AudioChannelsUsed = -1;
		}
		else if (cbChannels.SelectedIndex == 1)
		{
			_audio.AudioChannelsUsed = -2;
		}
		else
		{
			_audio.AudioChannelsUsed = (cbAudioDevices.SelectedItem as AudioRecordingDevice)?.NumberOfChannels ?? 1;
		}
		return _audio.NumberOfChannels != orgChannels || _audio.AudioRecordingDeviceName != orgAudioDeviceName;
	}

	public void SetReadOnly(bool readOnly)
	{
		cbAudioDevices.Enabled = !readOnly;
		btUpdateDevices.Enabled = !readOnly;
		cbChannels.Enabled = !readOnly;
	}

	public void AcceptedResult(DiagCommandType acceptType)
	{
		try
		{
			if (InvokeRequired)
			{
				Invoke(new Action<DiagCommandType>(AcceptedResult), new object[1] { acceptType });
				return;
			}
			ConfigurationWindow2.Instance.Cursor = Cursors.Default;
		}
		catch (Exception)
		{
		}
	}

	public void Report(qualelia.qualeliaMessageType msgType, string message, bool isException)
	{
	}

	public DialogResult ShowDialog(string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon)
	{
		if (InvokeRequired)
		{
			return (DialogResult)Invoke((Func<string, string, MessageBoxButtons, MessageBoxIcon, DialogResult>)ShowDialog, text, caption, buttons, icon);
		}
		return MessageBox.Show(this, text, caption, buttons, icon);
	}

	/// <summary>
	/// Without a provider, for any other command, or for a missing or read-only configuration, it
	/// calls Finished at once. Finished reaches AcceptedResult and restores the cursor. Exceptions
	/// are reported through the callback, which is then finished.
	/// </summary>
	public void DoCommand(DiagCommandType cmd, IQualeliaDialogCallback diagnosticsHandler = null)
	{
		if (diagnosticsHandler == null)
		{
			diagnosticsHandler = new DiagnosticsCallback(this, cmd);
		}
		IDiagnoseProvider3 diagnoseProvider = ConfigurationWindow2.Instance.GetDiagnoseProvider(false) as IDiagnoseProvider3;
		if (diagnoseProvider == null)
		{
			((IQualeliaCallback)diagnosticsHandler).Finished();
			return;
		}
		try
		{
			if (cmd == DiagCommandType.AUDIO_GETDEVICES)
			{
				if (_audio == null || ((IoIpProperty)_audio).IsReadOnly)
				{
					((IQualeliaCallback)diagnosticsHandler).Finished();
					return;
				}
				CAudioGetDeviceArgs sendValues = new CAudioGetDeviceArgs(_diagInProg, (IQualeliaCallback)diagnosticsHandler);
				// A result that is not a device list becomes null and leaves the combo as it is.
				List<AudioRecordingDevice> audioRecordingDevices = diagnoseProvider.DoCommandEx(cmd, sendValues) as List<AudioRecordingDevice>;
				UpdateDeviceListUI(audioRecordingDevices);
			}
			else
			{
				((IQualeliaCallback)diagnosticsHandler).Finished();
			}
		}
		catch (Exception ex)
		{
			((IQualeliaCallback)diagnosticsHandler).Report(qualelia.qualeliaMessageType.Error, ex.Message, false);
			((IQualeliaCallback)diagnosticsHandler).Finished();
		}
	}

	private void OnUpdateClick(object s, EventArgs e)
	{
		// Stores the current selection first, so the refill falls back to the name the user just
		// picked.
		UpdateAudio();
		_diagInProg = true;
		ThreadPool.QueueUserWorkItem(OnComboOpened, this);
		ConfigurationWindow2.Instance.Cursor = Cursors.WaitCursor;
	}

	private void OnComboOpened(object e)
	{
		DoCommand(DiagCommandType.AUDIO_GETDEVICES);
	}

	/// <summary>
	/// Also runs when selection changes in code during UpdateData or a list refill, writing that
	/// device's name into the configuration.
	/// </summary>
	private void OnDeviceChanged(object s, EventArgs e)
	{
		if (cbAudioDevices.SelectedItem != null)
		{
			AudioRecordingDevice ard = cbAudioDevices.SelectedItem as AudioRecordingDevice;
			_audio.AudioRecordingDeviceName = ard.DeviceName;
			UpdateChannelNumbers(ard.NumberOfChannels);
		}
	}

	protected override void Dispose(bool disposing)
	{
		if (disposing && components != null)
		{
			components.Dispose();
		}
		base.Dispose(disposing);
	}

	private void InitializeComponent()
	{
		ComponentResourceManager resources = new ComponentResourceManager(typeof(AudioDeviceControl));
		pnlStatus = new Panel();
		grpConnection = new GroupBox();
		cbChannels = new System.Windows.Forms.ComboBox();
		label2 = new Label();
		cbAudioDevices = new System.Windows.Forms.ComboBox();
		btUpdateDevices = new Button();
		lblBrokerAddress = new Label();
		toolTip = new ToolTip();
		grpConnection.SuspendLayout();
		SuspendLayout();
		resources.ApplyResources(pnlStatus, "pnlStatus");
		pnlStatus.Name = "pnlStatus";
		grpConnection.Controls.Add(cbChannels);
		grpConnection.Controls.Add(label2);
		grpConnection.Controls.Add(cbAudioDevices);
		grpConnection.Controls.Add(btUpdateDevices);
		grpConnection.Controls.Add(lblBrokerAddress);
		resources.ApplyResources(grpConnection, "grpConnection");
		grpConnection.Name = "grpConnection";
		grpConnection.TabStop = false;
		cbChannels.DropDownStyle = ComboBoxStyle.DropDownList;
		cbChannels.FormattingEnabled = true;
		resources.ApplyResources(cbChannels, "cbChannels");
		cbChannels.Name = "cbChannels";
		resources.ApplyResources(label2, "label2");
		label2.Name = "label2";
		resources.ApplyResources(cbAudioDevices, "cbAudioDevices");
		cbAudioDevices.DropDownStyle = ComboBoxStyle.DropDownList;
		cbAudioDevices.FormattingEnabled = true;
		cbAudioDevices.Name = "cbAudioDevices";
		cbAudioDevices.SelectedIndexChanged += OnDeviceChanged;
		resources.ApplyResources(btUpdateDevices, "btUpdateDevices");
		btUpdateDevices.Name = "btUpdateDevices";
		btUpdateDevices.UseVisualStyleBackColor = true;
		btUpdateDevices.Click += OnUpdateClick;
		resources.ApplyResources(lblBrokerAddress, "lblBrokerAddress");
		lblBrokerAddress.Name = "lblBrokerAddress";
		toolTip.AutomaticDelay = 250;
		toolTip.AutoPopDelay = 5000;
		toolTip.InitialDelay = 250;
		toolTip.ReshowDelay = 50;
		resources.ApplyResources(this, "$this");
		AutoScaleMode = AutoScaleMode.Font;
		Controls.Add(pnlStatus);
		Controls.Add(grpConnection);
		Name = "AudioDeviceControl";
		grpConnection.ResumeLayout(false);
		grpConnection.PerformLayout();
		ResumeLayout(false);
	}

	/// <summary>
	/// Derives from MarshalByRefObject, so it is reached by reference when passed across
	/// application-domain boundaries. After Finished it drops the control; later Report calls do
	/// nothing and ShowDialog returns Yes.
	/// </summary>
	private class DiagnosticsCallback : MarshalByRefObject, IQualeliaDialogCallback, IQualeliaCallback
	{
		private AudioDeviceControl _control;

		private DiagCommandType _command;

		public DiagnosticsCallback(AudioDeviceControl control, DiagCommandType command)
		{
			_control = control;
			_command = command;
		}

		public void Finished()
		{
			if (_control != null)
			{
				_control.AcceptedResult(_command);
			}
			_control = null;
		}

		public void Report(qualelia.qualeliaMessageType msgType, string message, bool isException)
		{
			if (_control != null)
			{
				_control.Report(msgType, message, isException);
			}
		}

		public DialogResult ShowDialog(string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon)
		{
			if (_control != null)
			{
				return _control.ShowDialog(text, caption, buttons, icon);
			}
			return DialogResult.Yes;
		}
	}
}
