/*
 * Tests how Stats combines modifiers with its base sheet, that Clone is independent, that
 * RemoveSource drops one source's modifiers, and that names outside the base sheet are rejected.
 */
using System;
using System.Collections.Generic;
using LastLine.Core;
using Xunit;

namespace LastLine.Core.Tests
{
    public class StatsTests
    {
        private static readonly Dictionary<string, double> Base = new Dictionary<string, double> { ["damage"] = 10, ["range"] = 5 };

        [Fact]
        public void Get_SumsAddsAndMulsAndFollowsEveryChange()
        {
            Stats stats = new Stats(Base);
            Assert.Equal(10, stats.Get("damage"));

            stats.Add(new StatMod { Stat = "damage", Add = 5, Source = "a" });
            stats.Add(new StatMod { Stat = "damage", Mul = 0.2, Source = "a" });
            stats.Add(new StatMod { Stat = "damage", Add = 3, Mul = 0.1, Source = "b" });
            // The adds sum to 8 and the multipliers to 0.3: (10 + 8) × (1 + 0.3) = 23.4.
            Assert.Equal(23.4, stats.Get("damage"), 12);
            Assert.Equal(5, stats.Get("range"));

            Stats clone = stats.Clone();
            stats.Add(new StatMod { Stat = "damage", Add = 2, Source = "c" });
            // The clone keeps 23.4 after c's +2 lands on the original, so the two don't share
            // modifiers.
            Assert.Equal(23.4, clone.Get("damage"), 12);

            stats.RemoveSource("a");
            // What remains is b's +3 and ×0.1 plus c's +2: (10 + 5) × 1.1 = 16.5.
            Assert.Equal(16.5, stats.Get("damage"), 12);
        }

        [Fact]
        public void AddAndGet_RejectAStatOutsideTheBaseSheet()
        {
            Stats stats = new Stats(Base);

            // A name absent from Base makes both Add and Get throw rather than create the stat.
            Assert.Throws<ArgumentException>(() => stats.Add(new StatMod { Stat = "damgae", Add = 1 }));
            Assert.Throws<ArgumentException>(() => stats.Get("damgae"));
        }
    }
}
