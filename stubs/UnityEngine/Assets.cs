// Stand-in for the Unity engine's assets and their players: renderers, materials, textures, text, fonts, audio, animation, particles.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public class Renderer : Component
    {
        public bool enabled { get; set; } = true;
        public Material sharedMaterial;
        [NonSerialized] Material own;

        public Material material
        {
            get
            {
                if (own == null)
                {
                    own = sharedMaterial != null ? new Material(sharedMaterial) : new Material();
                    sharedMaterial = own;
                }
                return own;
            }
            set
            {
                own = value;
                sharedMaterial = value;
            }
        }

        public Bounds bounds
        {
            // The box sits at the position and is sized by lossyScale, ignoring mesh and rotation,
            // unlike Unity's world bounds of the mesh.
            get { return new Bounds(transform.position, transform.lossyScale); }
        }
    }

    public class MeshRenderer : Renderer
    {
    }

    public class Material : Object
    {
        readonly Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();
        public Texture mainTexture;
        public Color color = Color.white;

        public Material()
        {
        }

        public Material(Material source)
        {
            name = source.name;
            mainTexture = source.mainTexture;
            color = source.color;
            foreach (KeyValuePair<string, Vector2> pair in source.offsets)
                offsets[pair.Key] = pair.Value;
        }

        public void SetTextureOffset(string propertyName, Vector2 offset)
        {
            offsets[propertyName] = offset;
        }

        public Vector2 GetTextureOffset(string propertyName)
        {
            Vector2 offset;
            return offsets.TryGetValue(propertyName, out offset) ? offset : Vector2.zero;
        }
    }

    public enum TextureFormat
    {
        RGBA32 = 4,
        ARGB32 = 5
    }

    public class Texture : Object
    {
        public int width
        {
            get; set;
        }

        public int height
        {
            get; set;
        }
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true)
        {
        }

        /// <summary>
        /// format and mipmap are ignored here.
        /// </summary>
        public Texture2D(int width, int height, TextureFormat format, bool mipmap)
        {
            this.width = width;
            this.height = height;
        }

        public bool LoadImage(byte[] data)
        {
            // Unlike Unity, no pixels are decoded: once the fixed leading bytes and the IHDR tag
            // match, width and height come from the big-endian ints at offsets 16 and 20.
            byte[] signature = { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A };
            if (data == null || data.Length < 24)
                return false;
            for (int i = 0; i < signature.Length; i++)
                if (data[i] != signature[i])
                    return false;
            if (Encoding.ASCII.GetString(data, 12, 4) != "IHDR")
                return false;
            width = BigEndian(data, 16);
            height = BigEndian(data, 20);
            return true;
        }

        static int BigEndian(byte[] data, int at)
        {
            return (data[at] << 24) | (data[at + 1] << 16) | (data[at + 2] << 8) | data[at + 3];
        }
    }

    public class TextAsset : Object
    {
        readonly byte[] content;

        public TextAsset(byte[] bytes)
        {
            content = bytes;
        }

        public string text
        {
            get { return new StreamReader(new MemoryStream(content), Encoding.UTF8, true).ReadToEnd(); }
        }
    }

    public class Font : Object
    {
    }

    public class TextMesh : Component
    {
        public string text = string.Empty;
        public Font font;
        public Color color = Color.white;
    }

    public class AudioClip : Object
    {
        public float length
        {
            get; set;
        }

        public static AudioClip Create(string name, float length)
        {
            return new AudioClip { name = name, length = length };
        }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public bool loop;
        [NonSerialized] bool playing;
        [NonSerialized] float startTime;

        public void Play()
        {
            playing = clip != null;
            startTime = Time.time;
        }

        public void Stop()
        {
            playing = false;
        }

        public bool isPlaying
        {
            // No sound is made; playing ends once clip.length has passed since Play unless loop is
            // set, e.g. a 2 s clip started at 10 s stops at 12 s.
            get { return playing && clip != null && (loop || Time.time - startTime < clip.length); }
        }
    }

    public class AnimationClip : Object
    {
        public float length
        {
            get; set;
        }
    }

    public class Animation : Behaviour
    {
        List<string> clipNames = new List<string>();
        List<AnimationClip> clips = new List<AnimationClip>();
        [NonSerialized] AnimationClip current;
        [NonSerialized] float startTime;

        public void AddClip(AnimationClip clip, string newName)
        {
            int i = clipNames.IndexOf(newName);
            if (i >= 0)
            {
                clips[i] = clip;
                return;
            }
            clipNames.Add(newName);
            clips.Add(clip);
        }

        public bool Play(string animation)
        {
            int i = clipNames.IndexOf(animation);
            return Start(i >= 0 ? clips[i] : null);
        }

        bool Start(AnimationClip c)
        {
            if (c == null)
                return false;
            current = c;
            startTime = Time.time;
            return true;
        }

        public bool isPlaying
        {
            get { return current != null && Time.time - startTime < current.length; }
        }
    }

    public class ParticleSystem : Component
    {
        public float startSpeed = 5f;
        public float startLifetime = 1f;
        public float duration = 1f;
        public bool loop;
        public bool playOnAwake = true;
        [NonSerialized] bool everPlayed;
        [NonSerialized] bool playing;
        [NonSerialized] float startTime;

        public void Play()
        {
            everPlayed = true;
            playing = true;
            startTime = Time.time;
        }

        public bool isPlaying
        {
            get
            {
                // Unity starts playOnAwake systems at Awake, but here playOnAwake takes effect on
                // the first isPlaying read, so the timer starts then.
                if (!everPlayed && playOnAwake)
                    Play();
                return playing && (loop || Time.time - startTime < duration + startLifetime);
            }
        }
    }
}
