using System;
using System.Windows.Forms;

namespace ValteNex.Windows.Forms
{
	///	<summary>
	/// Toolbar to be shown if a connection is selected
	///	</summary>
	public class MapPanelConnectionsToolBar : DropDownForm
	{
		private Panel buttonContainer;
		private MapPanel owner;

		public MapPanelConnectionsToolBar(MapPanel owner)
		{
			this.owner = owner;

			ShowButtons = false;

			buttonContainer = new Panel();
			buttonContainer.Width = 0;
			buttonContainer.Height = 0;

			// Building the toolbar loads the delete image from disk, so a missing file makes this
			// constructor throw.
			CreateButton("", Application.IconsPath + "/delete16x16.gif", "Del");

			this.ContentControl = buttonContainer;
		}

		protected void CreateButton(string text, string image, string command)
		{
			Button button = new Button();
			button.Text = text;
			button.Width = 16;
			button.Height = 16;
			button.Tag = command;

			if ( image != null )
			{
				button.Image = System.Drawing.Image.FromFile(image);
				// Der Button muss um 2 Pixel größer sein als das Image.
				button.Height = button.Image.Height + 2;
				button.Width = button.Image.Width + 2;
			}

			AddButton(button);
		}

		/// <summary>
		/// Buttons are docked left and the container grows by each width, so buttons line up left
		/// to right in the order added.
		/// </summary>
		public virtual void AddButton(System.Windows.Forms.Button button)
		{
			button.Dock = DockStyle.Left;

			// Height of the button container must be 
			// at least the highest height of child buttons
			if (buttonContainer.Height < button.Height)
				buttonContainer.Height = button.Height;

			// und verbreitern
			buttonContainer.Width += button.Width;

			// und einfügen
			buttonContainer.Controls.Add(button);

			// Click-Eventhandler registrieren
			button.Click += new EventHandler(OnButtonClick);
		}

		protected virtual void OnButtonClick(object sender, EventArgs e)
		{

			string cmd = (string)((Button)sender).Tag;
			switch (cmd)
			{

				case "Del":

					// Verbindung lösen
					owner.DisconnectSelected();

					break;
				default:

					MessageBox.Show("Unknown Command: " + cmd);

					break;
			}

			// Toolbar ausblenden
			this.Hide();
		}

	}
}
