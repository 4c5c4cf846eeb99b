/*
 * Deep-copies an object by serializing it with BinaryFormatter into memory and reading it back, so
 * every object in its graph must be serializable.
 */
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;

/// <summary>
/// [Serializable] なオブジェクトの深いコピー（BinaryFormatter で書いて読み直す）
/// </summary>
public static class CloneObj
{
    public static T CloneObject<T>(T obj)
    {
        using (MemoryStream stream = new MemoryStream())
        {
            BinaryFormatter bf = new BinaryFormatter();
            bf.Serialize(stream, obj);
            // Rewind before reading the stream back.
            stream.Position = 0;
            return (T)bf.Deserialize(stream);
        }
    }
}
