/*
 * Small corner strip with two buttons that move its parent panel to the right or the bottom edge.
 * When the parent is placed into a container, a splitter is added beside it and follows the
 * parent's dock afterwards. The handlers are attached in OnParentChanged, so the bar must be added
 * to its panel before that panel goes into its own container.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using ValteNex.Windows.Forms;
using ValteNex.TextEditors;
using Application = ValteNex.Windows.Forms.Application;

namespace ValteNex.Apps.MindMapEditor.Controls {

	public class TextEditorTitleBar : Panel {
		Splitter splitter = null;

		public TextEditorTitleBar() {
			Size = new Size(40,14);
			BackColor = Color.White;
			Anchor = AnchorStyles.Top | AnchorStyles.Right;

			ValteNex.Windows.Forms.Button dockLeft = new ValteNex.Windows.Forms.Button();
				dockLeft.ButtonStyle = ButtonStyle.Transparent;
				dockLeft.Size = new Size(12,12);
				dockLeft.Location = new Point(26,0);
				dockLeft.Anchor = AnchorStyles.Top | AnchorStyles.Right;
				dockLeft.Click += OnDockLeftClick;
				// If an icon file is missing or cannot be read, the button has no image and
				// construction still succeeds.
				try {
					dockLeft.Image = Image.FromFile(Application.IconsPath + "/dockLeft10x10.bmp");
				} catch(Exception) {
				}

			ValteNex.Windows.Forms.Button dockBottom = new ValteNex.Windows.Forms.Button();
				dockBottom.ButtonStyle = ButtonStyle.Transparent;
				dockBottom.Size = new Size(12,12);
				dockBottom.Location = new Point(12,0);
				dockBottom.Anchor = AnchorStyles.Top | AnchorStyles.Right;
				dockBottom.Click += OnDockBottomClick;
				try {
					dockBottom.Image = Image.FromFile(Application.IconsPath + "/dockBottom10x10.bmp");
				} catch(Exception) {
				}

			Controls.Add(dockLeft);
			Controls.Add(dockBottom);
		}

		void OnDockLeftClick(object sender,EventArgs e) {
			if (Parent.Dock == DockStyle.Right) return;
			// The old height becomes the new width, so the panel keeps its depth when it moves.
			// For example, a bottom panel 200 pixels high becomes 200 pixels wide at the right.
			Parent.Width = Parent.Height;
			Parent.Dock = DockStyle.Right;
		}

		void OnDockBottomClick(object sender,EventArgs e) {
			if (Parent.Dock == DockStyle.Bottom) return;
			Parent.Height = Parent.Width;
			Parent.Dock = DockStyle.Bottom;
		}

		protected override void OnParentChanged(EventArgs e) {
			base.OnParentChanged(e);
			// Puts the bar at the new parent's top-right corner and subscribes to that parent's
			// events.
			Location = new Point(Parent.Width - Width,0);
			Parent.ParentChanged += OnParentParentChanged;
			Parent.DockChanged   += OnParentDockChanged;
		}

		void OnParentDockChanged(object sender,EventArgs e) {
			// Mono leaves the right-anchored bar in place when a dock change resizes the parent
			// before it is shown (the restored dock at start), so it is put at the right edge.
			Left = Parent.ClientSize.Width - Width;
			// The splitter stays null until the parent is placed in a container, so a dock change
			// before then only moves the bar.
			if (splitter == null) return;
			splitter.Dock = Parent.Dock;
		}

		void OnParentParentChanged(object sender,EventArgs e) {
			splitter = new Splitter();
			// The splitter starts docked at the bottom and only takes the parent's dock on the
			// next DockChanged.
			splitter.Dock = DockStyle.Bottom;
			splitter.Size = new Size(3,3);
			Parent.Parent.Controls.Add(splitter);
			splitter.SendToBack();
			// Docking runs from the back of the z-order. With the parent sent to the back behind
			// the splitter, the panel docks at the edge first and the splitter lies directly next
			// to it.
			Parent.SendToBack();
		}

		protected override void OnPaintBackground(PaintEventArgs e) {
			base.OnPaintBackground(e);
			Graphics g = e.Graphics;
			// The points (0,0), (W,0), (W,H), (H,H) cut off the lower-left corner along a
			// diagonal. At 40 by 14, the bottom edge runs from x=14 to x=40.
			g.FillPolygon(
				Brushes.LightYellow,
				new Point[]{new Point(0,0),new Point(Width,0),new Point(Width,Height),new Point(Height,Height),new Point(0,0)}
			);
		}
	}
}
