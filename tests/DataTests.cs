using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class DataTests : GameScene
{
    [Fact]
    public void LevelTextBecomesAGridInAVoidBorder()
    {
        Load("0,2,SE,7;5\n\n1;0,1\n", "0,1");
        Level level = LevelMgr.CurrentLevel;

        Assert.Equal((4, 4), (level.XSize, level.YSize));
        for (int y = 0; y < 4; y++)
            for (int x = 0; x < 4; x++)
            {
                ABlock block = level.Blocks[x, y];
                Assert.Equal((x, y), (block.X, block.Y));
                if (x == 0 || y == 0 || x == 3 || y == 3)
                    Assert.Equal((typeof(VoidBlock), 0), (block.GetType(), block.Data.Elevation));
            }
        BlockData full = level.Blocks[1, 1].Data;
        Assert.Equal((0, 2, EDirection.SE, 7), (full.Type, full.Elevation, full.Direction, full.Additional));
        BlockData bare = level.Blocks[2, 1].Data;
        Assert.Equal((5, 0, EDirection.NW, 0), (bare.Type, bare.Elevation, bare.Direction, bare.Additional));
        Assert.IsType<SandBlock>(level.Blocks[2, 1]);
        Assert.Same(level.Blocks[1, 2], level.Start);
        Assert.Same(level.Start, level.Ball.CurrentLogicBlock);
        Assert.Equal(1, level.Blocks[2, 2].Data.Elevation);
    }

    [Fact]
    public void CardTextBecomesNumberedCards()
    {
        Load("1;0", "3,1;2");
        Assert.Equal(new[] { (0, 3, 1), (1, 2, 0) }, LevelMgr.CurrentCards.Select(c => (c.Id, c.Air, c.Roll)));
    }

    [Theory]
    [InlineData("1;x", "0,1", typeof(FormatException))]           // a type that is no number
    [InlineData("1;0,0,UP", "0,1", typeof(ArgumentException))]    // an unknown direction
    [InlineData("1;0", "0,one", typeof(FormatException))]         // a card value that is no number
    public void ABadFieldThrows(string map, string cards, Type exception)
    {
        Assert.Throws(exception, () => Load(map, cards));
    }

    [Theory]
    [InlineData(1, 1, 2, 0, 1)]    // a card with both air and roll sorts after one with only one
    [InlineData(0, 3, 1, 1, -1)]
    [InlineData(1, 1, 1, 2, -1)]   // two such cards: by air, then roll
    [InlineData(0, 3, 2, 0, -1)]   // air before roll
    [InlineData(0, 3, 0, 1, 1)]
    [InlineData(0, 1, 0, 1, 1)]    // equal values: by id
    public void CardsSortAirFirstAndBothKindsLast(int xAir, int xRoll, int yAir, int yRoll, int sign)
    {
        Assert.Equal(sign, Math.Sign(new Card.CardSorter().Compare(new Card(1, xAir, xRoll), new Card(0, yAir, yRoll))));
    }

    static LevelData Level(string name)
    {
        LevelData level = ScriptableObject.CreateInstance<LevelData>();
        level.name = name;
        return level;
    }

    /// <summary>World 1: a, b then bonus c; world 2: d, e; s is in world 2 under an override name.</summary>
    static Dictionary<string, LevelData> Worlds(out LevelSelectData select)
    {
        var levels = "abcdes".ToDictionary(n => n.ToString(), n => Level(n.ToString()));
        levels["s"].OverrideLevelName = "Special";
        select = ScriptableObject.CreateInstance<LevelSelectData>();
        string[] bases = { "ab", "des" }, bonus = { "c", "" };
        for (int i = 0; i < 2; i++)
        {
            var world = ScriptableObject.CreateInstance<WorldData>();
            world.Index = i + 1;
            world.BaseLevels = bases[i].Select(n => levels[n.ToString()]).ToList();
            world.BonusLevels = bonus[i].Select(n => levels[n.ToString()]).ToList();
            foreach (LevelData level in world.Levels)
                level.ParentWorld = world;
            select.Worlds.Add(world);
        }
        return levels;
    }

    [Theory]
    [InlineData(true, false, "", "", true)]        // always unlocked
    [InlineData(false, false, "", "b", true)]      // completed
    [InlineData(false, true, "", "a", true)]       // the previous level is completed
    [InlineData(false, true, "", "c", false)]      // it is not
    [InlineData(false, false, "ac", "ac", true)]   // every required level is completed
    [InlineData(false, false, "ac", "a", false)]   // one is not
    [InlineData(false, false, "-c", "c", true)]    // a missing entry in the list counts for nothing
    [InlineData(false, false, "", "ac", false)]    // nothing opens it
    public void UnlockingLevelB(bool always, bool previous, string required, string completed, bool unlocked)
    {
        Boot();
        var levels = Worlds(out _);
        LevelData b = levels["b"];
        b.IsAlwaysUnlocked = always;
        b.PreviousLevelUnlocks = previous;
        b.UnlockRequiredLevels = required.Select(n => n == '-' ? null : levels[n.ToString()]).ToList();
        foreach (char n in completed)
            GolfManager.Instance.Save.SetLevelCompleted(levels[n.ToString()], 1);
        Assert.Equal(unlocked, b.IsUnlocked());
    }

    [Theory]
    [InlineData("next", "b", "c")]      // the bonus levels follow the base ones
    [InlineData("next", "c", null)]     // never into the next world
    [InlineData("prev", "c", "b")]
    [InlineData("prev", "d", null)]     // never into the previous world
    [InlineData("nextbase", "a", "b")]
    [InlineData("nextbase", "b", null)] // the last base level
    [InlineData("nextbase", "c", null)] // a bonus level
    [InlineData("nextworld", "a", "d")] // the world after a's, shown by its first level
    [InlineData("nextworld", "d", null)]
    [InlineData("name", "2-1", "d")]
    [InlineData("name", "1-3", "c")]
    [InlineData("name", "Special", "s")]
    [InlineData("name", "", null)]
    [InlineData("name", "3-1", null)]
    public void NavigatingTheWorlds(string move, string from, string to)
    {
        var levels = Worlds(out LevelSelectData select);
        LevelData level = move == "name" ? null : levels[from];
        LevelData found = move switch
        {
            "next" => select.GetNextLevel(level),
            "prev" => select.GetPrevLevel(level),
            "nextbase" => select.GetNextBaseLevel(level),
            "nextworld" => select.GetNextWorld(select.GetWorld(level))?.Levels[0],
            _ => select.GetLevelFromDisplayName(from),
        };
        Assert.Same(to == null ? null : levels[to], found);
    }

    [Theory]
    [InlineData("b", "1-2")]
    [InlineData("c", "1-3")]        // bonus levels are numbered after the base ones
    [InlineData("s", "Special")]    // an override name wins
    [InlineData("x", "x")]          // a level in no world keeps its asset name
    public void DisplayNames(string level, string name)
    {
        var levels = Worlds(out _);
        Assert.Equal(name, (levels.TryGetValue(level, out LevelData data) ? data : Level(level)).GetDisplayName());
    }
}
