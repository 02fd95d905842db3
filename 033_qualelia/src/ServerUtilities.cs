using System.Windows.Forms;
using qualelia.Server.Archiver;

/// <summary>
/// The data base types a data base time level can write to, in the order of the type picker
/// (FillComboBox); a picker index is a position in DatabaseTypes.
/// </summary>
internal static class ServerUtilities
{
	public static readonly DBType[] DatabaseTypes = { DBType.SapHana, DBType.MsSqlServer, DBType.Oracle, DBType.PostgreSql, DBType.MySql };

	static readonly string[] names = { "SAP HANA", "Microsoft SQL Server", "Oracle", "PostgreSQL", "MySQL, MariaDB" };

	public static void FillComboBox(ComboBox box)
	{
		box.Items.Clear();
		box.Items.AddRange(names);
	}
}
