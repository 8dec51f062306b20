/*
 * Restores the main window's saved state and bounds when the form loads, and stores both and
 * writes the state file when the form closes.
 */
using System.Drawing;
using System.Windows.Forms;

using ValteNex.Windows.Forms;
using ValteNex.Apps.Config;

namespace ValteNex.Apps.Forms
{
	/// <summary>
	/// Zusammenfassung für MainForm.
	/// </summary>
	public class MainForm : System.Windows.Forms.Form
	{
		public MainForm()
		{
			this.Text = ValteNex.Windows.Forms.Application.ExeNameNoExtension;
		}

		protected override void OnLoad(System.EventArgs e)
		{
			base.OnLoad(e);

			//Load Window State
			WindowState = ApplicationStateInfo.MainFormWindowState;
			
			// A window saved as minimized reopens as Normal without its saved bounds. Stored
			// bounds apply only to a Normal window, and an Empty rectangle means none were saved.
			if(WindowState == FormWindowState.Minimized)
			{
				WindowState = FormWindowState.Normal;
			}
			else if(WindowState == FormWindowState.Normal)
			{
				Rectangle r = ApplicationStateInfo.MainFormStartPosition;
				
				if(r != Rectangle.Empty)
				{
					Location = r.Location;
					Size = r.Size;
				}
			}	
		}

		protected override void OnClosed(System.EventArgs e)
		{
			ApplicationStateInfo.MainFormWindowState = this.WindowState;
			ApplicationStateInfo.MainFormStartPosition = new Rectangle(Location.X,Location.Y,Size.Width,Size.Height);
		
			ApplicationStateInfo.Save();
		}


	}
}
