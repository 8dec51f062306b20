using ValteNex.Security.Cryptography;

namespace ValteNex.Security.Cryptography
{
    /// <summary>
    /// MD5 digest of the source's default-code-page bytes as 32 lowercase hex characters. The Key
    /// property is ignored.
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
            return MD5Hash.Compute(System.Text.Encoding.Default.GetBytes(source));
        }

        public string Decrypt(string source)
        {
            return null;//can't be done
        }
    }
}
