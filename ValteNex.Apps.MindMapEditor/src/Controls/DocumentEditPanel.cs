/*
 * Shows a mind map filling the panel above a text editor docked at the bottom, and connects the
 * editor to the mind map. The editor's size and dock side are saved to application state settings
 * by SaveSettings and restored from them on construction.
 */
using System;
using System.Windows.Forms;
using ValteNex.Windows;
using ValteNex.Windows.Forms;
using ValteNex.Apps.UserFile;
using ValteNex.Apps.MindMapEditor.Controls;
using ValteNex.MindMapDocuments;
using ValteNex.TextEditors;

namespace ValteNex.Apps.MindMapEditor.Controls
{
	public class DocumentEditPanel : UserControl
	{
		private ValteNex.Apps.MindMapEditor.Controls.TextEditor editor;
		private ValteNex.Apps.MindMapEditor.Controls.MindMap mindMap;
		private System.ComponentModel.IContainer components = null;

		public DocumentEditPanel()
		{
			InitializeComponent();
			// This must run after InitializeComponent, because both fields are null until it
			// creates them and the designer code sets Editor to null.
			mindMap.Editor = editor;

			// A missing setting keeps the designer defaults (120 pixels high, docked Bottom). The
			// keys match those written in SaveSettings.
			string sizeValue = Config.ApplicationStateInfo.GetSetting("EditorSize");
			if (sizeValue != null) editor.Size = Drawing.Size.Parse(sizeValue);
			string dockValue = Config.ApplicationStateInfo.GetSetting("EditorDockStyle");
			if (dockValue != null)
			{
				// Enum.Parse throws if the stored text is not a DockStyle member name.
				editor.Dock = (DockStyle)(Enum.Parse(typeof(DockStyle), dockValue));
			}
		}

		public UserFileManager UserFileManager
		{
			get
			{
				return mindMap.UserFileManager;
			}
		}

		public ValteNex.Apps.MindMapEditor.Controls.MindMap MindMap
		{
			get
			{
				return mindMap;
			}
		}

		public void SaveSettings()
		{
			Config.ApplicationStateInfo.AddSetting("EditorSize", Drawing.Size.ToString(editor.Size));
			Config.ApplicationStateInfo.AddSetting("EditorDockStyle", editor.Dock.ToString());
		}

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
			this.mindMap = new ValteNex.Apps.MindMapEditor.Controls.MindMap();
			this.editor = new ValteNex.Apps.MindMapEditor.Controls.TextEditor();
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
			this.mindMap.Location = new System.Drawing.Point(0, 0);
			this.mindMap.Name = "mindMap";
			this.mindMap.Size = new System.Drawing.Size(558, 163);
			this.mindMap.TabIndex = 1;
			// 
			// editor
			// 
			this.editor.BackColor = System.Drawing.Color.White;
			this.editor.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.editor.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.editor.Location = new System.Drawing.Point(0, 163);
			this.editor.Name = "editor";
			this.editor.Padding = new System.Windows.Forms.Padding(4, 16, 4, 4);
			this.editor.Size = new System.Drawing.Size(558, 120);
			this.editor.TabIndex = 3;
			// 
			// DocumentEditPanel
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.mindMap);
			this.Controls.Add(this.editor);
			this.Name = "DocumentEditPanel";
			this.Size = new System.Drawing.Size(558, 286);
			this.ResumeLayout(false);

		}

	}
}
