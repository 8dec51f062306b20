using System;
using System.Drawing;

namespace ValteNex.Text
{
	/// <summary>
	/// Class to convert RTF to SL unformatted text (flattened text).
	/// </summary>
	/// <remarks>For example instanciation of RtfConverter to see a specific conversion.</remarks>
	public class Rtf2SingleLinePlainText : AbstractRtfConverter
	{
		private string rtf = null;
		private string text = null;
		private int maxlen = -1;

		/// <param name="rtf">Object source.</param>
		public Rtf2SingleLinePlainText(string rtf)
		{
			this.rtf = rtf;
		}

		/// <summary>
		/// Unutilized constructor (no source).
		/// </summary>
		public Rtf2SingleLinePlainText() : this(null)
		{}

		/// <summary>
		/// The RTF code source.
		/// </summary>
		public string Rtf
		{
			get { return rtf; }
			set
			{
				rtf = value;
				// Clearing the cached text makes the next Text read convert the new source.
				text = null;
			}
		}

		/// <summary>
		/// Builds unformatted text from the RTF source code.
		/// </summary>
		public string Text
		{
			get {
				if (rtf == null) return null;
				// The conversion runs only once per source. Later reads return the cached string
				// until Rtf is set again.
				if (text == null)
				{
					Convert(rtf);
					text = converted.ToString();
				}
				return text;
			}
		}

		/// <summary>
		/// Limit unformatted text size to this length. -1 to unset.
		/// </summary>
		public int MaxLength
		{
			get { return maxlen; }
			set { maxlen = value; }
		}

		/// <summary>
		/// Parses control words plain text, for a SL unformatted result.
		/// </summary>
		protected override void ParseText(string text)
		{
			converted.Append(text);
			// Once the output reaches maxlen it is cut to exactly maxlen and parsing stops. For
			// example, with maxlen 10 and 12 characters appended, 10 are kept.
			if (maxlen > -1 && converted.Length >= maxlen)
			{
				converted.Length = maxlen;
				Abort();
			}
		}

		/// <summary>
		/// Parses a SL unformatted new line character through RTF nodes.
		/// </summary>
		protected override void NewLine()
		{
			// Line breaks become a single space and paragraph breaks " / ", so the result stays on
			// one line.
			converted.Append(" ");
		}

		/// <summary>
		/// Appends an unformatted SL paragraph delimiter.
		/// </summary>
		protected override void NextParagraph()
		{
			converted.Append(" / ");
		}

		/// <summary>
		/// Does not add pictures.
		/// </summary>
		/// <param name="imageData">Input data from RTF code source, with the same entry type as the abstract converter's.</param>
		protected override Image ParseImageData(string imageData)
		{
			return null;
		}
	}
}
