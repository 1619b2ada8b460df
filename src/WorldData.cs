/*
 * Groups a world's base and bonus levels with its music, palette and index, and answers ordering
 * and completion questions over them. Levels is a cached list of base levels followed by bonus
 * levels. It is not serialized, so it is rebuilt on first use after loading and again after an
 * inspector edit resets it.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Holds levels and description of a world.
/// </summary>
[CreateAssetMenu(fileName = "NewWorld", menuName = "GolfPeaks/New World", order = 1)]
[System.Serializable]
public class WorldData : ScriptableObject {
    public string Name;
    public int Index;

    public AudioClip BGMusic;
    public WorldPaletteData Palette;
    public bool IsBonusWorld;

    public List<LevelData> BaseLevels = new List<LevelData>();
    public List<LevelData> BonusLevels = new List<LevelData>();

    [System.NonSerialized]
    private List<LevelData> m_Levels;

    public List<LevelData> Levels
    {
        get
        {
            // Later changes to BaseLevels or BonusLevels made from code do not show up here until
            // the cache is reset.
            if(m_Levels == null)
            {
                m_Levels = new List<LevelData>();
                m_Levels.AddRange(BaseLevels);
                m_Levels.AddRange(BonusLevels);
            }

            return m_Levels;
        }
    }

    private void OnValidate()
    {
        // force refresh
        m_Levels = null;
    }

    /// <summary>
    /// Null for a level not in Levels or at index 0; the first bonus level's predecessor is the
    /// last base level.
    /// </summary>
    public LevelData GetPreviousLevel(LevelData data)
    {
        if(!Levels.Contains(data))
        {
            return null;
        }

        int index = Levels.IndexOf(data);
        if(index <= 0)
        {
            return null;
        }
        else
        {
            return Levels[index - 1];
        }
    }

    /// <summary>
    /// Null entries are skipped, so an empty or all-null list counts as completed.
    /// </summary>
    public bool AreBaseLevelsCompleted()
    {
        for (int i = 0; i < BaseLevels.Count; ++i)
        {
            LevelData level = BaseLevels[i];
            if (level != null)
            {
                if (!level.IsCompleted())
                {
                    return false;
                }
            }
        }

        return true;
    }

    public bool AreBonusLevelsCompleted()
    {
        for (int i = 0; i < BonusLevels.Count; ++i)
        {
            LevelData level = BonusLevels[i];
            if (level != null)
            {
                if (!level.IsCompleted())
                {
                    return false;
                }
            }
        }

        return true;
    }

    public bool AreAllLevelsCompleted()
    {
        return AreBaseLevelsCompleted() && AreBonusLevelsCompleted();
    }
}
