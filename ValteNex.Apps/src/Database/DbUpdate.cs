using ValteNex.Data;
using ValteNex.IO;
using System;
using System.Text;
using System.Data;
using System.IO;
using ValteNex.Xml;
using ValteNex.Windows.Forms;
using ValteNex.Collections;

namespace ValteNex.Apps.Database
{
	/// <summary>
	/// Brings a database up to date by running each Command from the XML file whose version
	/// attribute is above the DB_VERSION value stored in SYS_OPTIONS.
	/// </summary>
	public class DbUpdate
	{
		public const string UpdateNodesPath = "/DbUpdate/UpdateCommands";
		public const string UpdateNodeName = "Command";

		private IDbConnection conn = null;
		public DbUpdate(IDbConnection conn)
		{
			this.conn = conn;
		}

		/// <summary>
		/// /own/resources/exename.DbUpdate.xml
		/// </summary>
		protected virtual string GetUpdateFilename()
		{
			return System.IO.Path.Combine(ValteNex.IO.Path.OwnResourcesPath, ValteNex.IO.Path.ExeNameNoExtension + ".DbUpdate.xml");
		}
	
		public bool CheckDbUpdates()
		{
			string fn = GetUpdateFilename();

			// A missing update file or a missing command section counts as success.
			if (!System.IO.File.Exists(fn))
				return true;

			int actDbVersion = GetVersion();
			int storedDbVersion = actDbVersion;

			XmlDocument doc = new XmlDocument();
			doc.Read(fn);
			Node node = doc.Root.GetElement(UpdateNodesPath);
			if (node == null)
				return true;

			// Commands run in document order, each compared with the version read at the start.
			// For example, start 3 and commands 4, 6, 5: all three run and the stored version ends
			// at 6.
			node = node.FirstChild;
			while (node != null)
			{
				if (node.Name.ToLower() == UpdateNodeName.ToLower())
				{
					int updateDbVersion = Int.Parse(node["version"].ToString(), 0);

					if (updateDbVersion > actDbVersion)
					{ 
						// Stops at the first failing command, leaving the stored version at the
						// highest command that succeeded.
						if(!ExecuteUpdate(node.TextData.Trim()))
						{
							StandardDialogs.ShowApplicationError("Fehler beim Aktualisieren der Datenbank:\r\n" + node.TextData.Trim() + "\r\n\r\nKontaktieren Sie den Programm-Hersteller");
							return false;
						}

						// The highest version run so far is written after every command, so a later
						// run skips the commands that already succeeded.
						if (updateDbVersion > storedDbVersion)
							SetVersion(storedDbVersion = updateDbVersion);
					}
				}
				node = node.Next;
			}
			return true;
		}

		private bool ExecuteUpdate(string command)
		{
			try
			{
				ValteNex.Data.Command cmd = (Command)conn.CreateCommand();
				cmd.CommandText = command;
				cmd.ExecuteNonQuery();
				return true;
			}
			catch (Exception ex)
			{
				ValteNex.Windows.Forms.StandardDialogs.ShowApplicationError(ex);
				return false;
			}
		}

		/// <summary>
		/// Returns 0 if no entry exists and inserts one with 0. A failing query is handled by
		/// creating the table and then the entry; if the table cannot be created, the query's
		/// error is thrown.
		/// </summary>
		public int GetVersion()
		{
			int actDbVersion = 0;

			try
			{
				ValteNex.Data.Command cmd = (Command)conn.CreateCommand();
				cmd.CommandText = "SELECT VAR_VALUE FROM SYS_OPTIONS WHERE VAR_NAME=@VAR_NAME";
				cmd.AddParameter("@VAR_NAME", "DB_VERSION");

				ValteNex.Data.DataReader rdr = cmd.ExecuteDataReader();
				if (rdr.Read())
					actDbVersion = Int.Parse(rdr.GetString("VAR_VALUE"), 0);
				else
					CreateVersionEntry(0);

				rdr.Close();
			}
			catch (Exception)
			{
				if (CreateSysOptions())
					CreateVersionEntry(0);
				else
					throw;
			}

			return actDbVersion;
		}

		/// <summary>
		/// Updates the existing row or inserts one; if the query fails, it creates the table first
		/// and then inserts, or throws the query's error if the table cannot be created.
		/// </summary>
		public void SetVersion(int version)
		{
			try
			{
				ValteNex.Data.Command cmd = (Command)conn.CreateCommand();
				cmd.CommandText = "SELECT VAR_VALUE FROM SYS_OPTIONS WHERE VAR_NAME=@VAR_NAME";
				cmd.AddParameter("@VAR_NAME", "DB_VERSION");

				bool found = false;

				ValteNex.Data.DataReader rdr = cmd.ExecuteDataReader();
				found = rdr.Read();
				rdr.Close();
				
				if (found)
				{
						UpdateVersionEntry(version);
				}
				else
				{
					CreateVersionEntry(version);
				}
			}
			catch (Exception)
			{
				if (CreateSysOptions())
					CreateVersionEntry(version);
				else
					throw;
			}
		}


		private bool UpdateVersionEntry(int version)
		{
			try
			{
				ValteNex.Data.Command cmd = (Command)conn.CreateCommand();
				cmd.CommandText = "UPDATE SYS_OPTIONS SET VAR_VALUE=@VAR_VALUE WHERE VAR_NAME=@VAR_NAME;";
				cmd.AddParameter("@VAR_NAME", "DB_VERSION");
				cmd.AddParameter("@VAR_VALUE", version);
				cmd.ExecuteNonQuery();
				return true;
			}
			catch (Exception ex)
			{
				ValteNex.Windows.Forms.StandardDialogs.ShowApplicationError(ex);
				return false;
			}
		}

		private bool CreateVersionEntry(int version)
		{
			try
			{
				ValteNex.Data.Command cmd = (Command)conn.CreateCommand();
				cmd.CommandText = "INSERT INTO SYS_OPTIONS(VAR_NAME, VAR_VALUE) VALUES(@VAR_NAME,@VAR_VALUE);";
				cmd.AddParameter("@VAR_NAME", "DB_VERSION");
				cmd.AddParameter("@VAR_VALUE", version);
				cmd.ExecuteNonQuery();
				return true;
			}
			catch (Exception ex)
			{
				ValteNex.Windows.Forms.StandardDialogs.ShowApplicationError(ex);
				return false;
			}
		}

		private bool CreateSysOptions()
		{
			try
			{
				Command cmd = (Command)conn.CreateCommand();

				// Both columns are text, so the version is stored as a string and parsed back in
				// GetVersion.
				cmd.CommandText = "CREATE TABLE SYS_OPTIONS(VAR_NAME varchar(50), VAR_VALUE varchar(200));";
				cmd.ExecuteNonQuery();
				return true;
			}
			catch (Exception ex)
			{
				ValteNex.Windows.Forms.StandardDialogs.ShowApplicationError(ex);
				return false;
			}
		}

	}
}
