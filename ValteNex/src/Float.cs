/*
 * Converts text to float and back: strict parsing that throws, parsing and extraction that fall
 * back to a given value, and formatting to a fixed count of decimals. The fallback methods wrap
 * the strict Parse in a catch-all.
 */
using System;
namespace ValteNex
{
    public static class Float
    {
        public static float Parse(object o) { return float.Parse(o.ToString()); }
        public static float Parse(string s) { return float.Parse(s); }
        public static float Parse(string s, float returnOnFail)
        {
            try { return Parse(s); }
            catch (Exception) { return returnOnFail; }
        }
        public static float Extract(string s) { return Extract(s, (float)0); }
        public static float Extract(string s, float returnOnFail)
        {
            // Copies the first run of digits, separators and signs, stopping at the next other
            // character; "abc12.5kg" gives "12.5". A run the parser rejects, such as "1-2", or no
            // run at all, yields returnOnFail.
            string c = "0123456789.,+-";
            string r = "";
            bool hasStarted = false;
            foreach (char ch in s)
            {
                if (c.IndexOf(ch) > -1) hasStarted = true;
                else if (hasStarted) break;
                if (hasStarted) r += ch;
            }
            return Parse(r, returnOnFail);
        }
        public static bool IsFloat(string s)
        {
            try { Parse(s); return true; }
            catch (Exception) { return false; }
        }
        public static string ToString(float f)
        {
            // Pads "0." to "0.00", so the value is rounded to two decimals; the overload below
            // pads to digits + 2 characters, so 3 gives "0.000".
            return f.ToString("0.".PadRight(4, '0'));
        }
        public static string ToString(float f, int digits)
        {
            return f.ToString("0.".PadRight(digits + 2, '0'));
        }
        public static string ToString(object o)
        {
            return Double.ToString((double)Parse(o));
        }
        public static string ToString(object o, string returnOnFail)
        {
            if (o == null) return returnOnFail;
            if (o == DBNull.Value) return returnOnFail;
            try
            {
                if (!(o is float))
                    o = Parse(o);
            }
            catch (Exception) // Invalid parameter type
            {
                return returnOnFail;
            }
            return ToString((float)o);
        }
    }

}
