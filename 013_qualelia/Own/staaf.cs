using System;
using System.Drawing;
using System.Windows.Forms;
using qualelia.Client;
using qualelia.Server.Archiver;

/// <summary>
/// Archiver tab of the status window, in its plain form: whether the local server's archiver
/// runs and how many levels it reports. (The full ArchiverStatusControl tree does not build yet.)
/// </summary>
internal class staaf : UserControl, staas
{
	readonly Label m_state;
	readonly Label m_levels;

	public staaf()
	{
		m_state = new Label { Left = 12, Top = 12, AutoSize = true, Font = new Font(Font, FontStyle.Bold) };
		m_levels = new Label { Left = 12, Top = 36, AutoSize = true };
		Controls.Add(m_state);
		Controls.Add(m_levels);
		ShowNotConnected();
	}

	void ShowNotConnected()
	{
		m_state.Text = StatusResources.GetString("strArchiver") + ": " + StatusResources.GetString("strNotConnected");
		m_levels.Text = "";
	}

	/// <summary>Reads the archiver's status from the server; a failed call counts as not connected.</summary>
	void UpdateStatus()
	{
		cytaRioServerManager server = staau.Client;
		ArchStatus status = null;
		try
		{
			if (server != null && server.Connected && server.Archiver != null)
				status = server.Archiver.ArchiverStatus;
		}
		catch (Exception)
		{
			status = null;
		}
		if (status == null)
		{
			ShowNotConnected();
			return;
		}
		m_state.Text = StatusResources.GetString("strArchiver") + ": " +
			StatusResources.GetString(status.Running ? "strRunning" : "strStopped");
		int levels = (status.Levels?.Length ?? 0) + (status.HDLevels?.Length ?? 0) + (status.DBLevels?.Length ?? 0)
			+ (status.KafkaLevels?.Length ?? 0) + (status.MindSphereLevels?.Length ?? 0) + (status.MqttLevels?.Length ?? 0)
			+ (status.QdrLevel != null ? 1 : 0);
		m_levels.Text = "Levels: " + levels;
	}

	public void stac(bool visible)
	{
		if (visible)
			UpdateStatus();
	}

	public void stab(bool visible)
	{
		ShowNotConnected();
	}

	public void stah()
	{
		UpdateStatus();
	}

	public void stai()
	{
	}
}
