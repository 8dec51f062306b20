using System;
using System.Text;
using ValteNex.Security.Cryptography;

namespace ValteNex.Security.Cryptography {
    
    /// <summary>
    /// Writes each UTF-16 code unit as four lowercase hex digits. For example "A\n" gives
    /// "0041000a".
    /// </summary>
    public class HexStringCrypt : IStringCrypt {
        public string Key {
            get { return null; }
            set { }
        }
        

        public string Encrypt(string source) {
            if (source == null) return null;
            
            StringBuilder sb = new StringBuilder();
            
              // Every code unit takes four digits, so the output splits back uniquely.
              for(int i=0;i<source.Length;i++)
                sb.Append(Convert.ToInt32(source[i]).ToString("x4"));
            
            return sb.ToString();
        }

        public string Decrypt(string source) {
            throw new Exception("Not done yet. Do it!");
        }
    }
}
