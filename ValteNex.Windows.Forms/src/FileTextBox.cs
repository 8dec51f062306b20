/*
 * A panel that pairs a path text box with a "..." button. Clicking the button opens a file dialog
 * built from the stored filter and existence check, and a confirmed choice replaces the text.
 */
namespace ValteNex.Windows.Forms
{
	using System;
	using System.Drawing;
	using System.Windows.Forms;


	/// <summary>
	/// Summary description for FileTextBox.
	/// </summary>
	public class FileTextBox : Panel
	{
		private Button filechooser;
		
		private TextBox path;
		private string openFilter = "All Files (*.*)|*.*";
		private bool checkFileExists = false;

		public FileTextBox()
		{
			InitializeComponent();
		}

		public string Value
		{
			get
			{
				return path.Text;
			}
			set
			{
				path.Text = value;
			}
		}
		
		public string Filter
		{
			get
			{
				return openFilter;
			}
			set
			{
				openFilter = value;
			}
		}
		
		public bool CheckFileExists
		{
			get
			{
				return checkFileExists;
			}
			set
			{
				checkFileExists = value;
			}
		}
		
		private void InitializeComponent()
		{
			this.path = new System.Windows.Forms.TextBox();
			this.filechooser = new Button();
			this.SuspendLayout();
			// 
			// path
			// 
			this.path.Dock = System.Windows.Forms.DockStyle.Fill;
			this.path.Location = new System.Drawing.Point(0, 0);
			this.path.Multiline = true;
			this.path.Name = "path";
			this.path.Size = new System.Drawing.Size(131, 22);
			this.path.TabIndex = 0;
			// 
			// filechooser
			// 
			this.filechooser.ButtonStyle = ButtonStyle.Default;
			this.filechooser.Dock = System.Windows.Forms.DockStyle.Right;
			this.filechooser.Location = new System.Drawing.Point(131, 0);
			this.filechooser.Name = "filechooser";
			this.filechooser.Size = new System.Drawing.Size(25, 22);
			this.filechooser.TabIndex = 1;
			this.filechooser.Text = "...";
			this.filechooser.UseCompatibleTextRendering = true;
			this.filechooser.UseVisualStyleBackColor = true;
			this.filechooser.Click += new System.EventHandler(FilechooserClick);
			// 
			// FileTextBox
			// 
			this.Controls.Add(this.path);
			this.Controls.Add(this.filechooser);
			this.Name = "FileTextBox";
			this.Size = new System.Drawing.Size(156, 22);
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		private void FilechooserClick(object sender, System.EventArgs e)
		{
			OpenFileDialog fd = new OpenFileDialog();
			fd.Filter = openFilter;
			// The check is off by default, so the dialog also accepts a name for a file that does
			// not exist yet.
			fd.CheckFileExists = checkFileExists;
			// On cancel, the typed path stays as it was.
			if(fd.ShowDialog() == DialogResult.OK)
			{
				path.Text = fd.FileName;
			}
		}

	}
}
