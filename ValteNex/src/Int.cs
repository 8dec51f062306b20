using System;
namespace ValteNex{
	/// <summary>
	/// Enthält Funktionen für den Umgang mit int-Werten
	/// </summary>
	public class Int{
		public static int Parse(object o){
			// Accepts boxed numbers or strings through ToString. A null argument throws.
			return int.Parse(o.ToString());
		}
		
		public static int Parse(string s){
			return int.Parse(s);
		}

		public static int Parse(string s, int returnOnFail){
			try{
				return Parse(s);
			}catch(Exception){
				return returnOnFail;
			}
		}
		
		public static int Extract(string s){
			return Extract(s, 0);
		}
		public static int Extract(string s, int returnOnFail){
			// Double.Extract findet die Zahl samt Dezimal- und Tausendertrennzeichen, der ganzzahlige Teil wird zurückgegeben
			double d = Double.Extract(s, returnOnFail);
			// The range check keeps the cast from overflowing. The cast truncates toward zero,
			// e.g. 3.9 gives 3 and -3.9 gives -3.
			return d >= int.MinValue && d <= int.MaxValue ? (int)d : returnOnFail;
		}

		public static bool IsInt(string s){
			try{
				Parse(s);
				return true;
			}catch(Exception){
				return false;
			}
		}
		
		private static Random randomizer;
		public static int GetRandomNumber(int minNumber, int maxNumber){
			if(randomizer == null) randomizer = new Random();
			// maxNumber is exclusive, and Random.Next throws if minNumber is greater than
			// maxNumber.
			return randomizer.Next(minNumber, maxNumber);
		}
	}
}
