/*
 * A scrolling list with one button per image in an ImageList; it records which image was clicked
 * and passes the click on through ButtonClick. The buttons are built when the list is assigned if
 * the window handle already exists, and otherwise when the handle is created.
 */
using System;
using System.Windows.Forms;

namespace ValteNex.Windows.Forms
{
	public class ImageListButtons : ControlsList
	{
		private ImageList images = null;
		private int selectedImageIndex = -1;
		private int maxPopUpHeight = 300;

		public event EventHandler ButtonClick = null;

		public ImageListButtons()
		{
		}

		public ImageList ImageList
		{
			get{ return images; }
			set {
				// Replacing the list drops the old buttons and the selection; a non-empty new list
				// starts with image 0 selected, an empty one with -1.
				if(images != null)
				{
					images = null;
					selectedImageIndex = -1;
					Clear();
				}
				images = value;
				if(images != null)
				{
					if(images.List.Images.Count > 0)
						selectedImageIndex = 0;
					if(IsHandleCreated)
						CreateButtons();
				}
			}
		}

		public System.Drawing.Image SelectedImage
		{
			get{ return images.List.Images[selectedImageIndex]; }
		}

		public int SelectedImageIndex
		{
			get{ return selectedImageIndex; }
			set{ selectedImageIndex = value; }
		}

		public int MaxPopUpHeight
		{
			get{ return maxPopUpHeight; }
			set{ maxPopUpHeight = value; }
		}

		protected virtual void CreateButtons()
		{
			// Width is one image, plus the 8 added to each button, plus 16 more; height fits every
			// button but is capped at MaxPopUpHeight, and AutoScroll covers the rest. Ten 16x16
			// images give 40x240; twenty would give 480, cut to 300.
			Width = images.List.ImageSize.Width + 8 + 16;
			Height = images.List.Images.Count * (images.List.ImageSize.Height + 8);
			if(Height > maxPopUpHeight)
				Height = maxPopUpHeight;

			foreach(System.Drawing.Image img in images.List.Images)
			{
				Button button = new Button();
				button.Text = "";
				button.Width = img.Width + 8;
				button.Height = img.Height + 8;
				button.Image = img;
				button.Click += new EventHandler(OnButtonClick);
				Add(button);
			}
			Invalidate();
		}

		protected virtual void OnButtonClick(object sender, EventArgs e)
		{
			// The clicked button's TabIndex is used as its image's index, so it must match that
			// image's position in the list.
			selectedImageIndex = ((Button)sender).TabIndex;
			if(ButtonClick != null)
				ButtonClick(sender, e);
		}

		protected override void OnHandleCreated(EventArgs e)
		{
			base.OnHandleCreated(e);
			// A recreated handle keeps the buttons already built.
			if(images != null && Controls.Count == 0)
				CreateButtons();
		}

	}
}
