/*
 * Builds one labelled text box per placeholder of a connection string and rebuilds the string from
 * what was typed. The ConnectionString setter creates the parser and the rows. Parameter gathers
 * the text boxes by their tags, and the ConnectionString getter passes that dictionary to the
 * parser, so the setter must run before either getter.
 */
using ValteNex.Data;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace ValteNex.Apps.Database.Controls
{
	public class ConnectionStringEditWidget : UserControl
	{
		private ConnectionStringParser parser = null;
		private IContainer components = null;

		public string ConnectionString
		{
			get { return parser.GetParsed(Parameter); }
			set
			{
				parser = new ConnectionStringParser(value);
				for (int i = this.Controls.Count - 1; i >= 0; i--)
					this.Controls[i].Dispose();
				this.Controls.Clear();
				int height = 0;
				foreach (string s in parser.GetParameterNames())
				{
					Panel p = new Panel();
					p.Size = new Size(10, 21);
					p.Dock = DockStyle.Top;
					Label l = new Label();
					l.Text = s;
					l.Size = new Size(120, 21);
					l.Dock = DockStyle.Left;
					TextBox t = new TextBox();
					t.Text = "";
					t.Tag = s;
					t.Size = new Size(120, 21);
					t.Dock = DockStyle.Fill;
					p.Controls.Add(t);
					p.Controls.Add(l);
					this.Controls.Add(p);
					// Each row is brought to the front, so with top docking the rows appear top to
					// bottom in parameter order.
					p.BringToFront();
					height += p.Height;
				}
				// The height fits the rows exactly: two parameters with padding 5 and 10 give 21 +
				// 21 + 15 = 57.
				height += this.Padding.Top + this.Padding.Bottom;
				this.Height = height;
			}
		}

		public Dictionary<string, string> Parameter
		{
			get
			{
				Dictionary<string, string> ret = new Dictionary<string,string>();
				AddValue(this, ret);
				return ret;
			}
		}

		/// <summary>
		/// Recurses into nested controls so the text boxes inside the row panels are found. Each
		/// value is keyed by the placeholder name in the box's Tag.
		/// </summary>
		private void AddValue(Control ctrl, Dictionary<string, string> parameter)
		{
			if (ctrl is TextBox)
				parameter.Add(ctrl.Tag.ToString(), ctrl.Text);
			foreach (Control c in ctrl.Controls)
				AddValue(c, parameter);
		}

		public ConnectionStringEditWidget()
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

		private void InitializeComponent()
		{
			this.AutoScaleMode = AutoScaleMode.Font;
			this.Name = "ConnectionStringEditWidget";
		}
	}
}
