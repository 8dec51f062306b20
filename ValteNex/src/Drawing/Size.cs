/*
 * Converts System.Drawing.Size to and from text such as "30x40" (width 30, height 40). ',', ';'
 * and '/' also separate the parts, and the fallback overload returns returnOnFail on any parse
 * error.
 */
using System;
using System.Drawing;

namespace ValteNex.Drawing{
	public class Size{
		public static System.Drawing.Size Parse(string s){
			string[] parts = s.Split('x',',',';','/');
			// parts.Length MUST BE 2
			if(parts.Length < 2) throw new Exception("argument is not a size (like '<width>x<height>' would be)");
			return new System.Drawing.Size(int.Parse(parts[0]), int.Parse(parts[1]));
		}
		public static System.Drawing.Size Parse(string s, System.Drawing.Size returnOnFail){
			try{
				return Parse(s);
			}catch(Exception){
				return returnOnFail;
			}
		}
		
		public static string ToString(System.Drawing.Size s){
			return s.Width +"x"+s.Height;
		}
	}
}
