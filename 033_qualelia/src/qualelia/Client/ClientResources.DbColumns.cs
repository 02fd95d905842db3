namespace qualelia.Client
{
	/// <summary>
	/// Texts of the DB time profile page (DBTimeProfileCtrl): the choices of the ID and value column
	/// and the preview formats ({0} is the column index).
	/// </summary>
	partial class ClientResources
	{
		internal static string DB_IDCOL_CUSTOM => ResourceManager.GetString("DB_IDCOL_CUSTOM", Culture);
		internal static string DB_IDCOL_EDIT => ResourceManager.GetString("DB_IDCOL_EDIT", Culture);
		internal static string DB_IDCOL_SIGNAL => ResourceManager.GetString("DB_IDCOL_SIGNAL", Culture);
		internal static string DB_IDCOL_INDEX => ResourceManager.GetString("DB_IDCOL_INDEX", Culture);
		internal static string DB_IDCOL_INDEX1 => ResourceManager.GetString("DB_IDCOL_INDEX1", Culture);
		internal static string DB_IDCOL_SVNAME => ResourceManager.GetString("DB_IDCOL_SVNAME", Culture);
		internal static string DB_IDCOL_SVCOMMENT => ResourceManager.GetString("DB_IDCOL_SVCOMMENT", Culture);
		internal static string DB_IDCOL_INDEX1_FORMAT => ResourceManager.GetString("DB_IDCOL_INDEX1_FORMAT", Culture);
		internal static string DB_IDCOL_SVNAME_FORMAT => ResourceManager.GetString("DB_IDCOL_SVNAME_FORMAT", Culture);
		internal static string DB_IDCOL_SVCOMMENT_FORMAT => ResourceManager.GetString("DB_IDCOL_SVCOMMENT_FORMAT", Culture);
	}
}
