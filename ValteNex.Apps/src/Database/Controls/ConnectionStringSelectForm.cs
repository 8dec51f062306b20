/*
 * Lets the user pick a configured default connection string, fill in its placeholders and confirm
 * it by opening a test connection. The static SelectDefaultFromApplicationConfiguration runs the
 * dialog and stores the chosen parameters in a static field shared by all callers. The button
 * handlers only hide the form, which ends ShowDialog, and AbortClick also sets the abort flag that
 * is checked afterwards.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data.SqlClient;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using ValteNex.Apps.Config;
using ValteNex.Data;
using ValteNex.Windows.Forms;

namespace ValteNex.Apps.Database.Controls
{
	public class ConnectionStringSelectForm : Form
	{
		/// <summary>
		/// Null until a selection is confirmed, and set back to null when the dialog is aborted.
		/// </summary>
		private static Dictionary<string, string> currConnectionParams = null;
		static public Dictionary<string, string> CurrentConnectionParams
		{
			get { return ConnectionStringSelectForm.currConnectionParams; }
		}

		private System.Windows.Forms.Button abort;
		private System.Windows.Forms.Button ok;
		private Panel buttons;
		private ConnectionStringSelectWidget selector;

		private bool aborted = false;
		private IContainer components = null;

		/// <summary>
		/// This methods returns the Connection-String to connect to the database.
		/// </summary>
		static public string SelectDefaultFromApplicationConfiguration()
		{
			string[] a = ApplicationConfiguration.DefaultDatabaseConnectionStrings;

			if (a == null)
				return null;
			if (a.Length == 0)
				return null;
			if (a.Length == 1)
			{
				// A single string without placeholders is returned at once with no dialog. With
				// placeholders it goes on to the dialog.
				ConnectionStringParser parser = new ConnectionStringParser(a[0]);
				if (parser.GetParameterNames().Count == 0)
					return parser.GetParsed(null);
			}

			Dictionary<string, string> strings = new Dictionary<string, string>();

			// Keys run Datenbank1, Datenbank2 and so on in configuration order and become the
			// radio button captions.
			int i=1;
			foreach (string s in a)
				strings.Add("Datenbank" + i++, s);

			/* Get the connection-parameters */
			ConnectionStringSelectForm f = new ConnectionStringSelectForm();
			f.selector.ConnectionStrings = strings;
			f.ShowDialog();

			if (f.Abroted)
			{
				currConnectionParams = null;
				return null;
			}
			currConnectionParams = f.selector.SelectedEditor.Parameter;

			/* Return the connection-string */
			return f.selector.ConnectionString;
		}

		private void OkClick(object sender, EventArgs e)
		{
			ok.Enabled = false;
			try
			{
				// Opening and closing a connection tests the filled-in string. On failure the
				// error is shown, OK is enabled again and the dialog stays open.
				IDbConnection conn = new Connection(selector.ConnectionString);
				conn.Open();
				conn.Close();
				conn = null;
			}
			catch (Exception ex)
			{
				StandardDialogs.ShowApplicationError(ex);
				ok.Enabled = true;
				return;
			}
			this.Hide();
		}

		/// <summary>
		/// Also runs on Escape, because this button is the form's CancelButton. With no control
		/// box, this and OK are the only ways to close the dialog.
		/// </summary>
		private void AbortClick(object sender, EventArgs e)
		{
			aborted = true;
			this.Hide();
		}

		public bool Abroted
		{
			get { return aborted; }
		}

		public ConnectionStringSelectForm()
		{
			InitializeComponent();
		}

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
					components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

		#region Vom Komponenten-Designer generierter Code

		/// <summary>
		/// Erforderliche Methode für die Designerunterstützung.
		/// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
		/// </summary>
		private void InitializeComponent()
		{
			this.selector = new ValteNex.Apps.Database.Controls.ConnectionStringSelectWidget();
			this.buttons = new Panel();
			this.ok = new System.Windows.Forms.Button();
			this.abort = new System.Windows.Forms.Button();
			this.buttons.SuspendLayout();
			this.SuspendLayout();
			// 
			// selector
			// 
			this.selector.Dock = DockStyle.Fill;
			this.selector.Location = new Point(0, 0);
			this.selector.Name = "selector";
			this.selector.Padding = new Padding(5);
			this.selector.Size = new Size(292, 243);
			this.selector.TabIndex = 0;
			// 
			// buttons
			// 
			this.buttons.Controls.Add(this.abort);
			this.buttons.Controls.Add(this.ok);
			this.buttons.Dock = DockStyle.Bottom;
			this.buttons.Location = new Point(0, 243);
			this.buttons.Name = "buttons";
			this.buttons.Size = new Size(292, 30);
			this.buttons.TabIndex = 1;
			// 
			// ok
			// 
			this.ok.Location = new Point(204, 3);
			this.ok.Name = "ok";
			this.ok.Size = new Size(85, 22);
			this.ok.TabIndex = 0;
			this.ok.Text = "OK";
			this.ok.UseVisualStyleBackColor = true;
			this.ok.Click += new EventHandler(OkClick);
			// 
			// abort
			// 
			this.abort.DialogResult = DialogResult.Cancel;
			this.abort.Location = new Point(120, 3);
			this.abort.Name = "abort";
			this.abort.Size = new Size(78, 22);
			this.abort.TabIndex = 1;
			this.abort.Text = "Abbrechen";
			this.abort.UseVisualStyleBackColor = true;
			this.abort.Click += new EventHandler(AbortClick);
			// 
			// ConnectionStringSelectForm
			// 
			this.AcceptButton = this.ok;
			this.AutoScaleDimensions = new SizeF(6F, 13F);
			this.AutoScaleMode = AutoScaleMode.Font;
			this.CancelButton = this.abort;
			this.ClientSize = new Size(292, 273);
			this.ControlBox = false;
			this.Controls.Add(this.selector);
			this.Controls.Add(this.buttons);
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.Name = "ConnectionStringSelectForm";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.Text = "Verbinden...";
			this.buttons.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion
	}
}
