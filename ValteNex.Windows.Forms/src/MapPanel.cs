using System;
using System.Drawing;
using System.Windows.Forms;
using System.Collections;

using ValteNex.Collections;
using ValteNex.Geometry;
using Point = ValteNex.Geometry.Point;

namespace  ValteNex.Windows.Forms
{
	/// <summary>
	/// Panel that links its child controls into a map; source keys in mappedControls list their
	/// destinations in order, and mappingTypes holds the kind of each link under a
	/// "source/destination" hash-code key.
	/// </summary>
	public class MapPanel : DragPanel
	{

		#region events

		public event EventHandler SelectedConnectionChanged = null;
		public event EventHandler MultipleReferenceDetected = null;
		public event EventHandler CircleReferenceDetected = null;
		public event EventHandler MultipleParentDetected = null;
		#endregion

		#region private vars

		private GroupedArrayList mappedControls;
		private Hashtable mappingTypes;

		private Control[] selectedConnection = null;
		private MapPanelConnectionsToolBar connectionsToolBar;

		private ContextMenu itemContextMenu;

		private bool allowMultipleDirectOrIndirectRefences = true;
		private bool allowCircleRefences = true;
		private bool allowMultipleParents = true;
		#endregion

		public MapPanel()
		{
			this.DoubleBuffered = true;
			mappedControls = new GroupedArrayList();
			mappingTypes = new Hashtable();
			itemContextMenu = new ContextMenu();
			CreateContectMenuItems(itemContextMenu);
		}


		#region properties
		/// <summary>
		/// Das ContextMenu, das beim Rechts-Klick auf die Items angezeigt werden
		/// sollen.
		/// </summary>
		public ContextMenu ItemContextMenu 
		{
		   get { return itemContextMenu; }
		}


		/// <summary>
		/// Should a child controls be attached to a parent control several times?
		/// </summary>
		public bool AllowMultipleDirectOrIndirectRefences 
		{
			get { return allowMultipleDirectOrIndirectRefences; }
			set { allowMultipleDirectOrIndirectRefences = value; }
		}


		/// <summary>
		/// Should controls be allowed to be child and parent of a same control?
		/// </summary>
		public bool AllowCircleRefences
		{
			get { return allowCircleRefences; }
			set { allowCircleRefences = value; }
		}


		/// <summary>
		/// Should a childcontrol be allowed to have more than one parent control?
		/// </summary>
		public bool AllowMultipleParents
		{
			get { return allowMultipleParents; }
			set { allowMultipleParents = value; }
		}


		/// <summary>
		/// The connection that is currently selected/highlighted.
		/// </summary>
		public Control[] SelectedConnection
		{
			get { return selectedConnection; }
		}


		/// <summary>
		/// The toolbar that is shown if the user selectes a connection.
		/// </summary>
		public MapPanelConnectionsToolBar ConnectionsToolBar
		{
			get{ return connectionsToolBar; }
			set{ connectionsToolBar = value; }
		}

		/// <summary>
		/// IList of Top-Level controls (Roots) in the tree.
		/// </summary>
		public IList Roots 
		{
			get 
			{
				ArrayList result = new ArrayList();

				foreach( Control control in this.Controls )
				{
					if (!HasParent(control))
						result.Add(control);
				}

				return result;
			}
		}
		#endregion

		#region public methods
		public virtual void Clear()
		{
			this.Controls.Clear();
			mappedControls.Clear();
			mappingTypes.Clear();
		}


		/// <summary>
		/// Überprüft einen Verbindung auf Mapping Typ
		/// </summary>
		/// <param name="source">Quell-Steuerelement</param>
		/// <param name="destination">Ziel-Steuerelement</param>
		/// <returns>Enumeration <seealso cref="ValteNex.Windows.Forms.MapPanelMappingType"/></returns>
		public MapPanelMappingType GetMappingType(Control source, Control destination)
		{
			string key = GetMappingTypeKey(source, destination);
			if ( mappingTypes.Contains(key) )
				return (MapPanelMappingType)mappingTypes[key];

			return MapPanelMappingType.None;
		}

		private string GetMappingTypeKey(Control source, Control destination)
		{
			// Keys are built from hash codes, so two distinct controls with equal hash codes would
			// share mapping-type entries.
			return source.GetHashCode() + "/" + destination.GetHashCode();
		}

		/// <summary>
		/// Zwei Steurelemente in der Karte verbinden.
		/// </summary>
		/// <param name="source">Das Steuerelement, von welchem die Verbindung ausgeht.</param>
		/// <param name="destination">Das Steuerelement, zu welchem die Verbindung führt.</param>
		public void Connect(Control source, Control destination)
		{

			MapPanelMappingType mappingType = MapPanelMappingType.Default;

			// Self-links, existing links and reverse duplicates are dropped silently, without
			// raising any event.
			if ( source == destination )
				return;

			if ( mappedControls.Contains(source, destination ) )
				return;

			if ( mappedControls.Contains(destination, source) )
				return;

			// Indirekte Referenzen erkennen
			if ( WillCreateIndirectReference(source, destination) )
			{
				if ( MultipleReferenceDetected != null )
					MultipleReferenceDetected(this, EventArgs.Empty);

				if ( !allowMultipleDirectOrIndirectRefences )
					return;

				mappingType = MapPanelMappingType.MulitpleReference;
			}

			// Checks run in this order, so a later check overrides the type set by an earlier one:
			// a link that is both an indirect reference and a circle is stored as
			// StartOfCircelReference.
			if ( WillCreateCircleReference(source, destination) )
			{
				if ( CircleReferenceDetected != null )
					CircleReferenceDetected(this, EventArgs.Empty);

				if ( !allowCircleRefences )
					return;

				mappingType = MapPanelMappingType.StartOfCircelReference;
			}

			// Single-Parent-Relation
			if ( HasParent(destination) )
			{

				if ( MultipleParentDetected != null )
					MultipleParentDetected(this, EventArgs.Empty);

				if ( !allowMultipleParents )
					return;

				mappingType = MapPanelMappingType.MulitpleReference;
			}

			// The membership checks come after the events, so a detection event can fire for a
			// pair that then throws here.
			if ( !this.Controls.Contains(source) )
				throw new Exception("Source is not in my Controls-Collection");

			if ( !this.Controls.Contains(destination) )
				throw new Exception("Destination is not in my Controls-Collection");

			mappedControls.Add(source, destination);
			mappingTypes.Add(GetMappingTypeKey(source, destination), mappingType);

			this.Invalidate();
		}

		/// <summary>
		/// Die Beiden Kontrollleinheiten voneinander trennen.
		/// </summary>
		/// <param name="source">Das Quell-Steuerelement.</param>
		/// <param name="destination">Das Bestimmungs-Steuerelement.</param>
		public void Disconnect(Control source, Control destination)
		{

			// Verbindung von source nach destination entfernen
			if ( mappedControls.Contains(source, destination) )
			{
				mappedControls.Remove(source, destination);
				mappingTypes.Remove( GetMappingTypeKey(source, destination) );
			}
			// Verbindung von destination nach source entfernen
			else if (mappedControls.Contains(destination, source)) 
			{
				mappedControls.Remove(destination, source);
				mappingTypes.Remove( GetMappingTypeKey(destination, source) );
			}

			// The link is removed before these checks, so an exception here still leaves the pair
			// disconnected.
			if ( !this.Controls.Contains(source) )
				throw new Exception("Source is not in my Controls-Collection");

			if ( !this.Controls.Contains(destination) )
				throw new Exception("Destination is not in my Controls-Collection");

			this.Invalidate();
		}

		/// <summary>
		/// Removes the selected connection.
		/// </summary>
		public void DisconnectSelected()
		{

			if ( selectedConnection == null )
				return;

			// Either end may have been removed from the panel since selection; the call then does
			// nothing.
			if ( selectedConnection[0] == null 
				|| !this.Controls.Contains(selectedConnection[0]) )
				return;

			if ( selectedConnection[1] == null 
				|| !this.Controls.Contains(selectedConnection[1]) )
				return;

			Disconnect(selectedConnection[0], selectedConnection[1]);
		}
		#endregion

		#region private methods

		/// <summary>
		/// Prüfen, ob Element bereits als Destination in einer Verknüpfung eingetragen ist.
		/// </summary>
		/// <param name="destination">Das Control, auf das die anderen Controls zeigen</param>
		/// <returns>bool</returns>
		private bool HasParent(Control destination)
		{
			return mappedControls.ContainsValue(destination);
		}

		/// <summary>
		/// Prüfen, ob durch das Koppeln von src und dest ein Kreis entsteht.
		/// </summary>
		/// <param name="source">Das Control, von welchem das 2. Kontrol-Element ausgeht</param>
		/// <param name="destination">Das Control zu welchem das 1. Kontrol-Element geht</param>
		/// <returns>bool</returns>
		private bool WillCreateCircleReference(Control source, Control destination)
		{
			// Hat destination selbst Nachfolger?
			if ( !mappedControls.Contains(destination) )
				return false;

			// Hat source selbst einen Vorgänger?
			if ( !mappedControls.ContainsValue(source) )
				return false;

			// Gibt es nicht eh schon den Link?
			if ( mappedControls.Contains(source, destination) )
				return false;

			// Nun zu Kreisanalyse.
			// Wir nehmen an, dass wir den Link schon gemacht haben!
			mappedControls.Add(source, destination);

			// Analyse vornehmen
			bool result = HasCircleReference(destination, null);
			mappedControls.Remove(source, destination);
			return result;
		}

		/// <summary>
		/// Depth-first walk sharing one visited list; reaching any control twice, including through
		/// two branches that merge, counts as a cycle.
		/// </summary>
		private bool HasCircleReference(Control start, ArrayList visited) 
		{
			if (visited == null)
				visited = new ArrayList();

			if (visited.Contains(start))
				return true;
			visited.Add(start);

			if (!mappedControls.Contains(start))
				return false;

			ArrayList children = (ArrayList)mappedControls[start];
			foreach( Control node in children )
			{
				if (visited.Contains(node))
					return true;
				if (HasCircleReference(node, visited))
					return true;
			}

			return false;
		}

		/// <summary>
		/// Prüfen, ob durch die Verbindung eine indirekte Referenz entstehen würde.
		/// </summary>
		/// <param name="source">Quell-Steuerelement</param>
		/// <param name="destination">Bestimmung-Steuerelement</param>
		/// <returns>bool</returns>
		private bool WillCreateIndirectReference(Control source, Control destination)
		{
			// Besteht bereits ein Weg von source nach destination?
			if ( HasReference(source, destination) )
				return true;

			// Also alle parents prüfen
			ArrayList parents = mappedControls.GetKeys(source);
			foreach( Control parentNode in parents )
			{
				if ( HasReference(parentNode, destination) )
					return true;
			}
			return false;
		}

		/// <summary>
		/// Prüfen, ob destination von source aus erreichbar ist.
		/// </summary>
		/// <param name="source">Der Start der Kette</param>
		/// <param name="destination">Ein Element in der Kette</param>
		/// <returns>bool</returns>
		private bool HasReference(Control source, Control destination)
		{
			if ( !mappedControls.Contains(source) )
				return false;

			if ( HasCircleReference(source, null) )
				return false;
		
			ArrayList children = (ArrayList)mappedControls[source];
			foreach( Control node in children )
			{
				if ( node == destination )
					return true;
				else if ( HasReference(node, destination) )
					return true;
			}
		
			return false;
		}

		#endregion

		#region overrides
		protected override void OnMouseUp(MouseEventArgs e)
		{
			base.OnMouseUp (e);

			// Alle Verbindungen durchgehen um zu prüfen, ob innerhalb einer Verbindung geklickt
			// wurde. Pointer, sobald innerhalb der Polygon, liegt.
			Point point = new Point(e.X, e.Y);

			// Only the first connection whose polygon contains the click is selected; the method
			// returns right after.
			foreach(Control source in mappedControls.Keys)
				foreach(Control destination in (ArrayList)mappedControls[source])
				{
					// Das Polygon mittels GetConnectionLinePolygon berechnen.
					Point[] poly = GetConnectionLinePolygon(source, destination);
					if (ValteNex.Geometry.Geometry.PointIsInPolygon(poly, point)) 
					{
						// Veränderung bei selectedConnection; Event anzeigen, sobald sie gespeichert ist.
						bool changed = (selectedConnection == null 
							|| selectedConnection[0] != source 
							|| selectedConnection[1] != destination);

						// Die ausgewählte Verbindung abspeichern
						if ( selectedConnection == null )
							selectedConnection = new Control[2];
						selectedConnection[0] = source;
						selectedConnection[1] = destination;
						if ( changed )
							OnSelectedConnectionChanged(EventArgs.Empty);

						// Und die Toolbar anzeigen.
						if ( connectionsToolBar == null )
							connectionsToolBar = new MapPanelConnectionsToolBar(this);
						// The toolbar is created once and reused for later selections.
						connectionsToolBar.DropDown( this.PointToScreen(new System.Drawing.Point(e.X, e.Y)) );

						return;
					}
				}
		}

		private void OnChildMove(object sender, EventArgs e) 
		{
			this.Invalidate();
		}

		private void OnChildResize(object sender, EventArgs e) 
		{
			this.Invalidate();
		}

		/// <summary>
		/// Is called by a child component to ask it's parent, if he/she
		/// may move this to a new "over control". If the "over Control" is 
		/// not the child's parent the child is about to 
		/// be moved to his another parent.
		/// </summary>
		/// <param name="source">Dragsource details</param>
		/// <param name="destination">OverControl over which we are dragging</param>
		/// <returns>boolean</returns>
		protected override bool AcceptDrop(Control source, Control destination)
		{

			// Wenn eine Drag-Operation vom Basisclass erlaubt wird 
			// Verbindung erstellen.
			if ( base.AcceptDrop(source, destination) )
			{
				Connect(source, destination);

				return true;
			}
			else
				return false;
		}

		/// <summary>
		/// Returns a closed five-point band from source centre to destination centre: about 10 px
		/// wide at the source, 4 px at the destination, the last point repeating the first.
		/// </summary>
		protected virtual Point[] GetConnectionLinePolygon(Control source, Control destination)
		{
			// Die Mitte der Source-/Destination-Controls ermitteln.
			System.Drawing.Point pS = new System.Drawing.Point(source.Left + (source.Width/2), source.Top + (source.Height/2));
			System.Drawing.Point pD = new System.Drawing.Point(destination.Left + (destination.Width/2), destination.Top + (destination.Height/2));

			// Liegen beide Punkte senkrecht übereinander,
			// so kann Math.Atan nicht verwendet werden
			double angle = 1;
			if (pD.X - pS.X != 0)
				angle = System.Math.Atan((double)(pD.Y - pS.Y) / (double)(pD.X - pS.X) );

			// Sin und Cos brauchen wir zum ermitteln der 
			// Richtung, in welche die gezeichneteten Poligone betrachtet werden müssen.
			int y1 = (int)(5*System.Math.Sin(angle));
			// Example: a horizontal link gives angle 0, y1=0, x1=5, so the source end spans pS.Y+5
			// to pS.Y-5.
			int x1 = (int)(5*System.Math.Cos(angle));
			int y2 = (int)(2*System.Math.Sin(angle));
			int x2 = (int)(2*System.Math.Cos(angle));

			// Punkte der gefüllten Polygon
			Point[] p = new Point[5];
			p[0] = new Point(pS.X - y1, pS.Y + x1);
			p[1] = new Point(pD.X - y2, pD.Y + x2);
			p[2] = new Point(pD.X + y2, pD.Y - x2);
			p[3] = new Point(pS.X + y1, pS.Y - x1);
			p[4] = new Point(pS.X - y1, pS.Y + x1);

			return p;
		}

		protected virtual void DrawConnectionLine(Graphics g, Point[] points)
		{
			System.Drawing.Point[] dp = new System.Drawing.Point[points.Length];
			for( int i=0; i<points.Length; i++ )
			{
				dp[i] = new System.Drawing.Point((int)points[i].X, (int)points[i].Y);
			}
			g.FillPolygon(Brushes.Black, dp);
		}

		/// <summary>
		/// Links are drawn with the background so child controls paint over them.
		/// </summary>
		protected override void OnPaintBackground(PaintEventArgs e)
		{
			base.OnPaintBackground (e);

			// Alle Verbindungen Malen.
			foreach(Control source in mappedControls.Keys)
				foreach(Control destination in (ArrayList)mappedControls[source])
				{
					Point[] p = GetConnectionLinePolygon(source, destination);
					DrawConnectionLine(e.Graphics, p);
				}
		}

		protected override void OnControlRemoved(ControlEventArgs e) 
		{

			base.OnControlRemoved (e);

			// Alle Verbindungen von diesem Element entfernen
			Control parent = e.Control;

			// Suchen und entfernen Verbundenen Elemente
			if ( mappedControls.Contains(parent) )
			{
				ArrayList children = (ArrayList)mappedControls[parent];
				foreach(Control child in children)
				{
					string key = GetMappingTypeKey(parent, child);
					if ( mappingTypes.Contains( key ) )
						mappingTypes.Remove( key );
				}
			}

			// Incoming links to the removed control are cleared here; outgoing ones go with the
			// key removal below.
			ArrayList sources = mappedControls.GetKeys(parent);

			foreach(Control source in sources)
			{
				mappedControls.Remove(source, parent);
				mappingTypes.Remove( GetMappingTypeKey(source, parent) );
			}

			mappedControls.Remove(parent);

			this.Invalidate();
		}

		protected override void OnControlAdded(ControlEventArgs e) 
		{
			base.OnControlAdded (e);

			e.Control.Move +=new EventHandler(OnChildMove);
			e.Control.Resize +=new EventHandler(OnChildResize);

			SetupContextMenu(e.Control);
		}


		private void SetupContextMenu(Control curr)
		{
			// Only leaf controls get the menu, since a right-click reaches the innermost control.
			if ( curr.Controls.Count > 0 )
			{
				foreach(Control child in curr.Controls)
				{
					SetupContextMenu(child);
				}
			}
			else
				OnContextMenuSetup(curr);
		}

		protected virtual void OnContextMenuSetup(Control subject)
		{
			if ( subject.ContextMenu == null )
			{
				subject.ContextMenu = itemContextMenu;
			}
			else
			{
				// A control with its own menu gets a separator and new copies of the two items
				// appended; every such control shares the itemContextMenu items otherwise.
				subject.ContextMenu.MenuItems.Add(new MenuItem("-"));
				CreateContectMenuItems(subject.ContextMenu);
			}
		}

		private void CreateContectMenuItems(ContextMenu menu)
		{
			menu.MenuItems.AddRange(new MenuItem[] { 
				new MenuItem("Show Tree from here", new EventHandler(OnShowTreeClick)),
				new MenuItem("Sort Childs", new EventHandler(OnSortChildsClick))});
		}

		private void OnSortChildsClick(object sender, EventArgs e) 
		{

			MenuItem clickedMenuItem = (MenuItem)sender;
			// Vom Menu-Item die wichtigen Parameter extrahieren, die ein ContextMenu haben
			ContextMenu contextMenu = clickedMenuItem.GetContextMenu();
			if (contextMenu == null)
				return;; // Das darf nicht sein

			// contextMemu.Source=> SourceControl of this event handler. Now we can find 
			// out ourself if this SourceControl is a child control.
			Control sourceControl = GetContainerControl(contextMenu.SourceControl);
			if (sourceControl == null)
				return;

			// Das Child zeigen
			ShowChildSorter(sourceControl);
		}

		protected virtual void ShowChildSorter(Control source) 
		{

			// Now we have to check, if this SourceControl has child controls.
			if ( !mappedControls.Contains(source) )
				return;

			// Alle Connections holen
			ArrayList childs = (ArrayList)mappedControls[source];

			ListView view = new ListView();
			view.Dock = DockStyle.Fill;
			view.ListViewStyle = ListViewStyle.Grid;

			view.AddObjects(childs);

			// Die Sortier-Buttons erzeugen
			ListViewSorterButtons buttons = new ListViewSorterButtons();
			buttons.Size = new Size(21, 21);
			buttons.Dock = DockStyle.Bottom;
			buttons.ListView = view;

			// and Show'em
			Form sorterForm = new Form();
			sorterForm.FormBorderStyle = FormBorderStyle.SizableToolWindow;			
			sorterForm.Size = new Size(200, 200);
			sorterForm.Text = source.Text;
			sorterForm.Controls.Add(buttons);
			sorterForm.Controls.Add(view);

			sorterForm.ShowDialog();

			// Replaces the child order with the list's order once the dialog closes, whether or
			// not anything was reordered.
			mappedControls[source] = view.GetObjects();
			sorterForm.Dispose();
		}

		private void OnShowTreeClick(object sender, EventArgs e)
		{
			MenuItem clickedMenuItem = (MenuItem)sender;
			// Vom Menu-Item die wichtigen Parameter extrahieren, die ein ContextMenu haben
			ContextMenu contextMenu = clickedMenuItem.GetContextMenu();
			if (contextMenu == null)
				return;; // Das darf nicht sein

			// contextMemu.Source=> SourceControl of this event handler. Now we can find 
			// out ourself if this SourceControl is a child control.
			Control sourceControl = GetContainerControl(contextMenu.SourceControl);
			if (sourceControl == null)
				return;

			// Das Child zeigen
			ShowTree(sourceControl);

		}

		protected virtual void ShowTree(Control source)
		{
			if (source == null)
				return;

			TreeNode startNode = CreateTree(source);
			startNode.Expand();

			TreeView sourceTree = new TreeView();
			sourceTree.Nodes.Add(startNode);
			sourceTree.Dock = DockStyle.Fill;

			// and Show'em
			Form treeForm = new Form();
			treeForm.FormBorderStyle = FormBorderStyle.SizableToolWindow;			
			treeForm.Size = new Size(200, 200);
			treeForm.Text = startNode.Text;
			treeForm.Controls.Add(sourceTree);

			treeForm.ShowDialog();
			treeForm.Dispose();
		}

		/// <summary>
		/// Erzeugt den Baum ab dem angegebenen Steuerelement.
		/// </summary>
		/// <param name="source">Das Steuerelement, bei dem der Baum beginnt</param>
		/// <returns>Der Wurzel-Knoten des Baums</returns>
		protected virtual TreeNode CreateTree(Control source) 
		{
			TreeNode sourceRoot = new TreeNode();
			sourceRoot.Text = source.Text;
			sourceRoot.Tag = source;
			CreateTreeNodes(sourceRoot, source);
			return sourceRoot;
		}

		private void CreateTreeNodes(TreeNode parentNode, Control parentControl)
		{
			if ( !mappedControls.Contains(parentControl) )
				return;

			ArrayList children = (ArrayList)mappedControls[parentControl];
			// Circle-start links are skipped and only colour the parent red; non-default links are
			// listed but not expanded and colour the parent blue, so recursion always ends.
			foreach(Control child in children)
			{
				
				// Check weather it's a circle reference
				MapPanelMappingType type = GetMappingType(
					parentControl,
					child);

				// If so, display it in red
				if ( type == MapPanelMappingType.StartOfCircelReference )
				{
					parentNode.ForeColor = System.Drawing.Color.Red;
					continue;
				}


				// Else display normal
				TreeNode childNode = new TreeNode();
				childNode.Text = child.Text;
				childNode.Tag = child;

				parentNode.Nodes.Add(childNode);

				if (type == MapPanelMappingType.Default)
					CreateTreeNodes(childNode, child);
				else
					parentNode.ForeColor = System.Drawing.Color.Blue;
				

			}
		}

		protected virtual void OnSelectedConnectionChanged(EventArgs e)
		{
			if (SelectedConnectionChanged != null)
				SelectedConnectionChanged(this, e);
		}

		#endregion

	}
}
