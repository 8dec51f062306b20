using System.IO;
using System.Text;

namespace ValteNex.IO {
    ///<summary>Offers methods such as ReadAllText and WriteAllText for backward compitable reasons</summary>
    public class File {

        ///<summary>Converts the file specified by the path of url to a string.</summary>
        public static string ReadAllText(string url) {
            StreamReader sr = new StreamReader(url, Encoding.Default);
            string buffer = sr.ReadToEnd();
            sr.Close();
            return buffer;
        }
    }
}
