// Stands in for the Unity engine: assets (TextAsset, Sprite, textures, Material, Font, AudioClip,
// ScriptableObject) and the non-script components (Camera, Renderer, SpriteRenderer, AudioSource,
// ParticleSystem). No rendering or sound: they hold their state.
using System;
using System.Text;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        readonly byte[] m_bytes;

        internal TextAsset(byte[] bytes) { m_bytes = bytes; }

        public byte[] bytes { get { return (byte[])m_bytes.Clone(); } }

        public string text
        {
            get
            {
                int start = m_bytes.Length >= 3 && m_bytes[0] == 0xEF && m_bytes[1] == 0xBB && m_bytes[2] == 0xBF ? 3 : 0;
                return Encoding.UTF8.GetString(m_bytes, start, m_bytes.Length - start);
            }
        }

        public override string ToString() { return text; }
    }

    public class ScriptableObject : Object { }

    public enum TextureFormat { RGB24 = 3 }

    public enum RenderTextureFormat { ARGB32 = 0 }

    public class Texture : Object
    {
        internal int m_width, m_height;

        public int width { get { return m_width; } }
        public int height { get { return m_height; } }
    }

    public class Texture2D : Texture
    {
        Color[] m_pixels;
        byte[] m_encoded;

        public Texture2D(int width, int height)
        {
            m_width = width;
            m_height = height;
            m_pixels = new Color[width * height];
        }

        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain) : this(width, height) { }

        // takes a PNG (or JPEG) image: its size is read from the header, its bytes kept as they are
        public bool LoadImage(byte[] data)
        {
            if (data == null || data.Length == 0) return false;
            int w, h;
            if (!Png.ReadSize(data, out w, out h)) return false;
            m_width = w;
            m_height = h;
            m_pixels = new Color[w * h];
            m_encoded = (byte[])data.Clone();
            return true;
        }

        // copies from the screen, which the stand-in player doesn't draw: the area reads blank
        public void ReadPixels(Rect source, int destX, int destY, bool recalculateMipMaps)
        {
            m_encoded = null;
            for (int y = 0; y < (int)source.height; y++)
                for (int x = 0; x < (int)source.width; x++)
                {
                    int dx = destX + x, dy = destY + y;
                    if (dx < m_width && dy < m_height) m_pixels[dy * m_width + dx] = Color.black;
                }
        }

        public Color[] GetPixels()
        {
            return (Color[])m_pixels.Clone();
        }

        public void SetPixels(Color[] colors)
        {
            m_encoded = null;
            for (int i = 0; i < m_pixels.Length && i < colors.Length; i++) m_pixels[i] = colors[i];
        }

        // new size, content undefined (as in Unity)
        public bool Resize(int width, int height)
        {
            m_encoded = null;
            m_width = width;
            m_height = height;
            m_pixels = new Color[width * height];
            return true;
        }

        // uploads to the graphics card in Unity; the stand-in has none, the pixels are already in place
        public void Apply() { }

        // the image as it was loaded, else the pixels encoded as PNG
        public byte[] EncodeToPNG() { return m_encoded != null ? (byte[])m_encoded.Clone() : Png.Encode(m_width, m_height, m_pixels); }
    }

    public class RenderTexture : Texture
    {
        public RenderTexture(int width, int height, int depth, RenderTextureFormat format)
        {
            m_width = width;
            m_height = height;
        }
    }

    public class MovieTexture : Texture
    {
        // no video decoder: the movie shows nothing, has no sound and its length is unknown (-1)
        public AudioClip audioClip { get { return null; } }
        public float duration { get { return -1f; } }

        public void Play() { }
        public void Stop() { }
    }

    public sealed class Sprite : Object
    {
        internal Rect rect { get; private set; }
        public Vector2 pivot { get; private set; }

        Sprite() { }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) { return Create(texture, rect, pivot, 100f); }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit)
        {
            return new Sprite
            {
                rect = rect,
                pivot = new Vector2(pivot.x * rect.width, pivot.y * rect.height),
                name = texture == null ? "" : texture.name,
            };
        }
    }

    public class Material : Object
    {
        Material() { }
    }

    public class Font : Object { }

    public enum TextAnchor { UpperLeft = 0, UpperRight = 2 }

    public sealed class AudioClip : Object
    {
        public float length { get; internal set; }
    }

    public sealed class AudioSource : Behaviour
    {
        // no sound device: a clip plays for its length of simulated time, or on and on if it loops
        bool m_playing;
        float m_time;          // play position when (re)started or paused
        double m_startedAt;    // simulated time of that

        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public bool loop { get; set; }
        public bool playOnAwake { get; set; } = true;

        float Elapsed { get { return m_time + (float)(Time.s_time - m_startedAt); } }

        public float time
        {
            get
            {
                if (!isPlaying) return m_time;
                float t = Elapsed;
                return loop && clip.length > 0f ? t % clip.length : t;
            }
            set
            {
                m_time = value;
                m_startedAt = Time.s_time;
            }
        }

        public bool isPlaying
        {
            get
            {
                if (m_playing && !loop && Elapsed >= clip.length)
                {
                    m_playing = false;
                    m_time = 0f;
                }
                return m_playing;
            }
        }

        public void Play()
        {
            if (clip == null) return;
            m_playing = true;
            m_startedAt = Time.s_time;
        }

        public void Stop()
        {
            m_playing = false;
            m_time = 0f;
        }

        public void Pause()
        {
            if (!isPlaying) return;
            m_time = time;
            m_playing = false;
        }
    }

    public class Renderer : Component
    {
        Material m_material;

        public int sortingOrder { get; set; }
        public Material material { get { return m_material; } set { m_material = value; } }
    }

    public sealed class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
    }

    // no rendering: playing particles shows nothing
    public sealed class ParticleSystem : Component
    {
        public void Play() { }
        public void Stop() { }
    }

    public sealed class Camera : Behaviour
    {
        // a default Unity camera: perspective, 60 degrees high
        const float fieldOfView = 60f;

        float aspect { get { return (float)Screen.width / Screen.height; } }

        // the first enabled camera whose object is tagged "MainCamera"
        public static Camera main
        {
            get
            {
                foreach (Camera c in FindObjectsOfType<Camera>())
                    if (c.gameObject.tag == "MainCamera") return c;
                return null;
            }
        }

        // x, y in 0..1 across the view, z the distance in front of the camera
        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 p = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float h = p.z * (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2f);
            if (Math.Abs(h) < 1E-06f) return new Vector3(0.5f, 0.5f, p.z);
            return new Vector3(0.5f + p.x / (2f * h * aspect), 0.5f + p.y / (2f * h), p.z);
        }
    }

    public static class Graphics
    {
        // draws the source into the destination: the stand-in has no GPU and keeps no pixels of
        // render textures, so there is nothing to copy
        public static void Blit(Texture source, RenderTexture dest) { }
    }
}
