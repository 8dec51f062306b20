/*
 * Drives the mind-map editor's WinForms controls the way a user would and checks the results.
 * Helpers find nested controls, raise protected mouse and drag handlers by reflection, answer
 * modal message boxes from a timer and host a MindMap beside a TextEditor in a shown form. The
 * tests cover adding, moving, resizing and removing items, connecting them, paragraph classes,
 * saving and reopening maps unchanged, the fixed-width toggle, persisted dock state and the info
 * dialog.
 */
using System;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using ValteNex.Apps.Config;
using ValteNex.Apps.Forms;
using ValteNex.Apps.MindMapEditor.Controls;
using ValteNex.MindMapDocuments;
using ValteNex.TextEditors;
using Xunit;
using TextEditor = ValteNex.Apps.MindMapEditor.Controls.TextEditor;

namespace ValteNex.Tests
{
	public class EditorTests
	{
		static readonly string Dir = Path.Combine(Path.GetTempPath(), "EditorTests");

		/// <summary>
		/// Searches depth first in Controls order and returns the first match below parent, never
		/// parent itself, or null when none exists.
		/// </summary>
		static T Find<T>(Control parent) where T : Control
		{
			foreach (Control c in parent.Controls)
			{
				if (c is T) return (T)c;
				T inner = Find<T>(c);
				if (inner != null) return inner;
			}
			return null;
		}

		/// <summary>Runs action while a timer answers the first message box (Mono's MessageBoxForm) with answer.</summary>
		static DialogResult Answer(DialogResult answer, Func<DialogResult> action)
		{
			// A WinForms timer ticks on the UI thread, so it runs while the modal box pumps
			// messages; setting DialogResult on that form closes it and lets the action's call
			// return. The timer stops in finally whether action returns or throws.
			Timer timer = new Timer { Interval = 50 };
			timer.Tick += delegate {
				foreach (Form box in System.Windows.Forms.Application.OpenForms)
					if (box.GetType().Name == "MessageBoxForm") { box.DialogResult = answer; break; }
			};
			timer.Start();
			try { return action(); } finally { timer.Stop(); }
		}

		/// <summary>Raises a mouse handler (OnMouseDown, OnMouseMove, OnMouseUp) on c as the mouse does.</summary>
		static void Mouse(Control c, string handler, MouseButtons button, int x, int y)
		{
			// The method is looked up on Control, but invoking a virtual method through its base
			// MethodInfo dispatches to the override, so subclass handlers run; the event carries
			// one click and no wheel delta.
			typeof(Control).GetMethod(handler, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(c, new object[] { new MouseEventArgs(button, 1, x, y, 0) });
		}

		/// <summary>Right-clicks the map at x, y and picks "Add Item" from its context menu.</summary>
		static MindMapItem AddByMenu(MindMap map, int x, int y)
		{
			Mouse(map, "OnMouseDown", MouseButtons.Right, x, y);
			// MenuItems[0] is taken as Add Item; the new item ends up last in map.Controls, which
			// the return relies on.
			map.ContextMenu.MenuItems[0].PerformClick();
			return (MindMapItem)map.Controls[map.Controls.Count - 1];
		}

		static MindMap ShownMap(TextEditor editor)
		{
			// The map is added before the editor, and WinForms docks the later-added controls
			// first, so the editor takes the right edge and the map fills the rest; Show creates
			// the handles that menus and layout need.
			MindMap map = new MindMap { Editor = editor, Dock = DockStyle.Fill };
			System.Windows.Forms.Form form = new System.Windows.Forms.Form { Size = new Size(600, 400) };
			form.Controls.Add(map);
			form.Controls.Add(editor);
			editor.Dock = DockStyle.Right;
			form.Show();
			return map;
		}

		[Fact]
		public void MenuAddsAnItemTheMouseMovesAndResizesAndTheItemMenuRemoves()
		{
			MindMap map = ShownMap(new TextEditor());
			MindMapItem item = AddByMenu(map, 30, 40);
			Assert.Equal(new Rectangle(30, 40, 50, 50), item.Bounds);
			Assert.Equal("New Item", item.TitlePane.Text);
			Mouse(item.TitlePane, "OnMouseDown", MouseButtons.Left, 5, 5);
			Mouse(item.TitlePane, "OnMouseMove", MouseButtons.Left, 15, 25);
			// Dragging the title from (5,5) to (15,25) shifts the item by (10,20), from (30,40) to
			// (40,60).
			Assert.Equal(new Point(40, 60), item.Location);
			Control grip = Find<ValteNex.MiniWins.FormSizeGrip>(item);
			Mouse(grip, "OnMouseDown", MouseButtons.Left, 2, 2);
			Mouse(grip, "OnMouseMove", MouseButtons.Left, 32, 12);
			// The grip dragged by (30,10) grows the default 50x50 to 80x60.
			Assert.Equal(new Size(80, 60), item.Size);
			// The preview label got the shared item menu; its "Remove Item" drops the selected item.
			Control preview = item.ContentPane.Controls[0];
			Mouse(preview, "OnMouseDown", MouseButtons.Right, 1, 1);
			foreach (MenuItem m in preview.ContextMenu.MenuItems)
				if (m.Text == "Remove Item") m.PerformClick();
			Assert.Empty(map.Controls);
		}

		[Fact]
		public void DropConnectsParentToChildAndTheConnectionToolBarDeletesIt()
		{
			MindMap map = ShownMap(new TextEditor());
			MindMapItem parent = AddByMenu(map, 10, 10), child = AddByMenu(map, 200, 10);
			// A drag starts with a left press on the parent and ends with a drop on the child.
			Mouse(parent.ContentPane.Controls[0], "OnMouseDown", MouseButtons.Left, 5, 5);
			// OnDragDrop is invoked by reflection with the parent wrapped in a DataObject and Link
			// as allowed and chosen effect.
			typeof(Control).GetMethod("OnDragDrop", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(child.ContentPane.Controls[0],
				new object[] { new DragEventArgs(new DataObject(parent), 0, 0, 0, DragDropEffects.Link, DragDropEffects.Link) });
			// The connection gets the Default mapping type, and only the parent is left as a root.
			Assert.Equal(ValteNex.Windows.Forms.MapPanelMappingType.Default, map.GetMappingType(parent, child));
			Assert.Equal(new object[] { parent }, map.Roots);
			// A click on the line between the centres (35,35) and (225,35) shows the toolbar.
			Mouse(map, "OnMouseUp", MouseButtons.Left, 130, 35);
			Assert.True(map.ConnectionsToolBar.Visible);
			((System.Windows.Forms.Button)map.ConnectionsToolBar.ContentControl.Controls[0]).PerformClick();
			// Clicking the toolbar's first button deleted the connection, so both items are roots
			// again.
			Assert.Equal(ValteNex.Windows.Forms.MapPanelMappingType.None, map.GetMappingType(parent, child));
			Assert.Equal(2, map.Roots.Count);
		}

		[Fact]
		public void TypeButtonSetsTheParagraphClassAndLeavingTheItemShowsThePreview()
		{
			TextEditor editor = new TextEditor();
			MindMap map = ShownMap(editor);
			MindMapItem item = AddByMenu(map, 10, 10);
			TypeableParagraphEditor paragraph = (TypeableParagraphEditor)editor.Editor.Paragraphs[0];
			paragraph.Paragraph.Text = "Mind the gap";
			ValteNex.Windows.Forms.ImageListSelectButton type = Find<ValteNex.Windows.Forms.ImageListSelectButton>(paragraph);
			type.PerformClick();
			foreach (Control b in type.DropControl.Controls)
				if (b.TabIndex == ItemParagraphClassImage.ImageIndex(ItemParagraphClass.Warning)) ((System.Windows.Forms.Button)b).PerformClick();
			// Adding another item moves the selection away, and only afterwards are the class and
			// text checked on the first item.
			AddByMenu(map, 200, 10);
			Assert.Equal(ItemParagraphClass.Warning, ((ItemParagraph)item.Paragraphs[0]).ItemParagraphClass);
			// The converter ends each \par with " / ".
			Assert.Equal("Mind the gap / ", item.ContentPane.Controls[0].Text);
		}

		[Fact]
		public void MapWithChildAndTypedBoldParagraphsRoundTripsThroughTheEditorWithoutGrowth()
		{
			Directory.CreateDirectory(Dir);
			string file1 = Path.Combine(Dir, "map1.mmdoc"), file2 = Path.Combine(Dir, "map2.mmdoc");
			TextEditor editor = new TextEditor();
			MindMap map = new MindMap();
			map.Editor = editor;
			MindMapItem root = new MindMapItem();
			root.Location = new Point(10, 20);
			root.Size = new Size(120, 80);
			map.AddItem(root);
			// Typed as a user does: title, bold text in a Code paragraph, Ctrl+Return's new paragraph.
			editor.Title = "Root";
			TypeableParagraphEditor first = (TypeableParagraphEditor)editor.Editor.Paragraphs[0];
			first.Paragraph.Text = "Bold start";
			first.Paragraph.SelectAll();
			editor.Editor.ExecBold();
			first.SelectedImageIndex = ItemParagraphClassImage.ImageIndex(ItemParagraphClass.Code);
			editor.Editor.AddParagraph(first);
			((TypeableParagraphEditor)editor.Editor.SelectedParagraph).Paragraph.Text = "plain second";
			MindMapItem child = new MindMapItem();
			child.Title = "Child";
			child.Location = new Point(300, 40);
			map.AddItem(child);
			map.Connect(root, child);
			Assert.Equal(DialogResult.OK, map.UserFileManager.SaveAs(file1));

			// Reading replaces the map; selecting the read root loads its title and paragraphs
			// into the editor.
			map.Read(file1);
			Assert.Single(map.Roots);
			MindMapItem readRoot = (MindMapItem)map.Roots[0];
			map.SelectControl(readRoot);
			Assert.Equal("Root", editor.Title);
			Assert.Equal(new Point(10, 20), readRoot.Location);
			Assert.Equal(new Size(120, 80), readRoot.Size);
			Assert.Equal(2, readRoot.Paragraphs.Count);
			Assert.Equal(ItemParagraphClass.Code, ((ItemParagraph)readRoot.Paragraphs[0]).ItemParagraphClass);
			Assert.Contains(@"\b Bold start", ((ItemParagraph)readRoot.Paragraphs[0]).Text);
			Assert.Equal(ItemParagraphClass.Text, ((ItemParagraph)readRoot.Paragraphs[1]).ItemParagraphClass);
			Assert.Equal(new[] { "Bold start", "plain second" },
				new[] { ((TypeableParagraphEditor)editor.Editor.Paragraphs[0]).Paragraph.Text, ((TypeableParagraphEditor)editor.Editor.Paragraphs[1]).Paragraph.Text });
			MindMapItem readChild = (MindMapItem)map.Controls[1];
			Assert.Equal("Child", readChild.Title);
			Assert.Equal(ValteNex.Windows.Forms.MapPanelMappingType.Default, map.GetMappingType(readRoot, readChild));
			// Saving the reopened map must reproduce file1 exactly, so nothing grows on each round
			// trip.
			map.UserFileManager.SaveAs(file2);
			Assert.Equal(File.ReadAllText(file1), File.ReadAllText(file2));

			// New after a save asks nothing and empties the map; with changes Cancel keeps them, No drops them.
			Assert.Equal(DialogResult.OK, map.UserFileManager.CreateNew());
			Assert.Empty(map.Controls);
			map.AddItem(new MindMapItem());
			Assert.Equal(DialogResult.Cancel, Answer(DialogResult.Cancel, map.UserFileManager.Close));
			Assert.Single(map.Controls);
			Assert.Equal(DialogResult.OK, Answer(DialogResult.No, map.UserFileManager.Close));
			Assert.Empty(map.Controls);
		}

		[Fact]
		public void AFailedOpenStillLetsTheNextSelectionLoadTheEditor()
		{
			Directory.CreateDirectory(Dir);
			string bad = Path.Combine(Dir, "bad.mmdoc");
			File.WriteAllText(bad, "no map here");
			TextEditor editor = new TextEditor();
			MindMap map = new MindMap { Editor = editor };
			// After a read that throws, AddItem still selects the new item, and the editor shows
			// its title.
			Assert.ThrowsAny<Exception>(() => map.Read(bad));
			map.AddItem(new MindMapItem { Title = "Next" });
			Assert.Equal("Next", editor.Title);
		}

		[Fact]
		public void FixedWidthKeepsTheSizeAndStyleOfEachSelection()
		{
			ValteNex.TextEditors.TextEditor editor = new ValteNex.TextEditors.TextEditor();
			ParagraphEditor paragraph = ((TypeableParagraphEditor)editor.Paragraphs[0]).Paragraph;
			paragraph.Text = "fixed";
			paragraph.SelectAll();
			Font before = paragraph.SelectionFont;
			// ExecFixedWidth switches the selection to another face while keeping its size, and
			// the second call restores before.Name.
			editor.ExecFixedWidth();
			Assert.NotEqual(before.Name, paragraph.SelectionFont.Name);
			Assert.Equal(before.SizeInPoints, paragraph.SelectionFont.SizeInPoints);
			editor.ExecFixedWidth();
			Assert.Equal(before.Name, paragraph.SelectionFont.Name);
			// A later selection at another size and style keeps both, there and back.
			paragraph.SelectionFont = new Font(before.FontFamily, 16, FontStyle.Bold);
			editor.ExecFixedWidth();
			Assert.Equal(new object[] { 16f, FontStyle.Bold }, new object[] { paragraph.SelectionFont.SizeInPoints, paragraph.SelectionFont.Style });
			editor.ExecFixedWidth();
			Assert.Equal(new object[] { before.Name, 16f, FontStyle.Bold }, new object[] { paragraph.SelectionFont.Name, paragraph.SelectionFont.SizeInPoints, paragraph.SelectionFont.Style });
		}

		[Fact]
		public void MainFormRestoresDocksAndStoresTheEditorState()
		{
			// The settings are stored before MainForm is built: 201x300 with Right docks the
			// editor at the right, 201 wide.
			ApplicationStateInfo.AddSetting("EditorSize", "201x300");
			ApplicationStateInfo.AddSetting("EditorDockStyle", "Right");
			ValteNex.Apps.MindMapEditor.MainForm form = new ValteNex.Apps.MindMapEditor.MainForm();
			TextEditor editor = Find<TextEditor>(form);
			Assert.Equal(DockStyle.Right, editor.Dock);
			Assert.Equal(201, editor.Width);
			// The title bar with the dock buttons sits at the editor's right edge; its second button
			// docks the editor at the bottom, the height taken from the width.
			TextEditorTitleBar bar = Find<TextEditorTitleBar>(editor);
			Assert.Equal(editor.ClientSize.Width, bar.Right);
			form.Show();
			((ValteNex.Windows.Forms.Button)bar.Controls[1]).PerformClick();
			Assert.Equal(DockStyle.Bottom, editor.Dock);
			Assert.Equal(201, editor.Height);
			// Closing the form writes the state file under UserAppDataPath, named after the
			// executable, with the dock style inside CDATA.
			form.Close();
			string state = Path.Combine(System.Windows.Forms.Application.UserAppDataPath, ValteNex.Windows.Forms.Application.ExeNameNoExtension + ".State.xml");
			Assert.Contains("<EditorDockStyle><![CDATA[Bottom]]></EditorDockStyle>", File.ReadAllText(state));
			Assert.Equal("Bottom", ApplicationStateInfo.GetSetting("EditorDockStyle"));
		}

		[Fact]
		public void InfoDialogShowsDocTextsAndOkEndsIt()
		{
			InfoDialog dialog = new InfoDialog();
			System.Windows.Forms.TextBox text = Find<System.Windows.Forms.TextBox>(dialog);
			Assert.Equal(File.ReadAllText(ValteNex.Windows.Forms.Application.DocumentsPath + "/copyright.txt"), text.Text);
			dialog.ShowLicense();
			Assert.Equal(File.ReadAllText(ValteNex.Windows.Forms.Application.DocumentsPath + "/license.txt"), text.Text);
			System.Windows.Forms.Button ok = null;
			foreach (Control c in Find<Panel>(dialog).Controls[1].Controls)
				if (c.Text == "OK") ok = (System.Windows.Forms.Button)c;
			// The Shown handler clicks OK once the dialog is up, so ShowDialog returns OK without
			// user input.
			dialog.Shown += delegate { ok.PerformClick(); };
			Assert.Equal(DialogResult.OK, dialog.ShowDialog());
		}
	}
}
