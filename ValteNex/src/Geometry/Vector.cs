/*
 * A mutable 2D vector. The two-point constructor takes b minus a, so going from (1,2) to (4,6)
 * gives (3,4).
 */
namespace ValteNex.Geometry{
	public class Vector{
		public Vector() : base(){
			x = 0;
			y = 0;
		}
		public Vector(double x, double y) : base(){
			this.x = x;
			this.y = y;
		}
		public Vector(Point a, Point b) : base(){
			x = b.X - a.X;
			y = b.Y - a.Y;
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
	}
}
