using qualelia;
using qualelia.Client.View;

/// <summary>
/// The HD event rights a view asks the client about (IUserInfoProvider.HasRight): the client rights of
/// the user logged on at the server, the HD annotation right for notes and its configuration right.
/// </summary>
public partial class ibaau
{
	internal bool HasRight(UserRights right)
	{
		cytaRioUser user = GetLoggedOnUser();
		if (user == null)
			return false;
		return user.HasRight(right == UserRights.HdEventsConfig ? PdaClientRightsFlag.HdAnnotationConfig : PdaClientRightsFlag.HdAnnotation);
	}
}
