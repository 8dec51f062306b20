namespace ValteNex.Windows.Forms
{
	using System.Collections;
	using System.Windows.Forms;

	public enum ListViewStyle{Details, LargeIcon, List, SmallIcon, Tile, Grid}
	
	/// <summary>
	/// Summary description for ListView.
	/// </summary>
	public class ListView : System.Windows.Forms.ListView
	{
		private ListViewStyle style = ListViewStyle.LargeIcon;
		
		public ListView()
		{
		}
		
		/// <summary>
		/// Adds one item per object, keeping the object in Tag so GetObjects can return it;
		/// controls show their Text, everything else ToString().
		/// </summary>
		public void AddObjects(IList objects)
		{
			foreach(object o in objects)
			{
				ListViewItem item = new ListViewItem();
				if(o is Control)
					item.Text = ((Control)o).Text;
				else
					item.Text = o.ToString();
				item.Tag = o;
				this.Items.Add(item);
			}
		}
		
		/// <summary>
		/// Returns the Tag of every item in display order, including items added without
		/// AddObjects.
		/// </summary>
		public IList GetObjects()
		{
			IList retval = new ArrayList();
			foreach(ListViewItem item in this.Items)
			{
				retval.Add(item.Tag);
			}
			return retval;
		}
		
		public ListViewStyle ListViewStyle
		{
			get
			{
				return style;
			}
			set
			{
				style = value;
				// Grid has no View of its own: it is Details with one headerless column (row selection
				// and grid lines work only there), single select and a selection that stays visible.
				switch(style)
				{
					case ListViewStyle.Details:
						View = System.Windows.Forms.View.Details;
						break;
					case ListViewStyle.LargeIcon:
						View = System.Windows.Forms.View.LargeIcon;
						break;
					case ListViewStyle.List:
						View = System.Windows.Forms.View.List;
						break;
					case ListViewStyle.SmallIcon:
						View = System.Windows.Forms.View.SmallIcon;
						break;
					case ListViewStyle.Tile:
						View = System.Windows.Forms.View.Tile;
						break;
					case ListViewStyle.Grid:
						// Grid settings are not undone when another style is chosen later.
						View = System.Windows.Forms.View.Details;
						if(Columns.Count == 0)
							Columns.Add("", -2);
						HeaderStyle = ColumnHeaderStyle.None;
						FullRowSelect = true;
						MultiSelect = false;
						HideSelection = false;
						GridLines =true;
						break;
				}
			}
		}
	}
}
