/*
 * Tests the runtime helpers: EventBus dispatch order and unsubscribing, the seeded generator's
 * first outputs, and the rounding and hypotenuse functions in JsMath.
 */
using System;
using System.Collections.Generic;
using LastLine.Core;
using Xunit;

namespace LastLine.Core.Tests
{
    public class RuntimeTests
    {
        [Fact]
        public void EventBus_RunsASnapshotInOrderAndStopsAfterUnsubscribe()
        {
            EventBus bus = new EventBus();
            List<string> heard = new List<string>();
            Action offSecond = null;
            // The first handler removes the second during Emit. The second still hears 1 because
            // Emit runs a snapshot of the handlers, but it misses 2. "miss" has no handlers and
            // adds nothing.
            bus.On("hit", p => { heard.Add("first " + p); offSecond(); });
            offSecond = bus.On("hit", p => heard.Add("second " + p));

            bus.Emit("hit", 1);
            bus.Emit("hit", 2);
            bus.Emit("miss", 3);

            Assert.Equal(new[] { "first 1", "second 1", "first 2" }, heard);
        }

        [Fact]
        public void Seeded_MatchesJsMulberry32()
        {
            // node: mulberry32(42) called three times
            Rng rng = Rngs.Seeded(42);

            // Compared exactly, so any change to the generator's arithmetic fails here.
            Assert.Equal(new[] { 0.6011037519201636, 0.44829055899754167, 0.8524657934904099 }, new[] { rng(), rng(), rng() });
        }

        [Fact]
        public void Round_TakesHalvesUpLikeJs()
        {
            Assert.Equal(3, JsMath.Round(2.5));
            // Halves go toward positive infinity, so −2.5 gives −2, and 2.5 gives 3 where
            // Math.Round's default would give 2.
            Assert.Equal(-2, JsMath.Round(-2.5));
            Assert.Equal(3, JsMath.RoundToInt(2.5));
            Assert.Equal(-2, JsMath.RoundToInt(-2.5));
        }

        [Theory]
        [InlineData(3, 4, 5)]
        [InlineData(1e200, 1e200, 1.414213562373095e200)]
        [InlineData(double.NaN, double.NegativeInfinity, double.PositiveInfinity)]
        [InlineData(double.NaN, 1, double.NaN)]
        [InlineData(0, 0, 0)]
        public void Hypot_HandlesScaleInfinityNaNAndZero(double a, double b, double expected)
        {
            // Squaring 1e200 would overflow, so the expected √2·1e200 needs scaling. An infinite
            // side wins over NaN, and NaN otherwise propagates.
            Assert.Equal(expected, JsMath.Hypot(a, b));
        }
    }
}
