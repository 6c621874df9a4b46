// Stand-in for the rest of UnityEngine that the scripts call: lights, renderers, materials,
// textures (real PNG files, no renderer), WWW for file:// only, Time, Screen, Application,
// JsonUtility (on System.Text.Json), Debug.Log to standard output, and the attributes.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Text.Json;

namespace UnityEngine
{
    public class Light : Behaviour
    {
        public int cullingMask = -1;
    }

    public struct LayerMask
    {
        public int value;
        public static implicit operator int(LayerMask m) { return m.value; }
        public static implicit operator LayerMask(int v) { return new LayerMask { value = v }; }
    }

    public class Material : Object
    {
        readonly Dictionary<string, Color> m_colors = new Dictionary<string, Color>();
        public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
        public void SetColor(string name, Color value) { m_colors[name] = value; }
        public Color GetColor(string name) { Color c; return m_colors.TryGetValue(name, out c) ? c : Color.white; }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material sharedMaterial;
    }

    public class MeshRenderer : Renderer
    {
    }

    public class Texture : Object
    {
        internal int m_width, m_height;
        public int width { get { return m_width; } }
        public int height { get { return m_height; } }
    }

    /// <summary>A blank image of its size; EncodeToPNG writes a real PNG of it, LoadImage reads a PNG's size.</summary>
    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) { m_width = width; m_height = height; }

        public byte[] EncodeToPNG()
        {
            var raw = new MemoryStream();
            using (var z = new ZLibStream(raw, CompressionLevel.Fastest, true))
            {
                var row = new byte[1 + m_width * 4];
                for (int y = 0; y < m_height; y++) z.Write(row, 0, row.Length);
            }
            var png = new MemoryStream();
            png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
            var ihdr = new byte[13];
            BigEndian(ihdr, 0, m_width); BigEndian(ihdr, 4, m_height);
            ihdr[8] = 8; ihdr[9] = 6;
            Chunk(png, "IHDR", ihdr);
            Chunk(png, "IDAT", raw.ToArray());
            Chunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }

        /// <summary>
        /// Only the PNG signature and the IHDR size are read, and nothing is decoded. A JPG, which
        /// Unity's LoadImage also accepts, gives false here and leaves the size unchanged.
        /// </summary>
        public bool LoadImage(byte[] data)
        {
            if (data == null || data.Length < 24 || data[1] != 'P' || data[2] != 'N' || data[3] != 'G') return false;
            m_width = data[16] << 24 | data[17] << 16 | data[18] << 8 | data[19];
            m_height = data[20] << 24 | data[21] << 16 | data[22] << 8 | data[23];
            return true;
        }

        static void BigEndian(byte[] b, int at, int v) { b[at] = (byte)(v >> 24); b[at + 1] = (byte)(v >> 16); b[at + 2] = (byte)(v >> 8); b[at + 3] = (byte)v; }

        static void Chunk(Stream s, string type, byte[] data)
        {
            var b = new byte[12 + data.Length];
            BigEndian(b, 0, data.Length);
            for (int i = 0; i < 4; i++) b[4 + i] = (byte)type[i];
            Array.Copy(data, 0, b, 8, data.Length);
            uint crc = 0xFFFFFFFF;
            for (int i = 4; i < 8 + data.Length; i++)
            {
                crc ^= b[i];
                for (int k = 0; k < 8; k++) crc = (crc >> 1) ^ (0xEDB88320 & (uint)-(int)(crc & 1));
            }
            BigEndian(b, 8 + data.Length, (int)~crc);
            s.Write(b, 0, b.Length);
        }
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        /// <summary>
        /// The rect and pivot are ignored and the name is always "sprite", whereas Unity's sprite
        /// keeps the rect and pivot.
        /// </summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) { return new Sprite { texture = texture, name = "sprite" }; }
    }

    /// <summary>Reads file:// addresses at once; other schemes give an error.</summary>
    public class WWW
    {
        public readonly byte[] bytes;
        public readonly string error;
        public bool isDone { get { return true; } }

        public WWW(string url)
        {
            try { bytes = File.ReadAllBytes(url.StartsWith("file://") ? url.Substring(7) : url); }
            catch (Exception e) { error = e.Message; bytes = new byte[0]; }
        }

        public Texture2D texture { get { var t = new Texture2D(8, 8); t.LoadImage(bytes); return t; } }
        public void LoadImageIntoTexture(Texture2D tex) { tex.LoadImage(bytes); }
        public void Dispose() { }
    }

    public static class Time
    {
        /// <summary>
        /// Both values move in fixed steps of one thirtieth of a second per frame, unlike Unity,
        /// where they follow the real frame time.
        /// </summary>
        public static float time { get { return (float)Player.s_time; } }
        public static float deltaTime { get { return Player.FrameTime; } }
    }

    public static class Screen
    {
        /// <summary>
        /// This is always 1920 by 1080, whatever the display. Setting sleepTimeout only stores the
        /// value.
        /// </summary>
        public static int width { get { return 1920; } }
        public static int height { get { return 1080; } }
        public static int sleepTimeout { get; set; }
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
    }

    public enum SystemLanguage
    {
        Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English,
        Estonian, Faroese, Finnish, French, German, Greek, Hebrew, Hungarian, Icelandic, Indonesian, Italian,
        Japanese, Korean, Latvian, Lithuanian, Norwegian, Polish, Portuguese, Romanian, Russian, SerboCroatian,
        Slovak, Slovenian, Spanish, Swedish, Thai, Turkish, Ukrainian, Vietnamese, ChineseSimplified,
        ChineseTraditional, Unknown, Hindi
    }

    public static class Application
    {
        /// <summary>The language of the current culture, as the device's settings give it.</summary>
        public static SystemLanguage systemLanguage
        {
            get
            {
                SystemLanguage l;
                // A culture named like "Chinese (Simplified, ...)" gives plain Chinese here, never
                // ChineseSimplified or ChineseTraditional.
                string n = CultureInfo.CurrentCulture.EnglishName.Split(' ')[0];
                return Enum.TryParse(n, out l) ? l : SystemLanguage.Unknown;
            }
        }

        public static void Quit() { Debug.Log("Application.Quit"); Player.QuitRequested = true; }

        /// <summary>No renderer: writes a blank PNG of the screen's size times superSize.</summary>
        public static void CaptureScreenshot(string filename, int superSize)
        {
            File.WriteAllBytes(filename, new Texture2D(Screen.width * superSize, Screen.height * superSize).EncodeToPNG());
        }
    }

    public static class JsonUtility
    {
        static readonly JsonSerializerOptions s_options = new JsonSerializerOptions { IncludeFields = true };
        /// <summary>
        /// System.Text.Json fills public fields and public properties, but leaves private
        /// [SerializeField] fields at their defaults. Unity's JsonUtility fills serialized fields
        /// and ignores properties.
        /// </summary>
        public static T FromJson<T>(string json) { return JsonSerializer.Deserialize<T>(json, s_options); }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }
    public sealed class HideInInspector : Attribute { }

    public sealed class TextAreaAttribute : Attribute
    {
        /// <summary>
        /// The line counts are dropped, whereas Unity's attribute keeps them as minLines and
        /// maxLines.
        /// </summary>
        public TextAreaAttribute(int minLines, int maxLines) { }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public Type m_Type0;
        /// <summary>
        /// This takes a single type; Unity's RequireComponent also has constructors for two and
        /// three.
        /// </summary>
        public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
    }
}
