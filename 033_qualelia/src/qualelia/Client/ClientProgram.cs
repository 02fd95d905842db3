namespace qualelia.Client
{
	/// <summary>
	/// The running client program as its single-instance listener (ClientInstanceDetect) reaches it: a
	/// second start of the client asks it to bring its main window back to the front.
	/// </summary>
	internal sealed class ClientProgram
	{
		public static ClientProgram Instance { get; } = new ClientProgram();

		public void RestoreMainForm()
		{
			ibabc mainForm = ibabz.yr;
			if (mainForm != null && !mainForm.IsDisposed)
				mainForm.BringToFront();
		}
	}
}
