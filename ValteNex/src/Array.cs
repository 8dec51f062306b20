namespace ValteNex {

    /// <summary>
    /// String and byte-array helpers. The name shadows System.Array inside this namespace, hence
    /// the fully qualified calls.
    /// </summary>
    public static class Array {
        /// <summary>
        /// Checks wether a certain string already exist in the array.
        /// </summary>
        /// <param name="array">an array of strings</param>
        /// <param name="find">the string to find</param>
        /// <param name="ignoreCase">to ignore case or not</param>
        public static bool Contains(string[] array, string find, bool ignoreCase) {
            // Compares in lowercase under the current culture. A null element throws in
            // ignore-case mode.
            if (ignoreCase) find = find.ToLower();
            foreach (string s in array) {
                if (ignoreCase) {
                    if (s.ToLower() == find) return true;
                }
                else if (s == find) {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Returns the index of the first string occurunce in the array or -1 if none exist
        /// </summary>
        public static int FindString(byte[] data, string find) {

            return FindString(data, find, 0);
        }

        /// <summary>
        /// Each char is cast to a byte, so it matches only single-byte text. Characters above 255
        /// are truncated.
        /// </summary>
        public static int FindString(byte[] data, string find, int startIndex) {
            if (find.Length == 0) return -1;
            if (data.Length == 0) return -1;

            while ((startIndex = System.Array.IndexOf(data, (byte)find[0], startIndex)) > -1) {
                int i;
                for (i = 1; i < find.Length; i++) {
                    // A partial match cut off at the end of the data counts as a miss.
                    if (startIndex + i >= data.Length || (byte)find[i] != data[startIndex + i]) {
                        break;
                    }
                }
                if (i == find.Length) return startIndex;
                // Resumes one byte after the candidate, so overlapping matches are still found.
                startIndex++;
            }
            return -1;
        }

        #region obsolete

        /// <summary>
        /// Copies min(old, new) elements into a new array. The remaining elements stay at their
        /// defaults.
        /// </summary>
        [System.Obsolete]
        public static void Resize(ref string[] source, int length) {
            string[] ret = new string[length];
            for (int i = 0; i < source.Length && i < ret.Length; i++) ret[i] = source[i];
            source = ret;
        }

        [System.Obsolete]
        public static void Resize(ref byte[] source, int length) {
            byte[] ret = new byte[length];
            for (int i = 0; i < source.Length && i < ret.Length; i++) ret[i] = source[i];
            source = ret;
        }

        #endregion
    }
}
