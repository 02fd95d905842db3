using qualelia;

// The user the user management form (UserManagementForm) checks the server rights of and names in
// its status row: the user logged on at the connected server.
public partial class ibaau
{
	internal cytaRioUser m_user
	{
		get { return GetLoggedOnUser(); }
	}
}
