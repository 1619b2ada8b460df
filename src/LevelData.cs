/*
 * Describes one level as an editor asset: its grid and card text, camera settings, unlock rules,
 * tutorial, palette and achievement settings. The display name and palette are worked out from the
 * parent world. The completion and unlock checks read the save data through GolfManager.Instance,
 * so they need that manager to exist, while the plain fields only store values.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Holds information about Level.
/// </summary>
[CreateAssetMenu(fileName = "NewLevel", menuName = "GolfPeaks/New Level", order = 2)]
[System.Serializable]
public class LevelData : ScriptableObject
{
    public WorldData ParentWorld;
    public Texture2D Thumbnail;
    public bool ForceThumbnail = false;

    /// <summary>
    /// Grid text read by LevelManager: lines are split on newlines, cells on semicolons, and the
    /// values inside a cell on commas.
    /// </summary>
    [Multiline(10)]
    public string Level;

    /// <summary>
    /// Card text: entries are separated by semicolons, each holding an x and an optional y
    /// separated by a comma, for example "3,1;2".
    /// </summary>
    public string Cards;

    public bool IsAlwaysUnlocked;
    public List<LevelData> UnlockRequiredLevels = new List<LevelData>();
    public bool PreviousLevelUnlocks;
    
    public UITutorialWindow TutorialWindow;
    public WorldPaletteData OverridePalette;
    public bool SkipWorldCompleteScreen;

    public string UnlockAchievementName = string.Empty;
    public bool UnlockAchievementAfterCompletion;

    public const string ASSET_EXTENSION = ".asset";
    private const string DISPLAY_FORMAT = "{0}-{1}";

    public string OverrideLevelName = string.Empty;
    public LevelCameraData HorizontalCameraData = new LevelCameraData();
    public LevelCameraData VerticalCameraData = new LevelCameraData();
    public LevelCameraData VerticalIPXCameraData = new LevelCameraData();
    public LevelCameraData ThumbnailCameraData = new LevelCameraData();

    public LevelData() { }

    public LevelData(LevelData data)
    {
        Copy(data);
    }

    /// <summary>
    /// Assigns only the listed fields from data, and every other field keeps its value.
    /// UnlockRequiredLevels ends up as the same list object as in data, so changing one list
    /// changes both.
    /// </summary>
    public void Copy(LevelData data)
    {
        ParentWorld = data.ParentWorld;
        Level = data.Level;
        Cards = data.Cards;
        HorizontalCameraData = data.HorizontalCameraData;
        VerticalCameraData = data.VerticalCameraData;
        VerticalIPXCameraData = data.VerticalIPXCameraData;
        ThumbnailCameraData = data.ThumbnailCameraData;
        IsAlwaysUnlocked = data.IsAlwaysUnlocked;
        PreviousLevelUnlocks = data.PreviousLevelUnlocks;
        UnlockRequiredLevels = data.UnlockRequiredLevels;
        TutorialWindow = data.TutorialWindow;
    }

    /// <summary>
    /// With a parent world, the name is the world Index joined to the level's 1-based position in
    /// the world's Levels, so Index 2 and position 0 give "2-1". A level missing from that list
    /// gets number 0 because IndexOf returns -1. A non-empty OverrideLevelName wins over both.
    /// </summary>
    public string GetDisplayName()
    {
        string name = this.name;
        if(ParentWorld != null)
        {
            int levelIndex = ParentWorld.Levels.IndexOf(this) + 1;
            name = string.Format(DISPLAY_FORMAT, ParentWorld.Index, levelIndex);
        }

        if(!string.IsNullOrEmpty(OverrideLevelName))
        {
            name = OverrideLevelName;
        }
        
        return name;
    }

    /// <summary>
    /// False when GolfManager has no save object.
    /// </summary>
    public bool IsCompleted()
    {
        SaveManager save = GolfManager.Instance.Save;
        return save != null && save.IsLevelCompleted(this);
    }

    /// <summary>
    /// Checks in this order: always-unlocked or the debug option, the level's own completion, then
    /// the previous level in the world when PreviousLevelUnlocks is set. Last comes
    /// UnlockRequiredLevels, which unlocks only when every non-null entry is completed. If none of
    /// these holds and the required list is empty, the level stays locked.
    /// </summary>
    public bool IsUnlocked()
    {
        GolfManager golfManager = GolfManager.Instance;
        if (IsAlwaysUnlocked || golfManager.Options.DEBUG_UnlockAll)
        {
            return true;
        }

        SaveManager save = golfManager.Save;
        if(save.IsLevelCompleted(this))
        {
            return true;
        }
        else if (PreviousLevelUnlocks && ParentWorld != null)
        {
            LevelData prevData = ParentWorld.GetPreviousLevel(this);
            if(prevData != null && save.IsLevelCompleted(prevData))
            {
                return true;
            }
        }

        if (UnlockRequiredLevels.Count > 0)
        {
            for (int i = 0; i < UnlockRequiredLevels.Count; ++i)
            {
                LevelData reqData = UnlockRequiredLevels[i];
                if (reqData != null && !save.IsLevelCompleted(reqData))
                {
                    return false;
                }
            }

            return true;
        }

        return false;
    }

    /// <summary>
    /// The override palette comes first, then the world's palette, else null.
    /// </summary>
    public WorldPaletteData GetPalette()
    {
        if(OverridePalette != null)
        {
            return OverridePalette;
        }
        else if(ParentWorld != null)
        {
            return ParentWorld.Palette;
        }
        
        return null;
    }
}
