// Stands in for the Unity engine (UnityEngine.Resources): assets are read from files under
// <base>/Assets/Resources/<path>.<ext>; a prefab (GameObject) is built by the host's
// EngineHost.PrefabLoader. A missing resource is null, as in Unity.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Resources
    {
        static readonly Dictionary<string, Object> s_loaded = new Dictionary<string, Object>();

        static readonly string[] ImageExts = { ".png", ".jpg", ".jpeg" };
        static readonly string[] AudioExts = { ".wav", ".ogg", ".mp3" };
        static readonly string[] MovieExts = { ".ogv", ".mp4", ".webm", ".mov" };

        static string Root { get { return Path.Combine(Application.dataPath, "Resources"); } }

        public static Object Load(string path) { return Load(path, typeof(Object)); }

        public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }

        public static Object Load(string path, Type systemTypeInstance)
        {
            if (string.IsNullOrEmpty(path)) return null;
            string full = Path.Combine(Root, path.Replace('\\', '/'));
            string dir = Path.GetDirectoryName(full), file = Path.GetFileName(full);
            if (Directory.Exists(dir))
            {
                foreach (string f in Directory.GetFiles(dir, file + ".*"))
                {
                    if (Path.GetFileNameWithoutExtension(f) != file || f.EndsWith(".meta")) continue;
                    Object asset = LoadFile(f, file, systemTypeInstance);
                    if (asset != null) return asset;
                }
            }
            if (systemTypeInstance.IsAssignableFrom(typeof(GameObject)))
            {
                Object prefab;
                string key = "prefab:" + path;
                if (s_loaded.TryGetValue(key, out prefab) && prefab != null) return prefab;
                prefab = EngineHost.LoadPrefab(path);
                if (prefab != null) s_loaded[key] = prefab;
                return prefab;
            }
            return null;
        }

        static Object LoadFile(string f, string name, Type type)
        {
            string ext = Path.GetExtension(f).ToLowerInvariant();
            string kind;
            if (Array.IndexOf(ImageExts, ext) >= 0) kind = type == typeof(Sprite) ? "sprite" : "texture";
            else if (Array.IndexOf(AudioExts, ext) >= 0) kind = "audio";
            else if (Array.IndexOf(MovieExts, ext) >= 0) kind = "movie";
            else kind = "text";
            string key = kind + ":" + f;
            Object asset;
            if (!s_loaded.TryGetValue(key, out asset))
            {
                byte[] bytes = File.ReadAllBytes(f);
                switch (kind)
                {
                    case "sprite":
                    case "texture":
                        var tex = new Texture2D(2, 2);
                        if (!tex.LoadImage(bytes)) return null;
                        tex.name = name;
                        asset = kind == "texture" ? (Object)tex
                            : Sprite.Create(tex, new Rect(0f, 0f, tex.width, tex.height), new Vector2(0.5f, 0.5f));
                        break;
                    case "audio":
                        // Only a WAV file gets a length, read from its header; other formats keep
                        // what a new AudioClip holds, and no samples are decoded, unlike Unity,
                        // which imports OGG and MP3 with their real length and audio data.
                        asset = Wav.Clip(bytes);
                        break;
                    case "movie":
                        // A movie file yields an empty MovieTexture, and the bytes read above are
                        // never passed to it, while Unity imports the video's content.
                        asset = new MovieTexture();
                        break;
                    default:
                        asset = new TextAsset(bytes);
                        break;
                }
                asset.name = name;
                s_loaded[key] = asset;
            }
            return type.IsInstanceOfType(asset) ? asset : null;
        }

        internal static void Clear() { s_loaded.Clear(); }
    }

    internal static class Wav
    {
        // a WAV file's length from its header; other formats report no length
        internal static AudioClip Clip(byte[] d)
        {
            var clip = new AudioClip();
            if (d.Length < 44 || d[0] != 'R' || d[1] != 'I' || d[2] != 'F' || d[3] != 'F') return clip;
            int channels = 0, rate = 0, bits = 0, i = 12;
            while (i + 8 <= d.Length)
            {
                string id = System.Text.Encoding.ASCII.GetString(d, i, 4);
                int len = BitConverter.ToInt32(d, i + 4);
                if (id == "fmt " && i + 24 <= d.Length)
                {
                    channels = BitConverter.ToInt16(d, i + 10);
                    rate = BitConverter.ToInt32(d, i + 12);
                    bits = BitConverter.ToInt16(d, i + 22);
                }
                else if (id == "data" && channels > 0 && rate > 0 && bits > 0)
                {
                    int samples = len / (channels * bits / 8);
                    clip.length = (float)samples / rate;
                    break;
                }
                i += 8 + len + (len & 1);
            }
            return clip;
        }
    }
}
