/*
 * A mutable point with double coordinates that defaults to (0,0). It can be built from an integer
 * System.Drawing.Point and prints as "(x,y)".
 */
namespace ValteNex.Geometry{
	public class Point{
		public Point() : base(){
			x = 0;
			y = 0;
		}
		
		public Point(double x, double y) : base(){
			this.x = x;
			this.y = y;
		}
		
		public Point(System.Drawing.Point point) : base(){
			this.x = point.X;
			this.y = point.Y;
		}
		
		private double x;
		public double X{
			set{x = value;}
			get{return x;}
		}
		
		private double y;
		public double Y{
			set{y = value;}
			get{return y;}
		}
		
		public override string ToString(){
			return "(" + x + "," + y + ")";
		}
	}
}
