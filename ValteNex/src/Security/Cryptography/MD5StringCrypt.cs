using System.Text;
using ValteNex.Security.Cryptography;

namespace ValteNex.Security.Cryptography {
    /// <summary>
    /// The 16-byte MD5 digest is returned as a string of 16 characters, one per digest byte
    /// (ISO-8859-1). It does not decode to hex or Base64.
    /// </summary>
    public class MD5StringCrypt : IStringCrypt {
        public string Key {
            get { return null; }
            set { }
        }

        public string Encrypt(string source) {
            if (source == null) return null;
            System.Security.Cryptography.MD5CryptoServiceProvider provider = new System.Security.Cryptography.MD5CryptoServiceProvider();

            byte[] bytes = System.Text.Encoding.Default.GetBytes(source);
            byte[] result = provider.ComputeHash(bytes);
            // ISO-8859-1 maps every byte to the character of the same code, so no digest byte is lost.
            return System.Text.Encoding.GetEncoding(28591).GetString(result);
        }

        public string Decrypt(string source) {
            return null;//can't be done
        }
    }
}
