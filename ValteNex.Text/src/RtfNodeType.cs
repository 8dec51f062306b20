namespace ValteNex.Text
{
	/// <summary>
	/// Smallest elements of an RTF source code that can be processed by RTF SAX-based parsers.
	/// </summary>
	public enum RtfNodeType
	{
		/// <summary>
		/// This is the "{" character to introduce sub-sources.
		/// </summary>
		BeginGroup,

		/// <summary>
		/// This is the "}" character to finish sub-sources.
		/// </summary>
		EndGroup,

		/// <summary>
		/// RTF control words.
		/// </summary>
		ControlWord,

		/// <summary>
		/// The raw textual data defined in RTF source code.
		/// </summary>
		Text,

		/// <summary>
		/// Hexadecimal code; necessary to decode text data when specific like in embedded images.
		/// </summary>
		HexData,

		/// <summary>
		/// Primitive RTF type to store a picture.
		/// </summary>
		ImageData
	}
}
