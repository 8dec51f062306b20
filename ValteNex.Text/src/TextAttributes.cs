namespace ValteNex.Text
{
	public delegate void TextAttributesChangedEventHandler(object sender, TextAttributesChangedEventArgs e);

	/// <summary>
	/// Basic RTF text format.
	/// </summary>
	/// <remarks>
	/// Others not yet named in RtfConverter, but usable when the converter will accept them.
	/// </remarks>
	public class TextAttributes
	{
		private string font = null;
		private bool bold = false;
		private bool italic = false;
		private bool underline = false;
		
		/// <summary>
		/// Font name to use according to this setting.
		/// </summary>
		public string Font
		{
			get { return font; }
			set
			{
				// Changed is raised only when the value differs; assigning the same value raises
				// nothing.
				if (value != font)
				{
					font = value;
					OnChanged(new TextAttributesChangedEventArgs(TextAttribute.Font));
				}
			}
		}

		/// <summary>
		/// Bold on/off.
		/// </summary>
		public bool Bold
		{
			get { return bold; }
			set
			{
				if (value != bold)
				{
					bold = value;
					OnChanged(new TextAttributesChangedEventArgs(TextAttribute.Bold));
				}
			}
		}

		/// <summary>
		/// Italic on/off.
		/// </summary>
		public bool Italic
		{
			get { return italic; }
			set
			{
				if (value != italic)
				{
					italic = value;
					OnChanged(new TextAttributesChangedEventArgs(TextAttribute.Italic));
				}
			}
		}

		/// <summary>
		/// Underlining on/off.
		/// </summary>
		public bool Underline
		{
			get { return underline; }
			set
			{
				if (value != underline)
				{
					underline = value;
					OnChanged(new TextAttributesChangedEventArgs(TextAttribute.Underline));
				}
			}
		}

		/// <summary>
		/// Returns a copy of the current TextAttributes, by value.
		/// </summary>
		/// <param name="copyTo">The object to return as a copy of this object.</param>
		/// <returns>copyTo, or a new object when copyTo is null.</returns>
		public TextAttributes Copy(TextAttributes copyTo)
		{
			// Copying goes through the property setters. So copyTo raises Changed once for each
			// attribute that actually differs, but a newly created copy has no subscribers yet.
			if (copyTo == null) copyTo = new TextAttributes();

			copyTo.Font = this.font;
			copyTo.Bold = this.bold;
			copyTo.Italic = this.italic;
			copyTo.Underline = this.underline;
			return copyTo;
		}

		/// <summary>
		/// Called when one of attributes got value changed.
		/// </summary>
		protected virtual void OnChanged(TextAttributesChangedEventArgs e)
		{
			// With no subscribers, Changed is null and nothing is raised.
			if (Changed != null) Changed(this, e);
		}
		
		/// <summary>
		/// Called when one of attributes got value changed.
		/// </summary>
		public event TextAttributesChangedEventHandler Changed;
	}
}
