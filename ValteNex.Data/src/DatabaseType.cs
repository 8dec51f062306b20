/*
 * Providers Connection.GetDatabaseType can detect; Open maps each to a connection type.
 */
namespace ValteNex.Data
{
	public enum DatabaseType
	{
		MSAccess													= 0,
		Odbc														= 1,
		MSSQL														= 2,
	}
}
