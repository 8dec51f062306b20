using System;
using System.Windows.Forms;
using ValteNex.Windows;
using ValteNex.Windows.Forms;
using ValteNex.IO;

namespace ValteNex.Apps.MindMapEditor.Controls
{
	public class StartPage : ValteNex.Windows.Forms.WebBrowser
	{
		public event EventHandler LinkClick;

		private string requestedHref = null;

		public StartPage()
		{
			Navigate(ValteNex.IO.Path.Parse("file://{Path.OwnResourcesPath}/Start.html", false));
		}

		public string RequestedHref
		{
			get
			{
				return requestedHref;
			}
		}

		protected override void OnLinkClick(string href, HtmlElementEventArgs e)
		{
			requestedHref = href;
			if (href.StartsWith("app://"))
			{
				if (LinkClick != null) LinkClick(this, EventArgs.Empty);
				// Setting ReturnValue to false cancels the element's default navigation.
				e.ReturnValue = false;
			}
			else
			{
				base.OnLinkClick(href, e);
			}
		}

	}
}
