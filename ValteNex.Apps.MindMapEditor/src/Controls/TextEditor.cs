/*
 * Panel that shows the title and paragraphs of one mind map item for editing. Update fills the
 * title box and the text editor from an item and enables both; Clear empties and disables them. A
 * TextEditorTitleBar sits in the padded strip above the title box, and paragraph icons come from
 * the shared ItemParagraphClassImage list.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using ValteNex.Windows.Forms;
using ValteNex.TextEditors;
using ValteNex.MindMapDocuments;
using Application = ValteNex.Windows.Forms.Application;

namespace ValteNex.Apps.MindMapEditor.Controls {

	public class TextEditor : Panel {
		TextBox title;
		TextEditorPanel editorPane;

		public TextEditor() {
			DockPadding.All = 4;
			// The 16-pixel top padding leaves room for the 14-pixel-high title bar, which is not
			// docked and is placed in this strip.
			DockPadding.Top = 16;
			BackColor = System.Drawing.Color.White;

			title = new TextBox();
			title.BorderStyle = BorderStyle.FixedSingle;
			title.Dock = DockStyle.Top;

			editorPane = new TextEditorPanel();
			editorPane.Dock = DockStyle.Fill;

			Controls.Add(new TextEditorTitleBar());
			Controls.Add(title);
			Controls.Add(editorPane);

			// Docking runs in reverse z-order, so the front-most fill pane is laid out last and
			// takes only the space the top-docked title leaves.
			editorPane.BringToFront();

			// Both stay disabled until Update loads an item.
			title.Enabled = false;
			editorPane.Enabled = false;
			editorPane.Editor.ParagraphTypeImageList = ItemParagraphClassImage.ImageList;
		}

		public ITextEditor Editor {
			get { return editorPane.Editor; }
		}

		public string Title {
			get {
				return title.Text;
			}

			set {
				title.Text = value;
			}
		}

		public void Clear() {
			editorPane.Editor.RemoveParagraphs();
			title.Text = "";
			title.Enabled = false;
			editorPane.Enabled = false;
		}

		public void Update(MindMapItem mindMapItem) {
			title.Text = mindMapItem.Title;
			editorPane.Editor.RemoveParagraphs();

			foreach(ItemParagraph p in mindMapItem.Paragraphs) {
				editorPane.Editor.AddParagraph();

				// The next line reads SelectedParagraph to fill in the paragraph that AddParagraph
				// just added.
				TypeableParagraphEditor tlp = (TypeableParagraphEditor) editorPane.Editor.SelectedParagraph;
				switch(p.TextType) {
					case TextType.Plain:
						tlp.Paragraph.Text = p.Text;
						break;
					case TextType.RichText:
						tlp.Paragraph.RichText = p.Text;
						break;
					default:
						// An unsupported text type stops the load partway: the paragraphs already
						// added stay, and the enabled state is left unchanged.
						throw new System.Exception("This type is currently not supported");
				}

				tlp.SelectedImageIndex = ItemParagraphClassImage.ImageIndex(p.ItemParagraphClass);
			}

			// An item with no paragraphs still gets one empty paragraph to type into.
			if (editorPane.Editor.Paragraphs.Count == 0)
				editorPane.Editor.AddParagraph();

			title.Enabled = true;
			editorPane.Enabled = true;

		}
	}
}
