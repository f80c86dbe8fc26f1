using System.Text.Json;
using UnityEngine;

namespace Data
{
    // Keeps a record as JSON in PlayerPrefs under its owner's key; reloads it when the saved text changes.
    public static class RecordStore
    {
        static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };

        public static T Load<T>(string key, ref T record, ref string text) where T : class, new()
        {
            string saved = PlayerPrefs.GetString(key, string.Empty);
            if (record == null || saved != text)
            {
                record = saved.Length == 0 ? new T() : JsonSerializer.Deserialize<T>(saved, options);
                text = saved;
            }
            return record;
        }

        public static void Save<T>(string key, T record, ref string text)
        {
            text = JsonSerializer.Serialize(record, options);
            PlayerPrefs.SetString(key, text);
            PlayerPrefs.Save();
        }
    }
}
