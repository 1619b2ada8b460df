/*
 * Looks up level assets by asset name: GetLevel returns the first entry in Levels whose name
 * matches, or null when none matches or the name is empty.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Holds levels.
/// </summary>
[CreateAssetMenu(fileName = "LevelList", menuName = "GolfPeaks/Level List", order = 100)]
[System.Serializable]
public class LevelList : ScriptableObject
{
    public List<LevelData> Levels = new List<LevelData>();

    public LevelData GetLevel(string name)
    {
        LevelData levelData = null;
        if (name != string.Empty)
        {
            levelData = Levels.Find(x => x.name == name);
        }
        return levelData;
    }
}
