/*
 * Converts System.Drawing.Rectangle to and from text. "10,20,30x40" splits on ',', 'x', ';' and
 * '/' into x 10, y 20, width 30 and height 40, which ToString writes back.
 */
using System;
using System.Drawing;

namespace ValteNex.Drawing{
	public class Rectangle{
		public static System.Drawing.Rectangle Parse(string s){
			string[] parts = s.Split(',','x',';','/');
			// parts.Length MUST BE 4
			if(parts.Length < 4) throw new Exception("argument is not a rectangle (like '<x>,<y>,<width>x</height>' would be)");
			return new System.Drawing.Rectangle(int.Parse(parts[0]), int.Parse(parts[1]), int.Parse(parts[2]), int.Parse(parts[3]));
		}
		/// <summary>
		/// Any failure, such as a null string or a part that is not a number, returns returnOnFail.
		/// </summary>
		public static System.Drawing.Rectangle Parse(string s, System.Drawing.Rectangle returnOnFail){
			try{
				return Parse(s);
			}catch(Exception){
				return returnOnFail;
			}
		}
		
		public static string ToString(System.Drawing.Rectangle r){
			return r.X + "," + r.Y + "," + r.Width + "x" + r.Height;
		}
	}
}
