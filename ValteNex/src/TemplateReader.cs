using System;

namespace ValteNex{
	/// <summary>
	/// This class handles some basic templating functions.
	/// A tag is something like "{date}".
	/// </summary>
	public class TemplateReader{
		public TemplateReader(string text){
			Text = text;
		}
		public TemplateReader(string text, string startTag, string endTag){
			Text = text;
			this.startTag = startTag;
			this.endTag = endTag;
		}
		private string text = null;
		private string startTag = "{";
		private string endTag = "}";
		private int start = -1; //start inclusive
		private int end = -1; //end inclusive
		private string currentName = null;
		private string currentValue = null;

		public string Text{
			get{return text;}
			set{
				text = value;
				start = -1;
				end = -1;
			}
		}

		/// <summary>
		/// Moves to the next tag, if found, else it returns false.
		/// </summary>
		/// <returns></returns>
		public bool MoveNext(){
			currentValue = null;
			// The search starts just after the previous end tag, so a template is walked once from
			// left to right.
			end = text.IndexOf(endTag, end+1);
			if(end > -1){
				// The closest start tag before the end tag is used, so in "{a{b}" the tag name is
				// "b".
				start = text.Substring(0, end).LastIndexOf(startTag);
				if(start > -1){
					currentName = text.Substring(start + startTag.Length, end - start - startTag.Length); 
					return true;
				}
			}
			currentName = null;
			return false;
		}
		
		/// <summary>
		/// Gets the name of the current tag.
		/// </summary>
		public string CurrentName{get{return currentName;}}

		/// <summary>
		/// Gets or sets the value of the current tag.
		/// </summary>
		public string CurrentValue{
			get{return currentValue;}
			set{
				currentValue = value;
				// This rewrites text in place. The tag delimiters and the name are replaced by the
				// value.
				text = text.Substring(0, start) + value + text.Substring(end + endTag.Length);
				// These lines move start and end back by the length lost in the replacement, so
				// the next MoveNext search continues right after the inserted value.
				start -= startTag.Length;
				end -= startTag.Length;
				end -= endTag.Length;
				end -= currentName.Length - currentValue.Length;
			}
		}
	}
}
