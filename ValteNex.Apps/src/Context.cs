/*
 * Holds one process-wide default database connection, opened on first use from the connection
 * string that ConnectionStringSelectForm picks from the application configuration, and reused
 * afterwards. Finish closes it and drops the reference, so a later access opens a fresh one.
 */
using System;
using System.Data;

using ValteNex.Windows.Forms;
using ValteNex.Collections;
using ValteNex.Data;

namespace ValteNex.Apps {
	public class Context {
		private IDbConnection defaultConnection = null;
		private bool autoValidateDefaultConnection = false;

		private static object lockObj = new object();

		static Context singleton = null;
		private Context() {
		}
		/// <summary>
		/// Created on first access; the getter itself takes no lock.
		/// </summary>
		private static Context Instance {
			get {
				if (singleton != null) return singleton;
				singleton = new Context();
				return singleton;
			}
		}

		public static void Finish() {
			lock (lockObj) {
				if (singleton != null) {
					if (singleton.defaultConnection != null) {
						if( singleton.defaultConnection.State != System.Data.ConnectionState.Closed )
							singleton.defaultConnection.Close();
						// Cleared even after closing, so the next DefaultDatabaseConnection access
						// reopens instead of returning a closed object.
						singleton.defaultConnection = null;
					}
				}
			}
		}

		public static bool AutoValidateDefaultConnection {
			get { return Instance.autoValidateDefaultConnection; }
			set { Instance.autoValidateDefaultConnection = value; }
		}

		public static IDbConnection DefaultDatabaseConnection {
			get {
				lock (lockObj) {
					// The connection is opened once and then reused. If no string is selected or the
					// connection does not open, it throws and leaves the field null, so the next
					// access tries again.
					if (Instance.defaultConnection == null) {
						string selectedConnection = ValteNex.Apps.Database.Controls.ConnectionStringSelectForm.SelectDefaultFromApplicationConfiguration();

						if (selectedConnection != null) {
							IDbConnection connection = new ValteNex.Data.Connection(selectedConnection);
							connection.Open();
							Instance.defaultConnection = connection;
						} else {
							throw new Exception("Missing Configuration: DefaultDatabaseConnectionString");
						}
					}

					// When enabled, every access calls EnsureAvailable; the cast holds because the
					// field is only ever set to a ValteNex.Data.Connection.
					if (Instance.autoValidateDefaultConnection) {
						((Connection)Instance.defaultConnection).EnsureAvailable();
					}

					return Instance.defaultConnection;
				}
			}
		}
	}
}
