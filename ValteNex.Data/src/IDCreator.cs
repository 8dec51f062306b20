/*
 * Inserts a row filled with random marker values and reads back its generated id by selecting on
 * those same values. AddField and AddForeignKey add one column each. CreateParam grows the column
 * list, the value list and the WHERE clause in step, naming parameters @p0, @p1 and so on. GetId
 * must come after all Add calls; it runs the INSERT and then the SELECT through one Command,
 * reusing the same parameters.
 */
using System;
using System.Data;

namespace ValteNex.Data
{
	public class IDCreator
	{
		Random rnd;
		Command cmd;
		int paramIndex;
		string fields;
		string values;
		string whereText;
		string table;
		public IDCreator(string table, IDbConnection conn) {
			cmd												= new Command();
			cmd.Connection									= conn;
			paramIndex										= 0;
			fields											= "";
			values											= "";
			whereText										= "";
			this.table										= table;
			// Seeded from a new Guid, because the default seed (the tick count on the .NET
			// Framework) gives creators made within one tick the same marker values.
			rnd												= new Random(Guid.NewGuid().GetHashCode());
		}

		/// <summary>
		/// Strings are three dot-led five-digit groups, such as .00042.09137.00005, and longs range
		/// from 0 to int.MaxValue - 1. Other types throw.
		/// </summary>
		public void AddField(string name, Type t) {
			if ( t == typeof(string) ){
				string val									= "";
				for ( int i=0; i<3; i++ ) {
					val										= val + "." + rnd.Next(10000).ToString("00000");
					}
				CreateParam(name, val);
				}
			else if ( t == typeof(long) ) {
				long val								    = 0;
				val										    = rnd.Next(int.MaxValue);
				CreateParam(name, val);
				}
			else {
				throw new Exception("Prog: Add Type "+t);
				}
		}

		public void AddForeignKey(string name) {
			AddForeignKey(name, null);
		}

		public void AddForeignKey(string name, object val) {
			CreateParam(name, val);
		}

		IDataParameter CreateParam(string name, object val) {
			IDataParameter param							= cmd.CreateParameter();
			param.ParameterName								= "@p"+paramIndex;
			string comparison, value;
			if ( val != null ){
				param.Value									= val;
				comparison										= " = ";
				value										= param.ParameterName;
				cmd.Parameters.Add(param);
				}
			else {
				param.Value									= DBNull.Value;
				comparison										= " IS ";
				value										= " NULL";
				}
			if ( paramIndex == 0 ) {
				fields										= name;
				values										= value;
				whereText								    = "("+name+comparison+value+")";
				}
			else {
				fields										= fields+","+name;
				values										= values+","+value;
				whereText								    = whereText+" AND ("+name+comparison+value+")";
				}
			paramIndex++;	
			return param;
		}

		string GetInsertText() {
			return "INSERT INTO "+table+"("+fields+") VALUES("+values+");";
		}

		string GetSelectText(string selectColName) {
			return "SELECT "+selectColName+" FROM "+table+" WHERE "+whereText+";";
		}

		/// <summary>
		/// An insert failure is rethrown with each parameter, the insert text and the original
		/// message. If several rows match, the first one read supplies the id; if none is found, it
		/// throws.
		/// </summary>
		public long GetId(string idColName) {
			try {
				cmd.CommandText								            = GetInsertText();
				cmd.ExecuteNonQuery();
				}
			catch( Exception ex ) {
				string message						        = "";
				foreach ( IDataParameter param in cmd.Parameters ) {
					message							        = message + param.ParameterName + ": " + param.Value + "\r\n";
					}
				message								        = message + GetInsertText()   +"\r\n";

				throw new Exception(message+"\r\n"+ex.Message);
				}

			cmd.CommandText									= GetSelectText(idColName);

			DataReader rd									= cmd.ExecuteDataReader();
			try {
				if ( !rd.Read() ) throw new Exception("Failed to create/find record");
				
				return rd.GetLong(idColName);
				}
			finally {
				rd.Close();
				}
		}

	}
}
