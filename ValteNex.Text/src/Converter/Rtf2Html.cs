using System;
using System.IO;
using System.Text;
using System.Web;
using System.Drawing;
using System.Drawing.Imaging;
using ValteNex;
using ValteNex.IO;

namespace ValteNex.Text.Converter {
	public class Rtf2Html : AbstractRtfConverter {
		#region Control words

		//replaces <p style="center/right/left(default)">_converted text_<p />
		//{style} => style="center/right/left(default)"
		private string paragraphOpenTag="\r\n<p class=\"par{style}\">";
		private string paragraphCloseTag="</p>\r\n";

		//begin and end of a list
		private string unorderedListOpenTag="\r\n<ul>";
		private string unorderedListCloseTag="</ul>\r\n";

		//format listitem: no paragraphOpenTag and paragraphCloseTag!
		private string listItemOpenTag="\r\n<li class=\"par{style}\">";
		private string listItemCloseTag="</li>\r\n";

		//format of text, e.g. bold, italic, underlined, font(name)
		private string boldTextOpenTag="<span class=\"boldText\">";
		private string boldTextCloseTag="</span>";

		private string italicTextOpenTag="<span class=\"italicText\">";
		private string italicTextCloseTag="</span>";

		private string underlinedTextOpenTag="<span class=\"underlinedText\">";
		private string underlinedTextCloseTag="</span>";

		private string fontOpenTag="<span class=\"font{name}\">";
		private string fontCloseTag="</span>";

		//line break
		private string newlineTag="<br />";

		//url to the image file stored in the filesystem
		private string imageTag="<img src=\"{uri}\" alt=\"\" />";

		#endregion
		#region Image copy
		private string imageBaseDir=null;
		private string imageBaseUri="./";		
		private string imageNameTpl = "image{n}.jpg";

		private static int currImageNum = 0;
		#endregion
		#region Image copy properties
		public string ImageBaseDir {
			get { return imageBaseDir; }
			set { imageBaseDir = value; }
		}

		//for dynamic sites - e.g. http://servername/images/ or just as in this case a relative path like ("./")
		public string ImageBaseUri {
			get { return imageBaseUri; }
			set {
				imageBaseUri = value;
				//ensure correct format of path
				if (!imageBaseUri.EndsWith("/"))
					imageBaseUri += "/";
			}
		}

		/// <summary>Format of name in destination directory. {n}=>imageNumber let it start from 0 and increments with each new image found.
		/// Normally the extension should be gif or jpeg depending on the image save format (see ParseImageData method)</summary>
		public string ImageNameTemplate {
			get { return imageNameTpl; }
			set { imageNameTpl = value; }
		}

		#endregion
		private TextAttributes paragraphStartAttributes = null;

		public string ParagraphOpenTag {
			get { return paragraphOpenTag; }
			set { paragraphOpenTag = value; }
		}

		public string ParagraphCloseTag {
			get { return paragraphCloseTag; }
			set { paragraphCloseTag = value; }
		}

		protected override void Convert() {
			base.Convert();
			if (lastParagraphType==ParagraphType.ListItem)
				WriteConverted(GetParagraphCloseTag(unorderedListCloseTag, false));
		}

		protected override void InitConversionObjects() {
			base.InitConversionObjects();
			paragraphStartAttributes = new TextAttributes();
			currentTextAttributes.Copy(paragraphStartAttributes);
			//pass OnTextAttributesChanged for text attribute control words (like font,bold,italic,underlined) to HTML
			currentTextAttributes.Changed += new TextAttributesChangedEventHandler(OnTextAttributesChanged);
		}

		#region ToHtml conversion
		protected override void ParseText(string text) {
			//Convert tab char to HTML '&nbsp;'
			text = HttpUtility.HtmlEncode(text);
			text = text.Replace("\t", "&nbsp;&nbsp;&nbsp;&nbsp;");
			currentParagraph.Text.Append(text);
		}

		protected override void NewLine() {
			currentParagraph.Text.Append(newlineTag);
		}

		protected override void NextParagraph() {
			switch (groupStack.CurrentType) {
				case ParagraphType.Text:
					currentParagraph.Text.Insert(0, GetParagraphOpenTag(paragraphOpenTag, true));
					currentParagraph.Text.Append(GetParagraphCloseTag(paragraphCloseTag, true));
					if (lastParagraphType==ParagraphType.ListItem)
						currentParagraph.Text.Insert(0, GetParagraphCloseTag(unorderedListCloseTag, false));

					break;
				case ParagraphType.ListItem:
					currentParagraph.Text.Insert(0, GetParagraphOpenTag(listItemOpenTag, true));
					currentParagraph.Text.Append(GetParagraphCloseTag(listItemCloseTag, true));
					if (lastParagraphType!=ParagraphType.ListItem)
						currentParagraph.Text.Insert(0, GetParagraphOpenTag(unorderedListOpenTag, false));

					break;
			}

			WriteConverted(currentParagraph.Text.ToString());
			currentTextAttributes.Copy(paragraphStartAttributes);
		}

		protected virtual string GetParagraphOpenTag(string template, bool withTextAttributes) {
			string result = template.Replace("{style}", currentParagraph.Alignment);

			if (withTextAttributes) {
				if (paragraphStartAttributes.Bold) result += boldTextOpenTag;
				if (paragraphStartAttributes.Italic) result += italicTextOpenTag;
				if (paragraphStartAttributes.Underline) result += underlinedTextOpenTag;
				if (paragraphStartAttributes.Font!=null) result += fontOpenTag.Replace("{name}", paragraphStartAttributes.Font);
			}
			return result;
		}

		protected virtual string GetParagraphCloseTag(string template, bool withTextAttributes) {
			string result = template;
			
			if (withTextAttributes) {
			if (currentTextAttributes.Bold) result = boldTextCloseTag+result;
			if (currentTextAttributes.Italic) result = italicTextCloseTag+result;
			if (currentTextAttributes.Underline) result = underlinedTextCloseTag+result;
			if (currentTextAttributes.Font!=null) result = fontCloseTag+result;
			}

			return result;
		}

		/// <summary>Append HTML-open/close tag for changements of bold, italic, underlined or current font</summary>
		protected virtual void OnTextAttributesChanged(object sender, TextAttributesChangedEventArgs e){
			switch (e.ChangedAttribute) {
				case TextAttribute.Bold:
					if (currentTextAttributes.Bold)
						currentParagraph.Text.Append(boldTextOpenTag);
					else
						currentParagraph.Text.Append(boldTextCloseTag);
					break;
				case TextAttribute.Italic:
					if (currentTextAttributes.Italic)
						currentParagraph.Text.Append(italicTextOpenTag);
					else
						currentParagraph.Text.Append(italicTextCloseTag);
					break;
				case TextAttribute.Underline:
					if (currentTextAttributes.Underline)
						currentParagraph.Text.Append(underlinedTextOpenTag);
					else
						currentParagraph.Text.Append(underlinedTextCloseTag);
					break;
				case TextAttribute.Font:
					if(currentTextAttributes.Font!=null)
						currentParagraph.Text.Append(fontOpenTag.Replace("{name}", currentTextAttributes.Font));
					else
						currentParagraph.Text.Append(fontCloseTag);
					break;
			}
		}

		/// <summary>Copy image to imageBaseDir using a simple counting inc file name</summary>
		protected override Image ParseImageData(string imageData) {
			if (imageBaseDir==null)
				return null;

			Image image = base.ParseImageData(imageData);

			//append image name to output stream
			string imageName = imageNameTpl.Replace("{n}",(System.Threading.Interlocked.Increment(ref currImageNum) - 1).ToString());
			image.Save(System.IO.Path.Combine(imageBaseDir, imageName), ImageFormat.Jpeg);
			currentParagraph.Text.Append(imageTag.Replace("{uri}", imageBaseUri+imageName));

			return image;
		}
		#endregion

	}
}
