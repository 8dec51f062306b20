using System;
using System.Text;
using ValteNex.Security.Cryptography;

namespace ValteNex.Security.Cryptography {
    
    /// <summary>
    /// Writes each UTF-16 code unit as lowercase hex with no padding. For example "A\n" gives
    /// "41a".
    /// </summary>
    public class HexStringCrypt : IStringCrypt {
        public string Key {
            get { return null; }
            set { }
        }
        

        public string Encrypt(string source) {
            if (source == null) return null;
            
            StringBuilder sb = new StringBuilder();
            
              // Code units of different widths are concatenated without separators, so the output
              // cannot be split back uniquely.
              for(int i=0;i<source.Length;i++)
                sb.Append(Convert.ToInt32(source[i]).ToString("x"));
            
            return sb.ToString();
        }

        public string Decrypt(string source) {
            throw new Exception("Not done yet. Do it!");
        }
    }
}
