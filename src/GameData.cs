using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;

namespace LastLine.Core
{
    /// <summary>
    /// Wave pacing and the curves that scale each wave.
    /// </summary>
    public sealed class WavesDef
    {
        public double firstDelay;
        public double duration;
        public double pause;
        public double bossWaveBudgetMult;
        public int bossEvery;
        /// <summary>
        /// Budget example: c=10, n=5, n2=0.5 at wave 4 gives 10 + 20 + floor(8) = 38; the int cast
        /// then truncates any fraction.
        /// </summary>
        public BudgetDef budget;
        /// <summary>
        /// Wave 1 gets exactly c. Example: c=1, perWave=0.1 gives 1.4 at wave 5.
        /// </summary>
        public HpMultDef hpMult;
        /// <summary>
        /// Example: c=2, perTwoWaves=1 gives 2 at wave 1, 3 at waves 2-3, 4 at waves 4-5; the int
        /// cast truncates a fractional total.
        /// </summary>
        public PacksDef packs;

        /// <summary>
        /// The total which one wave has to spend: base + per-wave plus a
        /// ramp growing with wave N squared.
        /// </summary>
        public int Budget(int n) => (int)(budget.c + (budget.n * n) + System.Math.Floor(n * n * budget.n2));

        /// <summary>
        /// HP multiplier for a wave, growing linearly from wave 1 onward.
        /// </summary>
        public double HpMult(int n) => hpMult.c + ((n - 1) * hpMult.perWave);

        /// <summary>
        /// Pack count for a wave: packs.c plus one perTwoWaves step
        /// for every floor(n/2), so waves 2-3 share a count, as do 4-5
        /// and so on.
        /// </summary>
        public int Packs(int n) => (int)(packs.c + (System.Math.Floor(n / 2d) * packs.perTwoWaves));
    }

    public sealed class BudgetDef
    {
        public double c; // base
        public double n; // per wave
        public double n2; // ramp, times n squared
    }

    public sealed class HpMultDef
    {
        public double c; // base
        public double perWave; // per wave
    }

    public sealed class PacksDef
    {
        public double c; // base
        public double perTwoWaves; // per two waves
    }

    public sealed class RangedDef
    {
        /// <summary>Where a ranged enemy stops advancing.</summary>
        public double stopY;
    }

    public sealed class HealerDef
    {
        public double stopY;
        public double radius; // how far this one's heals reach
        public double pct; // fraction of the target's max hp each heal restores
        public double every; // seconds between heals
    }

    /// <summary>
    /// One enemy kind. ranged/healer are only present (non-null) on kinds
    /// that actually have the ability.
    /// </summary>
    public sealed class EnemyDef
    {
        /// <summary>
        /// Key of GameData.Enemy; a duplicate id makes Index throw ArgumentException.
        /// </summary>
        public string id;
        public double hp;
        public double speed;
        public double damage; // melee damage per hit
        public double attackRate; // melee attacks per second, against a hall
        public double radius;
        public double essence;
        public double cost;
        public double weight;
        /// <summary>
        /// First wave (1-based) this foe can be rolled in at all. 1 means
        /// from the start.
        /// </summary>
        public double minWave;
        public double armor; // flat physical absorb per incoming hit
        public double explode; // flat damage to the hall when this dies at the wall
        public double slowResist;
        public bool bossOnly;
        /// <summary>
        /// Left null when the JSON omits the key.
        /// </summary>
        public RangedDef ranged;
        public HealerDef healer;
        public string color;
    }

    public sealed class TerrainDef
    {
        public string field; // ground under the playing field
        public string grass; // lighter band north of the wall, where enemies walk
        public string tint; // colour the view washes over the scenery
    }

    /// <summary>
    /// Opens once a given number of waves have been survived in another
    /// world.
    /// </summary>
    public sealed class UnlockDef
    {
        public string world;
        public int wave;
    }

    /// <summary>
    /// One reachable region of the map.
    /// </summary>
    public sealed class WorldDef
    {
        /// <summary>
        /// Key of GameData.World; must be unique, like enemy ids.
        /// </summary>
        public string id;
        public UnlockDef unlock;
        public string[] enemies;
        public string boss;
        public int difficulty;
        public double hpMult;
        public double damageMult;
        public double essenceMult;
        public int gateOffset;
        /// <summary>
        /// The world's scenery colours.
        /// </summary>
        public TerrainDef terrain;
    }

    /// <summary>
    /// One additive or multiplicative change a meta node or shop item
    /// hands to a running game's Stats.
    /// </summary>
    public sealed class EffectDef
    {
        public string stat;
        /// <summary>
        /// Initialized to 0, so an effect that omits add or mul contributes nothing for it.
        /// </summary>
        public double add = 0;
        public double mul = 0;
    }

    /// <summary>
    /// Cost curve parameters: a base and a growth factor.
    /// </summary>
    public sealed class CostGrowth
    {
        /// <summary>
        /// Prefixed with @ because base is a C# keyword; it still reads the JSON key "base".
        /// </summary>
        public double @base;
        public double growth;
    }

    /// <summary>
    /// One node on the meta web.
    /// </summary>
    public sealed class MetaNodeDef
    {
        public string id;
        public string branch;
        public int x;
        public int y;
        public int maxLevel;
        public int minWave;
        public bool milestone;
        public CostGrowth cost;
        /// <summary>
        /// Index reads this without a null check, so every node needs a requires array, empty if it
        /// has none, and each id in it must be a metaTree id.
        /// </summary>
        public RequireDef[] requires;
        public EffectDef[] effects;
    }

    /// <summary>
    /// One priced resource inside a store item's cost.
    /// </summary>
    public sealed class CostPart
    {
        public string res;
        public double @base;
        public double growth;
    }

    public sealed class CostStat
    {
        public string res;
        public string stat;
    }

    /// <summary>
    /// One storefront offer. kind "upgrade" rides a numeric mod; anything
    /// else is a flag set on purchase (onBuy, onBuyValue). cost and
    /// costStat are alternatives — a fixed priced cost, or one tied to a
    /// stat.
    /// </summary>
    public sealed class ShopItemDef
    {
        public string id;
        public string kind;
        public string maxStat;
        public string onBuy;
        public double onBuyValue;
        public EffectDef effect;
        public CostPart[] cost;
        public CostStat costStat;
        public bool requiresTurrets;
    }

    /// <summary>
    /// A per-impact effect, rolled with the chance held in chanceStat.
    /// </summary>
    public sealed class HitEffectDef
    {
        public string id;
        public string chanceStat;
        public string color;
    }

    /// <summary>
    /// A turret mode the defender can switch between mid-run.
    /// </summary>
    public sealed class ModeDef
    {
        public string id;
        public string kind;
        public string resource;
        public string hotkey;
        public string color;
    }

    public sealed class ResourceDef
    {
        public string id;
        public string color;
    }

    /// <summary>
    /// Waves / enemies / worlds / the meta web / the store / the turret
    /// modes and hit effects / the resources and base-stats sheet, as one
    /// deserialized object.
    /// </summary>
    public sealed class GameData
    {
        public int version;
        public Dictionary<string, double> baseStats;
        public LayoutDef layout;
        public WavesDef waves;
        public List<EnemyDef> enemies;
        public List<WorldDef> worlds;
        public List<MetaNodeDef> metaTree;
        public List<ShopItemDef> shop;
        /// <summary>
        /// Not indexed, so duplicate ids in hitEffects and resources go unchecked.
        /// </summary>
        public List<HitEffectDef> hitEffects;
        public List<ModeDef> modes;
        public List<ResourceDef> resources;
        public string[] unitNames;
        public string[] startModes;

        // Derived lookups filled in by Index() after deserializing — not part
        // of the JSON itself, hence the JsonIgnore.
        [JsonIgnore] public Dictionary<string, EnemyDef> Enemy { get; private set; }
        [JsonIgnore] public Dictionary<string, WorldDef> World { get; private set; }
        [JsonIgnore] public Dictionary<string, MetaNodeDef> Node { get; private set; }
        [JsonIgnore] public Dictionary<string, ShopItemDef> Shop { get; private set; }
        [JsonIgnore] public Dictionary<string, ModeDef> Mode { get; private set; }
        /// <summary>node id -> the ids of every node that lists it as a requirement</summary>
        [JsonIgnore] public Dictionary<string, List<string>> Children { get; private set; }

        /// <summary>
        /// Deserialize a JSON string into a GameData object and build its
        /// lookups. Throws JsonReaderException on bad JSON.
        /// </summary>
        public static GameData FromJson(string json)
        {
            GameData data = JsonConvert.DeserializeObject<GameData>(json);
            // The lookups exist only after Index, and only FromJson calls it; a GameData
            // deserialized any other way leaves them null.
            data.Index();
            return data;
        }

        /// <summary>
        /// Build the id lookups and the reverse requirement map.
        /// </summary>
        private void Index()
        {
            // enemies, worlds, metaTree, shop and modes must all be present in the JSON; a missing
            // one stays null and throws here. Ids are matched case-sensitively.
            Enemy = enemies.ToDictionary(e => e.id);
            World = worlds.ToDictionary(w => w.id);
            Node = metaTree.ToDictionary(n => n.id);
            Shop = shop.ToDictionary(s => s.id);
            Mode = modes.ToDictionary(m => m.id);
            // Seeded with every node first, so a node with no children maps to an empty list and
            // the loop below can add under any required id.
            Children = metaTree.ToDictionary(n => n.id, _ => new List<string>());
            foreach (MetaNodeDef n in metaTree)
            {
                foreach (RequireDef r in n.requires)
                {
                    // A required id that is not in metaTree throws KeyNotFoundException. Each
                    // children list follows metaTree order.
                    Children[r.id].Add(n.id);
                }
            }
        }
    }
}
