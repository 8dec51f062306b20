using ValteNex.Security.Cryptography;

namespace ValteNex.Security.Cryptography
{
    /// <summary>
    /// MD5 digest followed by the hex encoding. The Key property is ignored.
    /// </summary>
    public class MD5HexStringCrypt : IStringCrypt
    {
        public string Key
        {
            get { return null; }
            set { }
        }

        public string Encrypt(string source)
        {
            if (source == null) return null;
            MD5StringCrypt md5 = new MD5StringCrypt();
            HexStringCrypt hex = new HexStringCrypt();
            // The hex step works on characters of the default-code-page string, not on the
            // digest's bytes.
            return hex.Encrypt(md5.Encrypt(source));
        }

        public string Decrypt(string source)
        {
            return null;//can't be done
        }
    }
}
