// Stand-in for the Unity engine: value types, assets, components without behaviour of their own,
// and the static services (Debug, Random, Screen, Input, Application, Resources, ScreenCapture).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Security.Cryptography;
using System.Text;

namespace UnityEngine
{
    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a = 1f) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public static Color green { get { return new Color(0f, 1f, 0f); } }
        public static Color red { get { return new Color(1f, 0f, 0f); } }
        public static Color white { get { return new Color(1f, 1f, 1f); } }
        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture, "RGBA({0:F3}, {1:F3}, {2:F3}, {3:F3})", r, g, b, a);
        }
    }

    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public static Vector2 zero { get { return new Vector2(0f, 0f); } }
        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture, "({0:F1}, {1:F1})", x, y);
        }
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
        public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture, "({0:F1}, {1:F1}, {2:F1})", x, y, z);
        }
    }

    public struct Quaternion
    {
        public float x, y, z, w;
        public static Quaternion identity { get { return new Quaternion { w = 1f }; } }
    }

    public static class Random
    {
        static System.Random random = new System.Random();

        /// <summary>The upper bound is excluded.</summary>
        public static int Range(int min, int max)
        {
            return random.Next(min, max);
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed at 1920 by 1080 and writable here; in Unity these are read-only properties that
        /// follow the real screen.
        /// </summary>
        public static int width = 1920;
        public static int height = 1080;
        public static int sleepTimeout;
    }

    public static class SystemInfo
    {
        public static string deviceUniqueIdentifier
        {
            get { return Convert.ToHexString(SHA1.HashData(Encoding.UTF8.GetBytes(Environment.MachineName + Environment.UserName))); }
        }
    }

    /// <summary>
    /// Only the letters, numbered from 0; in Unity's KeyCode, A is 97 and many more keys exist.
    /// </summary>
    public enum KeyCode { A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z }

    public static class Input
    {
        internal static HashSet<KeyCode> keysUp = new HashSet<KeyCode>();
        public static Vector3 mousePosition;

        /// <summary>Host: the key is released during the next frame.</summary>
        public static void SetKeyUp(KeyCode key)
        {
            keysUp.Add(key);
        }

        public static bool GetKeyUp(KeyCode key)
        {
            return keysUp.Contains(key);
        }
    }

    public enum ApplicationSandboxType { Unknown, NotSandboxed, Sandboxed, SandboxBroken }

    public static class Application
    {
        /// <summary>From the setting PERSISTENT_DATA_PATH, else a folder under the user's home.</summary>
        public static string persistentDataPath
        {
            get
            {
                string path = Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH");
                if (string.IsNullOrEmpty(path))
                {
                    path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".slotmaker");
                }
                Directory.CreateDirectory(path);
                return path;
            }
        }

        /// <summary>
        /// Always NotSandboxed here, whatever the platform, unlike Unity.
        /// </summary>
        public static ApplicationSandboxType sandboxType { get { return ApplicationSandboxType.NotSandboxed; } }

        public static string loadedLevelName { get { return SceneManagement.SceneManager.GetActiveScene().name; } }

        /// <summary>There is no browser: the address is printed.</summary>
        public static void OpenURL(string url)
        {
            Debug.Log("OpenURL : " + url);
        }
    }

    public class Texture : Object { }

    public class Texture2D : Texture
    {
        /// <summary>
        /// Width and height are dropped; unlike Unity's Texture2D, this one keeps no size or
        /// pixels.
        /// </summary>
        public Texture2D(int width, int height) { }
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }

        public static Sprite Create(Texture2D texture)
        {
            return new Sprite { texture = texture, name = texture.name };
        }
    }

    public class AudioClip : Object { }

    public class Material : Object
    {
        public Color color = Color.white;
    }

    public class Collider : Component { }

    public class MeshRenderer : Component
    {
        public Material sharedMaterial;
    }

    public class Animator : Behaviour
    {
        public float speed = 1f;
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public float volume = 1f;
        public float pitch = 1f;

        /// <summary>There is no sound: the clip that would sound is printed.</summary>
        public void Play()
        {
            Debug.Log("AudioSource.Play : " + (clip == null ? "none" : clip.name));
        }
    }

    public static class Resources
    {
        static Dictionary<string, Object> assets = new Dictionary<string, Object>();

        /// <summary>Host: an asset that Load finds under that name.</summary>
        public static void Register(string path, Object asset)
        {
            assets[path] = asset;
        }

        public static Object Load(string path)
        {
            return Load(path, typeof(Object));
        }

        public static T Load<T>(string path) where T : Object
        {
            return Load(path, typeof(T)) as T;
        }

        /// <summary>The game's art is not here: a Sprite or Texture2D missing is a blank placeholder of that name.</summary>
        public static Object Load(string path, Type type)
        {
            if (string.IsNullOrEmpty(path))
            {
                return null;
            }
            if (assets.TryGetValue(path, out Object asset) && type.IsInstanceOfType(asset))
            {
                return asset;
            }
            // A path with no asset gives a placeholder texture here, cached under the path plus
            // ".texture", where Unity gives null.
            if (!assets.TryGetValue(path + ".texture", out Object texture))
            {
                texture = new Texture2D(2, 2) { name = path };
                assets[path + ".texture"] = texture;
            }
            if (type == typeof(Sprite))
            {
                Sprite sprite = Sprite.Create((Texture2D)texture);
                assets[path] = sprite;
                return sprite;
            }
            return type.IsAssignableFrom(typeof(Texture2D)) ? texture : null;
        }
    }

    public static class ScreenCapture
    {
        /// <summary>There is no renderer: writes a blank PNG of the screen's size into persistentDataPath.</summary>
        public static void CaptureScreenshot(string filename)
        {
            byte[] row = new byte[Screen.width * 3 + 1];
            MemoryStream raw = new MemoryStream();
            using (ZLibStream z = new ZLibStream(raw, CompressionLevel.Fastest, true))
            {
                for (int y = 0; y < Screen.height; y++)
                {
                    z.Write(row, 0, row.Length);
                }
            }
            MemoryStream png = new MemoryStream();
            png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });
            byte[] header = new byte[13];
            BitConverter.GetBytes(System.Buffers.Binary.BinaryPrimitives.ReverseEndianness(Screen.width)).CopyTo(header, 0);
            BitConverter.GetBytes(System.Buffers.Binary.BinaryPrimitives.ReverseEndianness(Screen.height)).CopyTo(header, 4);
            header[8] = 8;
            header[9] = 2;
            WriteChunk(png, "IHDR", header);
            WriteChunk(png, "IDAT", raw.ToArray());
            WriteChunk(png, "IEND", new byte[0]);
            File.WriteAllBytes(Path.Combine(Application.persistentDataPath, filename), png.ToArray());
            Debug.Log("CaptureScreenshot : " + filename);
        }

        static void WriteChunk(Stream s, string type, byte[] data)
        {
            byte[] body = new byte[data.Length + 4];
            Encoding.ASCII.GetBytes(type).CopyTo(body, 0);
            data.CopyTo(body, 4);
            uint crc = 0xFFFFFFFF;
            foreach (byte b in body)
            {
                crc ^= b;
                for (int k = 0; k < 8; k++)
                {
                    crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
                }
            }
            s.Write(BitConverter.GetBytes(System.Buffers.Binary.BinaryPrimitives.ReverseEndianness(data.Length)));
            s.Write(body);
            s.Write(BitConverter.GetBytes(System.Buffers.Binary.BinaryPrimitives.ReverseEndianness(~crc)));
        }
    }
}
