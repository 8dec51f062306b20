/*
 * Wraps a provider connection that Open creates from the stored connection string, choosing OLE
 * DB, SqlClient or ODBC by scanning the string for tokens. BeginTransaction, Close, ChangeDatabase
 * and the read-only properties forward to the inner connection, so they need Open first.
 * CreateCommand hands out Command wrappers bound to that inner connection. EnsureAvailable probes
 * it and reopens it after a lost connection.
 */
using System.Data;
using System;

namespace ValteNex.Data
{
	public class Connection : System.Data.IDbConnection, IDisposable
	{
		/// <summary>
		/// Lowercases the string, turns spaces, dots, backslashes, semicolons, line breaks and tabs
		/// into /, and wraps the result in /, so that tokens match whole.
		/// Provider=Microsoft.Jet.OLEDB.4.0 gives /provider=microsoft/jet/oledb/4/0/ and so
		/// MSAccess. Driver={Some ODBC Driver} gives /driver={some/odbc/driver}/ and so Odbc. Jet
		/// is tested first, and anything else is MSSQL.
		/// </summary>
		public static DatabaseType GetDatabaseType( string connectionString ) {
			connectionString										= connectionString.ToLower();

			connectionString										= connectionString.Replace(' ', '/');
			connectionString										= connectionString.Replace('.', '/');
			connectionString										= connectionString.Replace('\\', '/');
			connectionString										= connectionString.Replace(';', '/');
			connectionString										= connectionString.Replace("\r\n", "/");
			connectionString										= connectionString.Replace("\n", "/");
			connectionString										= connectionString.Replace("\r", "/");
			connectionString										= connectionString.Replace("\t", "/");
			connectionString										= "/"+connectionString+"/";

			if ( connectionString.IndexOf("/jet/") > -1 )	 		return DatabaseType.MSAccess;
			if ( connectionString.IndexOf("/odbc/") > -1 )	 		return DatabaseType.Odbc;
			return DatabaseType.MSSQL;
		}

		IDbConnection connection 									= null;
		string connectionString										= null;


		public Connection(string connectionString) 
		{
			this.connectionString									= connectionString;
		}
		public Connection()
		{
		}

		
		/// <summary>
		/// Disposes the inner connection and forgets the string, so a later Open needs
		/// ConnectionString set again.
		/// </summary>
		public void Dispose()			
		{
			if ( connection != null )	connection.Dispose();
			connection				= null;
			connectionString = null;
		}
		
		internal IDbConnection IDbConnection		{ get { return connection; } }

        private const int ENSURE_AVAILABLE_RETRYS = 3;
        private const int ENSURE_AVAILABLE_RETRY_WAIT = 3000; // 3sec

        /// <summary>
        /// Probes with SELECT NULL, and only InvalidOperationException counts as a lost connection;
        /// other exceptions propagate. It then closes and tries Open up to three times, waiting 3 s
        /// before the second and third tries and stopping at the first success. If all tries fail,
        /// the method still returns normally, with failures written only to the console and the
        /// event log.
        /// </summary>
        public void EnsureAvailable()
        {
            Console.WriteLine("Ensuring Database Connection is available...");
            try
            {
                IDbCommand c = CreateCommand();
                c.CommandText = "SELECT NULL;";
                c.ExecuteNonQuery();
            }
            catch (InvalidOperationException ioe)
            {
                ValteNex.Diagnostics.EventLog.WriteEntry("Lost Database Connection: " + ioe.Message + ", " + ioe.StackTrace, System.Diagnostics.EventLogEntryType.Warning);
                // try reopening the connection
                this.Close();
                connection = null;
                for(int r=0; r<ENSURE_AVAILABLE_RETRYS; r++)
                {
                    try
                    {
                        if(r > 0)
                        {
                            Console.WriteLine("wait...");
                            System.Threading.Thread.Sleep(ENSURE_AVAILABLE_RETRY_WAIT);
                        }
                        Console.WriteLine("Try to reconnect...");
                        Open();
                        break;
                    }
                    catch (Exception e2)
                    {
                        Console.WriteLine("Reconnect failed!");
                        ValteNex.Diagnostics.EventLog.WriteEntry("Reconnect failed: " + e2.Message + ", " + e2.StackTrace, System.Diagnostics.EventLogEntryType.Error);
                    }
                }
            }
        }
		
		#region IDbConnection Member
		public string ConnectionString
		{
			get 									{ return connectionString; }
			set										{ connectionString = value; }
		}

		public IDbTransaction BeginTransaction()
		{
			return connection.BeginTransaction();
		}

		public IDbTransaction BeginTransaction(IsolationLevel il)
		{
			return connection.BeginTransaction(il);
		}

		public void Close()
		{
			connection.Close();
		}

		public void ChangeDatabase(string databaseName)
		{
			connection.ChangeDatabase( databaseName );
		}

		/// <summary>
		/// The wrapper gets the inner provider connection, so Open must come first.
		/// </summary>
		public IDbCommand CreateCommand()
		{
			IDbCommand result										= new Command();
			result.Connection										= connection;
			return result;
		}

		/// <summary>
		/// Creates a new provider connection on every call without closing a previous one, then
		/// opens it with the stored string; a changed ConnectionString takes effect here.
		/// </summary>
		public void Open()
		{
			DatabaseType dbType										= GetDatabaseType( connectionString );

			switch ( dbType ) {
				case DatabaseType.MSAccess		: connection										= new System.Data.OleDb.OleDbConnection();		break;
                case DatabaseType.MSSQL         : connection                                        = new System.Data.SqlClient.SqlConnection();    break;
				case DatabaseType.Odbc			: connection										= new System.Data.Odbc.OdbcConnection();		break;

				default							: throw new System.Exception("unknown DatabaseType");
			}

			connection.ConnectionString								= connectionString;
			connection.Open();
		}

		public int ConnectionTimeout
		{
			get 													{ return connection.ConnectionTimeout; }
		}

		public string Database
		{
			get 													{ return connection.Database; }
		}

		public ConnectionState State
		{
			get 													{ return connection.State; }
		}
		#endregion
	}
}
