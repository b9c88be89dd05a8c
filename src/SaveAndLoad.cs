using System;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

/// <summary>
/// Writes and reads data files as JSON. [Serializable] types are written by their fields, as Unity
/// does: private fields too, [NonSerialized] ones and properties not.
/// </summary>
public static class SaveAndLoad
{
    static readonly JsonSerializerSettings settings = new JsonSerializerSettings
    {
        ContractResolver = new DefaultContractResolver { IgnoreSerializableAttribute = false },
        Formatting = Formatting.Indented
    };

    /// <summary>
    /// Writes data to the file, making its folder if needed.
    /// </summary>
    public static void SetData(string path, object data)
    {
        string dir = Path.GetDirectoryName(path);
        if (!string.IsNullOrEmpty(dir)) Directory.CreateDirectory(dir);
        File.WriteAllText(path, JsonConvert.SerializeObject(data, settings));
    }

    /// <summary>
    /// Reads the file back as the given type.
    /// </summary>
    public static object GetData(string path, Type type)
    {
        return JsonConvert.DeserializeObject(File.ReadAllText(path), type, settings);
    }
}
