/*
 * Mutable 2D point with double coordinates, the input type for Geometry's calculations.
 */
using System;

namespace ValteNex.Math {
    public class Point {

        #region private properties

        private double x;
        private double y;

        #endregion

        #region public properites

        public double X {
            get { return x; }
            set { x = value; }
        }

        public double Y {
            get { return y; }
            set { y = value; }
        }

        #endregion

        #region constructor/destructor

        public Point() {
            this.x = 0;
            this.y = 0;
        }

        public Point(double x, double y) {
            this.x = x;
            this.y = y;
        }

        /// <summary>
        /// Copies the integer coordinates of a System.Drawing.Point, which convert to double
        /// exactly.
        /// </summary>
        public Point(System.Drawing.Point point) {
            this.x = point.X;
            this.y = point.Y;
        }

        #endregion

        #region Overrides

        /// <summary>
        /// Coordinates use the current culture's number format. For example, this gives (1.5,2), or
        /// (1,5,2) where the decimal mark is a comma.
        /// </summary>
        public override string ToString() {
            return "(" + x + "," + y + ")";
        }

        #endregion


    }
}
