/*
 * Walks a slash-separated tag path forward through the HTML, skipping to the end of each n-th
 * matching opening tag, and returns the text up to the next '<', or null if any search fails.
 */
using System;
using ValteNex;

namespace ValteNex.Text {
	public class HtmlPathReader {
		private string html;
		
		public HtmlPathReader(string html) {
			this.html = html;
		}

		/// <summary>Returns the text behind the tag given by a path like "div/p:2", where the number selects the n-th tag.</summary>
		public string GetText(string path) {
			string[] tokens = path.Split('/');
			int searchPos = 0;
			foreach (string token in tokens) {
				// Either ':' or '(' separates name and count, so "p:2" and "p(2)" both mean the
				// second p; without a separator the count is 1.
				string[] parts = token.Split(new char[]{':', '('});
				string tagName;
				int instance;

				if (parts.Length > 1) {
					tagName = parts[0];
					instance = Int.Extract(parts[1], 1);
				} else {
					tagName = token;
					instance = 1;
				}

				for (int i=0; i<instance; i++) {
					// This is a prefix match, so "<p" also hits "<pre".
					searchPos = html.IndexOf("<"+tagName, searchPos, StringComparison.InvariantCultureIgnoreCase);
					if (searchPos == -1) return null;
					searchPos += tagName.Length+1;

					searchPos = html.IndexOf(">", searchPos, StringComparison.InvariantCultureIgnoreCase);
					if (searchPos == -1) return null;
					searchPos ++;
				}
			}

			int tagEndPos=html.IndexOf("<", searchPos, StringComparison.InvariantCultureIgnoreCase);
			if (tagEndPos==-1) return null;

			return html.Substring(searchPos, tagEndPos-searchPos);
		}
	}
}
