namespace ValteNex.Text
{
	/// <summary>
	/// Differents attributes about an image, parsed in RTF source.
	/// </summary>
	/// <remarks>All of these are in Twips, 1/1440 of an inch.</remarks>
	public class ImageAttributes
	{
		/// <summary>
		/// The width of the image.
		/// </summary>
		public int Width = 0;

		/// <summary>
		/// The height of the image.
		/// </summary>
		public int Height = 0;
	}
}
