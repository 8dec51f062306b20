using System;

namespace ValteNex{
	/// <summary>
	/// Extend bool.
	/// </summary>
	public class Boolean {

		/// <summary>
		/// Parses an object to a bool. If parsing fails, false is returned.
		/// 
		/// The strings (not case sensitive): "falsch", "false", "nein", "no", "n", 
		/// "0" will parse to false - "wahr", "true", "ja", "yes", "j", "y", "1", "-1"
		/// will parse to true.
		/// All other values will parse to false.
		/// </summary>
		/// <param name="obj"></param>
		/// <returns></returns>
		public static bool Parse(object obj){
			if(obj == null) return false;
			return Parse(obj.ToString(), false);
		}

		/// <summary>
		/// Parses a string to a bool.
		/// 
		/// The strings (not case sensitive): "falsch", "false", "nein", "no", "n", 
		/// "0" will parse to false - "wahr", "true", "ja", "yes", "j", "y", "1", "-1"
		/// will parse to true.
		/// All other values will parse to false.
		/// </summary>
		/// <param name="s"></param>
		/// <returns></returns>
		public static bool Parse(string s){
			return Parse(s, false);
		}
	
		/// <summary>
		/// Parses a string to a bool.
		/// 
		/// The strings (not case sensitive): "falsch", "false", "nein", "no", "n", 
		/// "0" will parse to false - "wahr", "true", "ja", "yes", "j", "y", "1", "-1"
		/// will parse to true.
		/// All other values will parse to false.
		/// </summary>
		/// <param name="returnOnFail">returned if the object can't be parsed</param>
		public static bool Parse(string s, bool returnOnFail){
			try{
				// The input is first mapped to "True" or "False" by ToString, so
				// System.Boolean.Parse only ever sees those two strings.
				s = ToString(s);
				return System.Boolean.Parse(s);
			}
			catch(System.Exception){
				return returnOnFail;
			}
		}

		/// <summary>
		/// Parses a string to a bool like Parse(s), but tells an empty or unknown text from "false".
		/// </summary>
		/// <param name="returnOnEmpty">returned if the string is null or blank</param>
		/// <param name="returnOnFail">returned if the string is no known bool text</param>
		public static bool Parse(string s, bool returnOnEmpty, bool returnOnFail){
			if(s == null || s.Trim().Length == 0) return returnOnEmpty;
			if(ToString(s) == bool.TrueString) return true;
			if(System.Array.IndexOf(new string[]{"0", "falsch", "false", "nein", "no", "n"}, s.ToLower()) >= 0) return false;
			return returnOnFail;
		}

		/// <summary>
		/// Converts an object to a sting representation of a bool.
		/// If not convertable, false is returned.
		/// </summary>
		/// <param name="obj"></param>
		/// <returns></returns>
		public static string ToString(object obj){
			if(obj == null) return bool.FalseString;
			// Matching ignores case because of ToLower, but whitespace is not trimmed, so " yes"
			// falls through to false.
			switch(obj.ToString().ToLower()){
				case "0":
				case "falsch":
				case "false":
				case "nein":
				case "no":
				case "n":
					return bool.FalseString;
				case "1":
				case "-1":
				case "wahr":
				case "true":
				case "ja":
				case "yes":
				case "y":
				case "j":
					return bool.TrueString;
			}
			// Unrecognised input maps to false.
			return bool.FalseString;
		}

		/// <summary>
		/// Determines weither the passed string is pareable by ToString(o).
		/// 
		/// The strings (not case sensitive): "falsch", "false", "nein", "no", "n", 
		/// "0" will parse to false - "wahr", "true", "ja", "yes", "j", "y", "1", "-1"
		/// will parse to true.
		/// All other values will parse to false.
		/// </summary>
		/// <param name="s"></param>
		/// <returns></returns>
		public static bool IsBool(string s){
			// Parse(s, returnOnEmpty, returnOnFail) returns its fallbacks only for null, blank or
			// unrecognised input, so the two calls agree only on a known bool text.
			try{
				return Parse(s, true, true) == Parse(s, false, false);
			}
			catch(Exception){
				return false;
			}
		}
	}
}
