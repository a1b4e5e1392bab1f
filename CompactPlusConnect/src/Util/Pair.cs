using System;
using System.Windows;

namespace CompactPlusConnect.Util
{
    public class Pair<T, V>
    {
        /// <summary>
        /// Shared sentinel holding default values. Its fields are readonly, so it cannot be changed
        /// through this reference.
        /// </summary>
        public static Pair<T, V> NULL = new Pair<T, V>(default(T), default(V));

        public readonly T key;
        public readonly V value;

        public Pair(T t, V v)
        {
            this.key = t;
            this.value = v;
        }
    }

    public class DoublePair
    {
        public static DoublePair EMPTY = new DoublePair(0d, 0d);

        /// <summary>
        /// Starting value for folding with MinMax: any real point replaces x with a smaller value
        /// and y with a larger one.
        /// </summary>
        public static DoublePair MAX_MIN = new DoublePair(Double.MaxValue, Double.MinValue);

        public readonly double x;

        public readonly double y;

        public DoublePair(double x, double y)
        {
            this.x = x;
            this.y = y;
        }

        /// <summary>
        /// Generates new point as minimum of popint's x value and max of points y value  
        /// </summary>
        /// <param name="other"></param>
        /// <returns>new point of minimum of x and maximum of y</returns>
        public DoublePair MinMax(DoublePair other)
        {
            // Widens the pair; folding pairs from EMPTY or real points gives the lowest x and
            // highest y.
            return new DoublePair(Math.Min(this.x, other.x), Math.Max(this.y, other.y));
        }

        /// <summary>
        /// Generates new point as maximum of popint's x value and min of points y value  
        /// </summary>
        /// <param name="other"></param>
        /// <returns>new point of maximum of x and minimum of y</returns>
        public DoublePair MaxMin(DoublePair other)
        {
            return new DoublePair(Math.Max(this.x, other.x), Math.Min(this.y, other.y));
        }

        public override string ToString()
        {
            return "x=" + this.x.ToString() + ";y=" + this.y.ToString();
        }

        /// <summary>
        /// Converts both fields as absolute temperatures (×1.8 + 32), so it does not suit
        /// differences. Example: 100 °C becomes 212 °F.
        /// </summary>
        public static DoublePair CelsiusToFahrenheit(DoublePair pairINCelsius)
        {
            return new DoublePair(pairINCelsius.x * 1.8d + 32.0, pairINCelsius.y * 1.8d + 32.0);
        }
    }
}
