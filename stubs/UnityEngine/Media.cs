// Stand-in for the Unity engine (UnityEngine): cameras, silent audio, animation clocks, textures
// with a real PNG encoder, and the immediate-mode GUI and gizmos (which draw nothing: there is no
// renderer).
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float fieldOfView = 60f;
        public bool orthographic;

        float TanHalf { get { return (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2f); } }
        float Aspect { get { return (float)Screen.width / Screen.height; } }

        /// <summary>Orthographic: screen pixels map one to one onto world units around the camera. Perspective: the point z units ahead.</summary>
        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            // This branch ignores the camera's rotation and has no orthographic size: one screen
            // pixel is one world unit. Unity scales by orthographicSize and applies the rotation.
            if (orthographic)
                return transform.position + new Vector3(p.x - Screen.width / 2f, p.y - Screen.height / 2f, p.z);
            Vector3 local = new Vector3((p.x / Screen.width * 2f - 1f) * TanHalf * Aspect, (p.y / Screen.height * 2f - 1f) * TanHalf, 1f) * p.z;
            return transform.position + transform.rotation * local;
        }

        public Vector3 WorldToScreenPoint(Vector3 w)
        {
            if (orthographic)
            {
                Vector3 d = w - transform.position;
                return new Vector3(d.x + Screen.width / 2f, d.y + Screen.height / 2f, d.z);
            }
            Vector3 local = Quaternion.Inverse(transform.rotation) * (w - transform.position);
            if (Math.Abs(local.z) < 1e-6f)
                local.z = 1e-6f;
            return new Vector3((local.x / local.z / (TanHalf * Aspect) + 1f) / 2f * Screen.width,
                               (local.y / local.z / TanHalf + 1f) / 2f * Screen.height, local.z);
        }
    }

    public class AudioClip : Object
    {
        public AudioClip(string name) { this.name = name; }
    }

    /// <summary>Silent: keeps its settings and whether it plays.</summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public float pitch = 1f;
        public bool loop;

        public bool isPlaying { get; private set; }

        public void PlayOneShot(AudioClip clip, float volumeScale = 1f) { }

        public void Play() { isPlaying = true; }

        public void Stop() { isPlaying = false; }

        public void Pause() { isPlaying = false; }
    }

    public enum WrapMode { Default = 0, Once = 1, Clamp = 1, Loop = 2, PingPong = 4, ClampForever = 8 }

    public class AnimationClip : Object
    {
        public float length;

        public AnimationClip(string name, float length)
        {
            this.name = name;
            this.length = length;
        }
    }

    public class AnimationState
    {
        internal AnimationClip clip;

        public string name;
        public float time;
        public float speed = 1f;
        public WrapMode wrapMode;
        public bool enabled;

        public float length { get { return clip.length; } }

        public float normalizedTime
        {
            get { return time / length; }
            set { time = value * length; }
        }

        /// <summary>Clip lengths per second.</summary>
        public float normalizedSpeed
        {
            get { return speed / length; }
            set { speed = value * length; }
        }
    }

    /// <summary>No poses: each clip is a clock. The playing clip's time advances each frame; a clip that starts again starts from 0.</summary>
    public class Animation : Behaviour
    {
        public AnimationClip[] clips;
        Dictionary<string, AnimationState> states;
        AnimationState current;

        Dictionary<string, AnimationState> States
        {
            get
            {
                if (states == null)
                {
                    states = new Dictionary<string, AnimationState>();
                    foreach (AnimationClip c in clips ?? new AnimationClip[0])
                        states[c.name] = new AnimationState { clip = c, name = c.name };
                }
                return states;
            }
        }

        public AnimationState this[string name]
        {
            get
            {
                AnimationState s;
                return name != null && States.TryGetValue(name, out s) ? s : null;
            }
        }

        public bool IsPlaying(string name) { return current != null && current.name == name; }

        public bool Play(string name) { return Begin(name); }

        public void CrossFade(string name) { Begin(name); }

        public void Stop()
        {
            if (current != null)
                current.enabled = false;
            current = null;
        }

        bool Begin(string name)
        {
            AnimationState s = this[name];
            if (s == null)
            {
                Debug.LogWarning("The animation state " + name + " could not be played because it couldn't be found!");
                return false;
            }
            if (s != current)
            {
                Stop();
                s.time = 0f;
                s.enabled = true;
                current = s;
            }
            return true;
        }

        /// <summary>
        /// wrapMode is never read here, so time keeps growing past length and the clip stays
        /// current until Stop or another clip begins. Unity instead loops, ping-pongs, clamps or
        /// stops the clip according to its wrap mode.
        /// </summary>
        void Update()
        {
            if (current != null)
                current.time += Time.deltaTime * current.speed;
        }
    }

    public enum TextureFormat { Alpha8 = 1, RGB24 = 3, RGBA32 = 4, ARGB32 = 5 }

    public class Texture : Object
    {
        public virtual int width { get; protected set; }
        public virtual int height { get; protected set; }
    }

    public class Texture2D : Texture
    {
        Color[] pixels;

        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }

        /// <summary>
        /// The format and mipmap arguments are ignored: every texture stores one Color per pixel.
        /// </summary>
        public Texture2D(int width, int height, TextureFormat format, bool mipmap)
        {
            this.width = width;
            this.height = height;
            pixels = new Color[width * height];
        }

        /// <summary>Reads from the screen, which is blank: opaque black.</summary>
        public void ReadPixels(Rect source, int destX, int destY)
        {
            for (int y = 0; y < (int)source.height; y++)
                for (int x = 0; x < (int)source.width; x++)
                    if (destX + x < width && destY + y < height)
                        pixels[(destY + y) * width + destX + x] = Color.black;
        }

        public void Apply() { }

        public Color[] GetPixels() { return (Color[])pixels.Clone(); }

        /// <summary>
        /// A shorter or longer array is copied only as far as both lengths allow, with no error.
        /// Unity rejects an array that is too small for the texture.
        /// </summary>
        public void SetPixels(Color[] colors) { Array.Copy(colors, pixels, Math.Min(colors.Length, pixels.Length)); }

        public bool Resize(int width, int height)
        {
            this.width = width;
            this.height = height;
            pixels = new Color[width * height];
            return true;
        }

        /// <summary>A PNG of the pixels (8-bit RGBA, rows top first).</summary>
        public byte[] EncodeToPNG()
        {
            MemoryStream raw = new MemoryStream();
            using (ZLibStream z = new ZLibStream(raw, CompressionLevel.Optimal, true))
            {
                for (int y = height - 1; y >= 0; y--)
                {
                    z.WriteByte(0);
                    for (int x = 0; x < width; x++)
                    {
                        Color c = pixels[y * width + x];
                        z.WriteByte(Byte(c.r));
                        z.WriteByte(Byte(c.g));
                        z.WriteByte(Byte(c.b));
                        z.WriteByte(Byte(c.a));
                    }
                }
            }
            MemoryStream png = new MemoryStream();
            png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
            byte[] header = new byte[13];
            BigEndian(header, 0, (uint)width);
            BigEndian(header, 4, (uint)height);
            header[8] = 8;
            header[9] = 6;
            Chunk(png, "IHDR", header);
            Chunk(png, "IDAT", raw.ToArray());
            Chunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }

        static byte Byte(float f) { return (byte)Mathf.Clamp(Mathf.RoundToInt(f * 255f), 0, 255); }

        static void BigEndian(byte[] b, int at, uint v)
        {
            b[at] = (byte)(v >> 24);
            b[at + 1] = (byte)(v >> 16);
            b[at + 2] = (byte)(v >> 8);
            b[at + 3] = (byte)v;
        }

        static void Chunk(Stream s, string type, byte[] data)
        {
            byte[] b = new byte[12 + data.Length];
            BigEndian(b, 0, (uint)data.Length);
            for (int i = 0; i < 4; i++)
                b[4 + i] = (byte)type[i];
            Array.Copy(data, 0, b, 8, data.Length);
            uint crc = 0xFFFFFFFF;
            for (int i = 4; i < 8 + data.Length; i++)
            {
                crc ^= b[i];
                for (int k = 0; k < 8; k++)
                    crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
            }
            BigEndian(b, 8 + data.Length, ~crc);
            s.Write(b, 0, b.Length);
        }
    }

    public static class GUI
    {
        public static int depth;
        public static Color color = Color.white;

        public static void Label(Rect position, string text) { }

        public static void DrawTexture(Rect position, Texture image) { }
    }

    public static class Gizmos
    {
        public static Color color = Color.white;

        public static void DrawSphere(Vector3 center, float radius) { }

        public static void DrawWireSphere(Vector3 center, float radius) { }
    }
}
