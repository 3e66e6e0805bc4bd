/*
 * Reads a game-data JSON file named on the command line, along with a wave number and a seed, and
 * prints output from each part of LastLine.Core. It prints the data's counts and meta-tree links,
 * then the wave scaling, then a stat sheet built from every meta node's effects and rebuilt after
 * one node's modifiers are removed. It also shows an event bus losing its listener, seeded random
 * rolls, and a rounded boss-to-hall distance. Fewer than three arguments throw
 * IndexOutOfRangeException, and a non-numeric wave or seed throws FormatException from Parse.
 */
using System;
using System.IO;
using System.Linq;
using LastLine.Core;

namespace LastLine.Example
{
    /// <summary>
    /// The library's example: loads a game-data file and runs each part of LastLine.Core on it.
    /// Usage: dotnet run --project example -- &lt;game-data.json&gt; &lt;wave&gt; &lt;seed&gt;
    /// </summary>
    public static class Program
    {
        public static void Main(string[] args)
        {
            GameData data = GameData.FromJson(File.ReadAllText(args[0]));
            int wave = int.Parse(args[1]);
            uint seed = uint.Parse(args[2]);

            Console.WriteLine($"version {data.version}: {data.enemies.Count} enemies, {data.worlds.Count} worlds, "
                + $"{data.metaTree.Count} meta nodes, {data.shop.Count} shop items, {data.hitEffects.Count} hit effects, "
                + $"{data.modes.Count} modes, {data.resources.Count} resources, {data.unitNames.Length} unit names, "
                + $"{data.startModes.Length} start modes");
            foreach (MetaNodeDef node in data.metaTree)
            {
                // The tests show that a node with no dependants still has an entry in Children,
                // with an empty list, so this lookup works for leaves as well.
                Console.WriteLine($"  {node.id} -> [{string.Join(", ", data.Children[node.id])}]");
            }

            Console.WriteLine($"wave {wave}: budget {data.waves.Budget(wave)}, hp x{data.waves.HpMult(wave)}, "
                + $"packs {data.waves.Packs(wave)}");

            Stats stats = new Stats(data.baseStats);
            foreach (MetaNodeDef node in data.metaTree)
            {
                foreach (EffectDef e in node.effects)
                {
                    // Each modifier is tagged with its node id as Source, which lets RemoveSource
                    // below take back all of one node's effects in one call.
                    stats.Add(new StatMod { Stat = e.stat, Add = e.add, Mul = e.mul, Source = node.id });
                }
            }
            PrintStats("with every meta node", stats, data);
            // Throws if the meta tree is empty.
            string dropped = data.metaTree[0].id;
            stats.RemoveSource(dropped);
            PrintStats($"without {dropped}", stats, data);

            EventBus bus = new EventBus();
            int heard = 0;
            // On returns the unsubscribe action. Calling it after the first Emit means the second
            // Emit reaches no listener, so heard ends at 1.
            Action off = bus.On("waveStart", payload => heard++);
            bus.Emit("waveStart", wave);
            off();
            bus.Emit("waveStart", wave + 1);
            Console.WriteLine($"waveStart announced twice, unsubscribed between: heard {heard} time(s)");

            Rng rng = Rngs.Seeded(seed);
            double[] rolls = { rng(), rng(), rng() };
            Console.WriteLine($"seed {seed}: {string.Join(", ", rolls)}");
            // Scales the first roll by the enemy count and truncates it to an index; with 4
            // enemies, a roll of 0.6 gives index 2.
            Console.WriteLine($"picked enemy: {data.enemies[(int)(rolls[0] * data.enemies.Count)].id}");

            SpawnDef spawn = data.layout.spawn;
            Point hall = data.layout.hall;
            // Measures from the boss spawn point (bossX, y) to the hall.
            double distance = JsMath.Hypot(hall.x - spawn.bossX, hall.y - spawn.y);
            Console.WriteLine($"boss spawn to hall: {JsMath.Round(distance)}");
        }

        private static void PrintStats(string title, Stats stats, GameData data)
        {
            // Only names in the base sheet are printed, since Get rejects any other stat.
            Console.WriteLine($"stats {title}: "
                + string.Join(", ", data.baseStats.Keys.Select(k => $"{k} {stats.Get(k)}")));
        }
    }
}
