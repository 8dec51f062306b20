/*
 * Dialog for exporting a mind map document to Word through MindMapDocument2MsWord.FileWriter, with
 * an optional template file. It follows the same flow as the HTML export: SourceFile enables OK,
 * and OK checks the paths in order, writes, and closes with DialogResult.OK. The launch checkbox
 * is shown checked but disabled, and OK does nothing after closing.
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
	public class ExportMsWord : System.Windows.Forms.Form {
		private System.Windows.Forms.CheckBox launchOutputFile;
		private TextBox templateFile;
		private System.Windows.Forms.Label lblTemplateFile;
		private TextBox outputFilename;
		private System.Windows.Forms.Label lblOutputFilename;
		private System.Windows.Forms.Label lblSourceDocumen;
		private TextBox sourceDocument;
		private System.Windows.Forms.Button abort;
		private System.Windows.Forms.Button ok;

		/// <summary>
		/// The constructor copies this static default into the template box when each dialog is
		/// created.
		/// </summary>
		public static string DefaultTemplateFile = Application.OwnResourcesPath + "/ExportMsWord.dot";

		public ExportMsWord() {
			InitializeComponent();
			templateFile.Value = DefaultTemplateFile;
			launchOutputFile.Checked = true;
			// Disabled, so the user cannot change the checked state.
			launchOutputFile.Enabled = false;
			ok.Enabled = false;
		}

		public string SourceFile {
			get {
				return sourceDocument.Value;
			}

			set {
				sourceDocument.Value = value;
				// A null or empty value disables OK.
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
			this.lblTemplateFile = new System.Windows.Forms.Label();
			this.templateFile = new TextBox();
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
			// lblTemplateFile
			//
			this.lblTemplateFile.Dock = System.Windows.Forms.DockStyle.Top;
			this.lblTemplateFile.Location = new System.Drawing.Point(8, 106);
			this.lblTemplateFile.Name = "lblTemplateFile";
			this.lblTemplateFile.Size = new System.Drawing.Size(276, 33);
			this.lblTemplateFile.TabIndex = 6;
			this.lblTemplateFile.Text = "Template-File:";
			this.lblTemplateFile.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
			this.lblTemplateFile.UseCompatibleTextRendering = true;
			//
			// templateFile
			//
			this.templateFile.Dock = System.Windows.Forms.DockStyle.Top;
			this.templateFile.Location = new System.Drawing.Point(8, 139);
			this.templateFile.Name = "templateFile";
			this.templateFile.Size = new System.Drawing.Size(276, 21);
			this.templateFile.TabIndex = 7;
			this.templateFile.Value = "";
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
			// ExportMsWord
			//
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(292, 244);
			this.Controls.Add(this.launchOutputFile);
			this.Controls.Add(this.templateFile);
			this.Controls.Add(this.lblTemplateFile);
			this.Controls.Add(this.outputFilename);
			this.Controls.Add(this.lblOutputFilename);
			this.Controls.Add(this.sourceDocument);
			this.Controls.Add(this.abort);
			this.Controls.Add(this.ok);
			this.Controls.Add(this.lblSourceDocumen);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "ExportMsWord";
			this.Padding = new System.Windows.Forms.Padding(8);
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
			this.Text = "ExportMsWord";
			this.ResumeLayout(false);
		}

		void AbortClick(object sender,System.EventArgs e) {
			DialogResult = DialogResult.Abort;
			Close();
		}

		void OkClick(object sender,System.EventArgs e) {
			// The checks run in order: source present, source exists, output present, output
			// differs from source, overwrite confirmed, template exists. The first one that fails
			// leaves the dialog open.
			if ((sourceDocument.Value == null) || (sourceDocument.Value.Length == 0))
				{ StandardDialogs.ShowUserError("You must select a Source-Document"); return; }
			if (!System.IO.File.Exists(sourceDocument.Value))
				{ StandardDialogs.ShowUserError("Source-Document not found"); return; }
			if ((outputFilename.Value == null) || (outputFilename.Value.Length == 0))
				{ StandardDialogs.ShowUserError("You must define a Output-Filename"); return; }
			// This is an exact string comparison, so different spellings of the same path are not
			// caught.
			if (sourceDocument.Value.Equals(outputFilename.Value))
				{ StandardDialogs.ShowUserError("Output-Filename cant be same as Source-Document"); return; }
			if (System.IO.File.Exists(outputFilename.Value)) {
				if (!StandardDialogs.AskYesNo("Output-Filename already exists. Overwrite?"))
					return;
			}
			// An empty template entry is allowed; in that case TemplateFile is not set on the
			// writer.
			if ((templateFile.Value != null) && (templateFile.Value.Length > 0)) {
				if (!System.IO.File.Exists(templateFile.Value))
					{ StandardDialogs.ShowUserError("Template-File not found"); return; }
			}
			MindMapDocument2MsWord.FileWriter fileWriter = new MindMapDocument2MsWord.FileWriter();
				fileWriter.InputFile  = sourceDocument.Value;
			fileWriter.OutputFile = outputFilename.Value;
				if ((templateFile.Value != null) && (templateFile.Value.Length > 0))
					fileWriter.TemplateFile = templateFile.Value;

			try {
			  fileWriter.Write();
			} catch (System.Exception exc) {
				// If the write fails, the error is shown and the dialog stays open.
				StandardDialogs.ShowApplicationError(exc);
				return;
			}

			DialogResult = DialogResult.OK;
			Close();
		}
	}
}
