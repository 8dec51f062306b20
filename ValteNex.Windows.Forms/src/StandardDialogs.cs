/*
 * Static helpers that wrap message boxes and file dialogs in short calls. The overloads with fewer
 * arguments forward to the fullest one with fixed defaults, so each dialog kind is built in one
 * place. The file helpers return the chosen path, or null when the dialog is not confirmed. The
 * yes/no helpers return true only for Yes.
 */
namespace ValteNex.Windows.Forms
{
	using System;
	using System.Windows.Forms;

	/// <summary>
	/// Summary description for StandardDialogs.
	/// </summary>
	public class StandardDialogs
	{
		public static void ShowInfo(string text)
		{
			MessageBox.Show(text, "Info");
		}
		
		public static void ShowInfo(string text, string caption)
		{
			MessageBox.Show(text,caption);
		}
		
		public static void ShowUserError(string text)
		{
			MessageBox.Show(text, "Error");
		}
		
		public static void ShowUserError(string text, string caption)
		{
			MessageBox.Show(text,caption);
		}
		
		public static void ShowApplicationError(string text)
		{
			MessageBox.Show(text, "Exec-Error");
		}
		
		public static void ShowApplicationError(System.Exception ex)
		{
			// Shows the exception message with its stack trace as the detail text.
			DetailedMessageBox.Show(ex.Message, ex.StackTrace, "Exception");
		}
		
		public static void ShowApplicationError(string text, string caption)
		{
			MessageBox.Show(text,caption);
		}
		
		public static bool AskYesNo(string question)
		{
			return AskYesNo("", question, "Frage");
		}
		
		public static bool AskYesNo(string text, string question)
		{
			return AskYesNo(text, question, "Frage");
		}
		
		public static bool AskYesNo(string text, string question, string caption)
		{
			DialogResult result;
			// The text and the question go on separate lines. With the one-argument overload the
			// text is empty, so the message starts with a blank line.
			result = MessageBox.Show(text+"\r\n"+question, caption, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
			if(result == DialogResult.Yes)
				return true;
			else
				return false;
		}

		public static string AskSave()
		{
			// The default filter's description is "(*.*)", so the dialog labels the entry with the
			// pattern itself.
			return AskSave("(*.*)|*.*", "", "");
		}

		public static string AskSave(string filter)
		{
			return AskSave(filter, "", "");
		}

		public static string AskSave(string filter, string initialDir)
		{
			return AskSave(filter, initialDir, "");
		}

		public static string AskSave(string filter, string initialDir, string fileName)
		{
			SaveFileDialog fd = new SaveFileDialog();
			fd.InitialDirectory = initialDir;
			fd.FileName = fileName;
			fd.Filter = filter;
			// Cancelling or closing the dialog yields null, so callers must check the result
			// before using it as a path.
			if(fd.ShowDialog() == DialogResult.OK)
				return fd.FileName;
			else
				return null;
		}

		public static string AskOpen()
		{
			return AskOpen("(*.*)|*.*", "", "");
		}

		public static string AskOpen(string filter)
		{
			return AskOpen(filter, "", "");
		}

		public static string AskOpen(string filter, string initialDir)
		{
			return AskOpen(filter, initialDir, "");
		}

		public static string AskOpen(string filter, string initialDir, string fileName)
		{
			OpenFileDialog fd = new OpenFileDialog();
			fd.InitialDirectory = initialDir;
			fd.FileName = fileName;
			fd.Filter = filter;
			if(fd.ShowDialog() == DialogResult.OK)
				return fd.FileName;
			else
				return null;
		}
	}
}
