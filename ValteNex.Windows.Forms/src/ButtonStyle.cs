/*
 * Enumerates the visual styles a button can take, from default to transparent.
 */
namespace ValteNex.Windows.Forms
{
	public enum ButtonStyle
	{
		Default = 0,
		Flat = 1,
		Borderless = 2,
		Gadget = 3,
		Transparent = 4,
	}
}
