/*
 * Converts a mind-map document into a Word document through late-bound automation. Write reads the
 * input file and then walks the item tree twice. The first pass types one tab-indented title line
 * per item and formats those lines as a bulleted list. The second pass types each item's heading,
 * its paragraphs as RTF, and a footer line. All text goes in at Word's current selection, so the
 * output order follows the call order.
 */
using System;
using ValteNex.MindMapDocuments;
using ValteNex.LateBoundOffice.MsWord;
using ValteNex.LateBoundOffice.MsWord.Tools;
using ValteNex.Reflection;
using ValteNex.Collections;
using ValteNex;

namespace MindMapDocument2MsWord
{
	public class FileWriter
	{		
		//Templates and styles
		public static string TplIndexItem = "{Title}";
		public static string StyleNameIndexItem = "Text";

		public static string TplTitle = "{Title}";
		public static string StyleNameTitle = "Heading{++val:Level}";

		/// <summary>
		/// An empty footer template still adds one empty paragraph after each item, because
		/// TypeParagraph always types a paragraph mark.
		/// </summary>
		public static string TplItemFoot = "";
		public static string StyleNameItemFoot = "Text";

		//files
		private string		inFile = null;
		private string		outFile = null;
		private string		templateFile = null;

		//word
		private ValteNex.LateBoundOffice.MsWord.Application word;
		private ValteNex.LateBoundOffice.MsWord.Document doc;

		public void Write()
		{
			//Read document form file
			ValteNex.MindMapDocuments.Document document = new ValteNex.MindMapDocuments.Document();
			document.Read(inFile);

			//get/Ccreate Word application
			this.word = ValteNex.LateBoundOffice.MsWord.Application.Instance;

			// Everything after getting the application sits in this try, so Finish runs even when
			// document creation, typing or saving throws. The exception still reaches the caller.
			try
			{
				word.Visible = true;
				//Create a new document
				if(templateFile == null)
					this.doc = word.Documents.Add();
				else
					this.doc = word.Documents.Add(templateFile);

				//set sytle for index item and write index items
				this.SetStyle(StyleNameIndexItem, null);
				this.WriteIndexItems(document.FirstItem);
				//select whole document and create list
				word.Selection.WholeStory();
				word.Selection.Range.ListFormat.ApplyListTemplate(word.ListGalleries.Item(WdListGalleryType.wdBulletGallery).ListTemplates.Item(1));
				word.Selection.MoveDown(WdUnits.wdLine);
				word.Selection.TypeParagraph();
				//Write items
				this.WriteItems(document.FirstItem);

				//Save file
				this.doc.SaveAs(this.outFile);
			}
			finally
			{
				word.Finish();
			}
		}

		public string InputFile
		{
			get{return this.inFile;}
			set{this.inFile = value;}
		}
		
		public string OutputFile
		{
			get{return outFile;}
			set{outFile = value;}
		}
		
		public string TemplateFile
		{
			get{return templateFile;}
			set{templateFile = value;}
		}

		/// <summary>
		/// Walks siblings through Neighbour and goes into FirstChild before moving on, so items
		/// come out in depth-first pre-order. The recursion goes as deep as the tree.
		/// </summary>
		private void WriteIndexItems(Item item)
		{
			while(item != null)
			{
				//Write Index Item
				this.WriteIndexItem(item);
		
				//Write child items
				if(item.FirstChild != null)
				{
					this.WriteIndexItems(item.FirstChild);
				}

				item = item.Neighbour;
			}
		}

		private void WriteIndexItem(Item item)
		{
			ObjectPropertyReader reader = new ObjectPropertyReader(item);
			string line = TplIndexItem;
			line = Template.Parse(line, reader, false);
			
			//Tab afther item level
			for(int i = 0; i < item.Level; i++)
				word.Selection.TypeText("\t");

			word.Selection.TypeText(line);
			word.Selection.TypeParagraph();

		}

		private void WriteItems(Item item)
		{
			while(item != null)
			{
				//Write item header
				WriteItem(item);

				if(item.FirstChild != null)
				{
					this.WriteItems(item.FirstChild);
				}


				item = item.Neighbour;
			}
		}

		private void WriteItem(Item item)
		{
			ObjectPropertyReader reader = new ObjectPropertyReader(item);

			TypeParagraph(FileWriter.TplTitle, FileWriter.StyleNameTitle, reader);

			// Each paragraph's style is named after its ItemParagraphClass value, so the document
			// or template needs styles with those names.
			foreach(ItemParagraph p in item.Paragraphs)
			{
				RtfTyper rtft = new RtfTyper(word.Selection);
				
				//Set Word style
				SetStyle(p.ItemParagraphClass.ToString(), reader);
				//Write paragraph
				rtft.TypeRtf(p.Text);
				//Type paragraph
				this.word.Selection.TypeParagraph();
			}


			TypeParagraph(FileWriter.TplItemFoot, FileWriter.StyleNameItemFoot, reader);
		}

		private void TypeParagraph(string template, string style, ObjectPropertyReader data)
		{
			//Get descriptive data
			if(data != null)
				template = Template.Parse(template, data, false);

			//Set word style
			SetStyle(style, data);

			//Write line in Word format
			word.Selection.TypeText(template);
			
			//Type paragraph
			word.Selection.TypeParagraph();
			
		}

		private void SetStyle(string style, ObjectPropertyReader data)
		{
			//Get descriptive data
			if(data != null)
				style = Template.Parse(style, data, false);

			//write the selected Word text style
			try{
				word.Selection.Style = word.Selection.Document.Styles.Item(style);
			}catch(Exception)
			{
				// A missing style is only reported, so the conversion goes on and the text that
				// follows is typed in the selection's current style.
				Console.WriteLine("Failed to set Style '" + style + "'");
			}

		}

	}
}
