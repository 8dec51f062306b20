/*
 * Shows a modal dialog with a centred message above a read-only scrolling details box and an OK
 * button; Show fills the private form's title, message and details, then blocks on ShowDialog.
 */
namespace ValteNex.Windows.Forms
{
	using System;
	using System.Drawing;
	using System.Windows.Forms;

	public class DetailedMessageBox
	{
		/// <summary>
		/// Blocks until the dialog closes and returns OK when the button is pressed.
		/// </summary>
		public static DialogResult Show(string message, string details, string title)
		{
			// Disposed here because a form closed after ShowDialog is hidden, not disposed.
			using(DetailedMessageBoxForm  f = new DetailedMessageBoxForm ())
			{
				f.Text = title;
				f.Message = message;
				f.Details = details;
				return f.ShowDialog();
			}
		}
		
		private class DetailedMessageBoxForm : Form
		{
			private System.Windows.Forms.Button ok;
			private System.Windows.Forms.Panel buttons;
			private System.Windows.Forms.TextBox details;
			private System.Windows.Forms.Label message;

			public DetailedMessageBoxForm ()
			{
				InitializeComponent();
			}
			
			public string Message
			{
				get
				{
					return message.Text;
				}
				set
				{
					message.Text = value;
				}
			}
			
			public string Details
			{
				get
				{
					return details.Text;
				}
				set
				{
					details.Text = value;
					// Clears the selection so the details text does not appear fully highlighted
					// when shown.
					details.Select(0,0);
				}
			}

			#region Designer generated code
			/// <summary>
			/// Details is added first, so its Fill docking is laid out last and takes only the
			/// space between message and buttons.
			/// </summary>
			private void InitializeComponent()
			{
				this.message = new System.Windows.Forms.Label();
				this.details = new System.Windows.Forms.TextBox();
				this.buttons = new System.Windows.Forms.Panel();
				this.ok = new System.Windows.Forms.Button();
				this.buttons.SuspendLayout();
				this.SuspendLayout();
				// 
				// message
				// 
				this.message.Dock = System.Windows.Forms.DockStyle.Top;
				this.message.Location = new System.Drawing.Point(0, 0);
				this.message.Name = "message";
				this.message.Size = new System.Drawing.Size(555, 62);
				this.message.TabIndex = 0;
				this.message.Text = "label1";
				this.message.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
				this.message.UseCompatibleTextRendering = true;
				// 
				// details
				// 
				this.details.Dock = System.Windows.Forms.DockStyle.Fill;
				this.details.Location = new System.Drawing.Point(0, 62);
				this.details.Multiline = true;
				this.details.Name = "details";
				this.details.ReadOnly = true;
				this.details.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
				this.details.Size = new System.Drawing.Size(555, 127);
				this.details.TabIndex = 1;
				// 
				// buttons
				// 
				this.buttons.BackColor = System.Drawing.Color.Transparent;
				this.buttons.Controls.Add(this.ok);
				this.buttons.Dock = System.Windows.Forms.DockStyle.Bottom;
				this.buttons.Location = new System.Drawing.Point(0, 189);
				this.buttons.Name = "buttons";
				this.buttons.Padding = new System.Windows.Forms.Padding(8);
				this.buttons.Size = new System.Drawing.Size(555, 43);
				this.buttons.TabIndex = 2;
				// 
				// ok
				// 
				this.ok.Dock = System.Windows.Forms.DockStyle.Right;
				this.ok.Location = new System.Drawing.Point(460, 8);
				this.ok.Name = "ok";
				this.ok.Size = new System.Drawing.Size(87, 27);
				this.ok.TabIndex = 1;
				this.ok.Text = "OK";
				this.ok.UseCompatibleTextRendering = true;
				this.ok.UseVisualStyleBackColor = true;
				this.ok.Click += new System.EventHandler(this.OkClick);
				// 
				// DetailedMessageBoxForm
				// 
				this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
				this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
				this.ClientSize = new System.Drawing.Size(555, 232);
				this.Controls.Add(this.details);
				this.Controls.Add(this.buttons);
				this.Controls.Add(this.message);
				this.MaximizeBox = false;
				this.MinimizeBox = false;
				this.Name = "DetailedMessageBoxForm";
				this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
				this.Text = "";
				this.StartPosition = FormStartPosition.CenterScreen;
				this.buttons.ResumeLayout(false);
				this.ResumeLayout(false);
				this.PerformLayout();
			}
			#endregion

			private void OkClick(object sender, EventArgs e)
			{
				// Setting DialogResult before Close makes ShowDialog return OK.
				DialogResult = DialogResult.OK;
				Close();
			}
		}
	}
}
