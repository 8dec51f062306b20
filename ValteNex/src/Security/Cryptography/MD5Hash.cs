/*
 * Computes MD5 digests of a byte array, a stream or a file and returns each as 32 lowercase hex
 * characters. The file overload opens a stream and hands it to the stream overload.
 */
using System.IO;
using System.Text;

namespace ValteNex.Security.Cryptography {
    public static class MD5Hash {
        public static string Compute(byte[] data) {
            StringBuilder sb = new StringBuilder();
            System.Security.Cryptography.MD5 md5 =  new System.Security.Cryptography.MD5CryptoServiceProvider();
            byte[] md5Bytes = md5.ComputeHash(data);
            foreach (byte b in md5Bytes) {
                // Two digits per byte keep leading zeros, so byte 0x0A becomes 0a and the result
                // is always 32 characters.
                sb.Append(b.ToString("x2"));
            }
            return sb.ToString();
        }

        public static string Compute(Stream stream) {
            StringBuilder sb = new StringBuilder();
            System.Security.Cryptography.MD5 md5 = new System.Security.Cryptography.MD5CryptoServiceProvider();
            // Hashes from the stream's current position to its end.
            byte[] md5Bytes = md5.ComputeHash(stream);
            foreach (byte b in md5Bytes) {
                sb.Append(b.ToString("x2"));
            }
            return sb.ToString();
        }

        /// <summary>
        /// Opens the file for reading only and lets others read it too. An exception during hashing
        /// leaves the stream unclosed.
        /// </summary>
        public static string Compute(string url) {
            FileStream stream = new FileStream(url, FileMode.Open, FileAccess.Read, FileShare.Read);
            string result = MD5Hash.Compute(stream);
            stream.Close();
            return result;
        }


    }
}
