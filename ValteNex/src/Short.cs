using System;

namespace ValteNex {
    /// <summary>Extended version of the native Int16 class</summary>
    public static class Short {

        /// <summary>Tries to convert the given string into a short</summary>
        /// <exception cref="System.ArgumentNullException">If argument is empty</exception> 
        /// <exception cref="System.FormatException">If argument can't be converted</exception> 
        public static short Parse(object o) {
            // A null o throws NullReferenceException, not ArgumentNullException.
            return short.Parse(o.ToString());
        }

        /// <summary>Tries to convert the given string into a short</summary>
        /// <exception cref="System.ArgumentNullException">If argument is empty</exception> 
        /// <exception cref="System.FormatException">If argument can't be converted</exception> 
        public static short Parse(string s) {
            // Uses the current culture and throws OverflowException outside the range -32768 to
            // 32767.
            return short.Parse(s);
        }

        /// <summary>Tries to convert the given string into a short, returns the returnOnFail value instead of throwing an exception if the conversion fails.</summary> 
        public static short Parse(string s, short returnOnFail) {
            try {
                return Parse(s);
            }
            catch (Exception) {
                return returnOnFail;
            }
        }

        /// <summary>Tries to convert the given string into a short</summary>
        public static bool IsShort(string s) {
            // Out-of-range values such as "40000" return false.
            try {
                Parse(s);
                return true;
            }
            catch (Exception) {
                return false;
            }
        }
    }
}
