namespace ValteNex.Text
{
	/// <summary>
	/// Classify the paragraphs, parsed in sequence, according to information about them in RTF source code.
	/// </summary>
	/// <remarks>
	/// This way, the parser can manages the treatments to do on each paragraphs type.
	/// </remarks>
	public enum ParagraphType
	{
		/// <summary>
		/// Indicates the parser not to deal yet about the paragraph it's in.
		/// </summary>
		/// <remarks>
		/// Set by default in the begining of a new paragraph.
		/// </remarks>
		Unknown,

		/// <summary>
		/// Explicitly says the parser to not treat the paragraph it's currently in.
		/// </summary>
		/// <remarks>
		/// For example the RTF chunk that defines list get a little discrepancy that gives to it a special traitment.
		/// </remarks>
		Ignored,

		/// <summary>
		/// The paragraph contains font names for Word files type.
		/// </summary>
		FontTable,

		/// <summary>
		/// Font names are attached to identifiers with which code references these names.
		/// </summary>
		Font,

		/// <summary>
		/// The explicit text paragraphs.
		/// </summary>
		Text,

		/// <summary>
		/// Conditions RTF dedicated to list construction, Word type.
		/// </summary>
		ListItem,

		/// <summary>
		/// RTF embedded picture, with image description in the document body.
		/// </summary>
		Picture,

		/// <summary>
		/// A plain paragraph outside of any list.
		/// </summary>
		Normal,

		/// <summary>
		/// A paragraph that follows list items and still belongs to the bulleted block.
		/// </summary>
		BulletedParagraph
	}
}
