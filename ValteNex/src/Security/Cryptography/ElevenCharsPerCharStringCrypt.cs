using System.Text;

namespace ValteNex.Security.Cryptography {
    /// <summary>
    /// Turns each character into a block of eleven letters and digits: the first four hold the
    /// character code shifted by the key, the others are filler made from the code and the position.
    /// The same source and key always give the same text.
    /// </summary>
    public class ElevenCharsPerCharStringCrypt : IStringCrypt {
        private const string Digits = "0123456789abcdefghijklmnopqrstuvwxyz";
        private const int CodeLength = 4;
        private const int CodeRange = 36 * 36 * 36 * 36;

        private string key = "ValteNex";
        private int charsPerChar;

        public ElevenCharsPerCharStringCrypt() : this(11) { }

        protected ElevenCharsPerCharStringCrypt(int charsPerChar) {
            this.charsPerChar = charsPerChar;
        }

        public string Key {
            get { return key; }
            set { key = value; }
        }

        public string Encrypt(string source) {
            if (source == null) return null;
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < source.Length; i++) {
                int code = (source[i] + KeyCode(i)) % CodeRange;
                for (int d = 0, rest = code; d < CodeLength; d++, rest /= 36) sb.Append(Digits[rest % 36]);
                long filler = source[i] * 7919L + i * 104729L + KeyCode(i);
                for (int d = CodeLength; d < charsPerChar; d++) {
                    filler = (filler * 1103515245L + 12345L) & 0x7fffffff;
                    sb.Append(Digits[(int)(filler % 36)]);
                }
            }
            return sb.ToString();
        }

        public string Decrypt(string source) {
            if (source == null) return null;
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i * charsPerChar < source.Length; i++) {
                int code = 0;
                for (int d = CodeLength - 1; d >= 0; d--) code = code * 36 + Digits.IndexOf(source[i * charsPerChar + d]);
                sb.Append((char)((code - KeyCode(i) + CodeRange) % CodeRange));
            }
            return sb.ToString();
        }

        private int KeyCode(int position) {
            return key[position % key.Length] * (position % 97 + 1);
        }
    }
}
