/*
 * Gives the standard toolbar a flat, borderless look and adds buttons, optionally loading each
 * button's image from a file into an image list created on first use.
 */
using System.Drawing;
using System.Windows.Forms;

namespace ValteNex.Windows.Forms
{
	public class ToolBar : System.Windows.Forms.ToolBar
	{


		public ToolBar()
		{
			Appearance = ToolBarAppearance.Flat;
			BorderStyle = BorderStyle.None;
			Divider = false;
		
		}

		public virtual void AddButton(ToolBarButton button, string imageFile)
		{
		
			if ( ImageList == null )
			{
				ImageList = new System.Windows.Forms.ImageList();
			}

			ImageList.Images.Add( System.Drawing.Image.FromFile(imageFile) );
			// The image just added is last in the list, so the third image gets index 2.
			button.ImageIndex = ImageList.Images.Count - 1;
			Buttons.Add ( button);

		}

		public virtual void AddButton(ToolBarButton button)
		{
			Buttons.Add ( button);
		}
	}
}
