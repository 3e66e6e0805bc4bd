using System.Collections.Generic;

namespace LastLine.Core
{
    /// <summary>
    /// One modifier on a stat. value = (base + sum(add)) * (1 + sum(mul)).
    /// </summary>
    public sealed class StatMod
    {
        public string Stat;    // must name a stat in the base sheet
        public double Add = 0;
        public double Mul = 0;
        public string Source = null; // where the mod came from (node id etc.)
    }

    /// <summary>
    /// Base stat sheet + mods, resolved lazily with a cache.
    /// </summary>
    public sealed class Stats
    {
        private readonly IReadOnlyDictionary<string, double> baseValues;
        private readonly List<StatMod> mods;
        private readonly Dictionary<string, double> cache = new Dictionary<string, double>();

        /// <param name="baseValues">Base stat sheet, shared with the caller.</param>
        /// <param name="mods">Optional starting mod list, or null to start empty.</param>
        public Stats(IReadOnlyDictionary<string, double> baseValues, IEnumerable<StatMod> mods = null)
        {
            // Held by reference, not copied; only Add and RemoveSource clear the cache.
            this.baseValues = baseValues;
            // Copies the list but shares the StatMod objects; Clone depends on this copy to get a
            // separate mod list.
            this.mods = mods != null ? new List<StatMod>(mods) : new List<StatMod>();
        }

        /// <summary>
        /// Push a mod onto this sheet. The stat has to exist in the base
        /// sheet already — a mod meant for a stat that doesn't exist is
        /// almost certainly a typo.
        /// </summary>
        public void Add(StatMod mod)
        {
            if (!baseValues.ContainsKey(mod.Stat))
            {
                throw new System.ArgumentException($"Unknown stat \"{mod.Stat}\"");
            }
            mods.Add(mod);
            cache.Clear();
        }

        /// <summary>
        /// Drop every mod tagged with this source (e.g. "unity:brood")
        /// and recompute. No-op if nothing matched.
        /// </summary>
        public void RemoveSource(string source)
        {
            // Source is compared with ==, so RemoveSource(null) drops every untagged mod.
            if (mods.RemoveAll(m => m.Source == source) > 0)
            {
                cache.Clear();
            }
        }

        /// <summary>
        /// Current value of a stat: base plus every mod, cached until the
        /// mods change. Throws on an unknown stat name.
        /// </summary>
        public double Get(string key)
        {
            if (cache.TryGetValue(key, out double hit))
            {
                return hit;
            }
            // Checked after the cache lookup, so only known stats ever get cached.
            if (!baseValues.TryGetValue(key, out double b))
            {
                throw new System.ArgumentException($"Unknown stat \"{key}\"");
            }
            double add = 0, mul = 0;
            foreach (StatMod m in mods)
            {
                if (m.Stat == key)
                {
                    add += m.Add;
                    mul += m.Mul;
                }
            }
            // Adds and muls are each summed, not compounded. Example: base 10, adds 5 and 3, muls
            // 0.2 and 0.1 give (10 + 8) * 1.3 = 23.4. A mul total of -1 gives 0.
            hit = (b + add) * (1 + mul);
            cache[key] = hit;
            return hit;
        }

        /// <summary>
        /// A copy of this sheet that doesn't share its caller's mod list —
        /// base stats stay shared.
        /// </summary>
        public Stats Clone() => new Stats(baseValues, mods);
    }
}
