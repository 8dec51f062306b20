/*
 * A label whose text can be edited in place when CanEditText is true. A double click docks a
 * borderless multiline TextBox over it, seeded with the current text; Return or losing focus
 * copies the box's text back, and Escape discards it. The abortedEdit flag decides whether hiding
 * copies text, and the TextBox is created once and reused.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms; 

namespace ValteNex.Windows.Forms
{
	public class Label : System.Windows.Forms.Label
	{
		public Label()
		{
		}

		private TextBox			editTextBox;
		private bool			enableEdit = false;
		private bool			abortedEdit = false; 

		public override string Text
		{
			set
			{
				// Marking the edit aborted first keeps any open edit from overwriting the value
				// being assigned.
				this.abortedEdit = true; 
				HideEditTextBox();
				base.Text = value; 
			}
			get
			{
				return base.Text; 
			}
		}

		[Category("Behavior")]
		[Description("Indicates whether the Text can be edited.")]
		public bool CanEditText
		{
			get
			{
				return this.enableEdit;
			}
			set
			{
				this.enableEdit = value;
			}
		}

		protected override void OnMouseDoubleClick(System.Windows.Forms.MouseEventArgs e)
		{
			base.OnMouseDoubleClick(e);
			if (this.editTextBox != null && this.editTextBox.Visible == true)
				return; 

			ShowEditTextBox(); 
		}

		private void ShowEditTextBox()
		{
			if (this.enableEdit == false)
				return;

			if (this.editTextBox == null)
			{
				this.editTextBox = new TextBox(); 
				this.editTextBox.LostFocus += new EventHandler(OnEditTextBoxLostFocus); 
				this.editTextBox.KeyDown +=new KeyEventHandler(OnEditTextBoxKeyDown); 
				this.editTextBox.Multiline = true; 
				this.editTextBox.Dock = DockStyle.Fill;
				this.editTextBox.BorderStyle = BorderStyle.None;
			}

			this.Controls.Add(this.editTextBox);
			this.editTextBox.Text = base.Text; 
			this.editTextBox.Visible = true; 
			this.editTextBox.Focus();
			// Cleared so a later Return or focus loss commits the edit.
			this.abortedEdit = false; 
		}

		private void HideEditTextBox()
		{
			if (this.editTextBox == null)
				return;

			// Makes repeated calls, such as Return followed by LostFocus, return without copying
			// text again.
			if (this.editTextBox.Visible == false)
				return;

			if (this.abortedEdit == false)
				base.Text = this.editTextBox.Text;

			this.editTextBox.Visible = false; 

			this.Controls.Remove(this.editTextBox);

		}

		private void OnEditTextBoxLostFocus(object sender, EventArgs e)
		{
			HideEditTextBox(); 
		}

		private void OnEditTextBoxKeyDown(object sender, KeyEventArgs e)
		{
			switch(e.KeyCode)
			{
				case Keys.Return:
				{
					this.abortedEdit = false; 
					HideEditTextBox();
				}
					break; 
				case Keys.Escape:
				{
					this.abortedEdit = true; 
					HideEditTextBox(); 
				}
					break; 
			}
		}
	}
}
