using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms.DataVisualization.Charting;

namespace CompactPlusConnect.CTRatio
{
    /// <summary>
    /// Vector of size two.
    /// </summary>
    public class D2Point : IComparable<D2Point>
    {
        /// <summary>
        /// First element of two.
        /// </summary>
        public readonly double x;
        /// <summary>
        /// Second element of two.
        /// </summary>
        public readonly double y;
        /// <summary>
        /// Construct a vector of size two.
        /// </summary>
        /// <param name="x">First element of two.</param>
        /// <param name="y">Second element of two.</param>
        public D2Point(double x, double y)
        {
            this.x = x;
            this.y = y;
        }

        /// <summary>
        /// Orders by x alone, so (1, 5) and (1, 9) compare as 0 and sorting keeps no fixed y order.
        /// NaN fails all three tests, and so does infinity minus infinity, which makes this throw
        /// instead of returning a value.
        /// </summary>
        public int CompareTo(D2Point other)
        {
            // The difference can overflow to infinity for extreme x values. The sign is still
            // correct in that case, so the result stays valid.
            double i = this.x - other.x;
            if (i < 0)
                return -1;
            if (i > 0)
                return 1;
            if (i == 0)
                return 0;
            // 1/0, NaN
            throw new System.ArgumentException("this or other is NaN");
        }
        /// <summary>
        /// Construct <code>D2Point[] from xs and ys</code>
        /// </summary>
        /// <param name="xpoints">x points</param>
        /// <param name="ypoints">y points</param>
        /// <returns>D2Point[], same to new D2Point(xpoints[i], ypoints[i])</returns>
        public static D2Point[] Combine(double[] xpoints, double[] ypoints)
        {
            // Equal lengths are required because each output point pairs the elements at the same
            // index. Two empty arrays give an empty result.
            if (xpoints.Length != ypoints.Length)
                throw new System.ArgumentException(string.Format("xpoint length is {0}, ypoint length is {1}, but should be equal.", xpoints.Length, ypoints.Length));
            D2Point[] vector = new D2Point[xpoints.Length];
            for (int i = 0; i < xpoints.Length; i++)
                vector[i] = new D2Point(xpoints[i], ypoints[i]);
            return vector;
        }
        /// <summary>
        /// Convert Chart DataPoint[] to D2Point[]. DataPoint is (x,y). D2Point is (x,y)
        /// </summary>
        /// <param name="dpc">chart data-points</param>
        /// <returns></returns>
        public static D2Point[] Convert(DataPointCollection dpc)
        {
            D2Point[] rslt = new D2Point[dpc.Count];

            for (int i = 0; i < dpc.Count; i++)
            {
                // Only the first Y value of each chart point is used. Any further Y values on
                // multi-value series are dropped.
                rslt[i] = new D2Point(dpc[i].XValue, dpc[i].YValues[0]);
            }
            return rslt;
        }

        internal static D2Point[] Combine(List<double> xpoints, List<double> ypoints)
        {
            // Same pairing rule as the array overload, applied to lists.
            if (xpoints.Count != ypoints.Count)
                throw new System.ArgumentException(string.Format("xpoint length is {0}, ypoint length is {1}, but should be equal.", xpoints.Count, ypoints.Count));
            D2Point[] vector = new D2Point[xpoints.Count];
            for (int i = 0; i < xpoints.Count; i++)
                vector[i] = new D2Point(xpoints[i], ypoints[i]);
            return vector;
        }

        
    }
    /// <summary>
    /// Vector of size three.
    /// </summary>
    public class D3Point
    {
        /// <summary>
        /// First element of three.
        /// </summary>
        public readonly double x;
        /// <summary>
        /// Second element of three.
        /// </summary>
        public readonly double y;
        /// <summary>
        /// Third element of three.
        /// </summary>
        public readonly double z;
        /// <summary>
        /// Construct a vector of size three.
        /// </summary>
        /// <param name="x">First element of three.</param>
        /// <param name="y">Second element of three.</param>
        /// <param name="z">Third element of three.</param>
        public D3Point(double x, double y, double z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }
    }
    /// <summary>
    /// Vector of size four.
    /// </summary>
    public class D4Point : IComparable<D4Point>
    {
        /// <summary>
        /// Element on index-0 place.
        /// </summary>
        public readonly double x;
        /// <summary>
        /// Element on index-1 place.
        /// </summary>
        public readonly double y;
        /// <summary>
        /// Element on index-2 place.
        /// </summary>
        public readonly double u;
        /// <summary>
        /// Element on index-3 place.
        /// </summary>
        public readonly double v;
        /// <summary>
        /// Construct a vector of size four.
        /// </summary>
        /// <param name="x">Element on index-0 place.</param>
        /// <param name="y">Element on index-1 place.</param>
        /// <param name="u">Element on index-2 place.</param>
        /// <param name="v">Element on index-3 place.</param>
        public D4Point(double x, double y, double u, double v)
        {
            this.x = x;
            this.y = y;
            this.u = u;
            this.v = v;
        }
        /// <summary>
        /// Comparing between this and other.
        /// </summary>
        /// <param name="other">Comparing target.</param>
        /// <returns>less | equals | larger</returns>
        public int CompareTo(D4Point other)
        {
            double i = this.x - other.x;
            if (i < 0)
                return -1;
            if (i > 0)
                return 1;
            if (i == 0)
                return 0;
            // 1/0, NaN
            throw new System.ArgumentException("this or other is NaN");
        }
        /// <summary>
        /// Construct <code>D4Point[] from xs and ys and us and vs</code>
        /// </summary>
        /// <param name="xpoints">x points</param>
        /// <param name="ypoints">y points</param>
        /// <param name="upoints">u points</param>
        /// <param name="vpoints">v points</param>
        /// <returns>D4Point[], same to new D4Point(xpoints[i], ypoints[i], upoints[i], vpoints[i])</returns>
        public static D4Point[] Combine(double[] xpoints, double[] ypoints, double[] upoints, double[] vpoints)
        {
            // Only xpoints and ypoints lengths are compared. If upoints or vpoints is shorter than
            // xpoints, the loop throws IndexOutOfRangeException, and any extra elements are
            // ignored.
            if (xpoints.Length != ypoints.Length)
                throw new System.ArgumentException(string.Format("xpoint length is {0}, ypoint length is {1}, but should be equal.", xpoints.Length, ypoints.Length));
            D4Point[] vector = new D4Point[xpoints.Length];
            for (int i = 0; i < xpoints.Length; i++)
                vector[i] = new D4Point(xpoints[i], ypoints[i], upoints[i], vpoints[i]);
            return vector;
        }


        internal static List<D4Point> Combine(List<double> xpoints, List<double> ypoints, List<double> upoints, List<double> vpoints)
        {
            // Same length rule as the array overload, but this one returns a List so callers can
            // use the List-based helpers such as set and FindIndex.
            if (xpoints.Count != ypoints.Count)
                throw new System.ArgumentException(string.Format("xpoint length is {0}, ypoint length is {1}, but should be equal.", xpoints.Count, ypoints.Count));
            List<D4Point> list = new List<D4Point>() ;
            for (int i = 0; i < xpoints.Count; i++)
                list.Add(new D4Point(xpoints[i], ypoints[i], upoints[i], vpoints[i]));
            return list;
        }

        /// <summary>
        /// Get value at index
        /// </summary>
        /// <param name="i">Index from 0 to 3</param>
        /// <returns></returns>
        public double this[int i] {
            get {
                // Index 0 to 3 maps to x, y, u, v in that order. Any other value throws.
                switch (i)
                {
                    case 0:
                        return this.x;

                    case 1:
                        return this.y;

                    case 2:
                        return this.u;

                    case 3:
                        return this.v;

                    default:
                        throw new System.IndexOutOfRangeException("expected index from 0 to 3, but was " + i);
                }
            }
        }
    }

    /// <summary>
    /// DPoint-s array extensions.
    /// </summary>
    public static class DPointArrayExtensions
    {
        #region D2Point
        /// <summary>
        /// Get x values.
        /// </summary>
        /// <param name="points"></param>
        /// <returns></returns>
        public static double[] XValues(this D2Point[] points)
        {
            // Returns a new array in the same order as the points, so index i still refers to the
            // same point.
            double[] xValues = new double[points.Length];
            for (int i = 0; i < points.Length; i++)
                xValues[i] = points[i].x;
            return xValues;
        }
        /// <summary>
        /// Get y values.
        /// </summary>
        /// <param name="points"></param>
        /// <returns></returns>
        public static double[] YValues(this D2Point[] points)
        {
            double[] yValues = new double[points.Length];
            for (int i = 0; i < points.Length; i++)
                yValues[i] = points[i].y;
            return yValues;
        }

        public static double[,] ToDoubleArray(this List<D2Point> points)
        {
            // One row per point, with column 0 holding x and column 1 holding y. An empty list
            // gives a 0 by 2 array.
            double[,] result = new double[points.Count, 2];
            int i = 0;
            foreach (D2Point p in points)
            {
                result[i, 0] = p.x; result[i, 1] = p.y;
                i++; 
            }
            
            return result;
        }
        #endregion

        #region D3Point
        /// <summary>
        /// Get X values.
        /// </summary>
        /// <param name="points"></param>
        /// <returns></returns>
        public static double[] XValues(this D3Point[] points)
        {
            double[] xValues = new double[points.Length];
            for (int i = 0; i < points.Length; i++)
                xValues[i] = points[i].x;
            return xValues;
        }
        /// <summary>
        /// Get Y values.
        /// </summary>
        /// <param name="points"></param>
        /// <returns></returns>
        public static double[] YValues(this D3Point[] points)
        {
            double[] yValues = new double[points.Length];
            for (int i = 0; i < points.Length; i++)
                yValues[i] = points[i].y;
            return yValues;
        }
        /// <summary>
        /// Get Z values.
        /// </summary>
        /// <param name="points"></param>
        /// <returns></returns>
        public static double[] ZValues(this D3Point[] points)
        {
            double[] zValues = new double[points.Length];
            for (int i = 0; i < points.Length; i++)
                zValues[i] = points[i].z;
            return zValues;
        }
        #endregion

        #region D4Point
        /// <summary>
        /// Get X values
        /// </summary>
        /// <param name="points"></param>
        /// <returns></returns>
        public static double[] XValues(this D4Point[] points)
        {
            double[] xValues = new double[points.Length];
            for (int i = 0; i < points.Length; i++)
                xValues[i] = points[i].x;
            return xValues;
        }
        /// <summary>
        /// Get Y values.
        /// </summary>
        /// <param name="points"></param>
        /// <returns></returns>
        public static double[] YValues(this D4Point[] points)
        {
            double[] yValues = new double[points.Length];
            for (int i = 0; i < points.Length; i++)
                yValues[i] = points[i].y;
            return yValues;
        }
        /// <summary>
        /// Get U Values.
        /// </summary>
        /// <param name="points"></param>
        /// <returns></returns>
         public static double[] UValues(this D4Point[] points)
        {
            double[] uValues = new double[points.Length];
            for (int i = 0; i < points.Length; i++)
                uValues[i] = points[i].u;
            return uValues;
        }
        /// <summary>
        /// Get V Values.
        /// </summary>
        /// <param name="points"></param>
        /// <returns></returns>
        public static double[] VValues(this D4Point[] points)
        {
            double[] vValues = new double[points.Length];
            for (int i = 0; i < points.Length; i++)
                vValues[i] = points[i].v;
            return vValues;
        }
        /// <summary>
        /// Get X values
        /// </summary>
        /// <param name="points"></param>
        /// <returns></returns>
        public static double[] XValues(this List<D4Point> points)
        {
            double[] xValues = new double[points.Count];
            for (int i = 0; i < points.Count; i++)
                xValues[i] = points[i].x;
            return xValues;
        }
        /// <summary>
        /// Get Y values.
        /// </summary>
        /// <param name="points"></param>
        /// <returns></returns>
        public static double[] YValues(this List<D4Point> points)
        {
            double[] yValues = new double[points.Count];
            for (int i = 0; i < points.Count; i++)
                yValues[i] = points[i].y;
            return yValues;
        }
        /// <summary>
        /// Get U Values.
        /// </summary>
        /// <param name="points"></param>
        /// <returns></returns>
        public static double[] UValues(this List<D4Point> points)
        {
            double[] uValues = new double[points.Count];
            for (int i = 0; i < points.Count; i++)
                uValues[i] = points[i].u;
            return uValues;
        }
        /// <summary>
        /// Get V Values.
        /// </summary>
        /// <param name="points"></param>
        /// <returns></returns>
        public static double[] VValues(this List<D4Point> points)
        {
            double[] vValues = new double[points.Count];
            for (int i = 0; i < points.Count; i++)
                vValues[i] = points[i].v;
            return vValues;
        }

        /// <summary>
        /// Find item by X
        /// </summary>
        /// <param name="x">X</param>
        /// <returns>Item | null</returns>
        public static D4Point Find(this List<D4Point> points, double x)
        {
            // Returns the first point in list order whose x equals the given x. For x values 1, 3, 5
            // and x = 3, this returns the point at x = 3; for x = 4 it returns null.
            // It returns null for an empty list or when no x matches.
            foreach (D4Point p in points)
            {
                // When several points share an x, the result depends on list order. This is the
                // only search here that uses == instead of >=.
                if (p.x == x)
                    return p;
            }
            return null;
        }

        public static int FindIndex(this List<D3Point> points, double x)
        {
            for (int i = 0; i < points.Count; i++)
            {
                // Returns the first index whose x is at or above the given x. For x values 1, 3, 5
                // and x = 4, this returns 2. It returns -1 for an empty list or when every x is
                // smaller.
                if (points[i].x >= x) return i;
            }
            return -1;
        }

        public static int FindIndex(this List<D4Point> points, double x)
        {
            for (int i = 0; i < points.Count; i++)
            {
                // Same rule as the D3Point version. On a list sorted by x, this is the insertion
                // position that Add uses.
                if (points[i].x >= x) return i;
            }
            return -1;
        }


        #region Set Remove Add D4Point
        /// <summary>
        /// Remove a item on index.
        /// </summary>
        /// <param name="points"></param>
        /// <param name="index">index from zero</param>
        /// <returns>Point | null</returns>
        public static D4Point[] RemoveAt(this D4Point[] points, int index)
        {
            // An index outside 0 to Length - 1 returns null rather than throwing, so callers must
            // check for null. An empty array always gives null.
            if (0 > index || index > (points.Length - 1))
                return null;
            D4Point[] back = new D4Point[points.Length - 1];

            // Copies the part before the index, then the part after it. Removing index 1 from four
            // points copies element 0, then elements 2 and 3 into slots 1 and 2.
            Array.Copy(points, 0, back, 0, index);
            Array.Copy(points, index + 1, back, index, points.Length - index - 1);

            return back;
        }
        /// <summary>
        /// Remove some items by indexes
        /// </summary>
        /// <param name="indexes">indexes from zero</param>
        /// <returns>D4Point[] whitout items | null when indexes are wrong</returns>
        public static D4Point[] Removes(this D4Point[] points, List<int> indexes)
        {
            // Asking to remove more indexes than there are points returns null. The new length is
            // Length minus indexes.Count, so each index is expected to be distinct and in range.
            if (points.Length < indexes.Count)
                return null;
            D4Point[] back = new D4Point[points.Length - indexes.Count];
            int pos = 0;
            for (int i = 0; i < points.Length; i++)
            {
                // Contains scans the whole index list once per point, so the cost is points times
                // indexes. The kept points stay in their original order.
                if (!indexes.Contains(i))
                    back[pos++] = points[i];
            }
            if (pos < (points.Length - indexes.Count))
                return null;
            return back;
        }
        /// <summary>
        /// Add a D4Point and keep points ordered by x.
        /// </summary>
        /// <param name="points"></param>
        /// <param name="point"></param>
        /// <returns></returns>
        public static D4Point[] Add(this D4Point[] points, D4Point point)
        {
            // Builds a new array one longer than the input, and the input is left unchanged. An
            // empty input gives a one-element array holding the point.
            D4Point[] back = new D4Point[points.Length + 1];
            bool added = false;
            for (int i = 0; i < points.Length; i++)
            {
                // Once the point is placed, every later element moves up by one slot.
                if (added)
                    back[i + 1] = points[i];
                else if (points[i].x >= point.x)
                {
                    // The point goes before the first element whose x is equal or larger. For x
                    // values 1, 3, 3 and a new x of 3, the result is 1, new, 3, 3. This keeps the
                    // x order only if the input is already sorted by x.
                    back[i] = point;
                    back[i + 1] = points[i];
                    added = true;
                }
                else
                    back[i] = points[i];
            }
            // No element had an x at or above the new one, so the point is appended at the end.
            if (!added)
                back[back.Length - 1] = point;
            return back;
        }

        /// <summary>
        /// Modify [pointIndex, valueIndex]. pointIndex is first dimension index, and valueIndex is second dimension index.
        /// </summary>
        /// <param name="points"></param>
        /// <param name="pointIndex">first dimension index [0 ..]</param>
        /// <param name="valueIndex">second dimension index <0..3></param>
        /// <param name="value">modifier value</param>
        public static void set(this List<D4Point> points, int pointIndex, int valueIndex, double value)
        {
            // The fields are readonly, so changing one value means building a new point and
            // storing it back in the list.
            D4Point point = points[pointIndex];
            // A valueIndex outside 0 to 3 matches none of these tests, so the point is rewritten
            // with the same values. An invalid pointIndex throws from the list indexer before this
            // line.
            double x = valueIndex == 0 ? value : point.x;
            double y = valueIndex == 1 ? value : point.y;
            double u = valueIndex == 2 ? value : point.u;
            double v = valueIndex == 3 ? value : point.v;
            points[pointIndex] = new D4Point(x, y, u, v);
        }
        #endregion
        #endregion
    }
}
