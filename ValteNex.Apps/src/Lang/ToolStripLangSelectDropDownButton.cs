/*
 * A toolbar drop-down that lists the languages from Messages, switches the selected language on
 * click and translates the form that contains it again. The button shows the current language's
 * flag, or its SelectedLanguage string as text when no flag image loads.
 */
using ValteNex.IO;
using ValteNex.Windows.Forms;
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;

namespace ValteNex.Apps.Lang
{
	public class ToolStripLangSelectDropDownButton : ToolStripDropDownButton
	{
		public ToolStripLangSelectDropDownButton()
		{
			this.DisplayStyle = ToolStripItemDisplayStyle.Image;
			SetLanguageFlag();

			System.Collections.IList languages = Messages.Instance.GetAvailableLanguages();

			for (int i = 0; i < languages.Count; i++)
			{
				string lang = (string)languages[i];
				string name = Messages.Instance.GetLanguageCaption(lang);
				ToolStripButton langButton = new ToolStripButton(name);
				langButton.Tag = lang;
				langButton.Click += new EventHandler(OnLanguageButtonClick);
				// A missing or unreadable flag file leaves the entry with its caption only.
				try
				{
					langButton.Image = Image.FromFile(Path.IconsPath + "/flag/15px/" + lang + ".gif");
				}
				catch (Exception)
				{
				}
				this.DropDownItems.Add(langButton);
			}
		}

		protected virtual void OnLanguageButtonClick(object sender, EventArgs e)
		{
			Messages.Instance.SelectedLanguage = (string)((ToolStripButton)sender).Tag;
			SetLanguageFlag();

			// The form is found through the tool strip that holds this button.
			Form f = this.Parent.FindForm();
			if(f != null)
				Messages.Instance.TranslateForm(f);
			else
				StandardDialogs.ShowApplicationError("No form found to translate");
		}

		private void SetLanguageFlag()
		{
			try
			{
				// The old image is disposed only after the new one is set. If loading fails, the
				// old image stays and the text display is used instead.
				Image previous = this.Image;
				this.Image = Image.FromFile(Path.IconsPath + "/flag/15px/" + Messages.Instance.SelectedLanguage + ".gif");
				this.DisplayStyle = ToolStripItemDisplayStyle.Image;
				if (previous != null)
					previous.Dispose();
			}
			catch (Exception)
			{
				this.DisplayStyle = ToolStripItemDisplayStyle.Text;
				this.Text = Messages.Instance.SelectedLanguage;
			}
		}
	}
}
