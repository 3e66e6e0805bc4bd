using System;

namespace LastLine.Core
{
    /// <summary>
    /// Deterministic 32-bit hash-RNG, seeded by an integer. The whole
    /// thing runs on uint32 overflow instead of doubles.
    /// </summary>
    public sealed class Mulberry32
    {
        private uint state;

        public Mulberry32(uint seed)
        {
            state = seed;
        }

        /// <summary>
        /// Next number in [0, 1). Stateful — each call advances the seed,
        /// so chain calls on the same instance, or the sequence diverges.
        /// </summary>
        public double Next()
        {
            // Relies on unchecked uint wraparound; in a checked context these additions and
            // multiplications would throw OverflowException.
            state += 0x6D2B79F5u; // mod 2^32
            uint t = state;
            t = (t ^ (t >> 15)) * (t | 1u);
            t ^= t + ((t ^ (t >> 7)) * (t | 61u));
            // The largest uint is 2^32 - 1, so the quotient always stays below 1.
            return (t ^ (t >> 14)) / 4294967296.0; // 0x100000000
        }
    }

    /// <summary>A random number generator: call it, get [0, 1).</summary>
    public delegate double Rng();

    public static class Rngs
    {
        /// <summary>
        /// A seeded stand-in for JS's Math.random: each distinct seed
        /// gives its own reproducible sequence.
        /// </summary>
        public static Rng Seeded(uint seed) => new Mulberry32(seed).Next;
    }
}
