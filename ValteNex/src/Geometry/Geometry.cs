/*
 * Plane geometry on points and vectors: lengths, dot and cross products, distances, segment
 * crossing and a point-in-polygon test. Distances build a Vector between two points and measure it
 * with VectorLength, and the polygon test counts SegmentsIntersect hits on a segment that ends at
 * the test point.
 */
using System;
namespace ValteNex.Geometry{
	public class Geometry{
		public static double VectorLength(Vector a){
			return System.Math.Sqrt(a.X*a.X + a.Y*a.Y);
		}
		
		/// <summary>
		/// A zero-length vector gives NaN components, because 0 divided by 0 is NaN.
		/// </summary>
		public static Vector NormalizeVecotor(Vector a){
			double l = VectorLength(a);
			Vector na = new Vector();
			na.X = a.X / l;
			na.Y = a.Y / l;
			return na;
		}
		/// <summary>
		/// Dot product of AB and BC; it is positive when C lies past B in the direction from A to
		/// B.
		/// </summary>
		public static double PointProduct(Point a, Point b, Point c){
			Vector ab = new Vector(a, b);
			Vector bc = new Vector(b, c);
			double cosAlpha = (ab.X * bc.X + ab.Y * bc.Y);
			return cosAlpha;
		}
		public static double CrossProduct(Point a, Point b, Point c){
			Vector ab = new Vector(a, b);
			Vector ac = new Vector(a, c);
			double sinAlpha = ((ab.X * ac.Y) - (ab.Y * ac.X));
			return sinAlpha;
		}
		public static double CrossProduct(Vector a, Vector b){
			double sinAlpha = (a.X * b.Y) - (a.Y * b.X);
			return sinAlpha;
		}
		public static double PointDistance(Point a, Point b){
			Vector ab = new Vector(a, b);
			return VectorLength(ab);
		}
		public static double LinePointDistance(Point a, Point b, Point c, bool isSegment){
			// Signed height of C over line AB; it is infinite or NaN when a equals b.
			double dist = CrossProduct(a, b, c) / PointDistance(a, b);
			if(isSegment){
				double dot1 = PointProduct(a, b, c);
				if(dot1 > 0) return PointDistance(b, c);
				double dot2 = PointProduct(b, a, c);
				if(dot2 > 0) return PointDistance(a, c);
			}
			return System.Math.Abs(dist);
		}
		public static bool SegmentsIntersect(Point a, Point b, Point c, Point d){
			Vector ab = new Vector(a, b);
			Vector cd = new Vector(c, d);
			Vector ac = new Vector(a, c);
			// ta and tb are the positions along AB and CD, so touching endpoints count. Example:
			// a=(0,0), b=(2,0), c=(1,-1), d=(1,1) give f=4, fa=2, fb=2, so ta=tb=0.5 and the
			// segments cross.
			double f = CrossProduct(ab, cd);
			double fa = CrossProduct(ac, cd);
			double fb = CrossProduct(ac, ab);
			if(f != 0){
				double ta = fa / f;
				double tb = fb / f;
				if(ta <= 1 && ta >= 0 && tb <= 1 && tb >= 0) return true;
				return false;
			}else{ // Parallel, überlappend oder keine Schnittpunkte
				return false;
			}
		}
		
		/// <summary>
		/// An empty array leaves the count at zero and returns false.
		/// </summary>
		public static bool PointIsInPolygon(Point[] polygon, Point test){
			Point farOut = new Point(double.MaxValue, double.MaxValue);
			int intersections = 0;
			for(int i=0; i < polygon.Length; i++){ // We have to pick a test point that is definitely outside of the shape
				if(polygon[i].X < farOut.X)	farOut.X = polygon[i].X - 1;
				if(polygon[i].Y < farOut.Y)	farOut.Y = polygon[i].Y - 1;
			}
			intersections = 0;  // Count the number of line segments that intersect 
					   
			for(int i=0; i < polygon.Length; i++){ // Test each side, the closing one from the last point back to the first too
				if(SegmentsIntersect(polygon[i == 0 ? polygon.Length-1 : i-1], polygon[i], farOut, test)) intersections++;
			}
			if(intersections % 2 == 0) return false; else return true;
		}
	}
}
