/*
 * A drop-down button whose pop-up is an ImageListButtons selector without OK/abort buttons.
 * Choosing an image shows it on the button face, closes the pop-up and raises
 * SelectedImageChanged.
 */
using System;

namespace ValteNex.Windows.Forms
{
	public class ImageListSelectButton : DropDownButton
	{
		public event EventHandler SelectedImageChanged = null;
		private ImageListButtons selector;
		public ImageListSelectButton()
		{
			selector = new ImageListButtons();
			selector.ButtonClick += new EventHandler(OnSelectButtonClick);
			DropControl = selector;
			ShowButtonsInDropDown = false;
		}

		public ImageList ImageList
		{
			get{ return selector.ImageList; }
			set
			{
				selector.ImageList = value;
				// The face shows the first image, matching the selector, which also starts at
				// index 0.
				if(value != null)
					if(value.List.Images.Count > 0)
						Image = value.List.Images[0];
			}
		}

		public System.Drawing.Image SelectedImage
		{
			get{ return selector.SelectedImage; }
		}

		public int SelectedImageIndex
		{
			get{ return selector.SelectedImageIndex; }
			set
			{
				// Setting the index in code updates the face but does not raise
				// SelectedImageChanged.
				selector.SelectedImageIndex = value;
				Image = selector.SelectedImage;
			}
		}

		protected virtual void OnSelectButtonClick(object sender, EventArgs e)
		{
			Image = selector.SelectedImage;
			HideDropDown();
			if(SelectedImageChanged != null)
				SelectedImageChanged(this, EventArgs.Empty);
		}

	}
}
