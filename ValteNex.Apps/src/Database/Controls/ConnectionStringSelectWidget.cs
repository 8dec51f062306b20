/*
 * Shows a radio button for each named connection string, each followed by an editor for its
 * placeholders, and returns the string built by the editor of the checked radio. A radio and its
 * editor are paired only by holding the same dictionary key in their Tag.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace ValteNex.Apps.Database.Controls
{
	public partial class ConnectionStringSelectWidget : UserControl
	{
		public ConnectionStringSelectWidget()
		{
			InitializeComponent();
			this.Padding = new Padding(5);
		}

		public string ConnectionString
		{
			get
			{
				ConnectionStringEditWidget e = SelectedEditor;
				if (e == null)
					return null;
				return e.ConnectionString;
			}
		}

		/// <summary>
		/// Returns null when no radio is checked, for example before ConnectionStrings has been
		/// given an entry.
		/// </summary>
		public ConnectionStringEditWidget SelectedEditor
		{
			get
			{
				string tag = null;
 
				foreach (Control c in this.Controls)
				{
					if ((c is RadioButton) && ((RadioButton)c).Checked)
					{
						tag = c.Tag.ToString();
						break;
					}
				}
				if (tag == null)
					return null;

				foreach (Control c in this.Controls)
				{
					if ((c is ConnectionStringEditWidget) && (c.Tag.ToString() == tag))
						return (ConnectionStringEditWidget)c;
				}
				return null;
				
			}
		}

		public Dictionary<string, string> ConnectionStrings
		{ 
			set
			{
				this.Controls.Clear();
				int height = 0;
				if (value != null)
				{
					int i = 0;
					foreach (string s in value.Keys)
					{
						// A thin sunken label goes above every entry except the first.
						if (i > 0)
						{
							Label l = new Label();
							l.Text = "";
							l.BorderStyle = BorderStyle.Fixed3D;
							l.Padding = new Padding(0, 50, 0, 5);
							l.Size = new Size(10, 1);
							l.Dock = DockStyle.Top;
							this.Controls.Add(l);
							l.BringToFront();
							height += l.Height;
						}

						RadioButton r = new RadioButton();
						r.Text = s;
						r.Tag = s;
						r.Font = new Font(r.Font.FontFamily, r.Font.Size, FontStyle.Bold);
						// Only the first entry starts out checked and enabled, so a selection
						// exists as soon as the list is filled.
						r.Checked = (i == 0);
						r.Dock = DockStyle.Top;
						r.CheckedChanged += new EventHandler(CheckedChanged);
						this.Controls.Add(r);
						r.BringToFront();
						height += r.Height;
						
						ConnectionStringEditWidget e = new ConnectionStringEditWidget();
						e.Tag = s;
						e.Padding = new Padding(20, 5, 0, 10);
						e.Dock = DockStyle.Top;
						e.Enabled = (i == 0);
						e.ConnectionString = value[s];
						this.Controls.Add(e);
						e.BringToFront();
						height += e.Height;

						i++;
					}
				}
				// The height adds up the separators, radios, editors and padding, so the control
				// fits its stacked rows exactly.
				height += this.Padding.Top + this.Padding.Bottom;
				this.Height = height;
			}
		}

		/// <summary>
		/// Raised both for the radio being unchecked and for the one being checked. Each call
		/// enables only the editor tagged like its sender and disables the others.
		/// </summary>
		private void CheckedChanged(object sender, EventArgs e)
		{
			string tag = ((Control)sender).Tag.ToString();
			foreach (Control c in this.Controls)
			{
				if(c is ConnectionStringEditWidget)
				{
					c.Enabled = (c.Tag.ToString() == tag);
				}
			}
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

	}
}
