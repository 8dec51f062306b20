/*
 * A button that opens a DropDownForm anchored to itself. The form is built once in the
 * constructor, and the content and hide settings pass straight through to it. Each click drops the
 * form down just below the button, or above it when the bottom of the screen is in the way.
 */
using System;

namespace ValteNex.Windows.Forms
{
	public class DropDownButton : Button
	{
		DropDownForm dropDownForm;

		public DropDownButton()
		{
			dropDownForm = new DropDownForm(this);
		}

		public System.Windows.Forms.Control DropControl
		{
			get{ return dropDownForm.ContentControl; }
			set{ dropDownForm.ContentControl = value; }
		}

#region Events
		public bool HideDropDownOnClick
		{
			get{ return dropDownForm.HideOnClick; }
			set{ dropDownForm.HideOnClick = value; }
		}

		public bool HideDropDownOnDoubleClick
		{
			get{ return dropDownForm.HideOnDoubleClick; }
			set{ dropDownForm.HideOnDoubleClick = value; }
		}

		public bool ShowButtonsInDropDown
		{
			get{ return dropDownForm.ShowButtons; }
			set{ dropDownForm.ShowButtons = value; }
		}
#endregion

		public virtual void ShowDropDown()
		{
			dropDownForm.DropDown();
		}

		public virtual void HideDropDown()
		{
			dropDownForm.Hide();
		}

		protected override void OnClick(EventArgs e)
		{
			ShowDropDown();
		}
	}
}
