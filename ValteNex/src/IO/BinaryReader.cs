using System;
using System.IO;
using System.Text;

namespace ValteNex.IO {
    /// <summary>
    /// Wrapper for native .NET BinaryReader class. Same methods but with some added features.
    /// </summary>
    public class BinaryReader : System.IO.BinaryReader {
        /// <summary>
        /// Adds ReadToEnd on top of System.IO.BinaryReader.
        /// </summary>
        public BinaryReader(Stream input) : base(input) { }

        public BinaryReader(Stream input, Encoding encoding) :
          base(input, encoding) { }

        /// <summary>
        /// Reads all bytes in the stream. 
        /// </summary>
        public byte[] ReadToEnd() {
            // Returns null, not an empty array, when the stream has no remaining bytes.
            byte[] result = null;
            byte[] buffer = new byte[1024];
            int read = 0;
            while ((read = base.Read(buffer, 0, buffer.Length)) > 0) {
                if (result == null) {
                    result = new byte[read];
                    System.Array.Copy(buffer, result, read);
                }
                else {
                    // Grows the buffer on every chunk, so the copying cost is quadratic in the
                    // stream length.
                    Array.Resize(ref result, result.Length + read);
                    System.Array.Copy(buffer, 0, result, result.Length - read, read);
                }
            }
            return result;
        }
    }
}
