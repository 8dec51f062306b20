/*
 * Converts System.Drawing.Point to and from text. "3,4" (or the same with ';' or '/') parses to
 * (3,4), extra parts are ignored, and ToString writes the "x,y" form back.
 */
using System;
using System.Drawing;

namespace ValteNex.Drawing{
	public class Point{
		public static System.Drawing.Point Parse(string s){
			string[] parts = s.Split(',',';','/');
			// parts.Length MUST BE 2
			if(parts.Length < 2) throw new Exception("argument is not a point (like '<x>,<y>' would be)");
			return new System.Drawing.Point(int.Parse(parts[0]), int.Parse(parts[1]));
		}
		public static System.Drawing.Point Parse(string s, System.Drawing.Point returnOnFail){
			try{
				return Parse(s);
			}catch(Exception){
				return returnOnFail;
			}
		}
		
		public static string ToString(System.Drawing.Point p){
			return p.X +"," + p.Y;
		}
	}
}
