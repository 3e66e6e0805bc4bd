/*
 * Checks GameData.FromJson against a small inline document. It covers the id lookups and meta-tree
 * children it builds, the errors it raises on bad input, and the wave formulas in WavesDef.
 */
using System;
using System.Collections.Generic;
using LastLine.Core;
using Newtonsoft.Json;
using Xunit;

namespace LastLine.Core.Tests
{
    public class GameDataTests
    {
        /// <summary>
        /// Sections left out here, such as grunt's ranged and healer entries, stay null after
        /// loading.
        /// </summary>
        private const string Json = @"{
            ""waves"": { ""budget"": { ""c"": 10, ""n"": 5, ""n2"": 0.5 }, ""hpMult"": { ""c"": 1, ""perWave"": 0.1 },
                         ""packs"": { ""c"": 2, ""perTwoWaves"": 1 } },
            ""enemies"": [ { ""id"": ""grunt"", ""hp"": 20 }, { ""id"": ""archer"", ""ranged"": { ""stopY"": 300 } } ],
            ""worlds"": [ { ""id"": ""plains"" }, { ""id"": ""marsh"", ""unlock"": { ""world"": ""plains"", ""wave"": 10 } } ],
            ""metaTree"": [
                { ""id"": ""root"", ""requires"": [] },
                { ""id"": ""left"", ""requires"": [ { ""id"": ""root"" } ] },
                { ""id"": ""right"", ""requires"": [ { ""id"": ""root"", ""level"": 3 } ] } ],
            ""shop"": [ { ""id"": ""dmg"" } ],
            ""modes"": [ { ""id"": ""bolt"" } ]
        }";

        [Fact]
        public void FromJson_BuildsTheLookupsAndTheMetaWeb()
        {
            GameData data = GameData.FromJson(Json);

            Assert.Equal(20, data.Enemy["grunt"].hp);
            Assert.Null(data.Enemy["grunt"].ranged);
            Assert.Null(data.Enemy["grunt"].healer);
            Assert.Equal(300, data.Enemy["archer"].ranged.stopY);
            Assert.Equal("plains", data.World["marsh"].unlock.world);
            // Same rather than Equal: the lookups hold the list's own instances.
            Assert.Same(data.shop[0], data.Shop["dmg"]);
            Assert.Same(data.modes[0], data.Mode["bolt"]);
            // Children follow metaTree order, so root's two dependants come back as left, then
            // right.
            Assert.Equal(new[] { "left", "right" }, data.Children["root"]);
            Assert.Empty(data.Children["left"]);
            // left's requirement gives no level and reads back as 1; right's explicit 3 is kept.
            Assert.Equal(1, data.Node["left"].requires[0].level);
            Assert.Equal(3, data.Node["right"].requires[0].level);
        }

        [Fact]
        public void FromJson_RejectsMalformedJsonDuplicateIdsAndUnknownRequires()
        {
            Assert.Throws<JsonReaderException>(() => GameData.FromJson(@"{ ""version"": }"));
            // Renaming archer to grunt makes two enemies share an id, which FromJson rejects with
            // ArgumentException.
            Assert.Throws<ArgumentException>(() => GameData.FromJson(Json.Replace(@"""archer""", @"""grunt""")));
            // Only left's requirement contains the text being replaced, since root's own entry is
            // followed by a comma and right's by a level. So just that requirement is pointed at a
            // node that does not exist.
            Assert.Throws<KeyNotFoundException>(() => GameData.FromJson(Json.Replace(@"""id"": ""root"" }", @"""id"": ""nowhere"" }")));
        }

        [Fact]
        public void Waves_ScaleBudgetHpAndPacksByWave()
        {
            WavesDef waves = GameData.FromJson(Json).waves;

            // 10 + 5·4 + 0.5·4² = 10 + 20 + 8 = 38, which fits c + n·wave + n2·wave².
            Assert.Equal(38, waves.Budget(4));
            // 1 + 0.1·(5 − 1) = 1.4, and wave 1 gives exactly 1, so growth starts after the first
            // wave; the 12-digit precision absorbs floating-point error.
            Assert.Equal(1.4, waves.HpMult(5), 12);
            Assert.Equal(1, waves.HpMult(1));
            // Two packs plus one for every two waves: wave 1 gives 2, wave 2 gives 3, wave 5 gives
            // 2 + 2 = 4.
            Assert.Equal(new[] { 2, 3, 3, 4, 4 }, new[] { waves.Packs(1), waves.Packs(2), waves.Packs(3), waves.Packs(4), waves.Packs(5) });
        }
    }
}
