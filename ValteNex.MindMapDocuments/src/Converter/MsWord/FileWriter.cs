/*
 * Reads a mind-map document from the input file and drives a Word instance through its selection
 * to build an output document, which it saves to the output path. The first part is an indented
 * list of every item's title, which is then bulleted as a whole; after it, each item gets a
 * heading section. Both passes walk the item tree depth first, following children through
 * FirstChild before moving on to the next sibling through Next. The static templates and style
 * names are expanded against each item's properties.
 */
using	System;

using	ValteNex.Collections;
using	ValteNex.Reflection;
using	ValteNex.Xml;

using ValteNex.LateBoundOffice.MsWord;

namespace ValteNex.MindMapDocuments.Converter.MsWord
{
	public class FileWriter
	{
		private string inFile = null;
		private string outFile = null;
		private string templateFile = null;
		
		private Application word;
		private ValteNex.LateBoundOffice.MsWord.Document doc;

		#region Templates
		
		public static string TplIndexItem =
			"{Title}";

		public static string StyleNameIndexItem =
			"Text";


		public static string TplTitle =
			"{Title}";
		
		public static string StyleNameTitle =
			"Heading{++val:Level}";


		public static string TplItemFoot =
			"";

		public static string StyleNameItemFoot =
			"Text";


		#endregion
		
		public void Write()
		{
			Document document = new Document();
			document.Read(inFile);
			
			word = Application.Instance;
			try
			{
				word.Visible = true;
			
				// With no template set, Word starts from a blank document.
				if (templateFile == null) doc = word.Documents.Add();
					else doc = word.Documents.Add(templateFile);

				// Passing null data uses the style name as is, without template expansion.
				SetStyle(StyleNameIndexItem, null);
				WriteIndexItems(document.FirstItem);

				// Selects everything typed so far, which is the index, and applies the first
				// bullet list template to it. The cursor then moves below it and a new paragraph
				// starts, so the item sections follow the list.
				word.Selection.WholeStory();
				word.Selection.Range.ListFormat.ApplyListTemplate( word.ListGalleries.Item(WdListGalleryType.wdBulletGallery).ListTemplates.Item(1));
				word.Selection.MoveDown(WdUnits.wdLine);
	            word.Selection.TypeParagraph();
            
				WriteItems(document.FirstItem);
			
				doc.SaveAs(outFile);
			}
			finally
			{
				// Runs even when reading, typing or saving fails.
				word.Finish();
			}
			
		}
		
		public string InputFile
		{
			get{ return inFile; }
			set{ inFile = value; }
		}
		
		public string OutputFile
		{
			get{ return outFile; }
			set{ outFile = value; }
		}
		
		public string TemplateFile
		{
			get{ return templateFile; }
			set{ templateFile = value; }
		}
		

		
		#region WriteItems
		
		private void WriteIndexItems(Item item)
		{						
			for (; item != null; item = item.Next)
			{
				WriteIndexItem(item);
				
				if (item.FirstChild != null)
				{
					WriteIndexItems(item.FirstChild);
				}
			}
		}
		
		private void WriteIndexItem(Item item)
		{
			ObjectPropertyReader opr = new ObjectPropertyReader(item);
			string text = TplIndexItem;
			text = Template.Parse(text, opr, false);

			// One tab per level, so an item at Level 2 is typed after two tabs.
			for (int i = 0; i < item.Level; i++) word.Selection.TypeText("\t");
			word.Selection.TypeText(text);
			word.Selection.TypeParagraph();
		}

		
		
		private void WriteItems(Item item)
		{
			for (; item != null; item = item.Next)
			{
				WriteItem(item);
				
				if (item.FirstChild != null)
				{
					WriteItems(item.FirstChild);
				}
			}
		}
		
		private void WriteItem(Item item)
		{
			ObjectPropertyReader opr = new ObjectPropertyReader(item);
			TypeParagraph(TplTitle, StyleNameTitle, opr);
			
			System.Collections.ArrayList paras = (System.Collections.ArrayList) item.Paragraphs;
			foreach(ItemParagraph para in paras)
			{
				throw new Exception("*ValteNex.LateBoundOffice.MsWord.Tools.HtmlTyper must be implemented");
			}
			TypeParagraph(TplItemFoot, StyleNameItemFoot, opr);
		}
		
		private void TypeParagraph(string template, string style, ObjectPropertyReader data)
		{
			if (data != null) template = Template.Parse(template, data, false);
			
			SetStyle(style, data);
	
			word.Selection.TypeText(template);
			word.Selection.TypeParagraph();
		}
		
		private void SetStyle(string style, ObjectPropertyReader data)
		{
			if (data != null) style = Template.Parse(style, data, false);
			
			try
			{
				// An unknown style name makes the lookup throw. The error is logged and the
				// current style stays in place, so writing goes on.
				word.Selection.Style = word.Selection.Document.Styles.Item(style);
			}
			catch(Exception)
			{
				System.Console.WriteLine("Failed to set Style '" + style + "'");
			}
		}
		
		#endregion
	}
}
