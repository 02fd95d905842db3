namespace qualelia.View.GraphMan
{
	/// <summary>The part of the 2D graph page that edits the vector channel (plain or traversing vector).</summary>
	public interface IVectorPropertiesControl
	{
		void LoadDatasource(object datasource, bool bPreferences);
		void SaveDatasource(bool bApplyToPreferences);
	}
}
