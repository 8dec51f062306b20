/*
 * A paragraph-based rich-text editor for Windows Forms. TextEditor stacks TypeableParagraphEditor
 * rows, and each row pairs a ParagraphEditor (a RichTextBox) with a ParagraphInfoBar that holds a
 * type-select button. Keys pressed inside a paragraph go back through ITextEditor, passing the row
 * (the editor's Parent), to add, remove or move between rows, and TextEditor records the selected
 * row. Toolbar buttons carry a command name in Tag, which OnButtonClick maps to an Exec method
 * that acts on the selection inside the selected row. TextEditorPanel wires the toolbar to the
 * editor, and a ParagraphEditor needs its Editor set before it gets focus or keys.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;

namespace ValteNex.TextEditors
{
	/// <summary>
	/// A borderless RichTextBox with no scroll bars that grows with its content and hands row-level
	/// keys to its ITextEditor.
	/// </summary>
	public class ParagraphEditor:ValteNex.Windows.Forms.RichTextBox
	{
		/// <summary>
		/// OnEnter and OnKeyDown call this without a null check, so it must be set before the
		/// control gets focus or keys.
		/// </summary>
		private ITextEditor editor=null;
		public ParagraphEditor()
		{
			BorderStyle=System.Windows.Forms.BorderStyle.None;
			ScrollBars=System.Windows.Forms.RichTextBoxScrollBars.None;
			AcceptsTab=true;
			// Starting height only; OnContentsResized sets the real height once content is
			// measured.
			Height=32;
		}

		public override string Text
		{
			get{return base.Text;}
			set{base.Text=value;}
		}

		public virtual string RichText
		{
			get{return base.Rtf;}
			set
			{
				// The closing \par ends the last line; Mono's RichTextBox would read it as one more,
				// empty line (and write it back with its own), so the text grew on each load.
				int end=value==null ? -1 : value.LastIndexOf(@"\par");
				// Example: "...text\par\n}" leaves "\n}" after the match, which trims to "}", so
				// the four characters are removed. If anything else follows, such as a "\pard"
				// group, the RTF is passed on unchanged.
				if(end>-1 && value.Substring(end+4).Trim()=="}")
					value=value.Remove(end, 4);
				base.Rtf=value;
			}
		}

		public ITextEditor Editor
		{
			get{return editor;}
			set{editor=value;}
		}

		protected override void OnContentsResized(ContentsResizedEventArgs e)
		{
			base.OnContentsResized(e);
			// Keeps at least two font lines of height. For example, with a font height of 18,
			// content 10 high gives 36, while content 60 high gives 60.
			if(e.NewRectangle.Height<this.Font.Height*2)
				this.Height=this.Font.Height*2;
			else
				this.Height=e.NewRectangle.Height;
		}

		protected override void OnKeyDown(KeyEventArgs e)
		{
			switch(e.KeyCode)
			{
				case Keys.Return :
					if(e.Control)
					{
						// The new row goes after this row, and AddParagraph focuses it.
						editor.AddParagraph(this.Parent);
						// Also drops the key's character, else Return leaves a line break here.
						e.SuppressKeyPress=true;
					}
					break;
				case Keys.Back:
				case Keys.Delete:
					// Only an empty paragraph is removed, and never the last one, so the editor
					// keeps at least one row.
					if(this.Text.Length==0 && editor.Paragraphs.Count>1)
					{
						editor.RemoveParagraph(this.Parent);
						e.Handled=true;
					}
					break;
				case Keys.Up :
					// Only the first line moves up to the previous row; on other lines the
					// RichTextBox moves the caret itself.
					if(this.GetLineFromCharIndex(this.SelectionStart)==0)
					{
						editor.SelectPreviuosParagraph(this.Parent);
						e.Handled=true;
					}
					break;
				case Keys.Down :
					// An empty paragraph has no Lines, so Down from it always moves to the next
					// row.
					if(this.Lines.Length==0 || this.GetLineFromCharIndex(this.SelectionStart)==this.Lines.Length-1)
					{
						editor.SelectNextParagraph(this.Parent);
						e.Handled=true;
					}
					break;
				case Keys.Left :
					// A caret at the very start (or, below, the very end) moves to the
					// neighbouring row instead of stopping.
					if(this.SelectionStart==0)
					{
						editor.SelectPreviuosParagraph(this.Parent);
						e.Handled=true;
					}
					break;
				case Keys.Right :
					if(this.SelectionStart==this.Text.Length)
					{
						editor.SelectNextParagraph(this.Parent);
						e.Handled=true;
					}
					break;
			}
			// Runs after the switch, so later handlers see the Handled flags set above.
			base.OnKeyDown(e);
			// Keeps the caret visible after every key, since the control itself has no scroll
			// bars.
			base.ScrollToCaret();
		}
		
		protected override void OnEnter(EventArgs e)
		{
			// Focus reached by mouse or Tab also makes this row the selected paragraph, so toolbar
			// commands act on it.
			editor.SelectParagraph(this.Parent);
		}
	}

	/// <summary>
	/// One row: the info bar docks left and the paragraph editor fills the rest, and the row's
	/// height follows the editor's.
	/// </summary>
	public class TypeableParagraphEditor:System.Windows.Forms.UserControl
	{
		private ParagraphEditor paragraphEditor;
		private ParagraphInfoBar paragraphInfo;

		public TypeableParagraphEditor()
		{
			InitializeComponent();
			// These paddings are added back in OnParagraphEditorResize when the row height is
			// worked out.
			DockPadding.Top=3;
			DockPadding.Bottom=10;
			paragraphEditor.Focus();
			this.Height=32;
		}

		public ITextEditor Editor
		{
			get{return paragraphEditor.Editor;}
			set{paragraphEditor.Editor=value;}
		}

		public ParagraphEditor Paragraph
		{
			get{return paragraphEditor;}
		}

		public ValteNex.Windows.Forms.ImageList ImageList
		{
			get{return paragraphInfo.ImageList;}
			set{paragraphInfo.ImageList=value;}
		}

		public int SelectedImageIndex
		{
			get{return paragraphInfo.SelectedImageIndex;}
			set{paragraphInfo.SelectedImageIndex=value;}
		}

		private void OnParagraphEditorResize(object sender, EventArgs e)
		{
			// Example: an editor 36 high gives 36 + 3 + 10 = 49.
			this.Height=paragraphEditor.Height + this.DockPadding.Top + this.DockPadding.Bottom;
		}

		private void InitializeComponent()
		{
			this.paragraphEditor = new ParagraphEditor();
			this.paragraphInfo = new ParagraphInfoBar();
			this.SuspendLayout();
			// 
			// paragraphEditor
			// 
			this.paragraphEditor.AcceptsTab = true;
			this.paragraphEditor.Dock = System.Windows.Forms.DockStyle.Fill;
			this.paragraphEditor.Editor = null;
			this.paragraphEditor.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World, ((System.Byte)(0)));
			this.paragraphEditor.Location = new System.Drawing.Point(24, 0);
			this.paragraphEditor.Name = "paragraphEditor";
			this.paragraphEditor.ScrollBars = System.Windows.Forms.RichTextBoxScrollBars.None;
			this.paragraphEditor.SelectionStyle = System.Drawing.FontStyle.Regular;
			this.paragraphEditor.TabIndex = 0;
			this.paragraphEditor.Text = "";
			this.paragraphEditor.Resize += new System.EventHandler(this.OnParagraphEditorResize);
			this.paragraphEditor.BorderStyle = BorderStyle.None;
			// 
			// paragraphInfo
			// 
			this.paragraphInfo.BackColor = System.Drawing.SystemColors.Window;
			this.paragraphInfo.Dock = System.Windows.Forms.DockStyle.Left;
			this.paragraphInfo.Location = new System.Drawing.Point(0, 0);
			this.paragraphInfo.Name = "paragraphInfo";
			this.paragraphInfo.TabIndex = 1;
			// 
			// TypeableParagraphEditor
			// 
			this.Controls.Add(this.paragraphEditor);
			this.Controls.Add(this.paragraphInfo);
			this.Name = "TypeableParagraphEditor";
			this.ResumeLayout(false);

		}
	}

	/// <summary>
	/// Holds the rows as child controls and carries out the ITextEditor calls made by paragraphs
	/// and the toolbar.
	/// </summary>
	public class TextEditor:ValteNex.Windows.Forms.ControlsList, ITextEditor
	{
		/// <summary>
		/// Holds the selected row; the Exec methods cast it to TypeableParagraphEditor.
		/// </summary>
		private object selectedParagraph;
		ValteNex.Windows.Forms.ImageList paragraphTypeImageList=null;
		/// <summary>
		/// Both fonts are rebuilt on every ExecFixedWidth call.
		/// </summary>
		Font defaultFont=null;
		Font fixedWidthFont=null;
    
		public TextEditor()
		{
			this.BackColor=SystemColors.Window;
			this.BorderStyle=BorderStyle.Fixed3D;
			// Starts with one empty row so there is always something to type into.
			this.AddParagraph();
		}
    
		public IList Paragraphs
		{
			get
			{
				ArrayList paragraphs=new ArrayList();
				// Lists Controls in reverse order into a new ArrayList on each call, so changing
				// the returned list does not change the editor.
				for(int i=this.Controls.Count-1;i>-1;i--)
					paragraphs.Add(this.Controls[i]);
				return paragraphs;
			}
		}
		
		public object SelectedParagraph
		{
			get{return this.selectedParagraph;}
		}

		public ValteNex.Windows.Forms.ImageList ParagraphTypeImageList
		{
			get{return paragraphTypeImageList;}
			// Updates the rows that already exist; AddParagraph passes the list on to rows created
			// later.
			set{paragraphTypeImageList=value;
					foreach(Control c in this.Controls)
					if(c is TypeableParagraphEditor)
						((TypeableParagraphEditor) c).ImageList=value;
				}
		}

		public void AddParagraph()
		{
			this.AddParagraph(null);
		}

		public void AddParagraph(object addAfterThis)
		{
			TypeableParagraphEditor paragraph=new TypeableParagraphEditor();
			// Editor is set before the row is added or focused, because focusing it runs OnEnter,
			// which calls the editor.
			paragraph.Editor=this;
			paragraph.ImageList=paragraphTypeImageList;
			if(addAfterThis!=null)
				this.Insert(paragraph, (Control) addAfterThis);
			else
				this.Add(paragraph);
			// Focuses the new row, scrolls it into view and records it as selected.
			this.SelectParagraph(paragraph);
		}

		public void RemoveParagraph(object removeThis)
		{
			this.Remove((Control) removeThis);
		}

		public void RemoveParagraphs()
		{
			// Clears every row, leaving none.
			this.Controls.Clear();
		}

		public void SelectParagraph(object selectThis)
		{
			((Control) selectThis).Focus();
			this.ScrollParagraphIntoView(selectThis, null);
			this.selectedParagraph=selectThis;
		}

		public void SelectNextParagraph(object fromThis)
		{
			// Stores whatever FocusNext returns as the selection.
			this.selectedParagraph=base.FocusNext((Control) fromThis);
		}

		public void SelectPreviuosParagraph(object fromThis)
		{
			this.selectedParagraph=base.FocusPrevious((Control) fromThis);
		}

		public void ScrollParagraphIntoView(object scrollThis, object scrollOffset)
		{
			if(scrollOffset==null)
			{
				// With no offset given, the row's own height is used.
				scrollOffset=new Point(0, ((Control)scrollThis).Height);
			}
			// Y is negated: a row 49 high gives AutoScrollOffset (0, -49) before
			// ScrollControlIntoView.
			scrollOffset=new Point(((Point) scrollOffset).X, ((Point) scrollOffset).Y*-1);
			((Control) scrollThis).AutoScrollOffset=(Point) scrollOffset;
			this.ScrollControlIntoView((Control) scrollThis);
		}
	
		public void ExecBold()
		{
			// Each Exec method does nothing when no row is selected.
			if(this.selectedParagraph == null)
				return;
			
			ParagraphEditor paragraph =((TypeableParagraphEditor)this.selectedParagraph).Paragraph; 
			// XOR flips only the one flag: Bold|Italic ^ Bold gives Italic, and Italic ^ Bold
			// gives Bold|Italic.
			paragraph.SelectionStyle=paragraph.SelectionStyle ^ FontStyle.Bold;
		}

		public void ExecItalic()
		{
			if(this.selectedParagraph == null)
				return;
			ParagraphEditor paragraph =((TypeableParagraphEditor)this.selectedParagraph).Paragraph; 
			paragraph.SelectionStyle=paragraph.SelectionStyle ^ FontStyle.Italic;
		}

		public void ExecUnderline()
		{
			if(this.selectedParagraph == null)
				return;
			ParagraphEditor paragraph =((TypeableParagraphEditor)this.selectedParagraph).Paragraph; 
			paragraph.SelectionStyle=paragraph.SelectionStyle ^ FontStyle.Underline;
		}

 		public void ExecAlignLeft()
		{
			if(this.selectedParagraph == null)
				return;
			ParagraphEditor paragraph =((TypeableParagraphEditor)this.selectedParagraph).Paragraph; 
			paragraph.SelectionAlignment=HorizontalAlignment.Left;
		}
		
		public void ExecAlignCenter()
		{
			if(this.selectedParagraph == null)
				return;
			ParagraphEditor paragraph =((TypeableParagraphEditor)this.selectedParagraph).Paragraph; 
			paragraph.SelectionAlignment=HorizontalAlignment.Center;
		}
		
		public void ExecAlignRight()
		{
			if(this.selectedParagraph == null)
				return;
			ParagraphEditor paragraph =((TypeableParagraphEditor)this.selectedParagraph).Paragraph; 
			paragraph.SelectionAlignment=HorizontalAlignment.Right;
		}

		public void ExecBulletList()
		{
			if(this.selectedParagraph == null)
				return;
			ParagraphEditor paragraph =((TypeableParagraphEditor)this.selectedParagraph).Paragraph; 
			// Flips bullets on or off for the selection.
			paragraph.SelectionBullet=!paragraph.SelectionBullet;
		}

		public void ExecFixedWidth()
		{
			if(this.selectedParagraph==null)
				return;
			ParagraphEditor paragraph = ((TypeableParagraphEditor) this.selectedParagraph).Paragraph;
			// When SelectionFont is null, the selection is left unchanged.
			if(paragraph.SelectionFont==null)
				return;
			// Both faces are built for each toggle at the selection's size, unit and style, so a
			// World-unit size stays the same size and later sizes and styles are kept.
			Font selectionFont=paragraph.SelectionFont;
			this.fixedWidthFont=new Font("Courier New", selectionFont.Size, selectionFont.Style, selectionFont.Unit);
			this.defaultFont=new Font(paragraph.Font.FontFamily, selectionFont.Size, selectionFont.Style, selectionFont.Unit);
			// Toggle by font name only: a selection in the fixed-width face goes back to the
			// paragraph's own face, otherwise it switches to Courier New.
			if(paragraph.SelectionFont.Name==this.fixedWidthFont.Name)
				paragraph.SelectionFont=this.defaultFont;
			else
		        paragraph.SelectionFont=this.fixedWidthFont;
		}

		public void ExecInsertImage()
		{
			if(this.selectedParagraph==null)
				return;
			ParagraphEditor paragraph = ((TypeableParagraphEditor) this.selectedParagraph).Paragraph;
			string fileName=ValteNex.Windows.Forms.StandardDialogs.AskOpen();
			// A null file name returns early without changing anything.
			if(fileName==null)
				return;
			// InsertImage copies the picture into the RTF, so the file is released at once.
			using(Image image=Image.FromFile(fileName))
				paragraph.InsertImage(image);
		}
	}

	/// <summary>
	/// A 24-pixel strip with the paragraph-type button at the top and a gray L-shaped line drawn
	/// below it.
	/// </summary>
	public class ParagraphInfoBar:Panel
	{
		ValteNex.Windows.Forms.ImageListSelectButton typeSelectButton;
		
		public ParagraphInfoBar()
		{
			this.SuspendLayout();
			this.Size=new Size(24, 24);

			typeSelectButton=new ValteNex.Windows.Forms.ImageListSelectButton();
			typeSelectButton.ButtonStyle=ValteNex.Windows.Forms.ButtonStyle.Gadget;
			typeSelectButton.Size=new Size(24, 24);
			typeSelectButton.Dock=DockStyle.Top;
			this.Controls.Add(typeSelectButton);
			this.ResumeLayout(true);
		}

		public ValteNex.Windows.Forms.ImageList ImageList
		{
			get{return typeSelectButton.ImageList;}
			set{typeSelectButton.ImageList=value;}
		}
		
		public int SelectedImageIndex
		{
			get{return typeSelectButton.SelectedImageIndex;}
			set
			{
				// Set ImageList before SelectedImageIndex, or this throws.
				if(typeSelectButton.ImageList==null)
					throw new Exception("No ImageList present");
				typeSelectButton.SelectedImageIndex=value;
			}
		}

		protected override void OnResize(EventArgs e)
		{
			// The lines depend on the panel's size, so the whole panel is repainted.
			this.Invalidate();
		}
    
		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint (e);
			
			Graphics graphics=e.Graphics;
			Pen pen=new Pen(Color.Gray);
			int left=this.Width/2;
			// Example: Width 24 gives left = 12, a vertical line from (12,12) to the bottom, then
			// a line along the bottom edge to the right.
			graphics.DrawLine(pen, left, left, left, this.Height-1);
			graphics.DrawLine(pen, left, this.Height-1, this.Width, this.Height-1);
			pen.Dispose();
		}
	}
	public class TextEditorToolBar:ValteNex.Windows.Forms.ToolBar
	{
		private ITextEditor editor;
		
		public TextEditorToolBar()
		{
			// Any exception while creating buttons is swallowed, so the toolbar keeps only the
			// buttons made before the failure.
			try
			{
                this.CreateButton("", ValteNex.Windows.Forms.Application.IconsPath+"/fontStyleBold16x16.gif", "ExecBold");
                this.CreateButton("", ValteNex.Windows.Forms.Application.IconsPath+"/fontStyleItalic16x16.gif", "ExecItalic");
                this.CreateButton("", ValteNex.Windows.Forms.Application.IconsPath+"/fontStyleUnderline16x16.gif", "ExecUnderline");
                this.CreateButton("", ValteNex.Windows.Forms.Application.IconsPath+"/fontStyleFixed16x16.gif", "ExecFixedWidth");
				this.CreateButton("-", null, null);
                this.CreateButton("", ValteNex.Windows.Forms.Application.IconsPath+"/alignLeft16x16.gif", "ExecAlignLeft");
                this.CreateButton("", ValteNex.Windows.Forms.Application.IconsPath+"/alignCenter16x16.gif", "ExecAlignCenter");
                this.CreateButton("", ValteNex.Windows.Forms.Application.IconsPath+"/alignRight16x16.gif", "ExecAlignRight");
				this.CreateButton("-", null, null);
                this.CreateButton("", ValteNex.Windows.Forms.Application.IconsPath+"/paragraphStyleBulletlist16x16.gif", "ExecBulletList");
				this.CreateButton("-", null, null);
				this.CreateButton("", ValteNex.Windows.Forms.Application.IconsPath+"/image16x16.gif", "ExecInsertImage");
			}
			catch(Exception)
			{
			}
		}

		public ITextEditor Editor
		{
			get{return editor;}
			set{editor=value;}
		}

		protected void CreateButton(string text, string image, string command)
		{
			ToolBarButton button=new ToolBarButton();
			// "-" makes a separator, and the image and command are ignored.
			if(text=="-")
			{
				button.Style=ToolBarButtonStyle.Separator;
				this.AddButton(button);
			}
			else
			{
		        button.Text=text;
		        // The command name in Tag is what OnButtonClick switches on.
		        button.Tag=command;
		        if(image!=null)
		        	this.AddButton(button, image);
		        else
		        	this.AddButton(button);
			}
		}
		
		protected override void OnButtonClick(ToolBarButtonClickEventArgs e)
		{
			base.OnButtonClick (e);
			// Clicks do nothing until Editor is set.
			if(editor==null)
				return;
			
			// Separators have a null Tag, which matches no case.
			switch((string) e.Button.Tag)
			{
				case "ExecBold":editor.ExecBold();break;
				case "ExecItalic":editor.ExecItalic();break;
				case "ExecUnderline":editor.ExecUnderline();break;
				case "ExecAlignLeft":editor.ExecAlignLeft();break;
				case "ExecAlignCenter":editor.ExecAlignCenter();break;
				case "ExecAlignRight":editor.ExecAlignRight();break;
				case "ExecBulletList":editor.ExecBulletList();break;
				case "ExecFixedWidth":editor.ExecFixedWidth();break;	
				case "ExecInsertImage":editor.ExecInsertImage();break;	
			}
		}
	}
	public class TextEditorPanel:Panel
	{
		TextEditorToolBar toolbar;
		TextEditor editor;
        
		public TextEditorPanel()
		{
			toolbar=new TextEditorToolBar();
			this.Controls.Add(toolbar);
            editor=new TextEditor();
			editor.BorderStyle=BorderStyle.FixedSingle;
			editor.Dock=DockStyle.Fill;
			this.Controls.Add(editor);
			// Sets the z-order, which decides how the Fill-docked editor is laid out against the
			// toolbar.
			editor.BringToFront();
			// Links the toolbar to the editor so its buttons have a target.
			toolbar.Editor=editor;
		}
		
		public TextEditor Editor
		{
			get{return editor;}
		}

		public TextEditorToolBar ToolBar
		{
			get{return toolbar;}
		}
	}

	/// <summary>
	/// Paragraphs are passed as object, and TextEditor casts them to Control or
	/// TypeableParagraphEditor.
	/// </summary>
	public interface ITextEditor
	{
		IList Paragraphs
		{
			get;
		}
		object SelectedParagraph
		{
			get;
		}
		void AddParagraph();
		void AddParagraph(object addAfterThis);
		void RemoveParagraph(object removeThis);
		void RemoveParagraphs();		
		void SelectParagraph(object selectThis);
		void SelectNextParagraph(object fromThis);
		void SelectPreviuosParagraph(object fromThis);
		void ScrollParagraphIntoView(object scrollThis, object scrollOffset);
		void ExecBold();
		void ExecItalic();
		void ExecUnderline();
		void ExecFixedWidth();
		void ExecAlignLeft();
		void ExecAlignCenter();
		void ExecAlignRight();
		void ExecBulletList();
        void ExecInsertImage();
    }
}
