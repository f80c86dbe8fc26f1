using System.IO;
using UnityEngine;

// The game data, read once from Resources/data.bytes with DataBuilder.
public static class DataContainer<T> where T : class, new()
{
    const string FileName = "data";
    static T data;

    public static T Data
    {
        get
        {
            if (data == null)
            {
                data = Load();
            }
            return data;
        }
    }

    // The data variant letter: this build ships variant A.
    public static string GetPostfix()
    {
        return "A";
    }

    static T Load()
    {
        TextAsset asset = Resources.Load(FileName) as TextAsset;
        if (asset == null)
        {
            Debug.LogWarning("missing data file: " + FileName);
            return new T();
        }
        using (MemoryStream stream = new MemoryStream(asset.bytes))
        {
            return (T)new DataBuilder().Deserialize(stream, null, typeof(T));
        }
    }
}
