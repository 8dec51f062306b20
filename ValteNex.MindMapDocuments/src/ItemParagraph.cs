/*
 * Stores one paragraph's text with a format tag and a category, and reads and writes them as a
 * paragraph XML node with type and class attributes. Rich text can be turned into HTML through the
 * Rtf2Html converter.
 */
using System;
using ValteNex.Collections;
using ValteNex.Xml;
using ValteNex.Text;

namespace ValteNex.MindMapDocuments
{
	public enum ItemParagraphClass
	{
		Text	= 0,
		Code	= 1,
		Hint	= 2,
		Question= 3,
		Warning	= 4
	}

	public enum TextType
	{
		Plain	= 0,
		Html	= 1,
		RichText= 2
	}

	public class ItemParagraph
	{
		private string				text			= null;
		private	TextType			textType		= TextType.Plain;
		private ItemParagraphClass	paragraphClass	= ItemParagraphClass.Text;
		public ItemParagraph()
		{
		}

		public ItemParagraphClass ItemParagraphClass
		{
			get
			{
				return paragraphClass;
			}
			set
			{
				paragraphClass	= value;
			}
		}

		public string Text
		{
			get
			{
				return text;
			}
			set
			{
				text	= value;
			}
		}

		public TextType TextType
		{
			get
			{
				return textType;
			}
			set
			{
				textType	= value;
			}
		}

		/// <summary>
		/// Wraps each converted paragraph in p tags and passes no image directory.
		/// </summary>
		public string Html
		{
			get
			{
				return GetHtml("<p>", "</p>", null);
			}
		}

		public string GetHtml(string saveImagesToDir)
		{
			return GetHtml(null, null, saveImagesToDir);
		}

		public string GetHtml(string paragraphOpenTag, string paragraphCloseTag)
		{
			return GetHtml(paragraphOpenTag, paragraphCloseTag, null);
		}

		public string GetHtml(string paragraphOpenTag, string paragraphCloseTag, string saveImagesToDir)
		{
			ValteNex.Text.Rtf2Html converter;
			// Any text type other than RichText, including the default Plain, throws before the
			// converter is built.
			if (textType != TextType.RichText) throw new Exception("Conversion to HTML is currently only supportted from Rtf");

			converter = new Rtf2Html();
			// A null tag keeps the converter's own setting instead of overwriting it.
			if (paragraphOpenTag != null) converter.ParagraphOpenTag		= paragraphOpenTag;
			if (paragraphCloseTag != null) converter.ParagraphCloseTag		= paragraphCloseTag;
			converter.ImageBaseDir			= saveImagesToDir;

			converter.Rtf					= this.Text;
			return converter.Html;
		}

		public void Load(Node loadFrom)
		{
			text							= loadFrom.TextData;
			// Enum.Parse ignores case, so a type of html reads as Html, and an unknown name throws
			// ArgumentException. A missing attribute resets to the default rather than keeping the
			// earlier value.
			if (loadFrom.Contains("type")) textType = (TextType)System.Enum.Parse(typeof(TextType), loadFrom["type"].ToString(), true);
				else this.TextType = TextType.Plain;
			if (loadFrom.Contains("class")) paragraphClass = (ItemParagraphClass)System.Enum.Parse(typeof(ItemParagraphClass), loadFrom["class"].ToString(), true);
				else paragraphClass = ItemParagraphClass.Text;
		}

		public void Save(Node saveInto)
		{
			saveInto.Name					= "paragraph";
			saveInto.TextData				= text;
			if (saveInto.Contains("type")) saveInto.Remove("type");
			// ToString writes the enum name, for example RichText, which Load parses back.
			saveInto.Add("type", textType.ToString());
			if (saveInto.Contains("class")) saveInto.Remove("class");
			saveInto.Add("class", paragraphClass.ToString());
		}
	}
}
