/*
 * Mutable 2D displacement with double components, used by Geometry for lengths and products.
 */
using System;

namespace ValteNex.Math {
    public class Vector {
        
        #region private properties

        private double x;
        private double y;

        #endregion

        #region public properties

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
        
        public Vector() {
            this.x = 0;
            this.y = 0;
        }

        public Vector(double x, double y) {
            this.x = x;
            this.y = y;
        }

        /// <summary>
        /// Gives the displacement from a to b, that is b minus a. From (1,2) to (4,6) it is (3,4).
        /// </summary>
        public Vector(Point a, Point b) {
            this.x = b.X - a.X;
            this.y = b.Y - a.Y;
        }
        #endregion


    }
}
