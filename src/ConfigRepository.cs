using System.Collections.Generic;
using System.Text.Json;
using UnityEngine;

namespace LocalRepository
{
    /// <summary>
    /// Reads a config file of Resources/Config: a JSON array of rows.
    /// </summary>
    public static class ConfigRepository
    {
        static JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };
        public static List<T> Load<T>(string name)
        {
            return JsonSerializer.Deserialize<List<T>>(Resources.Load<TextAsset>("Config/" + name).text, options);
        }
    }
}
