/*
 * Holds one shared list of five paragraph styles for the text editor, each with a name, a CSS
 * style block (null for plain Text) and an icon path. It also converts between these styles and
 * ItemParagraphClass values. GetParagraphType converts by list position and GetItemParagraphClass
 * converts by name, so both switches depend on the order and names set in the constructor.
 */
using System;
using System.Collections.Generic;
using ValteNex.Text;
using ValteNex.TextEditors;
using ParagraphType = ValteNex.TextEditors.ParagraphType;
using ValteNex.MindMapDocuments;
using ValteNex.IO;
using ValteNex.Windows.Forms;

namespace ValteNex.Apps.MindMapEditor.Controls
{
	public class ItemParagraphTypes
	{
		/// <summary>
		/// This is created once when the type is first used, and Instance returns this same object
		/// every time.
		/// </summary>
		private static ItemParagraphTypes instance = new ItemParagraphTypes();

		private IList<ParagraphType> paragraphTypes;

		private ItemParagraphTypes()
		{
			// Insertion order matters, because GetParagraphType picks entries by position 0 to 4.
			// For example, Warning must stay at index 4.
			paragraphTypes = new List<ParagraphType>();
			paragraphTypes.Add(new ParagraphType("Text", null, Path.Combine(Path.IconsPath, "iconText16x16.gif")));
			paragraphTypes.Add(new ParagraphType("Code",
				"margin: 5pt;\r\n\t\t\t\t\tpadding: 3pt;\r\n\t\t\t\t\tfont-family: monospace, courier;\r\n\t\t\t\t\tfont-size: 9pt;\r\n\t\t\t\t\tbackground-color: #dddddd;\r\n\t\t\t\t\tborder: 1px solid #cccccc;"
				, Path.Combine(Path.IconsPath, "iconCode16x16.gif")));
			paragraphTypes.Add(new ParagraphType("Idea",
				"margin: 5pt;\r\n\t\t\t\t\tpadding: 3pt;\r\n\t\t\t\t\tfont-style: italic;\r\n\t\t\t\t\tbackground-color: #eeeeee;\r\n\t\t\t\t\tborder: 1px solid #ffcccc;"
				, Path.Combine(Path.IconsPath, "idea16x16.gif")));
			paragraphTypes.Add(new ParagraphType("Question",
				"margin: 5pt;\r\n\t\t\t\t\tpadding: 3pt;\r\n\t\t\t\t\tfont-family: arial;\r\n\t\t\t\t\tfont-style: italic;\r\n\t\t\t\t\tbackground-color: #eeeeee;\r\n\t\t\t\t\tborder: 1px solid #ffcccc;"
				, Path.Combine(Path.IconsPath, "question16x16.gif")));
			paragraphTypes.Add(new ParagraphType("Warning",
				"margin: 5pt;\r\n\t\t\t\t\tpadding: 3pt;\r\n\t\t\t\t\tfont-family: arial;\r\n\t\t\t\t\tfont-style: italic;\r\n\t\t\t\t\tbackground-color: #eeeeee;\r\n\t\t\t\t\tborder: 2px solid #ff0000;"
				, Path.Combine(Path.IconsPath, "warning16x16.gif")));
		}

		public static ItemParagraphTypes Instance
		{
			get
			{
				return instance;
			}
		}

		/// <summary>
		/// This returns the list itself rather than a copy. A caller that inserts or removes
		/// entries shifts the positions GetParagraphType depends on.
		/// </summary>
		public IList<ParagraphType> AvailableParagraphTypes
		{
			get
			{
				return paragraphTypes;
			}
		}

		public ParagraphType GetParagraphType(ItemParagraphClass c)
		{
			switch (c)
			{
				case ItemParagraphClass.Text: return paragraphTypes[0];
				case ItemParagraphClass.Code: return paragraphTypes[1];
				// Hint maps to the style named "Idea", the third entry. GetItemParagraphClass maps
				// "Idea" back to Hint.
				case ItemParagraphClass.Hint: return paragraphTypes[2];
				case ItemParagraphClass.Question: return paragraphTypes[3];
				case ItemParagraphClass.Warning: return paragraphTypes[4];
				default:
					throw new Exception("unknown type");
			}
		}

		public ItemParagraphClass GetItemParagraphClass(ParagraphType t)
		{
			switch (t.Name)
			{
				case "Text": return ItemParagraphClass.Text;
				case "Code": return ItemParagraphClass.Code;
				case "Idea": return ItemParagraphClass.Hint;
				case "Question": return ItemParagraphClass.Question;
				case "Warning": return ItemParagraphClass.Warning;
			}
			// An unmatched name shows an error dialog and falls back to Text instead of throwing,
			// whereas GetParagraphType throws for an unknown class.
			StandardDialogs.ShowApplicationError("unkown class");
			return ItemParagraphClass.Text;
		}

	}
}
