/*
 * A borderless pop-up window that shows a borrowed content control next to an anchor control,
 * point or rectangle, kept inside the screen's working area. Setting ContentControl hooks Click,
 * DoubleClick and Resize on that control and on its children. The pop-up sizes itself to the
 * content plus padding, plus an optional OK/abort strip. The content is moved into the form when
 * the form becomes visible and taken out again when the form is deactivated, which also hides the
 * pop-up and raises DropDownHide. The OK and abort buttons, or a click or double-click on the
 * content when enabled, record a DialogResult and hide the pop-up.
 */
using System;
using System.ComponentModel;

namespace ValteNex.Windows.Forms
{
	public class DropDownForm : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Control contentControl = null;
		private System.Windows.Forms.Control dropDownControl = null;
		private Button abort;
		private Button ok;
		private System.Windows.Forms.Panel buttons;

		public event EventHandler DropDownShow = null;
		public event EventHandler DropDownHide = null;

		public DropDownForm() : this (null) {}
		public DropDownForm(System.Windows.Forms.Control dropDownControl)
		{
			// Der Aufruf ist für den Windows Form-Designer erforderlich.
			InitializeComponent();
			
			// Set Values
			StartPosition = System.Windows.Forms.FormStartPosition.Manual;
			ControlBox = false;
			MinimizeBox = false;
			MaximizeBox = false;
			FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
			ShowInTaskbar = false;
			DockPadding.All = 2;
			// Abort is the result of each showing unless the OK button, a hide-on-click or a
			// hide-on-double-click sets OK before hiding; OnVisibleChanged resets it on each show.
			DialogResult = System.Windows.Forms.DialogResult.Abort;
			// Default anchor for the parameterless DropDown(); that call needs it to be non-null
			// and to have a parent.
			this.dropDownControl = dropDownControl;
		}

		public System.Windows.Forms.Control ContentControl
		{
			get{ return contentControl; }
			set
			{
				// Swapping content unhooks the old control's handlers first; setting the same
				// control again does nothing, and null clears the content.
				if(contentControl != null)
				{
					if(contentControl == value)
						return;
					RemoveEvents(contentControl);
					contentControl = null;
					Owner = null;
				}
				if(value == null)
					return;

				contentControl = value;
				AddEvents(contentControl);

				// Owner is the form that holds the new content at the moment it is set, or null
				// when the content is not yet on a form.
				Owner = contentControl.FindForm();
			}
		}

		public bool ShowButtons
		{
			get{ return buttons.Visible; }
			set
			{
				// Resizes at once only when there is content; otherwise the next showing picks up
				// the change.
				buttons.Visible = value;
				if(contentControl != null)
					ResizeToFitContentControl();
			}
		}

#region Events
		private bool hideOnClick = false;
		public bool HideOnClick
		{
			get{ return hideOnClick; }
			set{ hideOnClick = value; }
		}

		private bool hideOnDoubleClick = false;
		public bool HideOnDoubleClick
		{
			get{ return hideOnDoubleClick; }
			set{ hideOnDoubleClick = value; }
		}
#endregion

		public virtual void DropDown()
		{
			DropDown(dropDownControl);
		}

		public virtual void DropDown(System.Windows.Forms.Control dropAt)
		{
			// The anchor's Left and Top are relative to its parent, so the parent converts them to
			// screen coordinates.
			System.Drawing.Point pt =
				dropAt.Parent.PointToScreen(
						new System.Drawing.Point(
							dropAt.Left, dropAt.Top));
			DropDown(
				new System.Drawing.Rectangle(
					pt, dropAt.Size));
		}

		public virtual void DropDown(System.Drawing.Point dropAt)
		{
			// The top-left corner goes at the point. A bottom overflow moves the pop-up up by its
			// own height so its bottom edge lands on the point, and a right overflow aligns its
			// right edge with the working area.
			Location = dropAt;
			System.Drawing.Rectangle rect =
				System.Windows.Forms.Screen.FromControl(this).WorkingArea;
			if( Bottom > rect.Bottom )
				Top = Top - Height;
			if( Right > rect.Right )
				Left = rect.Right - Width;
			if( Top < rect.Top ) Top = rect.Top;
			if( Left < rect.Left ) Left = rect.Left;

			// Show is called only when hidden, so a second call while open just moves the pop-up.
			if(!Visible)
				base.Show();
		}

		public virtual void DropDown(System.Drawing.Rectangle dropAt)
		{
			// Starts one pixel below the anchor, left-aligned with it.
			Top = dropAt.Bottom + 1;
			Left = dropAt.Left;

			System.Drawing.Rectangle rect =
				System.Windows.Forms.Screen.FromControl(this).WorkingArea;
			// On bottom overflow the pop-up flips above the anchor: an anchor with Top 500 and
			// Height 20 gives a starting Top of 521, and a 100-high pop-up then gets Top 521 - 121
			// = 400, so its bottom meets the anchor's top at 500.
			if( Bottom > rect.Bottom )
				Top = Top - (Height + dropAt.Height + 1);
			if( Right > rect.Right )
				Left = rect.Right - Width;
			// Clamping to the working area's top-left comes last, so that corner wins when the
			// pop-up is larger than the screen.
			if( Top < rect.Top ) Top = rect.Top;
			if( Left < rect.Left ) Left = rect.Left;
			
			if(!Visible)
				base.Show();
		}

		protected virtual void DoHide()
		{
			// OK, abort, the content click handlers and deactivation all hide through here, so
			// DropDownHide follows each of them.
			Hide();
			OnHide(EventArgs.Empty);
		}

		private void AddEvents(System.Windows.Forms.Control ctrl)
		{
			// Hooks the control and, recursively, the children it has right now; children added
			// later get no handlers.
			ctrl.DoubleClick += new EventHandler(OnContentControlDoubleClick);
			ctrl.Resize += new EventHandler(OnContentControlResize);
			ctrl.Click += new EventHandler(OnContentControlClick);
			foreach(System.Windows.Forms.Control control in ctrl.Controls)
				AddEvents(control);
		}

		private void RemoveEvents(System.Windows.Forms.Control ctrl)
		{
			// Unhooks the same three handlers over the same tree; removing a delegate that was
			// never attached has no effect.
			ctrl.Resize -= new EventHandler(OnContentControlResize);
			ctrl.DoubleClick -= new EventHandler(OnContentControlDoubleClick);
			ctrl.Click -= new EventHandler(OnContentControlClick);
			foreach(System.Windows.Forms.Control control in ctrl.Controls)
				RemoveEvents(control);
		}

		private void ResizeToFitContentControl()
		{
			if(contentControl == null)
				return;

			// The form is the content size plus padding, plus the button strip when it is visible:
			// a 100x80 content with 2-pixel padding and the 19-pixel strip gives 104x103.
			this.Width = contentControl.Width + this.DockPadding.Left + this.DockPadding.Right;
			this.Height = contentControl.Height + this.DockPadding.Top + this.DockPadding.Bottom;
			if(buttons.Visible)
				this.Height = this.Height + buttons.Height;
		}

#region EventListeners
		protected override void OnPaint(System.Windows.Forms.PaintEventArgs e)
		{
			System.Drawing.Graphics gr = e.Graphics;
			System.Drawing.Pen pen = new System.Drawing.Pen(System.Drawing.Color.Gray);
			// Width-1 and Height-1 keep the gray frame inside the client area, in the 2-pixel
			// padding around the content.
			gr.DrawRectangle(pen, new System.Drawing.Rectangle(0, 0, Width-1, Height-1));
			pen.Dispose();
		}

		protected override void OnVisibleChanged(EventArgs e)
		{
			// Filled when shown, not on activation: Mono does not activate the pop-up when it
			// is shown.
			if(Visible)
			{
				DialogResult = System.Windows.Forms.DialogResult.Abort;
				ResizeToFitContentControl();
				if(contentControl != null)
				{
					// The content lives in this form while it is shown and is taken out on
					// deactivation.
					Controls.Add(contentControl);
					// Fill docking makes the content follow the form's size while it is shown.
					contentControl.Dock = System.Windows.Forms.DockStyle.Fill;
					contentControl.BringToFront();
				}

				OnShow(e);
			}
			base.OnVisibleChanged(e);
		}

		protected override void OnDeactivate(EventArgs e)
		{
			if(contentControl != null)
			{
				Controls.Remove(contentControl);
			}

			DoHide();
			base.OnDeactivate(e);
		}

		protected virtual void OnShow(EventArgs e)
		{
			// Focus goes to the content so keyboard input lands there as soon as the pop-up
			// appears.
			if(contentControl != null)
				contentControl.Focus();
			if(DropDownShow != null)
				DropDownShow(this, EventArgs.Empty);
		}

		protected virtual void OnHide(EventArgs e)
		{
			if(DropDownHide != null)
				DropDownHide(this, EventArgs.Empty);
		}

		protected virtual void OnOkClick(object sender, EventArgs e)
		{
			DialogResult = System.Windows.Forms.DialogResult.OK;
			DoHide();
		}

		protected virtual void OnAbortClick(object sender, EventArgs e)
		{
			DialogResult = System.Windows.Forms.DialogResult.Abort;
			DoHide();
		}

		protected virtual void OnContentControlClick(object sender, EventArgs e)
		{
			if(hideOnClick)
			{
				DialogResult = System.Windows.Forms.DialogResult.OK;
				DoHide();
			}
		}

		protected virtual void OnContentControlDoubleClick(object sender, EventArgs e)
		{
			if(hideOnDoubleClick)
			{
				DialogResult = System.Windows.Forms.DialogResult.OK;
				DoHide();
			}
		}

		protected virtual void OnContentControlResize(object sender, EventArgs e)
		{
			// Any resize of the content, or of a child hooked by AddEvents, resizes the form to
			// the content's current size.
			ResizeToFitContentControl();
		}
#endregion

#region Designer-managed Code
		/// <summary>
		/// Both buttons dock right; abort is added first and ends up to the left of ok, as their
		/// Locations 153 and 223 show.
		/// </summary>
		private void InitializeComponent()
		{
			//
			// DropDownForm
			//
			this.AutoScaleDimensions = new System.Drawing.SizeF(6.0F, 13.0F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(292, 266);
			//
			// buttons
			//
			buttons = new System.Windows.Forms.Panel();
			//
			// abort
			//
			abort = new Button();
			abort.ButtonStyle = ButtonStyle.Default;
			abort.Dock = System.Windows.Forms.DockStyle.Right;
			abort.Location = new System.Drawing.Point(153, 0);
			abort.Name = "abort";
			abort.Size = new System.Drawing.Size(69, 19);
			abort.TabIndex = 1;
			abort.Text = "abbrechen";
			abort.Click += new EventHandler(OnAbortClick);
			//
			// ok
			//
			ok = new Button();
			ok.ButtonStyle = ButtonStyle.Default;
			ok.Dock = System.Windows.Forms.DockStyle.Right;
			ok.Location = new System.Drawing.Point(223, 0);
			ok.Name = "ok";
			ok.Size = new System.Drawing.Size(69, 19);
			ok.TabIndex = 0;
			ok.Text = "ok";
			ok.Click += new EventHandler(OnOkClick);

			buttons.Controls.Add(abort);
			buttons.Controls.Add(ok);
			buttons.Dock = System.Windows.Forms.DockStyle.Bottom;
			buttons.Location = new System.Drawing.Point(0, 247);
			buttons.Name = "buttons";
			buttons.Size = new System.Drawing.Size(292, 19);
			buttons.TabIndex = 0;
			buttons.SuspendLayout();
			buttons.ResumeLayout(false);
			Controls.Add(this.buttons);
			Name = "DropDownForm";
			Text = "DropDownForm";
			this.SuspendLayout();
			this.ResumeLayout(false);
		}
#endregion

	}
}
