/*
 * Canvas measurement shapes for a single point and a rectangle, both derived from Baseobj. They
 * hold canvas-space geometry, the Index of the device slot they map to, and temperatures written
 * back by the realtime callback. IsContainPoint hit-tests a canvas point, returning whether it hit
 * and recording in areaType which part was hit.
 */
using System;

namespace TorreVex {
    public class Pointobj : Baseobj {
        private double x;
        private double y;
        private double temp;
        /// <summary>
        /// The hit test below uses its own literal tolerance of 5, equal to this value, rather than
        /// reading this field.
        /// </summary>
        public readonly int radius = 5;

        /// <summary>
        /// Places the point at the origin; Index keeps whatever default Baseobj gives it.
        /// </summary>
        public Pointobj() {
            X = Y = 0;
            objType = ObjType.PointType;
        }
        public Pointobj(double x, double y) {
            X = x;
            Y = y;
            objType = ObjType.PointType;
        }
        public Pointobj(int index, double x, double y) {
            Index = index;
            X = x;
            Y = y;
            objType = ObjType.PointType;
        }

        public double X
        {
            get { return x; }
            set { x = value; }
        }
        public double Y
        {
            get { return y; }
            set { y = value; }
        }
        public double Temp {
            get { return temp; }
            set { temp = value; }
        }
        /// <summary>
        /// Hits within a 5-unit square tolerance on each axis, and a point can only be moved. For
        /// example, a point at (100, 100) is hit by (104, 97) but not by (106, 100).
        /// </summary>
        public override bool IsContainPoint(System.Windows.Point point) {
            if (Math.Abs(point.X - X) <= 5 && Math.Abs(point.Y - Y) <= 5) {
                areaType = AreaType.Move;
                return true;
            }
            else {
                areaType = AreaType.None;
                return false;
            }
        }
    }

    /// <summary>
    /// X and Y are the corner from which Width and Height extend right and down, as the Move test
    /// shows. The average temperature and the max/min spots are canvas coordinates filled by the
    /// realtime callback.
    /// </summary>
    public class Rectobj : Baseobj {
        private double x;
        private double y;
        private double width;
        private double height;
        private double avgTemp;
        private double maxTemp;
        private double maxTempX;
        private double maxTempY;
        private double minTemp;
        private double minTempX;
        private double minTempY;
        /// <summary>
        /// Geometry is left at zero; only the type tag is set.
        /// </summary>
        public Rectobj() {
            objType = ObjType.RectType;
        }
        public Rectobj(double x, double y, double width, double height) {
            X = x;
            Y = y;
            Width = width;
            Height = height;
            objType = ObjType.RectType;
        }
        public Rectobj(int index, double x, double y, double width, double height) {
            Index = index;
            X = x;
            Y = y;
            Width = width;
            Height = height;
            objType = ObjType.RectType;
        }

        public double X {
            get { return x; }
            set { x = value; }
        }
        public double Y {
            get { return y; }
            set { y = value; }
        }
        public double Width
        {
            get { return width; }
            set { width = value; }
        }
        public double Height
        {
            get { return height; }
            set { height = value; }
        }
        public double AvgTemp {
            get { return avgTemp; }
            set { avgTemp = value; }
        }

        public double MaxTemp
        {
            get { return maxTemp; }
            set { maxTemp = value; }
        }
        public double MaxTempX
        {
            get { return maxTempX; }
            set { maxTempX = value; }
        }
        public double MaxTempY
        {
            get { return maxTempY; }
            set { maxTempY = value; }
        }

        public double MinTemp
        {
            get { return minTemp; }
            set { minTemp = value; }
        }
        public double MinTempX
        {
            get { return minTempX; }
            set { minTempX = value; }
        }
        public double MinTempY
        {
            get { return minTempY; }
            set { minTempY = value; }
        }
        /// <summary>
        /// Tests the handle squares in a fixed order: Point1, Point2, left edge, Point3, Point4,
        /// top edge, right edge, bottom edge. The first match wins, so on a small rectangle where
        /// squares overlap the earlier handle takes priority. areaType is overwritten on every
        /// call, so it only describes the latest test.
        /// </summary>
        public override bool IsContainPoint(System.Windows.Point point) {
            // The Point1 square starts at (X, Y) and extends rectSize right and down; the later
            // squares reuse this rect and shift its position.
            System.Windows.Rect rec = new System.Windows.Rect(X, Y, rectSize, rectSize);
            if (rec.Contains(point)) {
                areaType = AreaType.Point1;
                return true;
            }
            else {
                rec.X = X + Width - rectSize / 2d;
                if (rec.Contains(point)) {
                    areaType = AreaType.Point2;
                    return true;
                }
                else {
                    rec.X = X - rectSize / 2d;
                    // The left-edge handle is centred on the midpoint of the left side. For
                    // example, X=0, Y=0, Height=50 puts its centre at (0, 25).
                    rec.Y = Y + Height / 2 - rectSize / 2d;
                    if (rec.Contains(point)) {
                        areaType = AreaType.PointRecLeft;
                        return true;
                    }
                    else {
                        rec.X = X;
                        rec.Y = Y + Height - rectSize / 2d;
                        if (rec.Contains(point)) {
                            areaType = AreaType.Point3;
                            return true;
                        }
                        else {
                            rec.X = X + Width - rectSize / 2d;
                            rec.Y = Y + Height - rectSize / 2d;
                            if (rec.Contains(point)) {
                                areaType = AreaType.Point4;
                                return true;
                            }
                            else {
                                rec.X = X + Width / 2 - rectSize / 2d;
                                rec.Y = Y - rectSize / 2d;
                                if (rec.Contains(point)) {
                                    areaType = AreaType.PointRecTop;
                                    return true;
                                }
                                else {
                                    rec.X = X + Width - rectSize / 2d;
                                    rec.Y = Y + Height / 2 - rectSize / 2d;
                                    if (rec.Contains(point)) {
                                        areaType = AreaType.PointRecRight;
                                        return true;
                                    }
                                    else {
                                        rec.X = X + Width / 2 - rectSize / 2d;
                                        rec.Y = Y + Height - rectSize / 2d;
                                        if (rec.Contains(point)) {
                                            areaType = AreaType.PointRecBottom;
                                            return true;
                                        }
                                        else {
                                            // If no handle matched, any point inside the
                                            // rectangle, edges included, starts a move; otherwise
                                            // the result is None and false.
                                            if (point.X >= X && point.X <= (X + Width) && point.Y >= Y && point.Y <= (Y + Height)) {
                                                areaType = AreaType.Move;
                                                return true;
                                            }
                                            else {
                                                areaType = AreaType.None;
                                                return false;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
    }
}
