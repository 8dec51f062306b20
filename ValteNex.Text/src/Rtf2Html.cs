using System;
using System.Web;
using System.Drawing;

namespace ValteNex.Text
{
	/// <summary>
	/// Converting RTF source code to HTML fragment source code.
	/// </summary>
	public class Rtf2Html : AbstractRtfConverter
	{
		private string paragraphOpenTag = "\r\n<p class=\"par{style}\">";
		private string paragraphCloseTag = "</p>\r\n";
		private string unorderedListOpenTag = "\r\n<ul>";
		private string unorderedListCloseTag = "</ul>\r\n";
		private string listItemOpenTag = "\r\n<li class=\"par{style}\">";
		private string listItemCloseTag = "</li>\r\n";
		private string boldTextOpenTag = "<span class=\"boldText\">";
		private string boldTextCloseTag = "</span>";
		private string italicTextOpenTag = "<span class=\"italicText\">";
		private string italicTextCloseTag = "</span>";
		private string underlinedTextOpenTag = "<span class=\"underlinedText\">";
		private string underlinedTextCloseTag = "</span>";
		private string fontOpenTag = "<span class=\"font{name}\">";
		private string fontCloseTag = "</span>";
		private string newlineTag = "<br />";
		private string imageTag = "<img src=\"{uri}\" alt=\"\" />";

		private string imageBaseDir = null;
		private string imageBaseUri = "./";
		private string imageNameTpl = "image{n}.jpg";

		private TextAttributes paragraphStartAttributes = null;

		private string rtf = null;
		private string html = null;

		// Save the number of the image currently converted
		private static int currImageNum = 0;
		
		/// <param name="rtf">Object source.</param>
		public Rtf2Html(string rtf)
		{
			this.rtf = rtf;
		}

		/// <summary>
		/// Unutilized constructor (no RTF code).
		/// </summary>
		public Rtf2Html() : this(null)
		{}

		/// <summary>
		/// The RTF code source to convert.
		/// </summary>
		public string Rtf
		{
			get { return rtf; }
			set
			{
				rtf = value;
				html = null;
			}
		}

		/// <summary>
		/// Built HTML source from the RTF source code.
		/// </summary>
		public string Html
		{
			get {
				if (rtf == null) return null;
				if (html == null)
				{
					Convert(rtf);
					html = converted.ToString();
				}
				return html;
			}
		}

		/// <summary>
		/// Replacement for paragraph opening flag.
		/// </summary>
		public string ParagraphOpenTag
		{
			get { return paragraphOpenTag; }
			set { paragraphOpenTag = value; }
		}

		/// <summary>
		/// Replacement for paragraph closing flag.
		/// </summary>
		public string ParagraphCloseTag
		{
			get { return paragraphCloseTag; }
			set { paragraphCloseTag = value; }
		}

		/// <summary>
		/// The base directory of images dumping.
		/// </summary>
		/// <remarks>null to dismiss</remarks>
		public string ImageBaseDir
		{
			get { return imageBaseDir; }
			set { imageBaseDir = value; }
		}

		/// <summary>
		/// Relative URI associated.
		/// </summary>
		public string ImageBaseUri
		{
			get { return imageBaseUri; }
			set { imageBaseUri = value; }
		}

		/// <summary>
		/// Name for dumped files (without dir nor uri).
		/// </summary>
		public string ImageNameTemplate
		{
			get { return imageNameTpl; }
			set { imageNameTpl = value; }
		}
		
		/// <summary>
		/// Closes the unordered list if required.
		/// </summary>
		protected override void Convert(string rtf)
		{
			base.Convert(rtf);
			if (lastParagraphType == ParagraphType.ListItem)
				WriteConverted(GetParagraphCloseTag(unorderedListCloseTag, false));
		}

		/// <summary>
		/// Removes previous conversion result and sets paragraph's text attributes as the current state.
		/// </summary>
		/// <remarks>Paragraph's text attributes are ready to be modified when control words are parsed.</remarks>
		protected override void InitConversionObjects()
		{
			base.InitConversionObjects();
			paragraphStartAttributes = new TextAttributes();
			currentTextAttributes.Copy(paragraphStartAttributes);
			currentTextAttributes.Changed += new TextAttributesChangedEventHandler(OnTextAttributesChanged);
		}

		/// <summary>
		/// Escapes text with HTML special characters.
		/// </summary>
		/// <param name="text">Text to parse and add.</param>
		protected override void ParseText(string text)
		{
			currentParagraph.Text.Append(HttpUtility.HtmlEncode(text));
		}

		/// <summary>
		/// Adds the BR HTML tag to the paragraph.
		/// </summary>
		protected override void NewLine()
		{
			currentParagraph.Text.Append(newlineTag);
		}

		/// <summary>
		/// Adds paragraph's tags and ends conversion of the current paragraph.
		/// </summary>
		/// <remarks>
		/// Some code strings in that method are replaced tags, useful for overriding by subclassing conversion.
		/// 
		/// The unordered "/ul" closing tag should be prepended by addParagraphCloseTag, which must sees the
		/// ul tag at its end. But as the ListItem paragraph type indicates a list item was successfull ended,
		/// the unordered list tags must be added before, at the beginning of the /li tag when confirming
		/// paragraph completion. When the first list item is completed, its /ul tag comes in cache for the
		/// next step.
		/// </remarks>
		protected override void NextParagraph()
		{
			switch (groupStack.CurrentType)
			{
				case ParagraphType.Text:
					currentParagraph.Text.Insert(0, GetParagraphOpenTag(paragraphOpenTag, true));
					currentParagraph.Text.Append(GetParagraphCloseTag(paragraphCloseTag, true));
					if (lastParagraphType == ParagraphType.ListItem)
						currentParagraph.Text.Insert(0, GetParagraphCloseTag(unorderedListCloseTag, false));
					break;

				case ParagraphType.ListItem:
					currentParagraph.Text.Insert(0, GetParagraphOpenTag(listItemOpenTag, true));
					currentParagraph.Text.Append(GetParagraphCloseTag(listItemCloseTag, true));
					if (lastParagraphType != ParagraphType.ListItem)
						currentParagraph.Text.Insert(0, GetParagraphOpenTag(unorderedListOpenTag, false));
					break;
			}
			
			WriteConverted(currentParagraph.Text.ToString());

			currentTextAttributes.Copy(paragraphStartAttributes);
		}

		/// <summary>
		/// Paragraph's opening tag, with paragraph's formatting.
		/// </summary>
		/// <remarks>
		/// Useful for overriding in a subclass, without the whole parsing code.
		/// </remarks>
		/// <param name="template">
		/// Tag for paragraph surround.
		/// Should contain {style} place holder for HTML text formatting.
		/// </param>
		protected virtual string GetParagraphOpenTag(string template, bool withTextAttributes)
		{
			string res = template.Replace("{style}", currentParagraph.Alignment);
			if (withTextAttributes)
			{
				if (paragraphStartAttributes.Bold) res += boldTextOpenTag;
				if (paragraphStartAttributes.Italic) res += italicTextOpenTag;
				if (paragraphStartAttributes.Underline) res += underlinedTextOpenTag;
				if (paragraphStartAttributes.Font != null) res += fontOpenTag.Replace("{name}", HttpUtility.HtmlAttributeEncode(paragraphStartAttributes.Font));
			}
			return res;
		}
		
		/// <summary>
		/// Paragraph's closing tag, closing opened formats on text paragraph.
		/// </summary>
		protected virtual string GetParagraphCloseTag(string template, bool withTextAttributes)
		{
			string res = template;
			if (withTextAttributes)
			{
				if (currentTextAttributes.Bold) res = boldTextCloseTag + res;
				if (currentTextAttributes.Italic) res = italicTextCloseTag + res;
				if (currentTextAttributes.Underline) res = underlinedTextCloseTag + res;
				if (currentTextAttributes.Font != null) res = fontCloseTag + res;
			}
			return res;
		}

		/// <summary>
		/// Paragraph's text format handling function, called on text flow attributes changes.
		/// </summary>
		/// <remarks>
		/// Most interresting use is overriding to modify text flow's opening and closing tags,
		/// when an attribute changed.
		/// </remarks>
		protected virtual void OnTextAttributesChanged(object sender, TextAttributesChangedEventArgs e)
		{
			switch (e.ChangedAttribute)
			{
				case TextAttribute.Bold:
					if (currentTextAttributes.Bold) currentParagraph.Text.Append(boldTextOpenTag);
					else currentParagraph.Text.Append(boldTextCloseTag);
					break;

				case TextAttribute.Italic:
					if (currentTextAttributes.Italic) currentParagraph.Text.Append(italicTextOpenTag);
					else currentParagraph.Text.Append(italicTextCloseTag);
					break;

				case TextAttribute.Underline:
					if (currentTextAttributes.Underline) currentParagraph.Text.Append(underlinedTextOpenTag);
					else currentParagraph.Text.Append(underlinedTextCloseTag);
					break;

				case TextAttribute.Font:
					if (currentTextAttributes.Font != null)	currentParagraph.Text.Append(fontOpenTag.Replace("{name}", HttpUtility.HtmlAttributeEncode(currentTextAttributes.Font)));
					else currentParagraph.Text.Append(fontCloseTag);
					break;
			}
		}

		/// <summary>
		/// Dump image to disk (in distinct directory, with Html parameter controlling absolute name).
		/// </summary>
		/// <param name="imageData">Chunk of RTF with image data.</param>
		protected override Image ParseImageData(string imageData)
		{
			if (imageBaseDir == null) return null;

			Image imageResized = base.ParseImageData(imageData);
			string imageName = imageNameTpl.Replace("{n}", (System.Threading.Interlocked.Increment(ref currImageNum) - 1).ToString());
			imageResized.Save(System.IO.Path.Combine(imageBaseDir, imageName), System.Drawing.Imaging.ImageFormat.Jpeg);
			currentParagraph.Text.Append(imageTag.Replace("{uri}", imageBaseUri + imageName));

			return imageResized;
		}
	}
}
