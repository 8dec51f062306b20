using System;

namespace ValteNex.Text
{
	/// <summary>
	/// None is only the field default; the setters raise one of the four named attributes.
	/// </summary>
	public enum TextAttribute {
		Font,
		Bold,
		Italic,
		Underline,
		None
	};
	
	/// <summary>
	/// EventArgs dedicated to TextAttributes.
	/// </summary>
	public class TextAttributesChangedEventArgs : EventArgs
	{
		/// <summary>
		/// The previous RTF text attribute whose value has changed in the TextAttributes containing.
		/// </summary>
		public TextAttribute ChangedAttribute = TextAttribute.None;

		/// <summary>
		/// This is internal, so only this assembly creates these arguments.
		/// </summary>
		internal TextAttributesChangedEventArgs(TextAttribute changedAttribute)
		{
			ChangedAttribute = changedAttribute;
		}
	}
}
