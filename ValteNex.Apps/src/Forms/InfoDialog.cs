using System;
using System.IO;
using System.Drawing;
using System.Windows.Forms;

using ValteNex.Windows.Forms;

namespace ValteNex.Apps.Forms
{
	/// <summary>
	/// Zusammenfassung für InfoDialog.
	/// </summary>
	public class InfoDialog : System.Windows.Forms.Form
	{
		//Responsible Controls
		//--------------------------------------------------------
		private System.Windows.Forms.Button license;
		private System.Windows.Forms.Button copyright;
		private System.Windows.Forms.Panel buttonPane;
		private System.Windows.Forms.Button ok;

		//Constructors
		//--------------------------------------------------------

		public InfoDialog()
		{
			//
			// Erforderlich für die Windows Form-Designerunterstützung
			//
			InitializeComponent();

			// Runs after InitializeComponent because ShowCopyright writes to the text box, which
			// is null until the designer code creates it.
			ShowCopyright();
		}

		//Static Methods
		//--------------------------------------------------------
		public static void Display()
		{
			// A null owner sends the call to the ShowDialog overload without an owner argument.
			Display(null);
		}
		
		public static void Display(IWin32Window owner)
		{
			InfoDialog dialog = new InfoDialog();

			dialog.ShowInTaskbar = false;
			dialog.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;

			// With no owner, ShowDialog picks the active window as owner.
			if(owner == null)
				dialog.ShowDialog();
			else
				dialog.ShowDialog(owner);					
			
			// ShowDialog does not dispose a form when it closes, so the controls and the logo
			// image are released here, and the instance is not shown again.
			dialog.Dispose();
			dialog = null;
		}

		//State
		//---------------------------------------------------------
		public void ShowCopyright()
		{
			// The file is optional. When it is absent, the current text stays as it is.
			string file = ValteNex.Windows.Forms.Application.DocumentsPath+"/copyright.txt";
			
			if(File.Exists(file))
			{
				// ReadAllText uses a byte order mark if there is one and UTF-8 otherwise, and the
				// whole file replaces the text box content.
				text.Text = File.ReadAllText(file);
			}
		}

		public void ShowLicense()
		{
			// The first file whose name starts with "li" and ends with ".txt" wins, matched
			// case-sensitively. GetFiles order is not guaranteed, so with several matches the
			// choice is not fixed. With no match, the previous text stays.
			string[] files = System.IO.Directory.GetFiles(ValteNex.Windows.Forms.Application.DocumentsPath);

			foreach(string file in files)
			{
				string name=Path.GetFileName(file);
				
				if(name.EndsWith(".txt") && name.StartsWith("li"))
				{
					text.Text = File.ReadAllText(file);	
					return;
				}	
			}
		}

		//Responsible Controls
		//--------------------------------------------------------
		private System.Windows.Forms.PictureBox logo;
		/// <summary>
		/// Read-only and multiline with a vertical scrollbar, so a long license text scrolls
		/// instead of growing the dialog.
		/// </summary>
		private System.Windows.Forms.TextBox text;
		private System.Windows.Forms.Panel textPane;
		private System.Windows.Forms.Panel contentPane;
		private System.Windows.Forms.Panel rightPane;
	
		#region Vom Windows Form-Designer generierter Code
		/// <summary>
		/// Erforderliche Methode für die Designerunterstützung. 
		/// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(InfoDialog));
			this.rightPane = new System.Windows.Forms.Panel();
			this.ok = new System.Windows.Forms.Button();
			this.logo = new System.Windows.Forms.PictureBox();
			this.contentPane = new System.Windows.Forms.Panel();
			this.textPane = new System.Windows.Forms.Panel();
			this.text = new System.Windows.Forms.TextBox();
			this.buttonPane = new System.Windows.Forms.Panel();
			this.license = new System.Windows.Forms.Button();
			this.copyright = new System.Windows.Forms.Button();
			this.rightPane.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.logo)).BeginInit();
			this.contentPane.SuspendLayout();
			this.textPane.SuspendLayout();
			this.buttonPane.SuspendLayout();
			this.SuspendLayout();
			// 
			// rightPane
			// 
			this.rightPane.BackColor = System.Drawing.Color.White;
			this.rightPane.Controls.Add(this.ok);
			this.rightPane.Controls.Add(this.logo);
			this.rightPane.Dock = System.Windows.Forms.DockStyle.Right;
			this.rightPane.Location = new System.Drawing.Point(344, 0);
			this.rightPane.Name = "rightPane";
			this.rightPane.Size = new System.Drawing.Size(178, 299);
			this.rightPane.TabIndex = 0;
			// 
			// ok
			// 
			this.ok.BackColor = System.Drawing.SystemColors.Control;
			this.ok.Location = new System.Drawing.Point(6, 263);
			this.ok.Name = "ok";
			this.ok.Size = new System.Drawing.Size(166, 28);
			this.ok.TabIndex = 1;
			this.ok.Text = "OK";
			this.ok.UseCompatibleTextRendering = true;
			this.ok.UseVisualStyleBackColor = false;
			this.ok.Click += new System.EventHandler(this.OkClick);
			// 
			// logo
			// 
			this.logo.Image = ((System.Drawing.Image)(resources.GetObject("logo.Image")));
			this.logo.Location = new System.Drawing.Point(6, 3);
			this.logo.Name = "logo";
			this.logo.Size = new System.Drawing.Size(166, 77);
			this.logo.TabIndex = 0;
			this.logo.TabStop = false;
			// 
			// contentPane
			// 
			this.contentPane.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.contentPane.Controls.Add(this.textPane);
			this.contentPane.Controls.Add(this.rightPane);
			this.contentPane.Dock = System.Windows.Forms.DockStyle.Fill;
			this.contentPane.Location = new System.Drawing.Point(0, 0);
			this.contentPane.Name = "contentPane";
			this.contentPane.Size = new System.Drawing.Size(524, 301);
			this.contentPane.TabIndex = 1;
			// 
			// textPane
			// 
			this.textPane.Controls.Add(this.text);
			this.textPane.Controls.Add(this.buttonPane);
			this.textPane.Dock = System.Windows.Forms.DockStyle.Fill;
			this.textPane.Location = new System.Drawing.Point(0, 0);
			this.textPane.Name = "textPane";
			this.textPane.Padding = new System.Windows.Forms.Padding(8);
			this.textPane.Size = new System.Drawing.Size(344, 299);
			this.textPane.TabIndex = 1;
			// 
			// text
			// 
			this.text.BackColor = System.Drawing.SystemColors.Control;
			this.text.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.text.Dock = System.Windows.Forms.DockStyle.Fill;
			this.text.Location = new System.Drawing.Point(8, 8);
			this.text.Multiline = true;
			this.text.Name = "text";
			this.text.ReadOnly = true;
			this.text.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
			this.text.Size = new System.Drawing.Size(328, 246);
			this.text.TabIndex = 0;
			// 
			// buttonPane
			// 
			this.buttonPane.Controls.Add(this.license);
			this.buttonPane.Controls.Add(this.copyright);
			this.buttonPane.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.buttonPane.Location = new System.Drawing.Point(8, 254);
			this.buttonPane.Name = "buttonPane";
			this.buttonPane.Size = new System.Drawing.Size(328, 37);
			this.buttonPane.TabIndex = 1;
			// 
			// license
			// 
			this.license.Location = new System.Drawing.Point(81, 9);
			this.license.Name = "license";
			this.license.Size = new System.Drawing.Size(72, 28);
			this.license.TabIndex = 1;
			this.license.Text = "license";
			this.license.UseCompatibleTextRendering = true;
			this.license.UseVisualStyleBackColor = true;
			this.license.Click += new System.EventHandler(this.LicenseClick);
			// 
			// copyright
			// 
			this.copyright.Location = new System.Drawing.Point(0, 9);
			this.copyright.Name = "copyright";
			this.copyright.Size = new System.Drawing.Size(75, 28);
			this.copyright.TabIndex = 0;
			this.copyright.Text = "copyright";
			this.copyright.UseCompatibleTextRendering = true;
			this.copyright.UseVisualStyleBackColor = true;
			this.copyright.Click += new System.EventHandler(this.CopyrightClick);
			// 
			// InfoDialog
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(524, 301);
			this.Controls.Add(this.contentPane);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
			this.Name = "InfoDialog";
			this.Text = "InfoDialog";
			this.rightPane.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.logo)).EndInit();
			this.contentPane.ResumeLayout(false);
			this.textPane.ResumeLayout(false);
			this.textPane.PerformLayout();
			this.buttonPane.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		//Events
		//---------------------------------------------------------
		private void OkClick(object sender, System.EventArgs e)
		{
			// Setting the result ends the modal ShowDialog loop and enables the owner again (under
			// Mono, Hide leaves it disabled). The form has no border or title bar, so this button
			// is its visible way out.
			this.DialogResult = DialogResult.OK;
		}

		private void LicenseClick(object sender, System.EventArgs e)
		{
			ShowLicense();
		}

		private void CopyrightClick(object sender, System.EventArgs e)
		{
			// Reads the file again on each click, so edits on disk appear without reopening the
			// dialog.
			ShowCopyright();
		}

	}
}
