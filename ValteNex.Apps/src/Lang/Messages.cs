/*
 * Translates user-interface text at run time from a catalogue in Messages.xml, with one child of
 * the root per three-letter language code and an optional OriginalLanguage element naming the
 * language the program's texts are written in. Each language block holds entries keyed by "hash"
 * plus the encrypted original text, with an "orgiginal" child holding that text and a "translated"
 * child once a translation is supplied. Get treats its input as text in the previously selected
 * language, maps it back to the original if needed and looks it up for the current one; unknown
 * texts are added as untranslated entries and the file is saved. The Translate methods walk
 * Windows Forms controls and menus and replace each Text with Get of it.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Globalization;
using System.Windows.Forms;
using System.IO;

using ValteNex.Security.Cryptography;
using ValteNex.Collections;
using ValteNex.Windows.Forms;
using ValteNex.Xml;

namespace ValteNex.Apps.Lang {
	public class Messages {
		/// <summary> Occurs when the <c>SelectedLanguage</c> property changed to another value.
		/// Note that setting <c>SelectedLanguage</c> to the same value that is currently set
		/// won't cause this event to be raised. </summary>
		public event EventHandler LanguageChanged;

		/// <summary>
		/// Both are read when the single instance first loads, so changing either has effect only
		/// before the first Instance access.
		/// </summary>
		public static string MessagesFile = ValteNex.IO.Path.OwnResourcesPath + "/Messages.xml";
		public static string OrignalLanguageNodeName = "OriginalLanguage";

		XmlDocument messagesFile = null;
		bool errorShown = false;

		string currLanguage = "deu";
		string previousLanguage = "deu";
		string originalLanguage = "deu";

		static Messages instance = null;

		/// <summary>
		/// The culture's code goes into currLanguage while previousLanguage stays "deu";
		/// LanguageChanged has no subscribers yet at this point.
		/// </summary>
		private Messages() {
			// use the computer's language setting as the default language
			this.SelectedLanguage = System.Windows.Forms.Application.CurrentCulture.ThreeLetterISOLanguageName;
		}

		public static Messages Instance {
			get {
				if (instance != null) return instance;

				instance = new Messages();
				instance.LoadMessages();

				// When the catalogue names an original language, all three language fields are set
				// to it, overriding the culture chosen by the constructor without raising
				// LanguageChanged, so Get returns texts unchanged until SelectedLanguage is set to
				// another code.
				ValteNex.Xml.Node orgLang = instance.messagesFile.Root.GetChild(OrignalLanguageNodeName);
				if (orgLang != null) {
					instance.currLanguage = orgLang.TextData;
					instance.originalLanguage = orgLang.TextData;
					instance.previousLanguage = orgLang.TextData;
				}
				return instance;
			}
		}

		public string OriginalLanguage {
			get { return originalLanguage; }
		}

		public string SelectedLanguage {
			get { return currLanguage; }
			set {
				// previousLanguage records the language the on-screen text is currently in, which
				// Get relies on to find the original text.
				if (value == currLanguage) return;
				previousLanguage = currLanguage;
				currLanguage = value;

				if (LanguageChanged != null) LanguageChanged(this, EventArgs.Empty);
			}
		}

		public string GetLanguageCaption(string /* one of 3-letter ISO Names (ISO 639-2) */ langName) {
			// Codes are trimmed and lowercased before matching; any other code comes back as
			// passed in, e.g. "ita" returns "ita".
			switch (langName.Trim().ToLower()) {
				case "deu": return "DE";
				case "eng": return "EN";
				case "spa": return "ES";
				case "fra": return "FR";
			}
			return langName;
		}

		public System.Collections.IList /* of String, being 3-lett. ISO names */ GetAvailableLanguages() {
			ArrayList list = new ArrayList();
			for (ValteNex.Xml.Node node = messagesFile.Root.FirstChild; node != null; node = node.Next) {
				if (node.Name != OrignalLanguageNodeName) list.Add(node.Name);
			}
			// The original language is listed even without a block of its own, since it needs no
			// translations.
			if (!list.Contains(originalLanguage)) list.Add(originalLanguage);

			return list;
		}

		public System.Collections.IList /* of String, being 3-lett. ISO names */ GetKnownLanguages() {
			ArrayList list = new ArrayList();

			CultureInfo[] cultures = CultureInfo.GetCultures(CultureTypes.FrameworkCultures);
			for (int i = 0; i < cultures.Length; ++i) {
				// Entries are the code and display name joined by a space; originalLanguage is
				// then appended as a bare code when no entry equals it exactly.
				list.Add(cultures[i].ThreeLetterISOLanguageName + " " + cultures[i].DisplayName);
			}

			if (!list.Contains(originalLanguage)) list.Add(originalLanguage);

			return list;
		}

		#region static framework for translation
		public string /* the translated message */ Get(string message) {
			// Same language means the text on screen is already in the wanted language. Example
			// with original "deu": after switching deu to eng, "Datei" is looked up in the eng
			// block; after switching back eng to deu, GetOriginal searches the eng block for a
			// translation equal to the input and returns its original.
			if (previousLanguage == currLanguage) return message;

			if (currLanguage == originalLanguage) return GetOriginal(message);
			// Text in a third language is first mapped back to the original, because entries are
			// keyed by original text.
			if (previousLanguage != originalLanguage) message = GetOriginal(message);
			
			ValteNex.Xml.Node messageBlock = messagesFile.Root.GetChild(currLanguage);

			if (messageBlock == null) {
				messageBlock = new ValteNex.Xml.Node();
				messageBlock.Name = currLanguage;
				messagesFile.Root.AddChild(messageBlock);
			}

			// The key is the original text encrypted with the ElevenCharsPerChar class, so the
			// same original finds the same entry as long as the encryption gives the same output;
			// changing the class would leave stored entries unmatched.
			string encryptedMessage = StringCryptor.Encrypt(message, ValteNex.Security.Cryptography.StringCryptor.CryptClass.ElevenCharsPerChar);
			// Element name must start with a letter character
			encryptedMessage = "hash" + encryptedMessage;
			ValteNex.Xml.Node originalMessage = messageBlock.GetChild(encryptedMessage);

			if (originalMessage == null) {
				// Text that already equals some translation in the current language is returned as
				// it is, so translating a control twice does not file the translation as a new
				// original.
				if (IsTranslated(message)) return message;

				// New entries get only the original text, under the same child name GetOriginal
				// reads; the translated child is added to the file later.
				originalMessage = new ValteNex.Xml.Node();
				originalMessage.Name = encryptedMessage;
				messageBlock.AddChild(originalMessage);

				ValteNex.Xml.Node originalMessageNode = new ValteNex.Xml.Node();
				originalMessageNode.Name = "orgiginal";
				originalMessageNode.TextData = message;
				originalMessage.AddChild(originalMessageNode);
			}
			
			ValteNex.Xml.Node result = originalMessage.GetChild("translated");
			// Saves the whole catalogue each time an untranslated text is met, including any entry
			// just added, and shows the text unchanged.
			if (result == null) {
				SaveChanges();
				return message;
			} else {
				return result.TextData;
			}
		}

		private string GetOriginal(string translated) {
			// Searches the previous language's block for an entry whose translation equals the
			// text. An entry whose original equals its translation is skipped and the search goes
			// on; an entry without an original child ends the search with the text unchanged, as
			// does finding no match.
			ValteNex.Xml.Node messageBlock = messagesFile.Root.GetChild(previousLanguage);
			if (messageBlock != null) {
				for (ValteNex.Xml.Node msgNode = messageBlock.FirstChild; msgNode != null; msgNode = msgNode.Next) {
					ValteNex.Xml.Node translatedNode = msgNode.GetChild("translated");
					if (translatedNode != null) {
						if (translatedNode.TextData == translated) {
							ValteNex.Xml.Node origNode = msgNode.GetChild("orgiginal");
							if (origNode != null) {
								if (origNode.TextData != translatedNode.TextData) {
									return origNode.TextData;
								}
							} else {
								return translated;
							}
						}
					}
				}
			}
			return translated;
		}

		private bool IsTranslated(string message) {
			ValteNex.Xml.Node messageBlock = messagesFile.Root.GetChild(currLanguage);
			if (messageBlock != null) {
				for (ValteNex.Xml.Node msgNode = messageBlock.FirstChild; msgNode != null; msgNode = msgNode.Next) {
					ValteNex.Xml.Node translatedNode = msgNode.GetChild("translated");
					if (translatedNode != null) {
						if (translatedNode.TextData == message) {
							return true;
						}
					}
				}
			}
			return false;
		}

		#endregion

		// processing

		public void TranslateForm(Form form) {
			if (form.MainMenuStrip != null)
				TranslateMenuStrip(form.MainMenuStrip);

			// The menu strip is handled first; the control walk then covers labels, buttons, tabs,
			// tool strips, list views and context menus.
			TranslateControls(form, true);
		}

		public void TranslateControls(Control container, bool recursive) {
			TranslateLabels(container, recursive);
			TranslateButtons(container, recursive);
			// Labels and buttons were already handled by their own walks above; this loop adds the
			// control types those walks do not cover and, when recursive, descends into each
			// child.
			foreach (Control ctrl in container.Controls) {
				if (ctrl is TabControl)
					TranslateTabControls((TabControl)ctrl, recursive);
				else if (ctrl is ToolStrip)
					TranslateToolStrip((ToolStrip)ctrl, recursive);
				else if (ctrl is System.Windows.Forms.ListView)
					TranslateListView((System.Windows.Forms.ListView)ctrl);
				if (ctrl.ContextMenu != null) TranslateContextMenu(ctrl.ContextMenu, recursive);
				if (recursive) TranslateControls(ctrl, true);
			}
		}

		public void TranslateListView(System.Windows.Forms.ListView list) {
			foreach (ColumnHeader header in list.Columns) {
				header.Text = Get(header.Text);
			}
		}

		public void TranslateTabControls(TabControl tab, bool recursive) {
			foreach (TabPage page in tab.TabPages) {
				page.Text = Get(page.Text);
				if (recursive) TranslateControls(page, recursive);
			}
		}

		/// <summary>
		/// Only ToolStripMenuItem entries are translated, together with their drop-down items.
		/// </summary>
		public void TranslateMenuStrip(MenuStrip menu) {
			foreach (object item in menu.Items)
				if (item is ToolStripMenuItem)
					TranslateToolStripItem((ToolStripMenuItem)item, true);
		}

		public void TranslateMenuItem(MenuItem item, bool recursive) {
			item.Text = Get(item.Text);
			if (recursive) {
				foreach (MenuItem subItem in item.MenuItems) TranslateMenuItem(subItem, recursive);
			}
		}

		public void TranslateToolStripItem(ToolStripItem item, bool recursive) {
			item.Text = Get(item.Text);
			if (recursive) {
				if (item is ToolStripMenuItem) {
					foreach (object subItem in ((ToolStripMenuItem)item).DropDownItems)
						if (subItem is ToolStripMenuItem)
							TranslateToolStripItem((ToolStripMenuItem)subItem, true);
				}
			}
		}

		public void TranslateContextMenu(ContextMenu menu, bool recursive) {
			foreach (MenuItem item in menu.MenuItems) TranslateMenuItem(item, recursive);
		}

		public void TranslateContextMenuStrip(ContextMenuStrip menu, bool recursive) {
			foreach (ToolStripItem item in menu.Items) TranslateToolStripItem(item, recursive);
		}

		public void TranslateToolStrip(ToolStrip toolStrip, bool recursive) {
			foreach (ToolStripItem item in toolStrip.Items) {
				item.Text = Get(item.Text);
				if (item is ToolStripMenuItem) {
					TranslateToolStripItem((ToolStripMenuItem)item, recursive);
				}
			}
		}

		public void TranslateLabels(Control container, bool recursive) {
			foreach (Control ctrl in container.Controls) {
				// Only these three control types get their Text translated; other controls are
				// only searched for children.
				if (ctrl is System.Windows.Forms.Label)
					((System.Windows.Forms.Label)ctrl).Text = Get(((System.Windows.Forms.Label)ctrl).Text);
				else if (ctrl is ValteNex.Windows.Forms.Label)
					((ValteNex.Windows.Forms.Label)ctrl).Text = Get(((ValteNex.Windows.Forms.Label)ctrl).Text);
				else if (ctrl is CheckBox)
					((CheckBox)ctrl).Text = Get(((CheckBox)ctrl).Text);

				if (recursive) TranslateLabels(ctrl, true);
			}
		}

		public void TranslateButtons(Control container, bool recursive) {

			foreach (Control ctrl in container.Controls) {
				if (ctrl is System.Windows.Forms.Button)
					((System.Windows.Forms.Button)ctrl).Text = Get(((System.Windows.Forms.Button)ctrl).Text);
				else if (ctrl is ValteNex.Windows.Forms.Button)
					((ValteNex.Windows.Forms.Button)ctrl).Text = Get(((ValteNex.Windows.Forms.Button)ctrl).Text);
				if (recursive) TranslateButtons(ctrl, true);
			}
		}

		private void LoadMessages() {
			// Instance reads Root right after this call, so each path here leaves the document
			// with a root node.
			try {
				this.messagesFile = new XmlDocument();
				// A missing file gives an empty catalogue with a "Messages" root, which
				// SaveChanges writes out once a new text is added.
				if (File.Exists(MessagesFile)) {
					this.messagesFile.Read(MessagesFile);
				} else {
					this.messagesFile.Root = new ValteNex.Xml.Node();
					this.messagesFile.Root.Name = "Messages";
				}
			} catch (Exception ex) {
				if (!errorShown) StandardDialogs.ShowApplicationError(ex);
				errorShown = true;
				// A file that failed before its root element starts an empty catalogue too.
				if (this.messagesFile.Root == null) {
					this.messagesFile.Root = new ValteNex.Xml.Node();
					this.messagesFile.Root.Name = "Messages";
				}
			}
		}

		private void SaveChanges() {
			try {
				XmlDocumentWriter writer = new XmlDocumentWriter();
				writer.Write(MessagesFile, this.messagesFile);
			} catch (Exception ex) {
				// errorShown is shared with LoadMessages, so the user sees at most one error
				// dialog for the life of the instance and later failures pass silently.
				if (!errorShown) StandardDialogs.ShowApplicationError(ex);
				errorShown = true;
			}
		}
	}
}
