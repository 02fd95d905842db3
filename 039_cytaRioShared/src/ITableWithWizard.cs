/*
 * Marks a table that can open a wizard with one call.
 */
namespace cytaRio.Shared
{
	public interface ITableWithWizard
	{
		void OpenWizard();
	}
}
