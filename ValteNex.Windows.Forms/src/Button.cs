/*
 * Maps a ButtonStyle choice onto the base button's FlatStyle, border width and back colour; the
 * setter stores the style, then applies that style's settings in one switch.
 */
namespace ValteNex.Windows.Forms
{
	public class Button : System.Windows.Forms.Button
	{
		private ButtonStyle style = ButtonStyle.Default;
		private int flatAppearanceBorderSize = 1;

		public Button()
		{
			// Captures the default border width so Default and Flat can restore it after
			// Borderless has set it to zero.
			flatAppearanceBorderSize = FlatAppearance.BorderSize;
		}

		public ButtonStyle ButtonStyle
		{
			get{ return style; }
			set
			{
				style = value;

				switch(style)
				{
					case ButtonStyle.Default:
						FlatStyle = System.Windows.Forms.FlatStyle.Standard;
						FlatAppearance.BorderSize = flatAppearanceBorderSize;
						break;

						case ButtonStyle.Flat:
						FlatStyle = System.Windows.Forms.FlatStyle.Flat;
						FlatAppearance.BorderSize = flatAppearanceBorderSize;
						break;

						case ButtonStyle.Borderless:
						FlatStyle = System.Windows.Forms.FlatStyle.Flat;
						FlatAppearance.BorderSize = 0;
						break;

						// Only FlatStyle changes here, so the border width stays whatever the
						// previous style left, such as zero after Borderless.
						case ButtonStyle.Gadget:
						FlatStyle = System.Windows.Forms.FlatStyle.Popup;
						break;

						// No other case sets BackColor, so a style chosen after Transparent keeps
						// the transparent background.
						case ButtonStyle.Transparent:
						FlatStyle = System.Windows.Forms.FlatStyle.Flat;
						FlatAppearance.BorderSize = 0;
						BackColor = System.Drawing.Color.Transparent;
						break;
				}
			}
		}
	}
}
