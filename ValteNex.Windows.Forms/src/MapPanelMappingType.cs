/*
 * Enumerates four mapping kinds for a map panel, from Default to None.
 */
namespace ValteNex.Windows.Forms
{
	public enum MapPanelMappingType
	{
		Default = 0,
		StartOfCircelReference = 1,
		MulitpleReference = 2,
		None = 3,
	}
}
