using qualelia.HD.Common;

namespace qualelia.Client
{
	// The HD client user of a configuration: the user the HD login dialogs (AskUserPasswordForm,
	// PdaClientUserManager) logged in, or one named after the HD server's login settings.
	public partial class ClientConfiguration
	{
		private PdaClientUser currentClientUser;

		/// <summary>
		/// The HD client user. Until an HD login names one it is the user of the HD login settings,
		/// with every right (the HD server enforces its own).
		/// </summary>
		public PdaClientUser CurrentClientUser
		{
			get
			{
				if (currentClientUser == null)
					UpdateCurrentClientUser();
				return currentClientUser;
			}
		}

		/// <summary>Takes the user an HD login gave; null goes back to the user of the HD login settings.</summary>
		public void SetCurrentClientUser(PdaClientUser user)
		{
			currentClientUser = user;
			if (user == null)
				UpdateCurrentClientUser();
		}

		/// <summary>
		/// Names the HD client user after the HD login settings, unless that user is already the
		/// current one (a user from an HD login keeps the rights the HD server gave).
		/// </summary>
		public void UpdateCurrentClientUser()
		{
			string name = HdServerInfo.UseCurrentWindowsUser ? System.Environment.UserName : HdServerInfo.UserName;
			if (currentClientUser != null && string.Equals(currentClientUser.UserName, name ?? "", System.StringComparison.OrdinalIgnoreCase))
				return;
			PdaClientUser user = new PdaClientUser(name);
			user.ClientRights = PdaClientUser.Admin.ClientRights;
			user.ServerRights = PdaClientUser.Admin.ServerRights;
			currentClientUser = user;
		}

		/// <summary>Changed login data is written to the configuration file at once.</summary>
		public void SetModifiedFlag()
		{
			WriteCfg();
		}
	}
}
