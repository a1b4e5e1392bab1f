/*
 * Finds a simple fraction close to a double by stepping the numerator and denominator upward until
 * their quotient is within 1e-6 of the value.
 */
using System;

namespace CompactPlusConnect.Util
{
    public struct Fraction
    {
        public int Numerator;
        public int Denominator;

        public Fraction(int numerator, int denominator)
        {
            this.Numerator = numerator;
            this.Denominator = denominator;
        }

        /// <summary>
        /// https://stackoverflow.com/questions/21535520/finding-simplest-fraction-of-a-decimal
        /// </summary>
        public static Fraction ApproximateFraction(double value)
        {
            int numerator = 1, denominator = 1;
            double calcValue = numerator / denominator;
            // A low quotient raises the numerator, and a high one raises the denominator and
            // rounds a new numerator. For 0.5, 1/1 is high, so denominator 2 takes numerator
            // round(1.0) = 1, and 1/2 matches.
            while (Math.Abs(calcValue - value) > 10e-7)
            {
                if (calcValue < value)
                {
                    numerator++;
                }
                else
                {
                    denominator++;
                    numerator = (int)Math.Round(value * denominator);
                }
                calcValue = (double)numerator / denominator;
            }
            return new Fraction(numerator, denominator);
        }
    }
}
