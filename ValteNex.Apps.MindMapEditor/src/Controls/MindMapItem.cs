/*
 * Represents one mind-map node as a MiniWins form with a title, a list of ItemParagraph objects
 * and a text preview label filling its content pane. UpdateMindMapItem rebuilds the list from the
 * TextEditor, and Load and Save move the title, list, location and size to and from a document
 * Item. Both UpdateMindMapItem and Load end by redrawing the preview from the current paragraphs.
 */
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using ValteNex.MiniWins;
using ValteNex.MindMapDocuments;

namespace ValteNex.Apps.MindMapEditor.Controls
{
	/// <summary>
	/// Summary description for MindMapItem.
	/// </summary>
	public class MindMapItem : ValteNex.MiniWins.Form
	{
		private IList paragraphs;
		private ValteNex.Windows.Forms.Label textPreview;
		private ValteNex.Text.Rtf2SingleLinePlainText rtf2text;

		public MindMapItem()
		{
			paragraphs				= new ArrayList();
			this.textPreview		= new ValteNex.Windows.Forms.Label();
			textPreview.Dock		= DockStyle.Fill;
			ContentPane.Controls.Add(textPreview);

			rtf2text				= new ValteNex.Text.Rtf2SingleLinePlainText();
		}


		public IList Paragraphs {get {return paragraphs;}}


		/// <summary>
		/// Creates one RichText paragraph per editor paragraph, taking its RTF and a class derived
		/// from its selected image index.
		/// </summary>
		public void UpdateMindMapItem(TextEditor editor)
		{
			Title					= editor.Title;

			// Cleared first, so the list replaces the old content rather than growing.
			paragraphs.Clear();
			foreach(ValteNex.TextEditors.TypeableParagraphEditor ed in editor.Editor.Paragraphs)
			{
				ItemParagraph p		= new ValteNex.MindMapDocuments.ItemParagraph();
				p.Text				= ed.Paragraph.Rtf;
				p.TextType			= ValteNex.MindMapDocuments.TextType.RichText;
				p.ItemParagraphClass	= ValteNex.Apps.MindMapEditor.Controls.ItemParagraphClassImage.Class(ed.SelectedImageIndex);

				paragraphs.Add(p);
			}


			ShowPreview();
		}

		public void Load(ValteNex.MindMapDocuments.Item loadFrom)
		{
			Title					= loadFrom.Title;
			paragraphs				= loadFrom.Paragraphs;
			
			Location				= loadFrom.Location;
			Size					= loadFrom.Size;
			// After the size, which sets the preview's length limit.
			ShowPreview();
		}

		public void Save(ValteNex.MindMapDocuments.Item saveInto)
		{
			saveInto.Title			= Title;
			saveInto.Paragraphs		= paragraphs;
			saveInto.Location		= Location;
			saveInto.Size			= Size;
		}



		private void ShowPreview()
		{
			// General Preview
			System.Text.StringBuilder sb		= new System.Text.StringBuilder();
			// Character budget from the node's area: width 100, height 50 and font height 12 give
			// 5000 / 3.0 = 1666 characters. A result beyond int range throws OverflowException
			// because of checked.
			int maxCharsPerParagraph	= checked((int) (Width * Height / (Font.Height * .25)));	// ca.
			this.rtf2text.MaxLength	= maxCharsPerParagraph;
			
			foreach(ItemParagraph p in paragraphs)
			{
				// Appending stops once the budget is passed; the overshoot of the last paragraph
				// is trimmed below.
				if(sb.Length > maxCharsPerParagraph)
					break;

				// Rtf2Text
				string rtf	= p.Text;
				// A paragraph with null text is skipped and adds no separator.
				if(rtf != null)
				{
					// Soft newlines not insertet by rtf2text
					if(sb.Length > 0)
						sb.Append("\r\n");

					rtf2text.Rtf		= rtf;
					sb.Append(rtf2text.Text);
				}

			}
			if(sb.Length > maxCharsPerParagraph)
				sb.Length	= maxCharsPerParagraph;

			this.textPreview.Text	= sb.ToString();
		}
	}
}
