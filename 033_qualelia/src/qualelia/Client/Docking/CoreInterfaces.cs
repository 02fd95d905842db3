// The savable profile editor, which the client's profile pages (Docking/ProfileCtrl, QdrProfileCtrl) use.
using qualelia.Server.Archiver;

namespace qualelia.Client.Docking
{
	/// <summary>A control that edits an archiver profile: shows it and writes the edits back.</summary>
	public interface IsSaveableProfile
	{
		void ProfileToUI(Profile profile);
		void UIToProfile(Profile profile);
	}
}
