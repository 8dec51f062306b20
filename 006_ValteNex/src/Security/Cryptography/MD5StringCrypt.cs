using System.Text;
using ValteNex.Security.Cryptography;

namespace ValteNex.Security.Cryptography {
    /// <summary>
    /// The 16-byte MD5 digest is returned as a string decoded with the default code page. It does
    /// not decode to hex or Base64.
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
            // Some digest bytes can map to replacement or multi-byte characters, so the byte
            // values are not preserved.
            return System.Text.Encoding.Default.GetString(result);
        }

        public string Decrypt(string source) {
            return null;//can't be done
        }
    }
}
