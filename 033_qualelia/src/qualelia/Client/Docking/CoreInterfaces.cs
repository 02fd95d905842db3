// The savable profile editor, which the core group's profile pages (Docking/ProfileCtrl, QdrProfileCtrl) use (moved here from qualelia/Client/LevelControls.cs, whose other classes wait for the Archiver group).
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
