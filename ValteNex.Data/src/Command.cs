/*
 * Wraps an OLE DB, SqlClient or ODBC command that is built when Connection or Transaction is first
 * set, choosing the provider from that object's type. Text, timeout, command type and row-source
 * settings are kept in fields and copied to the inner command on each change and on creation, so
 * they may be set before or after the connection. Before each execution GetCommandText turns named
 * parameters into positional ? markers for providers other than SqlClient and, for MySQL
 * connection strings, rewrites some Access-style functions. Parameters, CreateParameter and the
 * Execute methods throw until a connection or transaction has been assigned.
 */
using System.Data;
using System;
using System.Collections;

using System.Data.OleDb;
using System.Data.SqlClient;
using System.Data.Odbc;

using System.Text.RegularExpressions;

namespace ValteNex.Data
{
	using DateTime = System.DateTime;
	public class Command : System.Data.IDbCommand, IDisposable
	{
		IDbCommand command									        = null;

		string commandText											= null;
		int commandTimeout 											= 30;
		CommandType commandType 									= CommandType.Text;
		UpdateRowSource updatedRowSource 							= UpdateRowSource.Both;

		public Command()
		{
		}

		public Command( string commandText, IDbConnection connection ) {
			Connection												= connection;
			CommandText												= commandText;
		}

		/// <summary>
		/// Only drops references; the inner command itself is not disposed.
		/// </summary>
		public virtual void Dispose()	{
			command													= null;
			commandText												= null;
		}

		
		/// <summary>
		/// Returns the provider command with its text already rewritten by GetCommandText.
		/// </summary>
		internal IDbCommand IDbCommand								{ get { command.CommandText = GetCommandText(); return command; } }

		#region IDbCommand Member

		public IDbConnection Connection {
			get 													{ return (command == null) ? null : command.Connection; }
			// The first assignment creates the provider command; later ones only reattach it.
			set 													{ CreateCommand(value); }
		}

		public string CommandText {
			get 													{ return commandText; }
			set 													{
																		commandText = value;
																		ApplyCommandProperties();
																	}
		}

		public int CommandTimeout {
			get 													{ return commandTimeout; }
			set 													{
																		commandTimeout = value;
																		ApplyCommandProperties();
																	}
		}
		
		public CommandType CommandType {
			get 													{ return commandType; }
			set 													{
																		commandType = value;
																		ApplyCommandProperties();
																	}
		}

		public IDataParameterCollection Parameters 					{ get { if ( command == null ) throw new Exception("Set Connection first");  return command.Parameters; } }

		public IDbTransaction Transaction {
			get 													{ return (command == null) ? null : command.Transaction; }
			set 													{ CreateCommand(value); }
		}

		public UpdateRowSource UpdatedRowSource {
			get 													{ return updatedRowSource; }
			set 													{
																		updatedRowSource = value;
																		ApplyCommandProperties();
																	}
		}
		public void Cancel() {
			if ( command == null ) return;
			command.Cancel();
		}

		public IDbDataParameter CreateParameter() { 				if ( command == null ) throw new Exception("Set Connection first");  return command.CreateParameter(); }
		/// <summary>
		/// Each Execute method rewrites the inner text just before running, so parameters added
		/// after CommandText was set are still mapped.
		/// </summary>
		public int  ExecuteNonQuery() { 							if ( command == null ) throw new Exception("Set Connection first");  command.CommandText = GetCommandText(); return command.ExecuteNonQuery(); }
		public IDataReader ExecuteReader() { 						if ( command == null ) throw new Exception("Set Connection first");  command.CommandText = GetCommandText(); return command.ExecuteReader(); }
		public IDataReader ExecuteReader(CommandBehavior behavior) { if ( command == null ) throw new Exception("Set Connection first");  command.CommandText = GetCommandText(); return command.ExecuteReader(behavior); }
		/// <summary>
		/// Made with autoClose on, so the reader closes itself once Read returns false.
		/// </summary>
		public DataReader ExecuteDataReader()                      { return new DataReader( ExecuteReader()); }
		public object ExecuteScalar()                              { if ( command == null ) throw new Exception("Set Connection first");  command.CommandText = GetCommandText(); return command.ExecuteScalar(); }
		public void Prepare()                                      { if ( command == null ) throw new Exception("Set Connection first");  command.CommandText = GetCommandText(); command.Prepare(); }

		
		/// <summary>
		/// SqlClient binds by name, so its text is returned unchanged. For other providers the
		/// parameters are reordered by where their names first appear, and each name is replaced by
		/// a ?. The commandText field keeps the named form, so every call starts again from it.
		/// </summary>
		public string GetCommandText() {
			if ( command.Connection is SqlConnection ) return commandText;

			try {
				string result										= commandText;
				// Keyed by text position, so reading by index gives parameters in text order. Two
				// names first found at the same position make Add throw, for example @p1 and @p10
				// when only @p10 appears.
				SortedList paramIndex								= new SortedList();

				foreach ( IDataParameter param in command.Parameters ) {
					// A name not in the text is only logged; the Clear below then drops that
					// parameter from the command.
					int idx											= result.IndexOf(param.ParameterName);
					if ( idx > -1 )									paramIndex.Add( idx, param );
					else											Console.WriteLine("Parameter not found: "+param.ParameterName);
				}

				// Refilled in text order because OLE DB and ODBC bind parameters by position,
				// matching the ? markers left to right.
				command.Parameters.Clear();
				for ( int i=0; i<paramIndex.Count; i++ ) {
					IDataParameter param							= (IDataParameter)paramIndex.GetByIndex( i );
					command.Parameters.Add(param);
						result										= String.Replace(result, param.ParameterName, "?", 1);
				}

                // Case-insensitive substring test: any connection string containing mysql gets the
                // function rewrite.
                if (command.Connection.ConnectionString.ToLower().IndexOf("mysql") > -1)// is MySQL
                { result = TranslateForMySQL(result); }

				return result;
			}
			catch ( Exception ex ) {
				Console.WriteLine(ex.Message);
				throw ex;
			}
		}

        /// <summary>
        /// Each regex uses greedy (.*), so a capture runs as far into the text as the rest of the
        /// pattern allows. For example, IIF(a&gt;1, 'x', 'y') becomes IF(a&gt;1, 'x', 'y') and
        /// INSTR(1, name, 'a') becomes INSTR( name, 'a'). FORMAT(d,'ddmmyy') becomes DATE_FORMAT(d,
        /// 'fmt:ddmmyy') and then DATE_FORMAT(d, '%d%c%y'). FORMAT matches only when the comma is
        /// directly followed by the quote.
        /// </summary>
        public static string TranslateForMySQL(string sql)
        {
            // IIF(A, B, C) to IF(A, B, C)
            sql                                                     = Regex.Replace(sql, @"(IIF)\((.*)\)", @"IF($2)", RegexOptions.IgnoreCase);
            //val(X) to CAST(X AS UNSIGNED)
            sql                                                     = Regex.Replace(sql, @"(VAL\()(.*)\)", @"CAST($2 AS UNSIGNED)", RegexOptions.IgnoreCase);
            //instr(1, X, Y) to instr(X, Y)
            sql                                                     = Regex.Replace(sql, @"(INSTR\()(.*)1\,", @"INSTR(", RegexOptions.IgnoreCase);
            //chr( to Char(
            sql                                                     = Regex.Replace(sql, @"CHR\(", @"CHAR(", RegexOptions.IgnoreCase);
            //format(DATEFIELD,'FORMAT') to DATE_FORMAT(DATEFIELD, 'fmt:FORMAT')
            sql                                                     = Regex.Replace(sql, @"(FORMAT\()(.*)\,'(.*)'\)", @"DATE_FORMAT($2, 'fmt:$3')", RegexOptions.IgnoreCase);
            /*
              dd = Day of month (01..31)
              m = Month (01..12)
              %d   Date of the month, numeric (00..31) 
              %c   Month, numeric (0..12)
              %Y   Year, numeric, four digits 
              %y   Year, numeric (two digits) 
            */
            sql                                                     = sql.Replace("'fmt:ddmmyy'", "'%d%c%y'");
            // These are plain case-sensitive Replace calls and must run after the FORMAT regex has
            // made the fmt: markers. Only these four lowercase formats and the one above become
            // MySQL codes; any other format keeps its fmt: prefix.
            sql                                                     = sql.Replace("'fmt:ddmmyyyy'", "'%d%c%Y'");
            sql                                                     = sql.Replace("'fmt:dd.mm.yy'", "'%d.%c.%y'");
            sql                                                     = sql.Replace("'fmt:dd.mm.yyyy'", "'%d.%c.%Y'");

            return (sql);
        }

		#endregion
		
		/// <summary>
		/// On the first call, picks the provider command from the source's type and copies the
		/// stored settings onto it. This library's Connection is first unwrapped into its inner
		/// provider connection, and unsupported types throw. The source is then attached as
		/// connection or transaction. Unwrapping happens only on the first call.
		/// </summary>
		private void CreateCommand(object source) {
			bool first 												= command == null;
			
			if ( first ) {
				if ( source is Connection )	{
					source												= ((Connection)source).IDbConnection;
					}
				if ( source is System.Data.OleDb.OleDbConnection   || source is System.Data.OleDb.OleDbTransaction )													    { command = new System.Data.OleDb.OleDbCommand(); }
				else if ( source is System.Data.SqlClient.SqlConnection || source is System.Data.SqlClient.SqlTransaction )											{ command = new System.Data.SqlClient.SqlCommand(); }
				else if ( source is System.Data.Odbc.OdbcConnection     || source is System.Data.Odbc.OdbcTransaction )	    { command = new System.Data.Odbc.OdbcCommand(); }
				else { throw new Exception("DatabaseType not Supported (Check type: "+source.GetType()+")"); }
				ApplyCommandProperties();
				}
				
			if ( source is System.Data.IDbConnection ) 			command.Connection 					= (System.Data.IDbConnection) source;
			else if ( source is System.Data.IDbTransaction ) 	command.Transaction 				= (System.Data.IDbTransaction) source;
		}

		/// <summary>
		/// Also resets the inner text to the named form, undoing any earlier GetCommandText rewrite
		/// until the next execution.
		/// </summary>
		private void ApplyCommandProperties() { 					if ( command == null ) return;
			command.CommandText 									= commandText;
			command.CommandTimeout 									= commandTimeout;
			command.CommandType 									= commandType;
			command.UpdatedRowSource 								= updatedRowSource;
		}


		/// <summary>
		/// DbType comes from the caller. Null, and any DateTime at or before DateTime.MinValue, are
		/// stored as DBNull. This is the reverse of DataReader, which reads DB nulls back as
		/// DateTime.MinValue.
		/// </summary>
		public IDataParameter AddParameter( string paramName, object val, DbType type ) {
			IDataParameter p										= CreateParameter();
			p.ParameterName											= paramName;
			if ( val == null ) {
				p.Value												= System.DBNull.Value;
				}
			else {
				if ( val is DateTime && ((DateTime)val) <= DateTime.MinValue )	p.Value	= System.DBNull.Value;
				else															p.Value	= val;
				}
			p.DbType												= type;
			command.Parameters.Add( p );
			return p;
		}


		public IDataParameter AddParameter(string paramName, object val ) {
			IDataParameter param									= CreateParameter();
			param.ParameterName 									= paramName;
			SetParameterValue(param, val);
			command.Parameters.Add(param);
			return param;
		}

		/// <summary>
		/// Chooses value and DbType by exact runtime type. Null and empty strings become DBNull,
		/// and any type not listed, such as decimal or Guid, throws.
		/// </summary>
		public void SetParameterValue(IDataParameter param, object val ) {
			if ( val == null ) {
				param.Value											= System.DBNull.Value;
				}
			else {
				Type type											= val.GetType();
				if ( type == typeof(string) ) {
					string str										= (string)val;
					if ( str.Length == 0)							param.Value			= System.DBNull.Value;
					else											param.Value			= str;
					param.DbType									= DbType.String;
				}
				else if ( type == typeof(DateTime) ) {
					DateTime dat									= (DateTime)val;
					if ( dat <= DateTime.MinValue )					param.Value			= System.DBNull.Value;
					else											param.Value			= new DateTime(dat.Year, dat.Month, dat.Day, dat.Hour, dat.Minute, 0);
					param.DbType									= DbType.DateTime;
				}
				else if ( type == typeof(Byte) ) {
					param.Value										= (byte)val;
					param.DbType									= DbType.Byte;
				}
				else if ( type == typeof(Int16) ) {
					param.Value										= (short)val;
					param.DbType									= DbType.Int16;
				}
				else if ( type == typeof(int) ) {
					param.Value										= (int)val;
					param.DbType									= DbType.Int32;
				}
				else if ( type == typeof(long) ) {
					param.Value										= (long)val;
					param.DbType									= DbType.Int64;
				}
				else if ( type == typeof(double) ) {
					param.Value										= (double)val;
					param.DbType									= DbType.Double;
				}
				else if ( type == typeof(float) ) {
					param.Value										= (float)val;
					param.DbType									= DbType.Single;
				}
				else if ( type == typeof(bool) ) {
					param.Value										= (bool)val;
					param.DbType									= DbType.Boolean;
				}
				else {
					throw new Exception("Prog: Add Type "+type);
				}
			}
		}

		/// <summary>
		/// Wraps the inner command as it is. GetCommandText is not applied on this path, so the
		/// adapter runs whatever text the inner command last received.
		/// </summary>
		public System.Data.Common.DbDataAdapter CreateAdapter() {
			System.Data.Common.DbDataAdapter result 				= null;
			if ( command is System.Data.OleDb.OleDbCommand )		result = new System.Data.OleDb.OleDbDataAdapter((System.Data.OleDb.OleDbCommand)command);
			if ( command is System.Data.SqlClient.SqlCommand )		result = new System.Data.SqlClient.SqlDataAdapter((System.Data.SqlClient.SqlCommand)command);
			if ( command is System.Data.Odbc.OdbcCommand )			result = new System.Data.Odbc.OdbcDataAdapter((System.Data.Odbc.OdbcCommand)command);
			if ( result == null )									throw new Exception("unknown DatabaseType");
			return result;
		}

		public System.Data.DataTable CreateDataTable() {
			return (CreateDataTable("unnamed"));
		}

		/// <summary>
		/// Fill opens and closes a closed connection itself and leaves an open one open.
		/// </summary>
		public System.Data.DataTable CreateDataTable(string name) {
			System.Data.Common.DbDataAdapter adapter				= CreateAdapter();
			System.Data.DataTable result 							= new System.Data.DataTable(name);
			adapter.Fill(result);
			return result;
		}



	}
}
