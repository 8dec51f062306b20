using ValteNex.Security.Cryptography;

namespace ValteNex.Security.Cryptography {
    /// <summary>
    /// MD5 digest encoded as Base64. The Key property is ignored.
    /// </summary>
    public class MD5Base64StringCrypt : IStringCrypt {
        public string Key {
            get { return null; }
            set { }
        }

        /// <summary>
        /// A null input gives a null output.
        /// </summary>
        public string Encrypt(string source) {
            if (source == null) return null;
            MD5StringCrypt md5 = new MD5StringCrypt();
            // The digest string holds one ISO-8859-1 character per byte, so these are the digest's bytes.
            return System.Convert.ToBase64String(System.Text.Encoding.GetEncoding(28591).GetBytes(md5.Encrypt(source)));
        }

        public string Decrypt(string source) {
            return null;//can't be done
        }
    }
}
