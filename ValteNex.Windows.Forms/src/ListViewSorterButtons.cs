/*
 * Two image buttons that move the selected item of an attached list view one place up or down.
 * Each click first raises its public event, even when no list is attached. Only when a list is
 * attached and has a selection does it pass the list's items and the first selected item to
 * ListSorter. The images are loaded from the icons path at construction and disposed with the
 * control. On resize, the down button takes half the width and the up button fills the rest.
 */
namespace ValteNex.Windows.Forms
{
	using System;
	using System.Windows.Forms;

	using System.ComponentModel;
	using System.Drawing;
	
	using ValteNex.Windows.Forms;
	using ValteNex.Collections;
	
	public class ListViewSorterButtons : System.Windows.Forms.UserControl
	{
		public event EventHandler SortUpClick;
		public event EventHandler SortDownClick;
		
		public ListViewSorterButtons() : base()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

			sortUp.Text="";
			// Image.FromFile throws when the icon file is missing, so construction fails without
			// both icons.
			sortUp.Image=Image.FromFile(Application.IconsPath+"/sortUp16x16.gif");
			sortDown.Text="";
			sortDown.Image=Image.FromFile(Application.IconsPath+"/sortDown16x16.gif");
		}
		
		/// <summary>
		/// The icons loaded from files in the constructor are released with the control.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if(disposing)
			{
				sortUp.Image.Dispose();
				sortDown.Image.Dispose();
			}
			base.Dispose(disposing);
		}

		private ListView list;
		public ListView ListView
		{
			get
			{				return list;
			}
			set
			{
				list = value;
			}
		}
		private Button sortUp;
		private Button sortDown;
		
		public ButtonStyle ButtonStyle
		{
			get
			{
				// Reads only the down button, which is correct because the setter always sets both
				// buttons to the same style.
				return sortDown.ButtonStyle;
			}
			set
			{
				sortDown.ButtonStyle = value;
				sortUp.ButtonStyle = value;
			}
		}
		
		protected override void OnResize( EventArgs e)
		{
			base.OnResize(e);
			sortDown.Width = ClientSize.Width / 2;
		}
		
		protected virtual void OnSortDownClick(object sender, System.EventArgs e)
		{
			if(SortDownClick!=null)
				SortDownClick(this,EventArgs.Empty);
			if(list==null) return;
			if(list.SelectedItems.Count==0) return;
			ListSorter.MoveDown(list.Items, list.SelectedItems[0]);
		}
		
		protected virtual void OnSortUpClick(object sender, System.EventArgs e)
		{
			if(SortUpClick!=null)
				SortUpClick(this, EventArgs.Empty);
			if(list==null) return;
			if(list.SelectedItems.Count==0) return;
			ListSorter.MoveUp(list.Items, list.SelectedItems[0]);
		}
		#region Designer generated code
		/// <summary>
		/// This method is required for Windows.Forms Designer support.
		/// Do not change the method contents inside the source code editor. The Forms designer might
		/// not be able to load this method if it was changed manually.
		/// </summary>
		private void InitializeComponent()
		{
			this.sortDown = new Button();
			this.sortUp = new Button();
			this.SuspendLayout();
			// 
			// sortDown
			// 
			this.sortDown.ButtonStyle = ValteNex.Windows.Forms.ButtonStyle.Default;
			this.sortDown.Dock = System.Windows.Forms.DockStyle.Right;
			this.sortDown.Location = new System.Drawing.Point(0, 0);
			this.sortDown.Name = "sortDown";
			this.sortDown.Size = new System.Drawing.Size(72, 53);
			this.sortDown.TabIndex = 0;
			this.sortDown.Text = "button1";
			this.sortDown.UseCompatibleTextRendering = true;
			this.sortDown.UseVisualStyleBackColor = true;
			this.sortDown.Click += new System.EventHandler(this.OnSortDownClick);
			// 
			// sortUp
			// 
			this.sortUp.ButtonStyle = ValteNex.Windows.Forms.ButtonStyle.Default;
			this.sortUp.Dock = System.Windows.Forms.DockStyle.Fill;
			this.sortUp.Location = new System.Drawing.Point(72, 0);
			this.sortUp.Name = "sortUp";
			this.sortUp.Size = new System.Drawing.Size(70, 53);
			this.sortUp.TabIndex = 1;
			this.sortUp.Text = "button2";
			this.sortUp.UseCompatibleTextRendering = true;
			this.sortUp.UseVisualStyleBackColor = true;
			this.sortUp.Click += new System.EventHandler(this.OnSortUpClick);
			// 
			// ListViewSorter
			// 
			this.Controls.Add(this.sortUp);
			this.Controls.Add(this.sortDown);
			this.Name = "ListViewSorter";
			this.Size = new System.Drawing.Size(142, 53);
			this.ResumeLayout(false);

		}
		#endregion
	}
}
