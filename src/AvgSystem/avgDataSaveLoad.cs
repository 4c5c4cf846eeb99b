/*
 * Saves any object to a file and loads it back with BinaryFormatter, and can also deserialize an
 * object from a TextAsset loaded through Resources. Each method opens its own stream, runs one
 * Serialize or Deserialize call, and then closes the stream. Data saved by SaveToBinaryFile can be
 * read back by LoadFromBinaryFile, or by LoadFromBinaryResources if the bytes are stored as a
 * TextAsset.
 */
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;
using UnityEngine;

namespace AvgSystem
{
    /// <summary>
    /// シリアライズ＆デシリアライズするクラス
    /// </summary>
    public class avgDataSaveLoad
    {
        /// <summary>
        /// バイナリファイルからデシリアライズ
        /// </summary>
        /// <param name="path">バイナリファイルへのパス</param>
        public object LoadFromBinaryFile(string path)
        {
            FileStream stream = new FileStream(path, FileMode.Open, FileAccess.Read);
            BinaryFormatter bf = new BinaryFormatter();
            object obj = bf.Deserialize(stream);
            stream.Close();
            return obj;
        }

        /// <summary>
        /// バイナリファイルにシリアライズ
        /// </summary>
        /// <param name="path">バイナリファイルへのパス</param>
        public void SaveToBinaryFile(object obj, string path)
        {
            // FileMode.Create truncates an existing file, so each save replaces the previous
            // contents.
            FileStream stream = new FileStream(path, FileMode.Create, FileAccess.Write);
            BinaryFormatter bf = new BinaryFormatter();
            bf.Serialize(stream, obj);
            stream.Close();
        }

        /// <summary>
        /// バイナリファイルからデシリアライズ
        /// </summary>
        /// <param name="path">バイナリファイルへのパス</param>
        public object LoadFromBinaryResources(string path)
        {
            // The path is relative to a Resources folder and has no file extension; the asset's
            // raw bytes are fed to the formatter through a MemoryStream.
            TextAsset t = Resources.Load(path) as TextAsset;
            MemoryStream stream = new MemoryStream(t.bytes);
            BinaryFormatter bf = new BinaryFormatter();
            object obj = bf.Deserialize(stream);
            stream.Close();
            return obj;
        }
    }
}
