using System;
using System.Collections;

namespace ValteNex.Text
{
	/// <summary>
	/// Managing logging for the font table RTF nodes.
	/// </summary>
	/// <remarks>
	/// For Microsoft Word :
	/// Processing to extract the paragraph that contains the list of font used
	/// in the document (its length can be up to 64 characters, including the
	/// terminating null character).
	/// </remarks>
	public class FontTable : Hashtable
	{
		/// <summary>
		/// Current font ID specified in the most recent {fonttbl control word.
		///
		/// <p>RTF control word to extract from \fNN123 the identifier of font,
		/// as set relatively to values in the font list, prepared in the header,
		/// before text body wasn't written.</p>
		/// </summary>
		public int CurrentFontNumber = -1;

		/// <summary>
		/// Adds to the paragraph the name of the registered font, identified
		/// by the most recent \fontbl control word's identified.
		/// </summary>
		public void Add(string name)
		{
			// One font entry can arrive as several text pieces. They are joined under the current
			// number, and the old entry is removed first because Hashtable.Add throws on a
			// duplicate key.
			if (Contains(CurrentFontNumber))
			{
				name = this[CurrentFontNumber].ToString() + name;
				Remove(CurrentFontNumber);
			}
			// All semicolons and spaces are removed, so "Times New Roman;" is stored as
			// "TimesNewRoman".
			name = name.Replace(";", "");
			name = name.Replace(" ", "");
			Add(CurrentFontNumber, name);
		}

		/// <summary>
		/// Font name, putting in the document body from the preloaded font name list.
		/// </summary>
		/// <param name="number">The reference number (font id) for the font name to search.</param>
		/// <returns>null if no information about the specified font.</returns>
		public string Get(int number)
		{
			// Font number 0 always yields null, even when an entry for 0 was added.
			if (number == 0) return null;
			else if (Contains(number)) return this[number].ToString();
			else return null;
		}
	}
}
