/*
 * Turns RTF into plain text: text goes straight to output, line and paragraph breaks become CRLFs
 * or single-line separators, and images are dropped.
 */
using System;

namespace ValteNex.Text.Converter {
	public class Rtf2Text : AbstractRtfConverter {

		//do nothing just append to output stream
		protected override void ParseText(string text) {
			output.Append(text);

			// Stops parsing once the limit is reached; the base getter trims any overshoot.
			if (MaxOutputLength > -1 && output.Length >= MaxOutputLength) Abort();
		}
		
		protected override void NewLine() {
			if (!ConvertToSingleLineText)
				output.Append("\r\n");
			else
				output.Append(" ");
		}

		protected override void NextParagraph() {
			if (!ConvertToSingleLineText)
				output.Append("\r\n\r\n");
			else
				output.Append(" / ");
		}

		protected override System.Drawing.Image ParseImageData(string imageData) {
			return null; //no image support here
		}
	}

}
