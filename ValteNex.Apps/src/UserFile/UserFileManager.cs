/*
 * Wraps an IUserFile with a current path and an unsaved-changes flag, adding the prompts around
 * creating, opening, saving and closing. CreateNew and Open first call Close, which asks to save
 * when the flag is set. Save asks for a path when none is known, and every save ends in
 * SaveAs(string).
 */
using System.IO;
using System.Windows.Forms;

using ValteNex.Windows.Forms;

namespace ValteNex.Apps.UserFile
{
	/// <summary>
	/// Zusammenfassung für UserFileManager.
	/// </summary>
	public class UserFileManager
	{
		//Constructors
		//--------------------------------------------------------
		public UserFileManager(IUserFile file)
		{
			currUrl = null;
			dataHasChanged = false;
			this.file = file;
		}

		//State
		//--------------------------------------------------------
		public string CurrentUrl
		{
			get 
			{
				return currUrl;
			}
		}
		
		//Public Methods
		//--------------------------------------------------------
		public void NotifyDataHasChanged()
		{
			dataHasChanged = true;
		}

		public DialogResult CreateNew()
		{
			if(Close() == DialogResult.Cancel)
				return DialogResult.Cancel;
			
			file.CreateNew();
			currUrl = null;		
			// A new document counts as changed, so closing it prompts to save even if it was never
			// edited.
			dataHasChanged = true;
			
			return DialogResult.OK;
		}

		public DialogResult Open()
		{
			if(Close() == DialogResult.Cancel)
				return DialogResult.Cancel;

			//Get File
			string url = StandardDialogs.AskOpen(file.FileOpenFilter);
			// Both Abort returns below happen after Close has already cleared the previous
			// document.
			if(url == null)
				return DialogResult.Abort;

			//Check existence
			if(!File.Exists(url))
			{
				StandardDialogs.ShowApplicationError("File not found: "+url);
				return DialogResult.Abort;
			}

			//Open File
			file.Read(url);
			currUrl = url;
			dataHasChanged = false;

			return DialogResult.OK;
		}
		
		public DialogResult Close()
		{
			//Check for unsaved state
			if( dataHasChanged )
			{
				DialogResult res = MessageBox.Show("Änderungen speichern?",
					"Speichern?",
					MessageBoxButtons.YesNoCancel);

				if(res == DialogResult.Cancel)
					return DialogResult.Cancel;
				
				if(res == DialogResult.Yes)
				{
					// Choosing Yes but then cancelling the save dialog cancels the whole close,
					// leaving the document open.
					if(Save() == DialogResult.Cancel)
						return DialogResult.Cancel;
				}
			}

			//Clear
			file.Close();
			currUrl = null;
			dataHasChanged = false;
			return DialogResult.OK;
		}
		
		public DialogResult Save()
		{
			string url = null;
			
			if(currUrl == null)
			{
				//Ask for name
				url = StandardDialogs.AskSave(file.FileSaveFilter);
				
				//Return if unsuccessfull
				if(url == null)
					return DialogResult.Cancel;
			}
			else
				url = currUrl;
			
			return SaveAs(url);
		}

		public DialogResult SaveAs()
		{
			string url = StandardDialogs.AskSave(file.FileSaveFilter);
			return SaveAs(url);
		}

		/// <summary>
		/// A null path, as from a cancelled dialog, returns Cancel without writing; otherwise the
		/// path becomes current and the changed flag clears.
		/// </summary>
		public DialogResult SaveAs(string url)
		{
			if(url == null)
				return DialogResult.Cancel;
			
			file.Write(url);
			currUrl = url;
			dataHasChanged = false;
			
			return DialogResult.OK;
		}
		
		//Responsible Items
		//---------------------------------------------------------
		private string			currUrl;
		private bool			dataHasChanged;
		
		private IUserFile		file;

	}
}
