// Example of ValteNex.Apps with ValteNex.Data: configuration (SMTP password kept encrypted),
// default database connection through the connection-string dialog, DbUpdate, a command with
// parameters read back by a DataReader, and a form translated by the language drop-down.
//   mono bin/AppsExample.exe [-smtppassword <text>] [-note <text>] [-rating <n>] [-v <level>] [-noform]
using System;
using System.Data;
using System.Windows.Forms;

using ValteNex.Apps;
using ValteNex.Apps.Commandline;
using ValteNex.Apps.Config;
using ValteNex.Apps.Database;
using ValteNex.Apps.Lang;
using ValteNex.Data;

namespace AppsExample {
	public static class Program {
		[STAThread]
		public static int Main(string[] args) {
			CommandLineArguments arguments = new CommandLineArguments(args);
			// Every message below is written at level 1, which the test of Out shows as visible at
			// verbose level 1.
			Out.SetVerboseLevel(ValteNex.Int.Parse(arguments.GetArgumentValue("v"), 1));
			try {
				if (arguments.ContainsArgument("smtppassword")) {
					ApplicationConfiguration.DefaultSmtpServerAuthPassword = arguments.GetArgumentValue("smtppassword");
					// Save writes the file, where the test finds the password encrypted while the
					// property returns plain text.
					ApplicationConfiguration.Save();
				}
				Out.WriteLine(ApplicationConfiguration.ApplicationName + ": SMTP " + ApplicationConfiguration.DefaultSmtpServerAuthName + "@" + ApplicationConfiguration.DefaultSmtpServer + ":" + ApplicationConfiguration.DefaultSmtpServerPort + ", password '" + ApplicationConfiguration.DefaultSmtpServerAuthPassword + "'", 1);

				// The first access shows the connection-string dialog when the configured string
				// has placeholders; later accesses return the same connection.
				IDbConnection conn = Context.DefaultDatabaseConnection;
				DbUpdate update = new DbUpdate(conn);
				Out.WriteLine("Database version " + update.GetVersion(), 1);
				// A failed update ends the program with 2, the same code an exception gives.
				if (!update.CheckDbUpdates()) return 2;
				Out.WriteLine("Database version after DbUpdate " + update.GetVersion(), 1);

				Command cmd = (Command)conn.CreateCommand();
				cmd.CommandText = "INSERT INTO EXAMPLE_NOTES(NAME, RATING, CREATED) VALUES(@NAME, @RATING, @CREATED)";
				// The query below uses the same default name, so without -note the rows stored as
				// "note" are listed.
				cmd.AddParameter("@NAME", arguments.GetArgumentValue("note") ?? "note");
				cmd.AddParameter("@RATING", ValteNex.Int.Parse(arguments.GetArgumentValue("rating"), 0));
				cmd.AddParameter("@CREATED", DateTime.Now);
				cmd.ExecuteNonQuery();

				// A fresh command, so the insert's parameters are not carried into the query.
				cmd = (Command)conn.CreateCommand();
				cmd.CommandText = "SELECT NAME, RATING, CREATED FROM EXAMPLE_NOTES WHERE NAME = @NAME ORDER BY ID";
				cmd.AddParameter("@NAME", arguments.GetArgumentValue("note") ?? "note");
				DataReader reader = cmd.ExecuteDataReader();
				// Each run inserts one row first, so two runs with the same note print two lines,
				// oldest first by ID.
				while (reader.Read())
					Out.WriteLine(reader.GetDateTime("CREATED") + " " + reader.GetString("NAME") + " (" + reader.GetInt("RATING") + ")", 1);

				// Application.Run blocks until the form closes; -noform lets the program run
				// without a window.
				if (!arguments.ContainsArgument("noform")) Application.Run(new ExampleForm());
				Context.Finish();
				return 0;
			} catch (Exception ex) {
				Err.WriteLine(ex);
				return 2;
			}
		}
	}

	/// <summary> A form with label, button, menu and tool strip that the language drop-down translates. </summary>
	public class ExampleForm : Form {
		public ExampleForm() {
			MenuStrip menu = new MenuStrip();
			ToolStripMenuItem file = new ToolStripMenuItem("File");
			file.DropDownItems.Add(new ToolStripMenuItem("Quit", null, delegate { Close(); }));
			menu.Items.Add(file);
			ToolStrip tools = new ToolStrip();
			tools.Items.Add(new ToolStripButton("Refresh"));
			tools.Items.Add(new ToolStripLangSelectDropDownButton());
			Label label = new Label();
			label.Text = "Choose a language in the tool strip.";
			label.SetBounds(10, 60, 280, 20);
			Button close = new Button();
			close.Text = "Close";
			close.SetBounds(10, 90, 100, 25);
			close.Click += delegate { Close(); };
			// Controls added last dock first, so the menu strip takes the top edge and the tool
			// strip sits below it.
			Controls.AddRange(new Control[] { label, close, tools, menu });
			MainMenuStrip = menu;
			Text = "AppsExample";
		}
	}
}
