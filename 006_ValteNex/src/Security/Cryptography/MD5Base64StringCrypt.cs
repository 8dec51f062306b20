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
            Base64StringCrypt base64 = new Base64StringCrypt();
            return base64.Encrypt(md5.Encrypt(source));
        }

        public string Decrypt(string source) {
            return null;//can't be done
        }
    }
}
