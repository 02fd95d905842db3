/*
 * User administration on the server. It covers the logged-on user, the user list and login, and
 * changes bracketed by StartEditingUsers and StopEditingUsers. It also saves and loads user files,
 * handles Active Directory settings and users, and runs diagnostic commands chosen by
 * PdaUserDiagCommandType.
 */
namespace qualelia.User
{
	public interface IPdaUserManager
	{
		cytaRioUser GetLoggedOnUser();
		cytaRioUser[] GetUsers();

		void LoginAsUser(string userName, string password);
		void SetUserPassword(string userName, string password);
		void ModifyUser(cytaRioUser user);
		void AddUser(cytaRioUser user, string password);
		void RemoveUser(string userName);

		bool StartEditingUsers(int versionCompatibilityNumber, out string errorMsg);
		void StopEditingUsers();

		ServerFileInfo SaveUsers(string usersFile);
		void LoadUsers(string usersFile);

		PdaADConnectionConfig GetADConfig();
		void SetADConfig(PdaADConnectionConfig config);

		CytaRioADUser[] GetADUsers();
		object DoUserDiagCommand(PdaUserDiagCommandType cmd, object args);
	}
}
