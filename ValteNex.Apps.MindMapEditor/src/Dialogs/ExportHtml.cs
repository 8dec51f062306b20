/*
 * Dialog for exporting a mind map document to HTML. The caller sets SourceFile, which enables OK,
 * and may set OutputFile. OK checks the entries in order, writes through the HTML FileWriter,
 * closes with DialogResult.OK and can open the result; Abort closes with DialogResult.Abort.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using ValteNex;
using ValteNex.Xml;
using ValteNex.Windows.Forms;
using Application = ValteNex.Windows.Forms.Application;
using TextBox = ValteNex.Windows.Forms.FileTextBox;

namespace ValteNex.Apps.MindMapEditor.Dialogs {
	public class ExportHtml : System.Windows.Forms.Form {
		private System.Windows.Forms.CheckBox launchOutputFile;
		private TextBox cssStyleFile;
		private System.Windows.Forms.Label lblCssStyleFile;
		private TextBox outputFilename;
		private System.Windows.Forms.Label lblOutputFilename;
		private System.Windows.Forms.Label lblSourceDocumen;
		private TextBox sourceDocument;
		private System.Windows.Forms.Button abort;
		private System.Windows.Forms.Button ok;

		/// <summary>
		/// The constructor copies this static default into the stylesheet box, so changing it
		/// affects only dialogs created later.
		/// </summary>
		public static string DefaultCssStyleFile = Application.OwnResourcesPath + "/ExportHtml.css";

		public ExportHtml() {
			InitializeComponent();
			cssStyleFile.Value = DefaultCssStyleFile;
			launchOutputFile.Checked = true;
			// OK becomes enabled only through the SourceFile setter, which requires a non-empty
			// string.
			ok.Enabled = false;
		}

		public string SourceFile {
			get {
				return sourceDocument.Value;
			}

			set {
				sourceDocument.Value = value;
				ok.Enabled = (value != null) && value.Length > 0;
			}
		}

		public string OutputFile {
			get {
				return outputFilename.Value;
			}

			set {
				outputFilename.Value = value;
			}
		}

		void InitializeComponent() {
			this.ok = new System.Windows.Forms.Button();
			this.abort = new System.Windows.Forms.Button();
			this.sourceDocument = new TextBox();
			this.lblSourceDocumen = new System.Windows.Forms.Label();
			this.lblOutputFilename = new System.Windows.Forms.Label();
			this.outputFilename = new TextBox();
			this.lblCssStyleFile = new System.Windows.Forms.Label();
			this.cssStyleFile = new TextBox();
			this.launchOutputFile = new System.Windows.Forms.CheckBox();
			this.SuspendLayout();
			//
			// ok
			//
			this.ok.Location = new System.Drawing.Point(216, 207);
			this.ok.Name = "ok";
			this.ok.Size = new System.Drawing.Size(68, 26);
			this.ok.TabIndex = 0;
			this.ok.Text = "OK";
			this.ok.UseCompatibleTextRendering = true;
			this.ok.UseVisualStyleBackColor = true;
			this.ok.Click += OkClick;
			//
			// abort
			//
			this.abort.Location = new System.Drawing.Point(138, 207);
			this.abort.Name = "abort";
			this.abort.Size = new System.Drawing.Size(72, 25);
			this.abort.TabIndex = 1;
			this.abort.Text = "Abort";
			this.abort.UseCompatibleTextRendering = true;
			this.abort.UseVisualStyleBackColor = true;
			this.abort.Click += AbortClick;
			//
			// sourceDocument
			//
			this.sourceDocument.Dock = System.Windows.Forms.DockStyle.Top;
			this.sourceDocument.Location = new System.Drawing.Point(8, 33);
			this.sourceDocument.Name = "sourceDocument";
			this.sourceDocument.Size = new System.Drawing.Size(276, 21);
			this.sourceDocument.TabIndex = 2;
			this.sourceDocument.Value = "";
			//
			// lblSourceDocumen
			//
			this.lblSourceDocumen.Dock = System.Windows.Forms.DockStyle.Top;
			this.lblSourceDocumen.Location = new System.Drawing.Point(8, 8);
			this.lblSourceDocumen.Name = "lblSourceDocumen";
			this.lblSourceDocumen.Size = new System.Drawing.Size(276, 25);
			this.lblSourceDocumen.TabIndex = 3;
			this.lblSourceDocumen.Text = "Source-Document:";
			this.lblSourceDocumen.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
			this.lblSourceDocumen.UseCompatibleTextRendering = true;
			//
			// lblOutputFilename
			//
			this.lblOutputFilename.Dock = System.Windows.Forms.DockStyle.Top;
			this.lblOutputFilename.Location = new System.Drawing.Point(8, 54);
			this.lblOutputFilename.Name = "lblOutputFilename";
			this.lblOutputFilename.Size = new System.Drawing.Size(276, 31);
			this.lblOutputFilename.TabIndex = 4;
			this.lblOutputFilename.Text = "Output-Filename:";
			this.lblOutputFilename.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
			this.lblOutputFilename.UseCompatibleTextRendering = true;
			//
			// outputFilename
			//
			this.outputFilename.Dock = System.Windows.Forms.DockStyle.Top;
			this.outputFilename.Location = new System.Drawing.Point(8, 85);
			this.outputFilename.Name = "outputFilename";
			this.outputFilename.Size = new System.Drawing.Size(276, 21);
			this.outputFilename.TabIndex = 5;
			this.outputFilename.Value = "";
			//
			// lblCssStyleFile
			//
			this.lblCssStyleFile.Dock = System.Windows.Forms.DockStyle.Top;
			this.lblCssStyleFile.Location = new System.Drawing.Point(8, 106);
			this.lblCssStyleFile.Name = "lblCssStyleFile";
			this.lblCssStyleFile.Size = new System.Drawing.Size(276, 33);
			this.lblCssStyleFile.TabIndex = 6;
			this.lblCssStyleFile.Text = "CSS-Stylesheet-File:";
			this.lblCssStyleFile.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
			this.lblCssStyleFile.UseCompatibleTextRendering = true;
			//
			// cssStyleFile
			//
			this.cssStyleFile.Dock = System.Windows.Forms.DockStyle.Top;
			this.cssStyleFile.Location = new System.Drawing.Point(8, 139);
			this.cssStyleFile.Name = "cssStyleFile";
			this.cssStyleFile.Size = new System.Drawing.Size(276, 21);
			this.cssStyleFile.TabIndex = 7;
			this.cssStyleFile.Value = "";
			//
			// launchOutputFile
			//
			this.launchOutputFile.Dock = System.Windows.Forms.DockStyle.Top;
			this.launchOutputFile.Location = new System.Drawing.Point(8, 160);
			this.launchOutputFile.Name = "launchOutputFile";
			this.launchOutputFile.Size = new System.Drawing.Size(276, 41);
			this.launchOutputFile.TabIndex = 8;
			this.launchOutputFile.Text = "Open Output-File after export";
			this.launchOutputFile.UseCompatibleTextRendering = true;
			this.launchOutputFile.UseVisualStyleBackColor = true;
			//
			// ExportHtml
			//
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(292, 244);
			this.Controls.Add(this.launchOutputFile);
			this.Controls.Add(this.cssStyleFile);
			this.Controls.Add(this.lblCssStyleFile);
			this.Controls.Add(this.outputFilename);
			this.Controls.Add(this.lblOutputFilename);
			this.Controls.Add(this.sourceDocument);
			this.Controls.Add(this.abort);
			this.Controls.Add(this.ok);
			this.Controls.Add(this.lblSourceDocumen);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "ExportHtml";
			this.Padding = new System.Windows.Forms.Padding(8);
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
			this.Text = "ExportHtml";
			this.ResumeLayout(false);
		}

		void AbortClick(object sender,System.EventArgs e) {
			DialogResult = DialogResult.Abort;
			Close();
		}

		void OkClick(object sender,System.EventArgs e) {
			// Each failed check shows a message and returns, so the dialog stays open for the user
			// to correct the entry.
			if ((sourceDocument.Value == null) || (sourceDocument.Value.Length == 0))
				{ StandardDialogs.ShowUserError("You must select a Source-Document"); return; }
			if (!System.IO.File.Exists(sourceDocument.Value))
				{ StandardDialogs.ShowUserError("Source-Document not found"); return; }
			if ((outputFilename.Value == null) || (outputFilename.Value.Length == 0))
				{ StandardDialogs.ShowUserError("You must define a Output-Filename"); return; }
			// This is an exact string comparison, so the same path written differently, for
			// example relative versus absolute, is not caught.
			if (sourceDocument.Value.Equals(outputFilename.Value))
				{ StandardDialogs.ShowUserError("Output-Filename cant be same as Source-Document"); return; }
			if (System.IO.File.Exists(outputFilename.Value)) {
				if (!StandardDialogs.AskYesNo("Output-Filename already exists. Overwrite?"))
					return;
			}
			// An empty stylesheet entry is allowed; in that case StyleFile is not set on the
			// writer.
			if ((cssStyleFile.Value != null) && (cssStyleFile.Value.Length > 0)) {
				if (!System.IO.File.Exists(cssStyleFile.Value))
					{ StandardDialogs.ShowUserError("CSS-Style-File not found"); return; }
			}
			ValteNex.MindMapDocuments.Converter.Html.FileWriter fileWriter = new ValteNex.MindMapDocuments.Converter.Html.FileWriter();
				fileWriter.InputFile  = sourceDocument.Value;
			fileWriter.OutputFile = outputFilename.Value;
				// Images are placed beside the output file. For a bare name such as "out.html",
				// GetDirectoryName returns an empty string.
				fileWriter.ImageBaseDir = System.IO.Path.GetDirectoryName(outputFilename.Value);
				if ((cssStyleFile.Value != null) && (cssStyleFile.Value.Length > 0))
					fileWriter.StyleFile = cssStyleFile.Value;

			try {
			  fileWriter.Write();
			} catch (System.Exception exc) {
				StandardDialogs.ShowApplicationError(exc);
				return;
			}

			DialogResult = DialogResult.OK;
			Close();

			// Opening the file happens only after a successful write, and only when the box is
			// checked, which it is by default.
			if (launchOutputFile.Checked) {
				System.Diagnostics.Process p = new System.Diagnostics.Process();
					p.StartInfo.FileName = outputFilename.Value;
					p.StartInfo.WindowStyle = System.Diagnostics.ProcessWindowStyle.Maximized;
				try {
				  p.Start();
				} catch (System.ComponentModel.Win32Exception) {
					// Mono opens no document through the shell (it only starts programs), so the
					// file goes to the desktop's opener.
					System.Diagnostics.Process.Start("xdg-open", "\"" + outputFilename.Value + "\"");
				}
			}
		}
	}
}
