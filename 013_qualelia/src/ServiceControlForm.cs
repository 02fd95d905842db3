using System;
using System.Drawing;
using System.ServiceProcess;
using System.Threading;
using System.Windows.Forms;
using ChangeCfg;
using qualelia.Client;

/// <summary>
/// Starts, stops or restarts the acquisition service while showing a busy dialog; it closes by
/// itself when the service reached its state, and reports a failure in a message box.
/// </summary>
internal class ServiceControlForm : Form
{
	static readonly TimeSpan Timeout = TimeSpan.FromSeconds(60);
	readonly staar m_command;

	public ServiceControlForm(staar command)
	{
		m_command = command;
		Text = StatusResources.GetString("ControlServiceCaption");
		FormBorderStyle = FormBorderStyle.FixedDialog;
		ControlBox = MaximizeBox = MinimizeBox = ShowInTaskbar = false;
		StartPosition = FormStartPosition.CenterParent;
		ClientSize = new Size(320, 70);
		string what = command == staar.staa ? "Starting" : command == staar.stad ? "Stopping" : "Restarting";
		Controls.Add(new Label { Text = what + " the service...", Left = 12, Top = 12, Width = 296 });
		Controls.Add(new ProgressBar { Left = 12, Top = 36, Width = 296, Style = ProgressBarStyle.Marquee });
	}

	protected override void OnShown(EventArgs e)
	{
		base.OnShown(e);
		new Thread(Run) { IsBackground = true, Name = "Service control" }.Start();
	}

	void Run()
	{
		string error = null;
		var sc = new PdaServiceControl();
		try
		{
			if (m_command == staar.stad || m_command == staar.stae)
			{
				if (sc.Status != ServiceControllerStatus.Stopped)
				{
					sc.Stop();
					try
					{
						sc.WaitForStatus(ServiceControllerStatus.Stopped, Timeout);
					}
					catch (System.ServiceProcess.TimeoutException)
					{
						// a service that does not stop in time is ended the hard way
						sc.KillProcesses();
					}
				}
			}
			if (m_command == staar.staa || m_command == staar.stae)
			{
				sc.Start();
				sc.WaitForStatus(ServiceControllerStatus.Running, Timeout);
			}
		}
		catch (Exception ex)
		{
			error = ex.InnerException != null ? ex.Message + "\r\n" + ex.InnerException.Message : ex.Message;
		}
		finally
		{
			sc.Close();
		}
		BeginInvoke(new MethodInvoker(() =>
		{
			if (error != null)
				MessageBox.Show(this, error, Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
			DialogResult = error == null ? DialogResult.OK : DialogResult.Abort;
			Close();
		}));
	}
}
