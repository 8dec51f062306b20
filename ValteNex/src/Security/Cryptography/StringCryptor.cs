/*
 * Chooses an IStringCrypt implementation by CryptClass and forwards the string to it. A new
 * instance is created on every call, so no state carries over between calls.
 */
using System;
using ValteNex.Security.Cryptography;

namespace ValteNex.Security.Cryptography {
    public class StringCryptor {
        /// <summary>
        /// The explicit numbers fix each member's integer value, so reordering the members does not
        /// change what a stored integer selects.
        /// </summary>
        public enum CryptClass { MD5 = 0, MD5Base64 = 1, MD5Hex = 2, Base64 = 3, Hex = 4, ElevenCharsPerChar = 5, TwentyThreeCharsPerChar = 6 }

        public static string Encrypt(string s, CryptClass c) {
            switch (c) {
                case CryptClass.MD5: return new MD5StringCrypt().Encrypt(s);
                case CryptClass.MD5Base64: return new MD5Base64StringCrypt().Encrypt(s);
                case CryptClass.MD5Hex: return new MD5HexStringCrypt().Encrypt(s);
                case CryptClass.Base64: return new Base64StringCrypt().Encrypt(s);
                case CryptClass.Hex: return new HexStringCrypt().Encrypt(s);
                case CryptClass.ElevenCharsPerChar: return new ElevenCharsPerCharStringCrypt().Encrypt(s);
                case CryptClass.TwentyThreeCharsPerChar: return new TwentyThreeCharsPerCharStringCrypt().Encrypt(s);
                // Reached only for integers cast to CryptClass that name no member, such as
                // (CryptClass)7.
                default: throw new Exception(c.ToString()+" is not supported");
            }
        }

        /// <summary>
        /// Results depend on the chosen class. MD5, MD5Base64 and MD5Hex return null, and Hex
        /// throws.
        /// </summary>
        public static string Decrypt(string s, CryptClass c) {
            switch (c) {
                case CryptClass.MD5: return new MD5StringCrypt().Decrypt(s);
                case CryptClass.MD5Base64: return new MD5Base64StringCrypt().Decrypt(s);
                case CryptClass.MD5Hex: return new MD5HexStringCrypt().Decrypt(s);
                case CryptClass.Base64: return new Base64StringCrypt().Decrypt(s);
                case CryptClass.Hex: return new HexStringCrypt().Decrypt(s);
                case CryptClass.ElevenCharsPerChar: return new ElevenCharsPerCharStringCrypt().Decrypt(s);
                case CryptClass.TwentyThreeCharsPerChar: return new TwentyThreeCharsPerCharStringCrypt().Decrypt(s);
                default: throw new Exception(c.ToString() + " is not supported");
            }
        }
    }
}
