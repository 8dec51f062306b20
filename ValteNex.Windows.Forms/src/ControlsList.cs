/*
 * A scrolling panel that stacks child controls as a vertical list and moves focus between
 * neighbouring entries, plus a helper class that searches control trees by name and by focus. Add
 * docks each entry to the top and brings it to the front, so the newest entry gets child index 0.
 * Top-docked controls are laid out from the highest index down, so index 0 is the lowest entry on
 * screen and one index lower is the entry below. Insert, the move methods and the focus methods
 * all work in these child indices. Each added entry's Enter event updates the record of the last
 * entered entry, and Remove and Dispose unhook it.
 */
using System;
using System.ComponentModel;
using System.Collections;
using System.Windows.Forms;

namespace ValteNex.Windows.Forms
{
	public class ControlsList : Panel
	{
		/// <summary>
		/// Set only by OnControlEntered; stays null until some entry has been entered.
		/// </summary>
		Control focused = null;

		public ControlsList()
		{
			AutoScroll = true;
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				foreach(Control control in Controls)
					control.Enter -= new EventHandler(OnControlEntered);
				Controls.Clear();
			}
			base.Dispose(disposing);
		}

		[Category("Data"),
		Description("Returns the Height of all Controls in this List")]
		public int ControlsHeight
		{
			get{
				// Sums every child's Height, hidden ones included, with no padding or scroll
				// offset: three 20-pixel rows give 60.
				int height = 0;
				foreach(System.Windows.Forms.Control c in Controls)
					height += c.Height;
				return height;
			}
		}

		[Category("Data"),
		Description("Returns the focused Control")]
		public Control FocusControl
		{
			get{ return focused; }
		}


#region Controller Methods
		public void Add(Control addThis)
		{
			Add(addThis, true);
		}
		public void Add(Control addThis, bool scrollIntoView)
		{
			// Adding an entry that is already in the list does nothing, so its Enter handler is
			// never hooked twice.
			if(Controls.Contains(addThis))
				return;

			Controls.Add(addThis);
			addThis.Dock = DockStyle.Top;
			addThis.BringToFront();
			addThis.Enter += new EventHandler(OnControlEntered);

			if(scrollIntoView)
				ScrollControlIntoView(addThis);
		}

		public void Insert(Control addThis, Control afterThis)
		{
			Insert(addThis, afterThis, true);
		}
		public void Insert(Control addThis, Control afterThis, bool scrollIntoView)
		{
			if(Controls.Contains(addThis))
				return;
			// Adds without scrolling first, so only the final position is scrolled to.
			Add(addThis, false);
			MoveAfter(addThis, afterThis);
			if(scrollIntoView)
				ScrollControlIntoView(addThis);
		}

		public void Remove(Control removeThis)
		{
			if(!Controls.Contains(removeThis))
				return;

			removeThis.Enter -= new EventHandler(OnControlEntered);

			// Before the entry goes, focus moves to the matching field in the entry below, or, for
			// the bottom entry at index 0, in the entry above.
			int i = Controls.IndexOf(removeThis);
			if(i>0)
				FocusNext(removeThis);
			else
				FocusPrevious(removeThis);
			Controls.Remove(removeThis);
		}
#endregion

#region Movement Methods
		public void MoveDown(Control moveThis)
		{
			int index = Controls.IndexOf(moveThis);
			// Index 0 is already the bottom entry; any other entry swaps places with the one below
			// it, and the two tab indices are nudged in opposite directions.
			if( index == 0 )
				return;
			Controls[index].TabIndex += 1;
			Controls[index-1].TabIndex -= 1;
			Controls.SetChildIndex(moveThis, index-1);
		}
		
		public void MoveUp(Control moveThis)
		{
			int index = Controls.IndexOf(moveThis);
			// The highest index is already the top entry; any other entry swaps places with the
			// one above it.
			if( index >= Controls.Count-1 )
				return;
			Controls[index].TabIndex -= 1;
			Controls[index+1].TabIndex += 1;
			Controls.SetChildIndex(moveThis, index+1);
		}

		public void MoveAfter(Control moveThis, Control moveAfterThis)
		{
			// Putting moveThis at one below the target's index places it directly beneath the
			// target: with [new, B, C] and target C at index 2, SetChildIndex(new, 1) gives [B,
			// new, C]. Entries from index-1 down to 1 get their TabIndex raised by one.
			int index = Controls.IndexOf(moveAfterThis) ;
			for(int i = index-1; i > 0; i--)
			{
				Controls[i].TabIndex += 1;
			}
			moveThis.TabIndex = moveAfterThis.TabIndex + 1;
			Controls.SetChildIndex(moveThis, index-1);
		}

		public Control FocusNext(Control curr)
		{
			int i = Controls.IndexOf(curr);
			// The bottom entry has no next one. When a field inside curr has focus, focus goes to
			// the field with the same Name inside the next entry; if that entry has none, nothing
			// is focused and null is returned.
			if(i == 0) return null;

			Control next = Controls[i - 1];
			Control focusable = Tools.FindFocusControl(curr);
			if(focusable != null)
				next = Tools.FindControl(next, focusable.Name);

			if(next != null)
			{
				next.Focus();
				return next;
			}
			else
				return null;
		}

		public Control FocusPrevious(Control curr)
		{
			int i = Controls.IndexOf(curr);
			// Same steps as FocusNext, but toward the higher index (the entry above); the top
			// entry returns null.
			if(i >= Controls.Count-1) return null;

			Control prev = Controls[i + 1];
			Control focusable = Tools.FindFocusControl(curr);
			if(focusable != null)
				prev = Tools.FindControl(prev, focusable.Name);

			if(prev != null)
			{
				prev.Focus();
				return prev;
			}
			else
				return null;
		}
#endregion

		public void Clear()
		{
			// Each pass removes index 0 through Remove, so every entry's Enter handler is unhooked
			// and focus shifts upward until the list is empty.
			while(Controls.Count > 0)
				Remove(Controls[0]);
		}


#region EventListeners
		protected void OnControlEntered(object source, EventArgs e) 
		{			
			focused = (Control)source;
		}
#endregion
	}

	public class Tools
	{
		/// <summary>
		/// Checks all direct children before descending, so a matching direct child wins over a
		/// deeper one; deeper levels are then searched child by child, depth first, and null is
		/// returned if nothing matches.
		/// </summary>
		public static Control FindControl(Control container, string name)
		{
			ArrayList containers = new ArrayList();
			
			foreach ( Control ctrl in container.Controls )
			{
				if( ctrl.Name == name )
					return ctrl;
				containers.Add(ctrl);
			}

			foreach(Control cont in containers)
			{
				Control ctrl = FindControl(cont, name);
				if(ctrl != null)
					return ctrl;
			}
			return null;
		}

		/// <summary>
		/// Returns the first child whose ContainsFocus is set, descending further only through
		/// Panels; any other focused container is returned as it is. Children without focus are
		/// searched after the loop.
		/// </summary>
		public static Control FindFocusControl(Control container)
		{
			ArrayList containers = new ArrayList();

			foreach ( Control ctrl in container.Controls )
			{
				if( ctrl.ContainsFocus )
				{
					if( ctrl is Panel )
					{
						Control temp = FindFocusControl(ctrl);
						if(temp != null)
							return temp;
					}
					return ctrl;

				}
				containers.Add(ctrl);
			}

			foreach(Control cont in containers)
			{
				Control ctrl = FindFocusControl(cont);
				if(ctrl != null)
					return ctrl;
			}
			return null;
		}
	}
}
