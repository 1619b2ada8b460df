using System.IO;
using UnityEngine;

/// <summary>
/// The player's progress, kept in an Easy Save 3 file under the persistent data path. Completed
/// levels are stored by asset name with their best (lowest) move count.
/// </summary>
public class SaveManager
{
    #region Attributes

    public const string SAVE_FILE_NAME = "save.es3";

    private const string LEVEL_KEY_PREFIX = "level_";
    private const string LAST_PLAYED_LEVEL_KEY = "last_played_level";

    public ES3File SaveFile { get; private set; }

    /// <summary>
    /// False on the very first run, when no save file exists yet; true once one has been written.
    /// </summary>
    public bool IsSaveLoaded { get; private set; }

    public string LastPlayedLevel
    {
        get { return Load(LAST_PLAYED_LEVEL_KEY, string.Empty); }
        set { Save(LAST_PLAYED_LEVEL_KEY, value); }
    }

    #endregion Attributes
    #region Public Methods

    public SaveManager()
    {
        IsSaveLoaded = File.Exists(Path.Combine(Application.persistentDataPath, SAVE_FILE_NAME));
        SaveFile = new ES3File(SAVE_FILE_NAME);
    }

    public void Uninitialize()
    {
        Write();
    }

    public bool IsLevelCompleted(LevelData level)
    {
        return SaveFile.KeyExists(GetLevelKey(level));
    }

    /// <summary>
    /// A replay with more moves keeps the earlier, lower count.
    /// </summary>
    public void SetLevelCompleted(LevelData level, int moveCount)
    {
        string key = GetLevelKey(level);
        Save(key, Mathf.Min(moveCount, Load(key, moveCount)));
    }

    public void ClearSaveData()
    {
        SaveFile.Clear();
        Write();
    }

    public T Load<T>(string key, T defaultValue)
    {
        return SaveFile.Load<T>(key, defaultValue);
    }

    /// <summary>
    /// Stores the value and writes the file at once, so it survives a restart.
    /// </summary>
    public void Save<T>(string key, T value)
    {
        SaveFile.Save<T>(key, value);
        Write();
    }

    #endregion Public Methods
    #region Private Methods

    private void Write()
    {
        SaveFile.Sync();
        IsSaveLoaded = true;
    }

    private static string GetLevelKey(LevelData level)
    {
        return LEVEL_KEY_PREFIX + level.name;
    }

    #endregion Private Methods
}
