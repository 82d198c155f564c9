using System;

namespace Common
{
    public static class Extensions
    {
        /// <summary>
        /// Rounds down to a multiple of precision: 1.237 with 0.01 gives 1.23.
        /// </summary>
        public static double Floor(this double value, double precision)
        {
            return Math.Floor(value / precision) * precision;
        }

        /// <summary>
        /// Rounds up to a multiple of precision: 1.231 with 0.01 gives 1.24.
        /// </summary>
        public static double Ceiling(this double value, double precision)
        {
            return Math.Ceiling(value / precision) * precision;
        }

        /// <summary>
        /// Keeps the value within the bounds given; a null bound is no bound.
        /// </summary>
        public static double Cap(this double value, double? min, double? max)
        {
            if (min.HasValue && value < min.Value)
                return min.Value;
            if (max.HasValue && value > max.Value)
                return max.Value;

            return value;
        }
    }
}
