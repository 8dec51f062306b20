using System;

namespace ValteNex{
	/// <summary>
	///extend double
	///</summary>
	public class Double{
		/// <summary>
		/// Parses the object's string representation to a Double object.
		/// </summary>
		/// <param name="o">the object to parse</param>
		/// <returns>the parsed Double</returns>
		public static double Parse(object o){
				// The current culture decides the decimal separator. A null argument throws.
				return double.Parse(o.ToString());
		}

		/// <summary>
		/// Parses the string to a Double object.
		/// </summary>
		/// <param name="s">the string to parse</param>
		/// <returns>the parsed Double</returns>
		public static double Parse(string s){
				return double.Parse(s);
		}

		/// <summary>
		/// Parses the string to a Double object.If it's not parseable, it returns returnOnFail
		/// </summary>
		/// <param name="s">the string to parse</param>
		/// <param name="returnOnFail">return, if s in't parseable.</param>
		/// <returns>the parsed Double or returnOnFail if not parseable</returns>
		public static double Parse(string s, double returnOnFail){
			try{
				return Parse(s);
			}
			catch(System.Exception){
				return returnOnFail;
			}
		}

		/// <summary>
		/// Tries to extract a double-parseable part of the string.
		/// If sucessfull, it returns a double-value, or 0.
		/// </summary>
		/// <param name="s">the string to extrace from</param>
		/// <returns>the parsed double or 0 on fail</returns>
		public static double Extract(string s){
			return Extract(s, 0);
		}

		/// <summary>
		/// Tries to extract a double-parseable part of the string.
		/// If sucessfull, it returns a double-value, or returnOnFail.
		/// </summary>
		/// <param name="s">the string to extrace from</param>
		/// <returns>the parsed double or returnOnFail on fail</returns>
		public static double Extract(string s, System.Int32 returnOnFail){
		// Scanning starts at the first character found in this set and stops at the first
		// character outside it once a digit was collected. A run without digits, like the "." of
		// "ca. 12,5 kg", is dropped and scanning goes on.
		string match = "0123456789.,+-";
		string sDouble = "";
		bool start = false;
		foreach(char c in s){
			if(match.IndexOf(c) > -1) start = true; //we can found a double
			else if(start && sDouble.IndexOfAny("0123456789".ToCharArray()) > -1) break; //end of double
			else{ start = false; sDouble = ""; } //no digit yet, drop the run
			if(start){
				// Only the first run of matching characters that holds a digit is kept. Later
				// numbers in the text are ignored.
				sDouble += c;
				}
			}
		// An empty or unparseable run gives returnOnFail. A null string throws from the foreach
		// before this point.
		return Parse(sDouble, returnOnFail);
		}

		/// <summary>
		/// Determines weither the string is parseable with doulbe.Parse() or not.
		/// </summary>
		/// <param name="s"></param>
		/// <returns></returns>
		public static bool IsDouble(string s){
			try{
				Parse(s);
				return true;
			}
			catch(Exception){
				return false;
			}
		}
		/// <summary>
		/// One shared instance is kept, because new Random objects created in quick succession can
		/// repeat the same sequence.
		/// </summary>
		static Random randomizer;

		/// <summary>
		/// return a random double insten of that class
		/// </summary>
		/// <returns></returns>
		public static double GetRandomNumber(){
			if(randomizer == null){
				randomizer = new Random();
			}
			return randomizer.NextDouble();
		}

		/// <summary>
		/// Converts the double to a string with two digits after the decimal point.
		/// </summary>
		/// <param name="d"></param>
		/// <returns></returns>
		public static string ToString(double d){
			// "0.".PadRight(4,'0') gives "0.00", which means two decimal places, for example
			// 3.14159 becomes "3.14".
			return d.ToString("0.".PadRight(4, '0'));
		}

		/// <summary>
		/// Converts the double to a string with a specific number of decimal places.
		/// </summary>
		/// <param name="d">The double</param>
		/// <param name="digits">The number of digits after the decimal point</param>
		/// <returns></returns>
		public static string ToString(double d, int digits){
			// The format string is padded to digits+2 characters. With digits=3 this gives
			// "0.000". With digits=0 it gives "0.", which shows no decimals.
			string formatStr = "0.".PadRight(digits+2, '0');
			return d.ToString(formatStr);
		}

		/// <summary>
		/// Converts an object to a string representation of a double with two digits after the decimal point.
		/// </summary>
		/// <param name="o"></param>
		/// <returns></returns>
		public static string ToString(object o){
			return ToString(Parse(o));
		}

		/// <summary>
		/// Converts an object to a string representation of a double with two digits after the decimal point.
		/// </summary>
		/// <param name="o"></param>
		/// <returns></returns>
		public static string ToString(object o, string returnOnFail){
			// Null and DBNull give returnOnFail. A value that is already a double is formatted
			// without being parsed again.
			if(o == null) return returnOnFail;
			else if(o == System.DBNull.Value) return returnOnFail;
			try{
				if(!(o is double)) o = Parse(o);
			}
			catch(System.Exception){
				return returnOnFail;
			}
			return ToString((double) o);
		}
	}
}
