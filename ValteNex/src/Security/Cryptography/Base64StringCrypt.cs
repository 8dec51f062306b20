/*
 * Encodes a string's default-code-page bytes as Base64 and back. Key is ignored and null passes
 * through as null.
 */
using System;
using System.Text;
using ValteNex.Security.Cryptography;

namespace ValteNex.Security.Cryptography {
    
    public class Base64StringCrypt : IStringCrypt {
        public string Key {
            get { return null; }
            set { }
        }
        

        public string Encrypt(string source) {
            if (source == null) return null;
            byte[] byteSource = System.Text.Encoding.Default.GetBytes(source);
            return Convert.ToBase64String(byteSource);
        }

        /// <summary>
        /// Input that is not valid Base64 makes Convert.FromBase64String throw FormatException.
        /// </summary>
        public string Decrypt(string source) {
            if (source == null) return null;
            return System.Text.Encoding.Default.GetString(Convert.FromBase64String(source));
        }
    }
}
