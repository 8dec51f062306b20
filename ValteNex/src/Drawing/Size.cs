using System;
using System.Drawing;

namespace ValteNex.Drawing{
	public class Size{
		public static System.Drawing.Size Parse(string s){
			string[] kay = s.Split('x',',',';','/');
			// kay.Length MUST BE 2
			if(kay.Length < 2) throw new Exception("argument is not a size (like '<width>x<height>' would be)");
			return new System.Drawing.Size(int.Parse(kay[0]), int.Parse(kay[1]));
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
