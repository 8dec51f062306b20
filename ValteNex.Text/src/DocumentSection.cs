namespace ValteNex.Text
{
	/// <summary>
	/// Parsed sections of the RTF document.
	/// </summary>
	/// <remarks>Design dependant on RTF control words, mainly related to Word 95-XP.</remarks>
	public enum DocumentSection
	{
		/// <summary>
		/// Document's header.
		/// </summary>
		Header,
		
		/// <summary>
		/// Document's text body.
		/// </summary>
		Body
	}
}
