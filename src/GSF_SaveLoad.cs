using System.IO;
using System.Text.Json;
using UnityEngine;

// Keeps SaveData in one file under Application.persistentDataPath.
public static class GSF_SaveLoad
{
    static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };
    static string FilePath => Path.Combine(Application.persistentDataPath, "SaveData.json");

    public static void SaveProgress()
    {
        Directory.CreateDirectory(Application.persistentDataPath);
        File.WriteAllText(FilePath, JsonSerializer.Serialize(SaveData.Instance, options));
    }

    // A fresh SaveData where nothing is saved yet.
    public static SaveData LoadProgress()
    {
        return File.Exists(FilePath) ? JsonSerializer.Deserialize<SaveData>(File.ReadAllText(FilePath), options) : new SaveData();
    }
}
