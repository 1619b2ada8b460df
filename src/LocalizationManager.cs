using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// Texts of every language, read from "&lt;languageKey&gt;.txt" files holding one "key=value" per
/// line; "\n" in a value stands for a new line.
/// </summary>
public static class LocalizationManager
{
    #region Attributes

    public const string DEFAULT_LANGUAGE = "en";

    private const string FILE_PATTERN = "*.txt";
    private const char KEY_VALUE_SEPARATOR = '=';

    private static readonly Dictionary<string, Dictionary<string, string>> m_Languages = new Dictionary<string, Dictionary<string, string>>();

    /// <summary>
    /// Key of the current language.
    /// </summary>
    public static string Language { get; } = DEFAULT_LANGUAGE;

    #endregion Attributes
    #region Public Methods

    /// <summary>
    /// Reads every language file in the folder, given relative to the project folder that holds
    /// Assets. Languages read earlier are replaced.
    /// </summary>
    public static void Read(string path)
    {
        m_Languages.Clear();

        string folder = Path.Combine(Path.GetDirectoryName(Application.dataPath), path);
        if (!Directory.Exists(folder))
        {
            Debug.LogError("Localization folder not found: " + folder);
            return;
        }

        foreach (string file in Directory.GetFiles(folder, FILE_PATTERN))
        {
            m_Languages[Path.GetFileNameWithoutExtension(file)] = ReadLanguage(file);
        }
    }

    /// <summary>
    /// Returns null when the language was not read.
    /// </summary>
    public static Dictionary<string, string> GetLanguage(string languageKey)
    {
        Dictionary<string, string> language = null;
        if (!string.IsNullOrEmpty(languageKey))
        {
            m_Languages.TryGetValue(languageKey, out language);
        }
        return language;
    }

    /// <summary>
    /// The current language's text, or the key itself when it has none.
    /// </summary>
    public static string GetText(string key)
    {
        string text;
        Dictionary<string, string> language = GetLanguage(Language);
        if (key != null && language != null && language.TryGetValue(key, out text))
        {
            return text;
        }
        return key;
    }

    #endregion Public Methods
    #region Private Methods

    private static Dictionary<string, string> ReadLanguage(string file)
    {
        Dictionary<string, string> texts = new Dictionary<string, string>();
        foreach (string line in File.ReadAllLines(file))
        {
            int separator = line.IndexOf(KEY_VALUE_SEPARATOR);
            if (separator > 0)
            {
                string key = line.Substring(0, separator).Trim();
                texts[key] = line.Substring(separator + 1).Replace("\\n", "\n");
            }
        }
        return texts;
    }

    #endregion Private Methods
}
