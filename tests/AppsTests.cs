/*
 * Integration tests of ValteNex.Apps and ValteNex.Data, sharing static state:
 * ApplicationConfiguration, the default connection in Context and the Messages singleton. The
 * static constructor points the configuration at a fresh temp copy before any test runs, and
 * ConnectionString fills the password placeholder so database tests can open connections without
 * the dialog. Modal dialogs are answered by WinForms timers, whose ticks run inside the dialog's
 * own message loop. Tests that change shared configuration or the default connection restore it or
 * call Context.Finish, because later tests read the same static state.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows.Forms;
using ValteNex.Apps;
using ValteNex.Apps.Commandline;
using ValteNex.Apps.Config;
using ValteNex.Apps.Database;
using ValteNex.Apps.Database.Controls;
using ValteNex.Apps.Lang;
using ValteNex.Data;
using ValteNex.Security.Cryptography;
using Xunit;

namespace ValteNex.Tests {
	/// <summary>
	/// ValteNex.Apps with ValteNex.Data on the MariaDB that .ci/run starts on 127.0.0.1, on copies
	/// of the resources of examples/AppsExample.
	/// </summary>
	public class AppsTests {
		const string DbPassword = "valtenex"; // the user .ci/run creates
		static readonly string Resources = System.IO.Path.Combine(ValteNex.IO.Path.ResourcesPath, "apps/AppsExample");

		/// <summary>
		/// Use sets CurrentType, after which ApplicationConfiguration's static members read and
		/// save the temp file named here instead of the application's own.
		/// </summary>
		class TestConfiguration : ApplicationConfiguration {
			public static readonly string File = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "AppsTests.Config.xml");
			private TestConfiguration() { }
			public static void Use() { CurrentType = typeof(TestConfiguration); }
			protected override string GetConfigFilename() { return File; }
		}

		/// <summary>
		/// Loads in its constructor, so each new instance rereads the file; Save exposes the
		/// protected SaveToFile.
		/// </summary>
		class ListConfiguration : AbstractConfiguration {
			public static readonly string File = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "AppsTests.List.xml");
			public ListConfiguration() { LoadFromFile(); }
			protected override string GetConfigFilename() { return File; }
			protected override string GetRootName() { return "List"; }
			public void Save() { SaveToFile(); }
		}

		class ExampleDbUpdate : DbUpdate {
			readonly string file;
			/// <summary>
			/// The update file name is resolved against Resources, so tests can pass their own temp
			/// file only as a full path.
			/// </summary>
			public ExampleDbUpdate(IDbConnection conn, string file = "AppsExample.DbUpdate.xml") : base(conn) { this.file = file; }
			protected override string GetUpdateFilename() { return System.IO.Path.Combine(Resources, file); }
		}

		/// <summary>
		/// Overwriting the copy on every run discards what earlier runs saved, so each run starts
		/// from the example configuration.
		/// </summary>
		static AppsTests() {
			File.Copy(System.IO.Path.Combine(Resources, "AppsExample.Config.xml"), TestConfiguration.File, true);
			TestConfiguration.Use();
		}

		/// <summary>
		/// The first configured string has Password as its only placeholder, and GetParsed throws
		/// when a placeholder has no value.
		/// </summary>
		static string ConnectionString() {
			return new ConnectionStringParser(ApplicationConfiguration.DefaultDatabaseConnectionStrings[0]).GetParsed(new Dictionary<string, string> { { "Password", DbPassword } });
		}

		/// <summary>Runs action while a timer closes the error dialogs it shows.</summary>
		static void ClosingErrorDialogs(Action action) {
			// A WinForms timer ticks on the thread's message loop, which a modal dialog keeps
			// pumping, so it can close a dialog that blocks action; setting DialogResult ends the
			// modal loop.
			Timer timer = new Timer { Interval = 200 };
			timer.Tick += delegate {
				foreach (Form f in Application.OpenForms)
					if (f.GetType().Name == "DetailedMessageBoxForm") { f.DialogResult = DialogResult.OK; break; }
			};
			timer.Start();
			try { action(); } finally { timer.Dispose(); }
		}

		[Fact]
		public void ConfigurationKeepsEveryStringAndTheSmtpPasswordEncrypted() {
			Assert.Equal("AppsExample", ApplicationConfiguration.ApplicationName);
			string[] strings = ApplicationConfiguration.DefaultDatabaseConnectionStrings;
			string[] three = { strings[0], "Driver=b;odbc", "Driver=c;odbc" };
			ApplicationConfiguration.DefaultDatabaseConnectionStrings = three;
			ApplicationConfiguration.DefaultSmtpServerPort = 587;
			ApplicationConfiguration.DefaultSmtpServerAuthPassword = "s3cret pw";
			// Save writes the file, and the getters then return the values just set, not a reread
			// form.
			ApplicationConfiguration.Save();
			Assert.Equal(three, ApplicationConfiguration.DefaultDatabaseConnectionStrings);
			Assert.Equal("s3cret pw", ApplicationConfiguration.DefaultSmtpServerAuthPassword);

			ValteNex.Xml.XmlDocument saved = new ValteNex.Xml.XmlDocument();
			saved.Read(TestConfiguration.File);
			string stored = saved.Root.GetElement("/ApplicationConfiguration/Mail/DefaultSmtpServer/AuthPwd").TextData;
			// The password is stored encrypted, and decrypting it with the twenty-three-characters
			// class gives the plain text back.
			Assert.DoesNotContain("s3cret", stored);
			Assert.Equal("s3cret pw", StringCryptor.Decrypt(stored, StringCryptor.CryptClass.TwentyThreeCharsPerChar));
			Assert.Equal("587", saved.Root.GetElement("/ApplicationConfiguration/Mail/DefaultSmtpServer/Port").TextData);
			// The connection strings are repeated sibling elements in list order, so the second
			// Next is the third string.
			Assert.Equal("Driver=c;odbc", saved.Root.GetElement("/ApplicationConfiguration/Data/DefaultDatabaseConnectionString").Next.Next.TextData);
			// Only the in-memory list is restored here.
			ApplicationConfiguration.DefaultDatabaseConnectionStrings = strings;

			// Emptying a list is a change that Save writes.
			File.WriteAllText(ListConfiguration.File, "<List><Item>a</Item><Item>b</Item></List>");
			ListConfiguration list = new ListConfiguration();
			list.SetStrings("/List/Item", new string[0]);
			list.Save();
			// After saving an emptied list, reading it back gives null rather than an empty array.
			Assert.Null(new ListConfiguration().GetStrings("/List/Item"));
		}

		[Fact]
		public void LanguageDropDownTranslatesTheFormAndBackAndRecordsNewTexts() {
			// An unreadable catalogue starts empty, like a missing one.
			Messages.MessagesFile = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "AppsTests.EmptyMessages.xml");
			File.WriteAllText(Messages.MessagesFile, "");
			FieldInfo instance = typeof(Messages).GetField("instance", BindingFlags.NonPublic | BindingFlags.Static);
			// Clearing the private singleton field makes Messages.Instance load the catalogue
			// again; loading the empty file shows an error dialog, which the timer closes.
			instance.SetValue(null, null);
			ClosingErrorDialogs(() => Assert.Equal(new[] { Messages.Instance.OriginalLanguage }, Messages.Instance.GetAvailableLanguages().Cast<string>()));
			// Cleared again so the next Instance reads the copied catalogue instead of the empty
			// one.
			instance.SetValue(null, null);
			Messages.MessagesFile = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "AppsTests.Messages.xml");
			File.Copy(System.IO.Path.Combine(Resources, "Messages.xml"), Messages.MessagesFile, true);
			Form form = new Form();
			MenuStrip menu = new MenuStrip();
			ToolStripMenuItem file = new ToolStripMenuItem("File");
			file.DropDownItems.Add("Quit");
			menu.Items.Add(file);
			ToolStrip tools = new ToolStrip();
			ToolStripLangSelectDropDownButton lang = new ToolStripLangSelectDropDownButton();
			tools.Items.AddRange(new ToolStripItem[] { new ToolStripButton("Refresh"), lang });
			Label label = new Label { Text = "Choose a language in the tool strip." };
			Button close = new Button { Text = "Close" }, other = new Button { Text = "Not in the catalogue" };
			// The same controls as the example form, plus a button whose text the catalogue lacks.
			form.Controls.AddRange(new Control[] { label, close, other, tools, menu });
			form.MainMenuStrip = menu;

			// One item per language in the catalogue; each item's Tag holds its language code.
			Assert.Equal(2, lang.DropDownItems.Count);
			foreach (ToolStripItem item in lang.DropDownItems) if ((string)item.Tag == "deu") item.PerformClick();
			// Menu items, tool strip buttons, labels and buttons are all translated; a text
			// missing from the catalogue stays as it is.
			Assert.Equal(new[] { "Datei", "Beenden", "Aktualisieren", "Wählen Sie eine Sprache in der Werkzeugleiste.", "Schließen", "Not in the catalogue" },
				new[] { file.Text, file.DropDownItems[0].Text, tools.Items[0].Text, label.Text, close.Text, other.Text });
			// A text not found during translation is written into the catalogue file.
			Assert.Contains("Not in the catalogue", File.ReadAllText(Messages.MessagesFile));

			foreach (ToolStripItem item in lang.DropDownItems) if ((string)item.Tag == "eng") item.PerformClick();
			// Switching back restores the original texts.
			Assert.Equal(new[] { "File", "Quit", "Refresh", "Choose a language in the tool strip.", "Close" },
				new[] { file.Text, file.DropDownItems[0].Text, tools.Items[0].Text, label.Text, close.Text });
			form.Dispose();
		}

		[Fact]
		public void DefaultConnectionAsksForPlaceholdersThenRunsCommandsWithParameters() {
			ConnectionStringParser parser = new ConnectionStringParser(ApplicationConfiguration.DefaultDatabaseConnectionStrings[0]);
			Assert.Equal(new[] { "Password" }, parser.GetParameterNames());
			Assert.Equal("Missing Parameter: Password", Assert.Throws<Exception>(() => parser.GetParsed(new Dictionary<string, string>())).Message);

			// The dialog is modal: a timer in its message loop types the password and presses OK.
			Func<Control, TextBox> find = null;
			// Depth-first search for the first TextBox in the control tree.
			find = c => c as TextBox ?? c.Controls.Cast<Control>().Select(find).FirstOrDefault(t => t != null);
			Timer timer = new Timer { Interval = 200 };
			timer.Tick += delegate {
				foreach (Form f in Application.OpenForms) {
					if (!(f is ConnectionStringSelectForm)) continue;
					// Stopped before clicking so a later tick cannot act on the dialog a second
					// time.
					timer.Stop();
					find(f).Text = DbPassword;
					f.AcceptButton.PerformClick();
					return;
				}
			};
			timer.Start();
			// Blocks in the modal dialog until the timer has typed the password and pressed OK.
			IDbConnection conn = Context.DefaultDatabaseConnection;
			Assert.Equal(DbPassword, ConnectionStringSelectForm.CurrentConnectionParams["Password"]);
			// A second access returns the cached connection without asking again.
			Assert.Same(conn, Context.DefaultDatabaseConnection);

			Command cmd = (Command)conn.CreateCommand();
			// A temporary table lives only in this session, so ending the connection removes it.
			cmd.CommandText = "CREATE TEMPORARY TABLE APPS_TEST(NAME varchar(50), RATING int, NOTE varchar(50), CREATED datetime)";
			cmd.ExecuteNonQuery();
			cmd = (Command)conn.CreateCommand();
			// Parameters are added in another order than the columns and bound by name.
			cmd.CommandText = "INSERT INTO APPS_TEST(CREATED, NAME, RATING, NOTE) VALUES(@CREATED, @NAME, @RATING, @NOTE)";
			cmd.AddParameter("@NAME", "first");
			cmd.AddParameter("@RATING", 4);
			cmd.AddParameter("@NOTE", "");
			cmd.AddParameter("@CREATED", new System.DateTime(2024, 5, 6, 7, 8, 9));
			// ExecuteNonQuery returns the number of rows affected.
			Assert.Equal(1, cmd.ExecuteNonQuery());
			cmd = (Command)conn.CreateCommand();
			cmd.CommandText = "SELECT NAME, RATING, NOTE, CREATED FROM APPS_TEST WHERE RATING > @MIN AND NAME = @NAME";
			cmd.AddParameter("@NAME", "first");
			// The stored rating 4 is greater than 3, so the row is selected.
			cmd.AddParameter("@MIN", 3);
			DataReader reader = cmd.ExecuteDataReader();
			Assert.True(reader.Read());
			Assert.Equal(4, reader.GetInt("RATING"));
			// An empty string written is read back as null.
			Assert.Null(reader.GetString("NOTE"));
			// The seconds of the stored time (9) come back as 0.
			Assert.Equal(new System.DateTime(2024, 5, 6, 7, 8, 0), reader.GetDateTime("CREATED"));
			Assert.False(reader.Read());
			// Releases the default connection so other tests open their own.
			Context.Finish();
		}

		[Fact]
		public void DefaultConnectionOpensAgainAfterAFailedOpenAndAnUnopenedConnectionDisposes() {
			string[] strings = ApplicationConfiguration.DefaultDatabaseConnectionStrings;
			string connectionString = ConnectionString();
			// A single string without placeholders is opened without the dialog; nothing listens on port 1.
			ApplicationConfiguration.DefaultDatabaseConnectionStrings = new[] { connectionString.Replace("Port=3306", "Port=1") };
			try {
				// A failed open is not cached: the next access with a working string opens a new
				// connection.
				Assert.ThrowsAny<Exception>(() => Context.DefaultDatabaseConnection);
				ApplicationConfiguration.DefaultDatabaseConnectionStrings = new[] { connectionString };
				Assert.Equal(ConnectionState.Open, Context.DefaultDatabaseConnection.State);
			} finally {
				// Runs in finally so later tests get the original strings and no leftover
				// connection even when an assertion fails.
				Context.Finish();
				ApplicationConfiguration.DefaultDatabaseConnectionStrings = strings;
			}
			// Disposing a connection that was never opened must not throw.
			new Connection(connectionString).Dispose();
		}

		[Fact]
		public void DbUpdateAppliesItsCommandsOnce() {
			Connection conn = new Connection(ConnectionString());
			conn.Open();
			IDbCommand drop = conn.CreateCommand();
			// Dropping both tables lets the update start from version 0.
			drop.CommandText = "DROP TABLE IF EXISTS SYS_OPTIONS, EXAMPLE_NOTES";
			drop.ExecuteNonQuery();

			DbUpdate update = new ExampleDbUpdate(conn);
			Assert.True(update.CheckDbUpdates());
			Assert.Equal(2, update.GetVersion());
			// A command applied again would fail on the existing table and stop in an error dialog.
			Task<bool> again = Task.Run(() => update.CheckDbUpdates());
			Assert.True(again.Wait(60000) && again.Result);
			IDbCommand cmd = conn.CreateCommand();
			cmd.CommandText = "SELECT COUNT(*) FROM SYS_OPTIONS";
			// One row after two runs shows the second run stored no further version row.
			Assert.Equal(1L, Convert.ToInt64(cmd.ExecuteScalar()));
			conn.Close();
		}

		[Fact]
		public void DbUpdateStoresTheHighestVersionAndFailsWhenTheVersionCannotBeRead() {
			string file = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "AppsTests.DbUpdate.xml");
			// Versions 1, 3, 2 in file order: the stored version must be the highest, 3, not the
			// last one applied, 2.
			File.WriteAllText(file, "<DbUpdate><UpdateCommands><Command version=\"1\">CREATE TABLE APPS_T1(A int)</Command>"
				+ "<Command version=\"3\">CREATE TABLE APPS_T3(A int)</Command><Command version=\"2\">CREATE TABLE APPS_T2(A int)</Command></UpdateCommands></DbUpdate>");
			Connection conn = new Connection(ConnectionString());
			conn.Open();
			IDbCommand drop = conn.CreateCommand();
			drop.CommandText = "DROP TABLE IF EXISTS SYS_OPTIONS, EXAMPLE_NOTES, APPS_T1, APPS_T2, APPS_T3";
			drop.ExecuteNonQuery();

			DbUpdate update = new ExampleDbUpdate(conn, file);
			Assert.True(update.CheckDbUpdates());
			Assert.Equal(3, update.GetVersion());
			// A version query that fails for another reason than a missing table gives no version 0.
			conn.Close();
			// On a closed connection GetVersion throws instead of reporting version 0, after an
			// error dialog that the timer closes.
			ClosingErrorDialogs(() => Assert.ThrowsAny<Exception>(() => update.GetVersion()));
			conn.Open();
			drop = conn.CreateCommand();
			drop.CommandText = "DROP TABLE SYS_OPTIONS, APPS_T1, APPS_T2, APPS_T3";
			drop.ExecuteNonQuery();
			conn.Close();
		}

		[Fact]
		public void CommandLineArgumentsAndOutput() {
			// "in.txt" has no name and is listed under "noname"; "-Out a" and "-out b" are two
			// values of one argument.
			CommandLineArguments args = new CommandLineArguments(new[] { "in.txt", "-Out", "a", "-flag", "-out", "b" });
			Assert.Equal(new[] { "in.txt" }, args.GetArgumentValues("noname"));
			// ContainsArgument accepts a name with or without its dash.
			Assert.True(args.ContainsArgument("-flag"));
			Assert.Empty(args.GetArgumentValues("flag"));
			Assert.Null(args.GetArgumentValue("missing"));
			Assert.False(args.ContainsArgument("missing"));
			string[] outs = args.GetArgumentValues("out");
			// Sorted because the order of the two values is not asserted.
			System.Array.Sort(outs);
			Assert.Equal(new[] { "a", "b" }, outs);
			// With false the lookup is case-sensitive, so only the value given as -Out is
			// returned.
			Assert.Equal(new[] { "a" }, args.GetArgumentValues("Out", false));
			// The listed names are left out case-insensitively; everything else, the unnamed value
			// included, is copied.
			CommandLineArguments copy = new CommandLineArguments(args, new[] { "FLAG" });
			Assert.False(copy.ContainsArgument("flag"));
			Assert.Equal(new[] { "in.txt" }, copy.GetArgumentValues("noname"));
			Assert.True(new CommandLineArguments(args).ContainsArgument("flag"));

			TextWriter console = Console.Out;
			StringWriter written = new StringWriter();
			// Out and Err are both captured through Console.Out.
			Console.SetOut(written);
			try {
				Out.SetVerboseLevel(1);
				Out.WriteLine("shown", 1);
				Out.WriteLine("hidden", 2);
				Err.WriteLine(new Exception("failed"));
			} finally {
				Console.SetOut(console);
			}
			// Only the level-1 line is written; Err writes the exception's message followed by an
			// empty line.
			Assert.Equal("shown" + Environment.NewLine + "failed" + Environment.NewLine + Environment.NewLine, written.ToString());
		}
	}
}
