using System;

namespace ValteNex{
	/// <summary>
	/// Extends the System.DateTime class.
	/// </summary>
	public class DateTime {
		/// <summary>
		/// Converts a string-converted DateTime representation into a DateTime object.
		/// </summary>
		/// <param name="o">The object to parse</param>
		/// <returns></returns>
		public static System.DateTime Parse(object o){
			// A null argument throws here; the overload taking returnOnFail checks for null first.
			return System.DateTime.Parse(o.ToString());
		}

		/// <summary>
		/// Converts a string-converted DateTime representation into a DateTime object.
		/// </summary>
		/// <param name="s">The string to parse</param>
		/// <returns></returns>
		public static System.DateTime Parse(string s){
			return System.DateTime.Parse(s);
		}

		/// <summary>
		/// Converts a string-converted DateTime representation into a DateTime object. Works also with formats like 'ddMMyy'
		/// </summary>
		/// <param name="o">The object to parse</param>
		/// <param name="returnOnFail">The DateTime to return if the object couldn't be parsed</param>
		/// <returns></returns>
		public static System.DateTime Parse(object o, System.DateTime returnOnFail){
			if(o == null) return returnOnFail;
			return Parse(o.ToString(), returnOnFail);
		}

		/// <summary>
		/// Converts a string-converted DateTime representation into a DateTime object. Works also with formats like 'ddMMyy'
		/// </summary>
		/// <param name="s">The string to parse</param>
		/// <param name="returnOnFail">The DateTime to return if the string couldn't be parsed</param>
		/// <returns></returns>
		public static System.DateTime Parse(string s, System.DateTime returnOnFail){
			try{
				return DoParse(s);
			}
			catch(System.Exception){
				return returnOnFail;
			}
		}
		
		/// <summary>
		/// Parses the string, works also with formats like 'ddMMyy'
		/// </summary>
		/// <param name="s"></param>
		/// <returns></returns>
		private static System.DateTime DoParse(string s){
			// The platform parser is tried first, so any form it accepts never reaches the
			// digit-only expansion below.
			try{
				return System.DateTime.Parse(s);
			}
			catch(System.Exception){
			}
			//make standard dates
			if(s.Length == 6 || s.Length == 8){
				s = s.Substring(0,2) + "." + s.Substring(2,2) + "." + s.Substring(4);
			}
			else if(s.Length == 4){
				s = s.Substring(0,1) + "." + s.Substring(1,1) + "." + s.Substring(2);
			}
			else if(s.Length == 3){
				s = s.Substring(0,1) + "." + s.Substring(1,1) + ".0" + s.Substring(2,1);
			}
			else{
				// Any other length fails, and so does null, which throws at the Length check. The
				// returnOnFail overloads catch this.
				throw new System.Exception("Cant convert");
			}
			// The expanded string is parsed with the current culture, so the dotted day.month
			// order depends on that culture accepting it.
			return System.DateTime.Parse(s);
		}

		/// <summary>
		/// Converts a string-converted DateTime representation into a DateTime object.
		/// </summary>
		/// <param name="o">The object to parse</param>
		/// <returns></returns>
		public static System.DateTime ParseTime(object o){
			return DoParseTime(o.ToString());
		}

		/// <summary>
		/// Converts a string-converted DateTime representation into a DateTime object.
		/// </summary>
		/// <param name="s">The string to parse</param>
		/// <returns></returns>
		public static System.DateTime ParseTime(string s){
			return DoParseTime(s);
		}

		/// <summary>
		/// Converts a string-converted DateTime representation into a DateTime object.
		/// </summary>
		/// <param name="o">The object to parse</param>
		/// <param name="returnOnFail">The DateTime to return if the object couldn't be parsed</param>
		/// <returns></returns>
		public static System.DateTime ParseTime(object o, System.DateTime returnOnFail){
			if(o == null) return returnOnFail;
			return ParseTime(o.ToString(), returnOnFail);
		}

		/// <summary>
		/// Converts a string-converted DateTime representation into a DateTime object.
		/// </summary>
		/// <param name="s">The string to parse</param>
		/// <param name="returnOnFail">The DateTime to return if the string couldn't be parsed</param>
		/// <returns></returns>
		public static System.DateTime ParseTime(string s, System.DateTime returnOnFail){
			try{
				return DoParseTime(s);
			}
			catch(System.Exception){
				return returnOnFail;
			}
		}
		
		/// <summary>
		/// Parses the string, works also with formats like 'HHmm'
		/// </summary>
		/// <param name="s"></param>
		/// <returns></returns>
		private static System.DateTime DoParseTime(string s){
			// The platform parser is tried first, so "14:30" and similar forms never reach the
			// expansion below.
			try{
				return System.DateTime.Parse(s);
			}
			catch(System.Exception){
			}
			//make standard times
			if(s.Length == 5){
				s = s.Replace('.',':'); 
				s = s.Replace(',',':'); 
			}
			else if(s.Length == 4) s = s.Substring(0,2) + ":" + s.Substring(2,2);
			else if(s.Length == 2) s = s.Substring(0,1) + ":" + s.Substring(1,1);
			else throw new System.Exception("Cant convert");
			return System.DateTime.Parse(s);
		}

		/// <summary>
		/// Converts the DateTime into the format dd.MM.yyyy
		/// </summary>
		/// <param name="d">DateTime to convert</param>
		/// <returns></returns>
		public static string ToString(System.DateTime d){
			// DateTime.MinValue is treated as "no date" and renders as an empty string.
			if(d == System.DateTime.MinValue) return "";
			return d.ToString("dd.MM.yyyy");
		}

		/// <summary>
		/// Converts the DateTime into the format dd.MM.yyyy
		/// </summary>
		/// <returns></returns>
		public static string ToString(object o){
			return ToString(Parse(o));
		}

		/// <summary>
		/// Converts the DateTime into the format dd.MM.yyyy
		/// </summary>
		/// <returns></returns>
		public static string ToString(object o, string returnOnFail){
			// Null and DBNull give returnOnFail, so database values can be passed straight in.
			if(o == null) return returnOnFail;
			else if(o == System.DBNull.Value) return returnOnFail;
			try{
				if(!(o is DateTime)) o = Parse(o);
			}
			catch(System.Exception){
				return returnOnFail;
			}
			return ToString((System.DateTime) o);
		}

		/// <summary>
		/// Converts the Time into the format hh:mm
		/// </summary>
		/// <param name="d">DateTime to convert</param>
		/// <returns></returns>
		public static string ToTimeString(System.DateTime d){
			// DateTime.MinValue is treated as "no time" and renders as an empty string.
			if(d == System.DateTime.MinValue) return "";
			return d.ToString("HH:mm");
		}

		/// <summary>
		/// Converts the Time into the format hh:mm
		/// </summary>
		/// <returns></returns>
		public static string ToTimeString(object o){
			return ToTimeString(ParseTime(o));
		}

		/// <summary>
		/// Converts the Time into the format hh:mm
		/// </summary>
		/// <returns></returns>
		public static string ToTimeString(object o, string returnOnFail){
			if(o == null) return returnOnFail;
			else if(o == System.DBNull.Value) return returnOnFail;
			try{
				// The time parser reads bare forms such as "1430" as hours and minutes.
				if(!(o is DateTime)) o = ParseTime(o);
			}
			catch(System.Exception){
				return returnOnFail;
			}
			return ToTimeString((System.DateTime) o);
		}
	}
}
