using System;

namespace ValteNex.Math {
    /// <summary>
    /// Planar helpers. A Vector(a, b) always points from a to b.
    /// </summary>
    public class Geometry {
        /// <summary>
        /// Returns the vector length.
        /// </summary>
        public static double VectorLength(Vector a) {
            return System.Math.Sqrt(a.X * a.X + a.Y * a.Y);
        }

        /// <summary>
        /// Normalize a vector.
        /// </summary>
        public static Vector NormalizeVecotor(Vector a) {
            // A zero-length vector gives NaN components, because 0/0 yields NaN.
            double length = Geometry.VectorLength(a);
            Vector result = new Vector();
            result.X = a.X / length;
            result.Y = a.Y / length;
            return result;
        }

        /// <summary>
        /// Returns the skalar product between two vectors.
        /// </summary>
        public static double PointProduct(Point a, Point b, Point c) {
            Vector vector1 = new Vector(a,b);
            Vector vector2 = new Vector(b,c);
            return vector1.X * vector2.X + vector1.Y * vector2.Y;
        }

        /// <summary>
        /// Returns the cross product between two vectors. Both vectors must start in the same point.
        /// </summary>
        public static double CrossProduct(Point a, Point b, Point c) {
            Vector vector1 = new Vector(a,b);
            Vector vector2 = new Vector(a,c);
            return vector1.X * vector2.Y - vector1.Y * vector2.X;

        }

        public static double CrossProduct(Vector a, Vector b) {
            return a.X * b.Y - a.Y * b.X;

        }

        /// <summary>
        /// Returns the distance between two points.
        /// </summary>
        public static double PointDistance(Point a, Point b) {
            Vector v = new Vector(a, b);
            return VectorLength(v);
        }

        /// <summary>
        /// Returns the distance between a line and a point. The line is defined by two points.
        /// </summary>
        /// <param name="isSegment">if true the end points</param>
        public static double LinePointDistance(Point a, Point b, Point c, bool isSegment) {
            // This is the signed height of C over line AB. It is infinite or NaN when a equals b.
            double distance = CrossProduct(a, b, c) / PointDistance(a, b);
            if (isSegment) {
                // A positive dot product means C lies beyond B, so the nearest segment point is B.
                double dot1 = PointProduct(a, b, c);
                if (dot1 > 0)
                    return PointDistance(b, c);

                // The same test from the other end: C lies before A, so the nearest point is A.
                double dot2 = PointProduct(b, a, c);
                if (dot2 > 0)
                    return PointDistance(a, c);
            }
            return System.Math.Abs(distance);
        }

        /// <summary>
        /// Returns true if the line segment AB intersects with the line segment CD.
        /// </summary>
        public static bool SegmentsIntersect(Point a, Point b, Point c, Point d) {
            Vector u = new Vector(a, b);
            Vector v = new Vector(c, d);
            Vector w = new Vector(a, c);

            // Parametric intersection: A + t*u meets C + s*v. Both parameters must lie in [0,1],
            // so touching endpoints count as hits.
            double D = CrossProduct(u, v);
            double N_a = CrossProduct(w, v);
            double N_b = CrossProduct(w, u);

            // An exact zero covers parallel and collinear segments. Collinear overlapping segments
            // therefore report no intersection.
            if (D != 0) {
                double a1 = N_a / D;
                double b1 = N_b / D;
                if (a1 <= 1 && a1 >= 0 && b1 <= 1 && b1 >= 0) return true;
                else return false;
            }
            else //they are parallel
                return false;
        }

        /// <summary>
        /// Determines if a test point is inside the polygon.
        /// </summary>
        public static bool PointIsInPolygon(Point[] polygon, Point test) {
            // The ray's start o is placed one unit below and left of the polygon's bounding box,
            // which puts it outside the polygon.
            Point o = new Point(double.MaxValue, double.MaxValue);
            for (int i = 0; i < polygon.Length; i++) {
                if (polygon[i].X < o.X) o.X = polygon[i].X - 1;
                if (polygon[i].Y < o.Y) o.Y = polygon[i].Y - 1;
            }
            int count = 0;
            // Each edge is tested, including the closing edge from the last point back to the
            // first. A ray through a vertex can be counted twice.
            for (int i = 0; i < polygon.Length; i++) {
                if (SegmentsIntersect(polygon[i == 0 ? polygon.Length - 1 : i - 1], polygon[i], o, test)) count++;
            }

            // Even-odd rule: an odd number of crossings means the point is inside.
            if (count % 2 == 0) return false;
            else return true;
        }

    }
}
