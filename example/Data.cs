using System;
using System.Collections.Generic;
using UnityEngine;
using static Build;
using Object = UnityEngine.Object;

/// <summary>
/// The game's assets, made in code with blank art: one block prefab per block class (its list index is the type id
/// of the level text), the ball prefab, palettes, two worlds of levels, the credits and their special level.
/// Prefabs sit under an inactive holder kept across scene loads.
/// </summary>
static class Data
{
    public static readonly Type[] BlockTypes =
    {
        typeof(GrassBlock), typeof(StartBlock), typeof(EndBlock), typeof(VoidBlock), typeof(WaterBlock), typeof(SandBlock),
        typeof(QuicksandBlock), typeof(IceBlock), typeof(BrokenIceBlock), typeof(ConveyorBlock), typeof(DiagonalBlock),
        typeof(DiagonalIceBlock), typeof(HoleBlock), typeof(PortalBlock), typeof(RampBlock), typeof(SpringBlock),
    };

    public static Transform Prefabs;
    public static BlockList Blocks;
    public static Ball Ball;
    public static LevelSelectData Select;
    public static LevelList Levels;
    public static LevelData Startup;
    public static LevelData Special;
    public static CreditsData Credits;

    public static void Create()
    {
        GameObject holder = Go("Prefabs", null, false);
        Object.DontDestroyOnLoad(holder);
        Prefabs = holder.transform;

        TerrainTypePaletteData fallback = Asset<TerrainTypePaletteData>("DefaultTerrain");
        Blocks = Asset<BlockList>("BlockList");
        foreach (Type type in BlockTypes)
        {
            EBlockTerrainType terrain = type == typeof(WaterBlock) ? EBlockTerrainType.Water
                : type == typeof(SandBlock) ? EBlockTerrainType.Sand
                : type == typeof(QuicksandBlock) ? EBlockTerrainType.Quicksand
                : type == typeof(ConveyorBlock) ? EBlockTerrainType.Conveyor
                : type.Name.Contains("Ice") ? EBlockTerrainType.Ice : EBlockTerrainType.Grass;
            var block = (ABlock)Add(Go(type.Name, Prefabs), type, "m_TerrainType", terrain, "m_DefaultPaletteData", fallback,
                "m_IsSloped", type == typeof(RampBlock));
            Set(block, "m_Renderers", List<ABlockRenderer>(Make<TintSpriteBlockRenderer>("Top", block.transform)));
            Blocks.Blocks.Add(block);
        }

        Ball = Make<Ball>("Ball", Prefabs);
        Set(Ball, "m_Renderers", List(Make<SpriteRenderer>("Sprite", Ball.transform.Find("BallSprites"))));

        WorldPaletteData meadow = Palette("Meadow", new Color(0.86f, 0.98f, 0.93f), new Color(0.3f, 0.8f, 0.3f));
        WorldPaletteData hills = Palette("Hills", new Color(0.83f, 0.9f, 1f), new Color(0.85f, 0.85f, 0.9f));

        // Type ids: 0 grass, 1 start, 2 end, 3 void, 4 water, 5 sand, 6 quicksand, 7 ice, 8 broken ice, 9 conveyor,
        // 10 diagonal, 11 diagonal ice, 12 hole, 13 portal, 14 ramp, 15 spring. Cells: "type,elevation,direction,additional".
        LevelData l11 = Level("Meadow1", "3;0;0;0;3\n1;0;0;0;2\n3;0;0;0;3", "0,1;0,3");
        LevelData l12 = Level("Meadow2", "0;0;0;2;0\n1;4;4;5;4\n0;0;0;0;0", "3,1;1,0");
        LevelData l13 = Level("Meadow3", "1;0;12;10,0,NE;0\n0;0;0;0;0\n0;0;0;7;0\n0;0;0;2;0", "0,1;2,2");
        LevelData l14 = Level("MeadowBonus", "6;0;0;6;15;4;2\n0;0;9,0,NE;0;0;4;0\n1;0;9,0,NE;0;0;0;0", "0,2;0,4");
        LevelData l21 = Level("Hills1", "0;0;0;0;0;2\n1;0;14,1,SE;4;8;11,0,SE\n0;0;0;0;0;0", "0,4;0,5");
        LevelData l22 = Level("Hills2", "0;0;4;0;0;0\n1;13,0,NW,1;4;13,0,NW,1;0;2\n0;0;4;0;0;0", "0,3;1,2");
        Special = Level("CreditsLevel", "0;0;0;0;0\n1;0;15;4;2\n0;0;0;0;0", "0,4");
        Startup = l11;

        l11.IsAlwaysUnlocked = true;
        l11.TutorialWindow = Make<UITutorialWindow>("TutorialWindow", Prefabs, "m_TextKey", "tutorial_first");
        l12.PreviousLevelUnlocks = l13.PreviousLevelUnlocks = l22.PreviousLevelUnlocks = true;
        l14.UnlockRequiredLevels = List(l11, l12, l13);
        l21.UnlockRequiredLevels = List(l11, l12, l13);
        Special.IsAlwaysUnlocked = true;
        Special.OverrideLevelName = "Special";
        Special.OverridePalette = hills;
        Special.UnlockAchievementName = "ach_credits";
        Special.UnlockAchievementAfterCompletion = true;

        Select = Asset<LevelSelectData>("LevelSelect");
        Select.Worlds = List(World("Meadow", 1, meadow, List(l11, l12, l13), List(l14)), World("Hills", 2, hills, List(l21, l22), List<LevelData>()));
        Levels = Asset<LevelList>("LevelList");
        Levels.Levels = List(l11, l12, l13, l14, l21, l22, Special);

        Credits = Asset<CreditsData>("Credits");
        Credits.Developers = Section(null, "Developer A", "Developer B");
        Credits.Music = Section("credits_music", "Composer A");
        Credits.Sound = Section("credits_sound", "Sound Designer A");
        Credits.Tools = Section("credits_tools", "Tool Maker A");
        Credits.AdditionalProduction = Section("credits_production", "Producer A");
        Credits.AdditionalArt = Section("credits_art", "Artist A");
        Credits.PromoArt = Section("credits_promo", "Artist B");
        Credits.Localization = new LocalizationCreditsSection { SectionKey = "credits_localization",
            Credits = List(new LocalizationCreditsEntry { Name = "Translator A", LanguageKey = "en" }) };
        Credits.Testers = Section("credits_testers", "Tester B", "Tester A");
        Credits.Testers.SortAlphabetically = true;
        Credits.Special = Section("credits_special", "Friend A");
        Credits.Cats = Section("credits_cats", "Cat A");
        Credits.Assets = new AssetsCreditsSection { SectionKey = "credits_assets",
            Credits = List(new AssetCreditsEntry { Name = "Font A", AssetLink = "example.org/font" }) };
        Credits.AndYou = new CreditsEntry { Name = "credits_andyou" };

        foreach (Object asset in new Object[] { Blocks, Select, Levels, Credits })
            Assets[asset.GetType()] = asset;
    }

    static LevelData Level(string name, string level, string cards)
    {
        LevelData data = Asset<LevelData>(name);
        data.Level = level;
        data.Cards = cards;
        return data;
    }

    static WorldData World(string name, int index, WorldPaletteData palette, List<LevelData> levels, List<LevelData> bonus)
    {
        WorldData world = Asset<WorldData>(name);
        world.Name = name;
        world.Index = index;
        world.Palette = palette;
        world.BGMusic = Clip(name + "Music");
        world.BaseLevels = levels;
        world.BonusLevels = bonus;
        foreach (LevelData level in world.Levels)
            level.ParentWorld = world;
        return world;
    }

    static WorldPaletteData Palette(string name, Color background, Color ground)
    {
        WorldPaletteData palette = Asset<WorldPaletteData>(name);
        palette.BackgroundColor = background;
        foreach (EBlockTerrainType terrain in Enum.GetValues(typeof(EBlockTerrainType)))
        {
            TerrainTypePaletteData data = Asset<TerrainTypePaletteData>(name + terrain);
            data.TerrainType = terrain;
            data.TopColorLow = data.TopColorHigh = terrain == EBlockTerrainType.Grass ? ground : Color.Lerp(ground, Color.white, 0.5f);
            palette.TerrainPalettes.Add(data);
        }
        return palette;
    }

    static CreditsSection Section(string key, params string[] names)
    {
        var section = new CreditsSection { SectionKey = key, Credits = new List<CreditsEntry>() };
        foreach (string name in names)
            section.Credits.Add(new CreditsEntry { Name = name });
        return section;
    }
}
