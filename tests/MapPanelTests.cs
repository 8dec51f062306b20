/*
 * Exercises controls from ValteNex.Windows.Forms: MapPanel's connection rules and roots, and its
 * selection by mouse click. It also covers DropDownForm's dialog results and behaviour of
 * ListView, RichTextBox, ImageListButtons and Label. Protected handlers are invoked by reflection
 * through Call instead of generating real input. Shown places a control on a visible 300x200 form
 * so it has a handle and a layout first. The forms it shows are not closed within these tests.
 */
using System;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using ValteNex.Windows.Forms;
using Xunit;

namespace ValteNex.Tests
{
	public class MapPanelTests
	{
		/// <summary>Calls the protected method name, declared on type, on o.</summary>
		static void Call(object o, Type type, string name, params object[] args)
		{
			// If name is not found, GetMethod returns null and Invoke throws a
			// NullReferenceException; args must match the method's parameters.
			type.GetMethod(name, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(o, args);
		}

		static Form Shown(Control c)
		{
			Form form = new Form { Size = new Size(300, 200) };
			form.Controls.Add(c);
			// Showing the form creates handles and lays out the control, which the hit tests and
			// handle events below rely on.
			form.Show();
			return form;
		}

		[Fact]
		public void ConnectionRulesAndRoots()
		{
			MapPanel panel = new MapPanel();
			Control a = new Control(), b = new Control(), c = new Control(), d = new Control();
			// Connections are made between controls already in the panel's Controls.
			panel.Controls.AddRange(new Control[] { a, b, c, d });
			int parentEvents = 0;
			panel.MultipleParentDetected += delegate { parentEvents++; };
			panel.Connect(a, b);
			panel.Connect(b, c);
			// Neither b→a (reversing a→b) nor a→a yields a connection: b,a maps to None and a
			// stays a root.
			panel.Connect(b, a);
			panel.Connect(a, a);
			Assert.Equal(MapPanelMappingType.Default, panel.GetMappingType(b, c));
			Assert.Equal(MapPanelMappingType.None, panel.GetMappingType(b, a));
			// Roots lists the controls without a parent in Controls order: a, and the unconnected
			// d.
			Assert.Equal(new object[] { a, d }, panel.Roots);

			panel.AllowMultipleParents = false;
			// With multiple parents disallowed, d→c is refused because c already has b, and
			// MultipleParentDetected fires once.
			panel.Connect(d, c);
			Assert.Equal(MapPanelMappingType.None, panel.GetMappingType(d, c));
			Assert.Equal(1, parentEvents);
			panel.AllowMultipleParents = true;
			panel.AllowMultipleDirectOrIndirectRefences = false;
			// a→c is refused because c is already reachable from a through b.
			panel.Connect(a, c);
			Assert.Equal(MapPanelMappingType.None, panel.GetMappingType(a, c));
			// d→c is accepted and marked MulitpleReference, since c now has two parents, b and d.
			panel.Connect(d, c);
			Assert.Equal(MapPanelMappingType.MulitpleReference, panel.GetMappingType(d, c));

			panel.AllowCircleRefences = false;
			// c→a would close the loop a→b→c→a; it is refused while circles are off and marked
			// StartOfCircelReference once they are on.
			panel.Connect(c, a);
			Assert.Equal(MapPanelMappingType.None, panel.GetMappingType(c, a));
			panel.AllowCircleRefences = true;
			panel.Connect(c, a);
			Assert.Equal(MapPanelMappingType.StartOfCircelReference, panel.GetMappingType(c, a));
			// Now that a has a parent (c), only d remains a root.
			Assert.Equal(new object[] { d }, panel.Roots);
			// Connecting to a control outside the panel throws a plain Exception.
			Assert.Throws<Exception>(() => panel.Connect(a, new Control()));
		}

		[Fact]
		public void AClickOnAnotherConnectionRaisesSelectedConnectionChangedAfterSelectingIt()
		{
			MapPanel panel = new MapPanel { Dock = DockStyle.Fill };
			// The line between the centres (10,10) and (210,10) passes through the click point
			// (110,10), which is far from both controls, so the click lands on the a→b connection.
			Control a = new Control { Bounds = new Rectangle(0, 0, 20, 20) }, b = new Control { Bounds = new Rectangle(200, 0, 20, 20) };
			panel.Controls.AddRange(new Control[] { a, b });
			panel.Connect(a, b);
			Shown(panel);
			Control[] seen = null;
			// The array is cloned in the handler so the assert sees the selection as it was when
			// the event fired.
			panel.SelectedConnectionChanged += delegate { seen = (Control[])panel.SelectedConnection.Clone(); };
			// The handler reads SelectedConnection, so seen holds a and b only if the event is
			// raised after the connection has been selected.
			Call(panel, typeof(Control), "OnMouseUp", new MouseEventArgs(MouseButtons.Left, 1, 110, 10, 0));
			Assert.Equal(new[] { a, b }, seen);
		}

		[Fact]
		public void DropDownFormClearsItsContentAndEachShowingStartsAsAbort()
		{
			DropDownForm form = new DropDownForm();
			form.ContentControl = new Panel();
			// Replacing the content with null must leave ContentControl null.
			form.ContentControl = null;
			Assert.Null(form.ContentControl);
			form.DropDown(new Point(10, 10));
			// OnOkClick takes a sender and EventArgs; after it, DialogResult is OK.
			Call(form, typeof(DropDownForm), "OnOkClick", form, EventArgs.Empty);
			Assert.Equal(DialogResult.OK, form.DialogResult);
			// Shown again and left by a click elsewhere.
			form.DropDown(new Point(10, 10));
			// The second DropDown must reset the result: deactivating without OK gives Abort, not
			// the OK left over from before.
			Call(form, typeof(DropDownForm), "OnDeactivate", EventArgs.Empty);
			Assert.Equal(DialogResult.Abort, form.DialogResult);
		}

		[Fact]
		public void ListViewGridRichTextStylesImageButtonsHandlesAndLabelDoubleClick()
		{
			ValteNex.Windows.Forms.ListView view = new ValteNex.Windows.Forms.ListView { Dock = DockStyle.Fill };
			// Grid style switches the underlying view to Details.
			view.ListViewStyle = ListViewStyle.Grid;
			view.AddObjects(new[] { "one", "two" });
			Shown(view);
			Assert.Equal(View.Details, view.View);
			// A point just inside the first column of the second row must return that row's item.
			Assert.Same(view.Items[1], view.GetItemAt(view.Columns[0].Width - 2, view.Items[1].Bounds.Top + 2));

			ValteNex.Windows.Forms.RichTextBox box = new ValteNex.Windows.Forms.RichTextBox { Text = "a bold plain" };
			Shown(box);
			box.Select(2, 4);
			box.SelectionStyle = FontStyle.Bold;
			// Applying Bold a second time must leave the selection bold rather than toggling it
			// off.
			box.SelectionStyle = FontStyle.Bold;
			Assert.Equal(FontStyle.Bold, box.SelectionStyle);
			// Bold and plain text together: SelectionFont is null.
			box.Select(2, 10);
			box.SelectionStyle = FontStyle.Italic;
			Assert.Equal(FontStyle.Italic, box.SelectionStyle);

			ImageListButtons buttons = new ImageListButtons();
			buttons.ImageList = new ValteNex.Windows.Forms.ImageList();
			buttons.ImageList.List.Images.Add(new Bitmap(16, 16));
			int created = 0;
			buttons.HandleCreated += delegate { created++; };
			Shown(buttons);
			// Show creates the handle once and RecreateHandle a second time, so HandleCreated
			// counts 2; the one image must still give one child control, not two.
			Call(buttons, typeof(Control), "RecreateHandle");
			Assert.Equal(2, created);
			Assert.Single(buttons.Controls);

			ValteNex.Windows.Forms.Label label = new ValteNex.Windows.Forms.Label();
			int doubleClicks = 0;
			label.MouseDoubleClick += delegate { doubleClicks++; };
			// Clicks is 2 in the args, and MouseDoubleClick must be raised exactly once.
			Call(label, typeof(Control), "OnMouseDoubleClick", new MouseEventArgs(MouseButtons.Left, 2, 1, 1, 0));
			Assert.Equal(1, doubleClicks);
		}
	}
}
