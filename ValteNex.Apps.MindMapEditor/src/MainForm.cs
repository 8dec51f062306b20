/*
 * Creates the main window, with the mind map filling the client area above a TextEditor docked at
 * the bottom, plus a toolbar and a File and ? menu. Every open, save, new and close command goes
 * through the map's UserFileManager. The constructor links editor and map, loads toolbar icons and
 * restores the editor's size and dock from stored settings, which OnClosed writes back. The
 * exports save first and then show a dialog seeded with the last output path.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace ValteNex.Apps.MindMapEditor
{
	/// <summary>
	/// Summary description for MainForm.
	/// </summary>
	public class MainForm : ValteNex.Apps.Forms.MainForm
	{
		private System.Windows.Forms.ToolStripButton exportMsWord;
		private System.Windows.Forms.ToolStripButton exportHtml;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
		private System.Windows.Forms.ToolStripMenuItem menuItemClose;
		private System.Windows.Forms.ToolStripButton createNew;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
		private System.Windows.Forms.ToolStripMenuItem menuItemQuit;
		private System.Windows.Forms.ToolStripMenuItem menuItemOpen;
		private System.Windows.Forms.ToolStripMenuItem menuItemSaveAs;
		private System.Windows.Forms.ToolStripMenuItem menuItemSave;
		private System.Windows.Forms.ToolStripMenuItem menuItemFile;
		private System.Windows.Forms.ToolStripMenuItem menuItemInfo;
		private System.Windows.Forms.ToolStripMenuItem menuItemHelp;
		private System.Windows.Forms.MenuStrip mainMenu;
		private System.Windows.Forms.ToolStripButton save;
		private System.Windows.Forms.ToolStripButton open;
		private System.Windows.Forms.ToolStrip mainToolBar;
		private ValteNex.Apps.MindMapEditor.Controls.TextEditor editor;
		private ValteNex.Apps.MindMapEditor.Controls.MindMap mindMap;

		/// <summary>
		/// The designer code sets mindMap.Editor to null, so the editor is linked only after
		/// InitializeComponent.
		/// </summary>
		public MainForm()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			// Editor, MindMap
			mindMap.Editor = editor;

			// Images
			try
			{
				// Any failure is swallowed and skips the remaining assignments; exportMsWord keeps
				// its resource image from InitializeComponent.
				createNew.Image	= Image.FromFile(ValteNex.Windows.Forms.Application.IconsPath + "/new16x16.gif");
				open.Image		= Image.FromFile(ValteNex.Windows.Forms.Application.IconsPath + "/open16x16.gif");
				save.Image		= Image.FromFile(ValteNex.Windows.Forms.Application.IconsPath + "/save16x16.gif");
				exportHtml.Image	= Image.FromFile(ValteNex.Windows.Forms.Application.IconsPath + "/htmlIE16x16.gif");
				exportMsWord.Image	= Image.FromFile(ValteNex.Windows.Forms.Application.IconsPath + "/docMsWord16x16.gif");
			}
			catch (Exception)
			{
			}


			// Apply saved states
			string size		= Config.ApplicationStateInfo.GetSetting("EditorSize");
			string dockStyle	= Config.ApplicationStateInfo.GetSetting("EditorDockStyle");

			// A missing setting leaves the designer's size or dock style in place.
			if(size != null)
				editor.Size		= ValteNex.Drawing.Size.Parse(size);
			
			if(dockStyle != null)
			{
				// The stored text is the DockStyle name written by OnClosed.
				editor.Dock		= (DockStyle) Enum.Parse(typeof(DockStyle), dockStyle);
			}
		}


		/// <summary>
		/// Stores the values that the constructor restores at the next start.
		/// </summary>
		protected override void OnClosed(EventArgs e)
		{
			// Store states
			Config.ApplicationStateInfo.AddSetting("EditorSize",		ValteNex.Drawing.Size.ToString(editor.Size));
			Config.ApplicationStateInfo.AddSetting("EditorDockStyle",	editor.Dock.ToString());
	
			base.OnClosed (e);
		}


		/// <summary>
		/// Windows Forms needs a single-threaded apartment for COM-based features such as clipboard
		/// and drag-and-drop.
		/// </summary>
		[STAThread]
		public static void Main(string[] args)
		{
			System.Windows.Forms.Application.EnableVisualStyles();

			System.Windows.Forms.Application.Run(new MainForm());
		}


		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
			this.mindMap = new ValteNex.Apps.MindMapEditor.Controls.MindMap();
			this.editor = new ValteNex.Apps.MindMapEditor.Controls.TextEditor();
			this.mainToolBar = new System.Windows.Forms.ToolStrip();
			this.createNew = new System.Windows.Forms.ToolStripButton();
			this.open = new System.Windows.Forms.ToolStripButton();
			this.save = new System.Windows.Forms.ToolStripButton();
			this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
			this.exportHtml = new System.Windows.Forms.ToolStripButton();
			this.mainMenu = new System.Windows.Forms.MenuStrip();
			this.menuItemFile = new System.Windows.Forms.ToolStripMenuItem();
			this.menuItemOpen = new System.Windows.Forms.ToolStripMenuItem();
			this.menuItemSave = new System.Windows.Forms.ToolStripMenuItem();
			this.menuItemSaveAs = new System.Windows.Forms.ToolStripMenuItem();
			this.menuItemClose = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
			this.menuItemQuit = new System.Windows.Forms.ToolStripMenuItem();
			this.menuItemHelp = new System.Windows.Forms.ToolStripMenuItem();
			this.menuItemInfo = new System.Windows.Forms.ToolStripMenuItem();
			this.exportMsWord = new System.Windows.Forms.ToolStripButton();
			this.mainToolBar.SuspendLayout();
			this.mainMenu.SuspendLayout();
			this.SuspendLayout();
			// 
			// mindMap
			// 
			this.mindMap.AllowCircleRefences = false;
			this.mindMap.AllowDrop = true;
			this.mindMap.AllowMultipleDirectOrIndirectRefences = false;
			this.mindMap.AllowMultipleParents = false;
			this.mindMap.AutoScroll = true;
			this.mindMap.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.mindMap.ConnectionsToolBar = null;
			this.mindMap.Dock = System.Windows.Forms.DockStyle.Fill;
			this.mindMap.DrawDragLine = true;
			this.mindMap.Editor = null;
			this.mindMap.Location = new System.Drawing.Point(0, 49);
			this.mindMap.Name = "mindMap";
			this.mindMap.Size = new System.Drawing.Size(541, 123);
			this.mindMap.TabIndex = 0;
			// 
			// editor
			// 
			this.editor.BackColor = System.Drawing.Color.White;
			this.editor.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.editor.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.editor.Location = new System.Drawing.Point(0, 175);
			this.editor.Name = "editor";
			this.editor.Padding = new System.Windows.Forms.Padding(4, 16, 4, 4);
			this.editor.Size = new System.Drawing.Size(541, 269);
			this.editor.TabIndex = 1;
			this.editor.Title = "";
			// 
			// mainToolBar
			// 
			this.mainToolBar.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.createNew,
            this.open,
            this.save,
            this.toolStripSeparator2,
            this.exportHtml,
            this.exportMsWord});
			this.mainToolBar.Location = new System.Drawing.Point(0, 24);
			this.mainToolBar.Name = "mainToolBar";
			this.mainToolBar.Size = new System.Drawing.Size(541, 25);
			this.mainToolBar.TabIndex = 3;
			this.mainToolBar.Text = "toolStrip1";
			// 
			// createNew
			// 
			this.createNew.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.createNew.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.createNew.Name = "createNew";
			this.createNew.Size = new System.Drawing.Size(23, 22);
			this.createNew.Text = "New";
			this.createNew.Click += new System.EventHandler(this.CreateNewClick);
			// 
			// open
			// 
			this.open.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.open.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.open.Name = "open";
			this.open.Size = new System.Drawing.Size(23, 22);
			this.open.Text = "Open";
			this.open.Click += new System.EventHandler(this.OpenClick);
			// 
			// save
			// 
			this.save.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.save.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.save.Name = "save";
			this.save.Size = new System.Drawing.Size(23, 22);
			this.save.Text = "Save";
			this.save.Click += new System.EventHandler(this.SaveClick);
			// 
			// toolStripSeparator2
			// 
			this.toolStripSeparator2.Name = "toolStripSeparator2";
			this.toolStripSeparator2.Size = new System.Drawing.Size(6, 25);
			// 
			// exportHtml
			// 
			this.exportHtml.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.exportHtml.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.exportHtml.Name = "exportHtml";
			this.exportHtml.Size = new System.Drawing.Size(23, 22);
			this.exportHtml.Text = "Export HTML";
			this.exportHtml.Click += new System.EventHandler(this.ExportHtmlClick);
			// 
			// mainMenu
			// 
			this.mainMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuItemFile,
            this.menuItemHelp});
			this.mainMenu.Location = new System.Drawing.Point(0, 0);
			this.mainMenu.Name = "mainMenu";
			this.mainMenu.Size = new System.Drawing.Size(541, 24);
			this.mainMenu.TabIndex = 5;
			this.mainMenu.Text = "menuStrip1";
			// 
			// menuItemFile
			// 
			this.menuItemFile.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuItemOpen,
            this.menuItemSave,
            this.menuItemSaveAs,
            this.menuItemClose,
            this.toolStripSeparator1,
            this.menuItemQuit});
			this.menuItemFile.Name = "menuItemFile";
			this.menuItemFile.Size = new System.Drawing.Size(35, 20);
			this.menuItemFile.Text = "File";
			// 
			// menuItemOpen
			// 
			this.menuItemOpen.Name = "menuItemOpen";
			this.menuItemOpen.Size = new System.Drawing.Size(136, 22);
			this.menuItemOpen.Text = "Open...";
			this.menuItemOpen.Click += new System.EventHandler(this.MenuItemOpenClick);
			// 
			// menuItemSave
			// 
			this.menuItemSave.Name = "menuItemSave";
			this.menuItemSave.Size = new System.Drawing.Size(136, 22);
			this.menuItemSave.Text = "Save";
			this.menuItemSave.Click += new System.EventHandler(this.MenuItemSaveClick);
			// 
			// menuItemSaveAs
			// 
			this.menuItemSaveAs.Name = "menuItemSaveAs";
			this.menuItemSaveAs.Size = new System.Drawing.Size(136, 22);
			this.menuItemSaveAs.Text = "Save As...";
			this.menuItemSaveAs.Click += new System.EventHandler(this.MenuItemSaveAsClick);
			// 
			// menuItemClose
			// 
			this.menuItemClose.Name = "menuItemClose";
			this.menuItemClose.Size = new System.Drawing.Size(136, 22);
			this.menuItemClose.Text = "Close";
			this.menuItemClose.Click += new System.EventHandler(this.MenuItemCloseClick);
			// 
			// toolStripSeparator1
			// 
			this.toolStripSeparator1.Name = "toolStripSeparator1";
			this.toolStripSeparator1.Size = new System.Drawing.Size(133, 6);
			// 
			// menuItemQuit
			// 
			this.menuItemQuit.Name = "menuItemQuit";
			this.menuItemQuit.Size = new System.Drawing.Size(136, 22);
			this.menuItemQuit.Text = "Quit";
			this.menuItemQuit.Click += new System.EventHandler(this.MenuItemQuitClick);
			// 
			// menuItemHelp
			// 
			this.menuItemHelp.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuItemInfo});
			this.menuItemHelp.Name = "menuItemHelp";
			this.menuItemHelp.Size = new System.Drawing.Size(24, 20);
			this.menuItemHelp.Text = "?";
			// 
			// menuItemInfo
			// 
			this.menuItemInfo.Name = "menuItemInfo";
			this.menuItemInfo.Size = new System.Drawing.Size(105, 22);
			this.menuItemInfo.Text = "Info";
			this.menuItemInfo.Click += new System.EventHandler(this.MenuItemInfoClick);
			// 
			// exportMsWord
			// 
			this.exportMsWord.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.exportMsWord.Image = ((System.Drawing.Image)(resources.GetObject("exportMsWord.Image")));
			this.exportMsWord.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.exportMsWord.Name = "exportMsWord";
			this.exportMsWord.Size = new System.Drawing.Size(23, 22);
			this.exportMsWord.Text = "Export MsWord";
			this.exportMsWord.Click += new System.EventHandler(this.ExportMsWordClick);
			// 
			// MainForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(541, 444);
			this.Controls.Add(this.mindMap);
			this.Controls.Add(this.mainToolBar);
			this.Controls.Add(this.mainMenu);
			this.Controls.Add(this.editor);
			this.MainMenuStrip = this.mainMenu;
			this.Name = "MainForm";
			this.mainToolBar.ResumeLayout(false);
			this.mainToolBar.PerformLayout();
			this.mainMenu.ResumeLayout(false);
			this.mainMenu.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		/// <summary>
		/// A Cancel answer from the manager keeps the window open. The base call comes after, so
		/// Closing handlers see the decision.
		/// </summary>
		protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
		{
			if(mindMap.UserFileManager.Close() == DialogResult.Cancel)
			{
				e.Cancel = true;
			}

			base.OnClosing (e);
		}

		private void OpenClick(object sender, EventArgs e)
		{	
			mindMap.UserFileManager.Open();
		}

		private void SaveClick(object sender, EventArgs e)
		{
			mindMap.UserFileManager.Save();
		}

		private void ExportHtmlClick(object sender, EventArgs e)
		{
			// The dialog exports from the saved file, so nothing happens without a file, and the
			// map is saved first so that the export matches the screen.
			if(mindMap.UserFileManager.CurrentUrl == null)
				return;

			if(mindMap.UserFileManager.Save() == DialogResult.Cancel)
				return;

			Dialogs.ExportHtml exportDlg = new Dialogs.ExportHtml();
			exportDlg.SourceFile		= mindMap.UserFileManager.CurrentUrl;
			exportDlg.OutputFile	= Config.ApplicationStateInfo.GetSetting("LastHtmlExportOutputFile");
			exportDlg.ShowDialog(this);

			// The path is stored whatever the dialog result was, and becomes the default next
			// time.
			Config.ApplicationStateInfo.AddSetting("LastHtmlExportOutputFile", exportDlg.OutputFile);
		}
		
		/// <summary>
		/// Works the same way as the HTML export, with its own stored output path.
		/// </summary>
		private void ExportMsWordClick(object sender, EventArgs e)
		{
			if(mindMap.UserFileManager.CurrentUrl == null)
				return;

			if(mindMap.UserFileManager.Save() == DialogResult.Cancel)
				return;

			Dialogs.ExportMsWord exportDlg = new Dialogs.ExportMsWord();
			exportDlg.SourceFile		= mindMap.UserFileManager.CurrentUrl;
			exportDlg.OutputFile	= Config.ApplicationStateInfo.GetSetting("LastMsWordExportOutputFile");
			exportDlg.ShowDialog(this);

			Config.ApplicationStateInfo.AddSetting("LastMsWordExportOutputFile", exportDlg.OutputFile);
		}


		private void MenuItemInfoClick(object sender, EventArgs e)
		{
			ValteNex.Apps.Forms.InfoDialog.Display(this);
		}

		private void MenuItemQuitClick(object sender, System.EventArgs e)
		{
			// Form.Close raises OnClosing, so the manager's close prompt also applies to Quit.
			Close();
		}

		private void MenuItemOpenClick(object sender, System.EventArgs e)
		{
			mindMap.UserFileManager.Open();
		}

		private void MenuItemSaveClick(object sender, System.EventArgs e)
		{
			mindMap.UserFileManager.Save();
		}

		private void MenuItemSaveAsClick(object sender, System.EventArgs e)
		{
			mindMap.UserFileManager.SaveAs();
		}

		private void CreateNewClick(object sender, System.EventArgs e)
		{
			mindMap.UserFileManager.CreateNew();
		}

		private void MenuItemCloseClick(object sender, System.EventArgs e)
		{
			// The result is ignored here, unlike in OnClosing.
			mindMap.UserFileManager.Close();
		}
	}
}
