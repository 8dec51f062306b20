using System.Text;

namespace ValteNex.Text
{
	/// <summary>
	/// Paragraph is the basic block to build documents parsed in RtfConverter.
	/// </summary>
	/// <remarks>
	/// A paragraph's type is memorized in the GroupStack class, whose interface
	/// is appropriate for runnning RtfConverter (for example, high performance for
	/// reading "CurrentType" which is a direct access to the topmost element of the
	/// stack : the current paragraph type).
	/// </remarks>
	public class Paragraph
	{
		/// <summary>
		/// Returns a copy of the current Paragraph, by value.
		/// </summary>
		/// <param name="copyTo">The object to return as a copy of this object.</param>
		public void Copy(Paragraph copyTo)
		{
			// Text gets its own StringBuilder, so later appends to either paragraph do not show in
			// the other. Alignment is a string and cannot be changed in place.
			copyTo.Text = new StringBuilder(Text.ToString());
			copyTo.Alignment = Alignment;
		}

		/// <summary>
		/// The paragraph's text.
		/// </summary>
		public StringBuilder Text = new StringBuilder();

		/// <summary>
		/// Format of the paragraph.
		/// </summary>
		/// <remarks>
		/// Cannot be private because it is used as a const for performances improoving reasons (direct
		/// access while no need to treat these constants at an upper abstraction level.
		/// </remarks>
		public string Alignment = "";
	}
}
