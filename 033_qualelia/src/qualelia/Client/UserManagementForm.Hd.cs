using hd = qualelia.HD.Common;

namespace qualelia.Client
{
	public partial class UserManagementForm
	{
		/// <summary>
		/// The user logged on at the client's HD server (its status row); the administrator while the
		/// HD server names none.
		/// </summary>
		hd.PdaClientUser m_hdUser
		{
			get { return m_icc.HdReader?.UserManager?.GetCurrentUser() as hd.PdaClientUser ?? hd.PdaClientUser.Admin; }
		}
	}
}
