/*
 * Document operations and dialog filters that UserFileManager drives for open, save and close.
 */
namespace ValteNex.Apps.UserFile
{
	public interface IUserFile
	{
		void CreateNew();
		void Read(string url);
		void Write(string url);
		void Close();
		
		string FileOpenFilter {get;}
		string FileSaveFilter {get;}
	}
}
