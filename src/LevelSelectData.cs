/*
 * Orders worlds and their levels for navigation. Each level lookup first finds the first world
 * whose Levels holds the given level, then moves by position inside that world only. Stepping
 * between levels never crosses into another world; worlds are stepped separately with
 * GetNextWorld.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Holds the worlds.
/// </summary>
[CreateAssetMenu(fileName = "LevelSelect", menuName = "GolfPeaks/Level Select", order = 0)]
[System.Serializable]
public class LevelSelectData : ScriptableObject
{
    public List<WorldData> Worlds = new List<WorldData>();
    
    public WorldData GetWorld(LevelData levelData)
    {
        for(int i = 0; i < Worlds.Count; ++i)
        {
            WorldData world = Worlds[i];
            if(world != null)
            {
                if(world.Levels.Contains(levelData))
                {
                    return world;
                }
            }
        }

        return null;
    }

    /// <summary>
    /// Returns the level just before it in the same world's Levels, or null for a world's first
    /// level or a level in no world. If a level appears in several worlds, only the first of them
    /// is searched.
    /// </summary>
    public LevelData GetPrevLevel(LevelData levelData)
    {
        WorldData levelWorld = GetWorld(levelData);
        for(int i = 0; i < Worlds.Count; ++i)
        {
            WorldData world = Worlds[i];
            if(world != null)
            {
                if(levelWorld == null || levelWorld == world)
                {
                    for(int j = 0; j < world.Levels.Count; ++j)
                    {
                        var level = world.Levels[j];
                        if(levelData == level)
                        {
                            if(j > 0)
                            {
                                return world.Levels[j - 1];
                            }
                        }
                    }
                }
            }
        }

        return null;
    }

    /// <summary>
    /// Same search forward. Levels lists base levels before bonus ones, so the last base level is
    /// followed by the first bonus level, and the world's last level gives null.
    /// </summary>
    public LevelData GetNextLevel(LevelData levelData)
    {
        WorldData levelWorld = GetWorld(levelData);
        for(int i = 0; i < Worlds.Count; ++i)
        {
            WorldData world = Worlds[i];
            if(world != null)
            {
                if(levelWorld == null || levelWorld == world)
                {
                    for(int j = 0; j < world.Levels.Count; ++j)
                    {
                        var level = world.Levels[j];
                        if(levelData == level)
                        {
                            if(j < world.Levels.Count - 1)
                            {
                                return world.Levels[j + 1];
                            }
                        }
                    }
                }
            }
        }

        return null;
    }

    /// <summary>
    /// Steps through BaseLevels only, so a bonus level or the last base level gives null.
    /// </summary>
    public LevelData GetNextBaseLevel(LevelData levelData)
    {
        WorldData levelWorld = GetWorld(levelData);
        for (int i = 0; i < Worlds.Count; ++i)
        {
            WorldData world = Worlds[i];
            if (world != null)
            {
                if (levelWorld == null || levelWorld == world)
                {
                    for (int j = 0; j < world.BaseLevels.Count; ++j)
                    {
                        LevelData level = world.BaseLevels[j];
                        if (levelData == level)
                        {
                            if (j < world.BaseLevels.Count - 1)
                            {
                                return world.BaseLevels[j + 1];
                            }
                        }
                    }
                }
            }
        }

        return null;
    }

    public WorldData GetNextWorld(WorldData data)
    {
        // The loop stops one short of the end so Worlds[i + 1] stays in range; the last world, or
        // one not listed, gives null.
        for (int i = 0; i < Worlds.Count - 1; ++i)
        {
            if (data == Worlds[i])
            {
                return Worlds[i + 1];
            }
        }

        return null;
    }

    /// <summary>
    /// Compares against each level's computed display name, such as "2-3" or its override name, and
    /// returns the first match across all worlds in order. Null or empty input gives null.
    /// </summary>
    public LevelData GetLevelFromDisplayName(string displayName)
    {
        if (!string.IsNullOrEmpty(displayName))
        {
            for (int i = 0; i < Worlds.Count; ++i)
            {
                WorldData world = Worlds[i];
                if (world != null)
                {
                    var levels = world.Levels;
                    for (int j = 0; j < levels.Count; ++j)
                    {
                        LevelData level = levels[j];
                        if (level != null && displayName == level.GetDisplayName())
                        {
                            return level;
                        }
                    }
                }
            }
        }

        return null;
    }
}
