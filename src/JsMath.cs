using System;

namespace LastLine.Core
{
    /// <summary>
    /// Cross-language arithmetic helpers.
    /// Round() uses JS's Math.round rule — halves go up, not to even —
    /// so it doesn't line up with C#'s default Math.Round.
    /// </summary>
    public static class JsMath
    {
        /// <summary>
        /// Round the way JS's Math.round does: halves round up, toward
        /// positive infinity.
        /// </summary>
        public static double Round(double x) => Math.Floor(x + 0.5);

        /// <summary>Same as Round, landing as an int, not a double.</summary>
        public static int RoundToInt(double x) => (int)Math.Floor(x + 0.5);

        /// <summary>
        /// Euclidean distance without over/underflow: rescale by the
        /// larger magnitude before squaring, so neither a huge nor a tiny
        /// pair of inputs overflows or underflows an intermediate. Plain
        /// Math.Sqrt(dx*dx + dy*dy) would overflow to Infinity past dx or
        /// dy ≈ 1.34e154.
        /// </summary>
        public static double Hypot(double a, double b)
        {
            a = Math.Abs(a);
            b = Math.Abs(b);

            // Infinity is tested before NaN, so Hypot(Infinity, NaN) returns Infinity.
            if (double.IsInfinity(a) || double.IsInfinity(b))
            {       // 1. either input is +/-Infinity -> Infinity
                return double.PositiveInfinity;
            }
            if (double.IsNaN(a) || double.IsNaN(b))
            {  // 2. either input is NaN -> NaN
                return double.NaN;
            }

            double max = Math.Max(a, b);
            // Keeps the a/max and b/max divisions below from producing 0/0 = NaN.
            if (max == 0)
            {        // 3. both are 0 -> 0
                return 0;
            }

            // 4. otherwise: sum of squares, rescaled by the larger input
            // so neither a huge or tiny pair of inputs pushes an
            // intermediate past Infinity.
            // One of u, v is exactly 1 and the other lies in [0, 1]. Example: a=3, b=4 gives
            // max=4, u=0.75, v=1, sum=1.5625, sqrt 1.25, times 4 = 5.
            double u = a / max;
            double v = b / max;
            double sum = (u * u) + (v * v);

            return Math.Sqrt(sum) * max;
        }
    }
}
