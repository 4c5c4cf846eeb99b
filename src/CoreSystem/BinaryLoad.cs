using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;
using LitJson;

namespace CoreSystem
{
	/// <summary>
	/// Loads the game's data and art. Data sets are JSON arrays in
	/// StreamingAssets/data/&lt;name&gt;.json; the node graph is a GZip of a BinaryFormatter image;
	/// art comes from Resources, or with LoadType.Auto also from an image file under dataRootAs
	/// (the file as named, or with ".bytes" added).
	/// </summary>
	public class BinaryLoad
	{
		public enum LoadType
		{
			Auto,
			Resources,
		}

		/// <summary>
		/// Root folder of the art kept outside Resources.
		/// </summary>
		public static string dataRootAs
		{
			get { return Application.streamingAssetsPath; }
		}

		public static List<T> ReadDataSet<T>()
		{
			return ReadDataSet<T>(typeof(T).Name);
		}

		public static List<T> ReadDataSet<T>(string name)
		{
			string path = Path.Combine(Application.streamingAssetsPath, "data", name + ".json");
			return JsonMapper.ToObject<List<T>>(File.ReadAllText(path));
		}

		public static T LoadFromBinaryFileZip<T>(string path)
		{
			using (FileStream stream = new FileStream(path, FileMode.Open, FileAccess.Read))
			using (GZipStream zip = new GZipStream(stream, CompressionMode.Decompress))
			{
				return (T)new BinaryFormatter().Deserialize(zip);
			}
		}

		public static T LoadResources<T>(string path) where T : Object
		{
			return UnityEngine.Resources.Load<T>(path);
		}

		public static T Load<T>(string path) where T : Object
		{
			return Load<T>(path, LoadType.Auto);
		}

		/// <summary>
		/// From Resources; with Auto a missing image is then read from its file (a Sprite pivoted
		/// at the centre).
		/// </summary>
		public static T Load<T>(string path, LoadType type) where T : Object
		{
			T o = UnityEngine.Resources.Load<T>(path);
			if (o != null || type != LoadType.Auto) return o;
			if (typeof(T) == typeof(Sprite))
			{
				Texture2D tex = LoadTextureFile(path);
				return (tex != null) ? CreateSprite(tex, 0.5f, 0.5f, 100f) as T : null;
			}
			if (typeof(T).IsAssignableFrom(typeof(Texture2D)))
			{
				return LoadTextureFile(path) as T;
			}
			return null;
		}

		public static Sprite LoadSprite(string path, float px = 0.5f, float py = 0.5f, LoadType type = LoadType.Auto, float pixelsPerUnit = 100f)
		{
			Texture2D tex = Load<Texture2D>(path, type);
			return (tex != null) ? CreateSprite(tex, px, py, pixelsPerUnit) : null;
		}

		/// <summary>
		/// The sprite called name out of the sprite set sheet in Resources (one image per sprite,
		/// in the folder of that name).
		/// </summary>
		public static Sprite LoadSpriteMultiple(string sheet, string name)
		{
			return UnityEngine.Resources.Load<Sprite>(sheet + "/" + name);
		}

		static Sprite CreateSprite(Texture2D tex, float px, float py, float pixelsPerUnit)
		{
			Sprite s = Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), new Vector2(px, py), pixelsPerUnit);
			s.name = tex.name;
			return s;
		}

		static Texture2D LoadTextureFile(string path)
		{
			string file = Path.Combine(dataRootAs, path);
			if (!File.Exists(file)) file += ".bytes";
			if (!File.Exists(file)) return null;
			Texture2D tex = new Texture2D(2, 2);
			if (!tex.LoadImage(File.ReadAllBytes(file))) return null;
			tex.name = Path.GetFileNameWithoutExtension(path);
			return tex;
		}
	}
}
