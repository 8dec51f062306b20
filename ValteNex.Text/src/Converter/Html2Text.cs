using System;
using System.Web;
using System.Text;
using System.Text.RegularExpressions;

namespace ValteNex.Text.Converter {
    public class Html2Text: AbstractConverter {
        private string[] nonTextAreaTags = {"head", "script", "style", "iframe"};
        public string[] NonTextAreaTags {
            get { return nonTextAreaTags; }
            set { 
                if (value == null)
                    throw new Exception("Value must not be null");
                nonTextAreaTags = value;
            }
        }

        protected override void Convert() {
			string html = InputString;

			html = RemoveNonTextAreas(html);
			html = RemoveRepeatedWhitespace(html);

			int index = 0,
				tagStart = 0;
			char[] checkChars = {' ', '>'};
            output = new StringBuilder();

			while (true) {
				//accidently mathed '<' while not inside a tag
				index = html.IndexOf('<', index);
				if (index == -1) {
					//if last tag is not close to the end of the html the text between the last tag and the end of the string
					//would be lost if not handled
					if (tagStart < html.Length)
						output.Append(HttpUtility.HtmlDecode(html.Substring(tagStart)));
					break;
				}
				if (index + 2 >= html.Length) {
					output.Append(HttpUtility.HtmlDecode(html.Substring(tagStart)));
					break;
				}

				//checks for '<' followed by whitespace, not possible in HTML, so skip this one
				if (IsWhitespace(html[index + 1])) {
					index += 2;
					continue;
				}

				//get text content in front of the tag
				output.Append(HttpUtility.HtmlDecode(html.Substring(tagStart,index - tagStart)));

				//jump to end of opening tag
				if ((tagStart = html.IndexOfAny(checkChars, index + 1)) < 0) break;

				index++;
				string tag = html.Substring(index, tagStart - index);

				//create text content from tag, i.e. <p> or <br> to "\t" or "\r\n"
				output.Append(ParseTag(tag));

				if ((tagStart = html.IndexOf('>', index)) < 0) break;
				tagStart++;
				index=tagStart;
			}
		}

		protected string ParseTag(string tag) {
			string insertText;
			switch (tag.Trim().ToLower()) {
				case "p":
					insertText = "\r\n\r\n";
					break;
				case "h1":
				case "h2":
				case "h3":
				case "h4":
				case "h5":
				case "h6":
				case "/h1":
				case "/h2":
				case "/h3":
				case "/h4":
				case "/h5":
				case "/h6":
				case "table":
				case "/table":
				case "/li":
				case "/ul":
				case "/option":
				case "div":
				case "tr":
					insertText = "\r\n";
					break;
				case "br":
				case "hr":
				case "br/":
				case "hr/":
					insertText = "\r\n";
					break;
				case "td":
				case "th":
				case "li":
					insertText = "\t";
					break;
				default:
					insertText = "";
					break;
			}

			if (ConvertToSingleLineText && insertText.Length>0) {
				if (output.Length>0 && output[output.Length-1]==' ')
					return "";
				else
					return " ";
			} else
				return insertText;
		}

		/// <summary>Checks whether the char is one of the whitespaces '\r\n\t '</summary>
		protected bool IsWhitespace(char c) {
			switch (c) {
				case '\t':
				case '\n':
				case '\r':
				case ' ':
					return true;
			}
			return false;
		}

		protected virtual string RemoveRepeatedWhitespace(string source) {
			Regex blanks = new Regex("[\\s\\r\\n\\t]{2,}");
			source = blanks.Replace(source, " ");
			return source;
		}
		
		/// <summary>HTML documents contain the actual HTML markup as well as the actual text inside of the markup. This 
		/// method evaluates all areas inside HTML tags given in the NonTextAreaTags array and removes them from the HTML
		/// document. May be useful if you are only interested in the text part inside of the HTML document, especially for
		/// JavaScript or embedded cascade style sheets which normally are not readable.</summary>
		protected virtual string RemoveNonTextAreas(string source) {
			StringBuilder result = new StringBuilder();

			//remove comments first as they may mess up the markup-detection
			result.Append(RemoveComments(source));

			string tag;
			int pos, closePos;
			string tagOpenStart, tagCloseStart;

			//loop through all possible tags
			foreach (string t in nonTextAreaTags) {
				tag = t; //dont modify original...not used yet but may be useful later on
				pos = 0;
				closePos = 0;
				tagOpenStart = "<"+tag;
				tagCloseStart = "</" + tag;

				//remove all instances of this certain tag
				while ((pos=String.IndexOf(result.ToString(), tagOpenStart, pos, true)) > -1) {

					//a longer tag name with the same start (e.g. '<header' for '<head') is not this tag, go on behind it
					if (pos + tagOpenStart.Length < result.Length && Char.IsLetterOrDigit(result[pos + tagOpenStart.Length])) {
						pos += tagOpenStart.Length;

					//could not find close tag, modify pos to not find this tag again
					} else if ((closePos = String.IndexOf(result.ToString(), tagCloseStart, pos + tagOpenStart.Length, true)) <0 ) {
						pos += tag.Length + 1; //could not find close tag so just continue a bit further to none-detected this open tag
					
					//could not get '>' (means: '</script 'instead of '</script>')for end of close tag, modify pos to no find this tag again
					} else if ((closePos = result.ToString().IndexOf('>', closePos+tagCloseStart.Length)) < 0) {
						pos += tag.Length+1; //see previous if statement
				
					} else {
						
						closePos++; //include the '>' of the close tag
						result.Remove(pos, (closePos - pos));

					}
				}//while (found one open tag)
			}

			return result.ToString();
		}

		/// <summary>Removes comments like XML does with &lt;!-- { comments } - &gt;</summary>
		protected virtual string RemoveComments(string source) {
			StringBuilder result = new StringBuilder();
			result.Append(source);

			int pos = 0,
				closePos = 0;

			string opens = "<!--",
				closes = "-->";

			//remove all comments
			while ((pos = String.IndexOf(result.ToString(), opens, pos, true)) > -1) { 

				
				if ((closePos = String.IndexOf(result.ToString(), closes, pos+opens.Length, true)) < 0) {
						pos += opens.Length; //could not find close tag so just continue a bit further to none-detected this open tag

				} else {
						closePos+=closes.Length; //include the close tag

						result.Remove(pos, (closePos - pos));

				}
			}

			return result.ToString();
		}
	}

}
