/*
 * A panel whose child controls can be dragged onto one another, with one child tracked as
 * selected. Added controls get mouse handlers and, unless their type carries
 * DrapPanelUndragableControlAttribute, drag handlers down through their descendants. Mouse down
 * sets the source and start point, mouse move starts a Link drag past a threshold, drag events
 * redraw a reversible line to the pointer, and the drop lets AcceptDrop decide whether the
 * destination becomes selected.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace ValteNex.Windows.Forms
{
	[
	DrapPanelUndragableControlAttribute()
	]
	public class DragPanel : System.Windows.Forms.Panel
	{
		public event EventHandler 
			SelectedControlChanged; 

		public DragPanel()
		{
			this.AllowDrop = true; 
			this.dragging = false; 
		}


		private bool drawDragLine = true; 

		public bool DrawDragLine
		{
			get
			{
				return this.drawDragLine;
			}
			set
			{
				this.drawDragLine = value; 
			}
		}

		private Control selectedControl = null;

		public Control SelectedControl
		{
			get
			{
				return this.selectedControl;
			}
		}

		/// <summary>
		/// Ignores controls that are not direct children of the panel, and raises
		/// SelectedControlChanged even when the same control is selected again.
		/// </summary>
		public void SelectControl(Control control)
		{
			if (Controls.Contains(control) == false)
				return; 
			this.selectedControl = control;
			OnSelectedControlChanged(EventArgs.Empty); 
		}

		/// <summary>
		/// lastMouseLocation holds the end of the line currently on screen, with Point.Empty
		/// meaning no line is drawn.
		/// </summary>
		private bool dragging;
		private Control dragSource;
		private Point startPoint;
		private Point lastMouseLocation;

		private void OnChildMouseDown(object sender, MouseEventArgs e)
		{
			if (e.Button == MouseButtons.Left)
			{
				DrapPanelUndragableControlAttribute attr = (DrapPanelUndragableControlAttribute)
					Attribute.GetCustomAttribute(
					sender.GetType(),
					typeof(DrapPanelUndragableControlAttribute));

				if (attr == null)
				{
					dragSource = (Control) sender;
					startPoint = dragSource.PointToScreen(new Point(e.X, e.Y));
					lastMouseLocation = startPoint; 
					dragging = false;			
				}
				else
				{
					// An undraggable sender clears the source so OnChildMouseMove cannot start a
					// drag from it.
					dragSource = null; 
					dragging = false;
				}
			}

			// Selection goes to the panel's direct child that contains the clicked control, for
			// example a group box rather than the button inside it.
			Control	newSelectedControl = GetContainerControl((Control)sender); 

			if (newSelectedControl != this.selectedControl)
			{
				this.selectedControl = newSelectedControl; 
				OnSelectedControlChanged(EventArgs.Empty); 
			}
			else
			{
				this.selectedControl = newSelectedControl;
			}
		}

		private void OnChildMouseMove(object sender, MouseEventArgs e)
		{
			if (e.Button != MouseButtons.Left)
				return;
			if (dragging || dragSource == null)
				return;

			// Both axes must move at least half the system drag size before a drag starts; with a
			// 4x4 drag size, a move of 10 pixels right and 1 down does not start one.
			Point p = dragSource.PointToScreen(new Point(e.X, e.Y));
         

			// if the user moves the pointer a specific amount away from 
			// her starting (x,y)-coordinate, she 
			// is in DragOver mode 
			if (((System.Math.Abs(p.X - startPoint.X)) >= (SystemInformation.DragSize.Width / 2)) &&            
				((System.Math.Abs(p.Y - startPoint.Y)) >= (SystemInformation.DragSize.Height / 2))) 
			{
				dragging = true;
				dragSource.DoDragDrop(dragSource, DragDropEffects.Link);	
			}
		}

		private void OnChildDragDrop(object sender, DragEventArgs e)
		{
			Control source = dragSource;
			Control destination = (Control) (sender);

			// Drawing the same reversible line a second time erases it, so this removes the last
			// line before the drop is handled.
			if (lastMouseLocation != Point.Empty)
				DrawMouseLine(this.startPoint, this.lastMouseLocation);

			

			HandleDrop(source, destination);

			

			dragSource = null;
			dragging = false;
		}

		private void OnChildDragEnter(object sender, DragEventArgs e)
		{
			e.Effect = DragDropEffects.Link;
			if (this.drawDragLine && this.dragging) 
			{
				// First erases the previously drawn line, then draws a new one to the pointer;
				// DragEventArgs coordinates are screen coordinates, matching startPoint.
				if (lastMouseLocation != Point.Empty) 
					DrawMouseLine(this.startPoint, lastMouseLocation);

				lastMouseLocation.X = e.X; 
				lastMouseLocation.Y = e.Y; 

				DrawMouseLine(startPoint, lastMouseLocation);
			}
		}

		protected override void OnDragOver(DragEventArgs e)
		{
			base.OnDragOver (e);

			if (this.drawDragLine && this.dragging) 
			{
				if (lastMouseLocation != Point.Empty) 
					DrawMouseLine(this.startPoint, lastMouseLocation);

				lastMouseLocation.X = e.X; 
				lastMouseLocation.Y = e.Y; 

				DrawMouseLine(startPoint, lastMouseLocation);
			}
		}

		protected override void OnDragEnter(DragEventArgs e)
		{
			base.OnDragEnter (e);
			// The panel's own background refuses drops, while hooked children set Link in
			// OnChildDragEnter.
			e.Effect = DragDropEffects.None;
		}

		protected override void OnDragLeave(EventArgs e)
		{
			base.OnDragLeave (e);
			
			if (this.drawDragLine)
				DrawMouseLine(startPoint, lastMouseLocation);
			
			// Resetting to Empty stops the next drag enter or drag over from erasing a line that
			// is no longer on screen.
			this.lastMouseLocation = Point.Empty; 
		}

		protected virtual void DrawMouseLine(Point start, Point end)
		{
			System.Windows.Forms.ControlPaint.DrawReversibleLine(start, end, 
				this.BackColor); 
		}

		protected override void OnControlAdded(ControlEventArgs e)
		{
			base.OnControlAdded (e);

			EnableDrag(e.Control);
			
		}

		private void EnableDrag(Control control)
		{
			control.MouseDown += new MouseEventHandler(OnChildMouseDown);
			control.MouseMove += new MouseEventHandler(OnChildMouseMove);

			DrapPanelUndragableControlAttribute attr = (DrapPanelUndragableControlAttribute)
				Attribute.GetCustomAttribute(
				control.GetType(),
				typeof(DrapPanelUndragableControlAttribute));

			// Undraggable controls keep their mouse handlers for selection but are neither drop
			// targets nor scanned for children.
			if (attr == null)
			{
				control.AllowDrop = true; 
				control.DragEnter += new DragEventHandler(OnChildDragEnter);
				control.DragDrop += new DragEventHandler(OnChildDragDrop);

				foreach (Control childControl in control.Controls)
				{
					EnableDrag(childControl); 
				}
			}
		}

		private void HandleDrop(Control source, Control destination)
		{
			source = GetContainerControl(source); 
			destination = GetContainerControl(destination); 

			if (AcceptDrop(source, destination))
			{
				SelectControl(destination); 
			}

			dragSource = null;
			dragging = false;
		}

		protected Control GetContainerControl(Control control)
		{
			// Climbs parents until reaching a control whose parent is this panel; a control
			// outside the panel climbs to its top-level ancestor.
			while (
				control != null 
				&& control.Parent != null 
				&& control.Parent != this
				)
			{
				control = control.Parent; 
			}

			return control; 
		}

		protected virtual bool AcceptDrop(Control source, Control destination)
		{
			return true; 
		}


		protected virtual void OnSelectedControlChanged(EventArgs e)
		{
			if (this.SelectedControlChanged != null)
				this.SelectedControlChanged(this, e); 
		}
	}

	public class DrapPanelUndragableControlAttribute : Attribute
	{
		public DrapPanelUndragableControlAttribute()
		{
		}
	}
}
