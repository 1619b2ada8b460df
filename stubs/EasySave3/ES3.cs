// Stand-in for the Easy Save 3 plug-in (global ES3File, ES3Settings): a key/value save file kept in memory and written
// as JSON to a real file under Application.persistentDataPath on Sync. Written for this project from the calls its
// scripts make.
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using UnityEngine;

public class ES3Settings
{
    /// <summary>File path; a relative one is under Application.persistentDataPath.</summary>
    public string path;

    public ES3Settings(string path)
    {
        this.path = path;
    }

    internal string FullPath => Path.Combine(Application.persistentDataPath, path);
}

/// <summary>The keys of one save file, read when constructed; changes reach the disk on <see cref="Sync"/>.</summary>
public class ES3File
{
    private static readonly JsonSerializerOptions s_Options = new JsonSerializerOptions { IncludeFields = true };

    private Dictionary<string, JsonElement> m_Keys = new Dictionary<string, JsonElement>();

    public ES3Settings settings;

    public ES3File(string filePath)
    {
        settings = new ES3Settings(filePath);
        string fullPath = settings.FullPath;
        if (File.Exists(fullPath))
            Read(File.ReadAllBytes(fullPath));
    }

    public void Save<T>(string key, T value) => m_Keys[key] = JsonSerializer.SerializeToElement(value, s_Options);

    public T Load<T>(string key, T defaultValue) =>
        m_Keys.TryGetValue(key, out JsonElement element) ? element.Deserialize<T>(s_Options) : defaultValue;

    public bool KeyExists(string key) => m_Keys.ContainsKey(key);

    public void Clear() => m_Keys.Clear();

    /// <summary>Writes the keys to the file.</summary>
    public void Sync() => Write(settings.FullPath, LoadRawBytes());

    /// <summary>The file's contents as they are in memory (what Sync writes).</summary>
    public byte[] LoadRawBytes() => JsonSerializer.SerializeToUtf8Bytes(m_Keys);

    /// <summary>Writes raw file contents to the file of <paramref name="settings"/> (this file's, as the game passes) and takes them as this file's keys.</summary>
    public void SaveRaw(byte[] bytes, ES3Settings settings)
    {
        Write(settings.FullPath, bytes);
        Read(bytes);
    }

    private void Read(byte[] bytes)
    {
        m_Keys = bytes.Length == 0
            ? new Dictionary<string, JsonElement>()
            : JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(bytes);
    }

    private static void Write(string fullPath, byte[] bytes)
    {
        Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(fullPath)));
        File.WriteAllBytes(fullPath, bytes);
    }
}
