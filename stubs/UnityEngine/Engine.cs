// Stand-in for the Unity engine's services and plain components: Time, PlayerPrefs (in memory),
// Application (scene requests recorded for the host), Resources, WWW (real HTTP, images decoded by
// StbImageSharp), Debug, Input (values the host sets), Screen, audio, physics with no world (no
// hit), camera, GUI that draws nothing, textures, materials, meshes, lightmaps and the Animator.
// Nothing is rendered or played.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading;

namespace UnityEngine
{
    /// <summary>
    /// Imitates Unity's engine services and components so the game's scripts run without the
    /// engine, with the host driving time, input and scene requests through the static state kept
    /// here.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute { public RequireComponent(Type type) { } }
    [AttributeUsage(AttributeTargets.Class)] public sealed class AddComponentMenu : Attribute { public AddComponentMenu(string menuName) { } }

    public static class Time
    {
        public static float time { get; private set; }
        public static float deltaTime { get; private set; }
        public static float unscaledTime { get; private set; }
        public static float timeScale = 1;
        public static int frameCount { get; private set; }
        /// <summary>
        /// Time moves only when Advance is called, unlike Unity, where the engine advances these
        /// values every frame.
        /// </summary>
        internal static void Advance(float dt)
        {
            unscaledTime += dt;
            deltaTime = dt * timeScale; time += deltaTime;
            frameCount++;
        }
        internal static void Reset() { time = deltaTime = unscaledTime = 0; timeScale = 1; frameCount = 0; }
    }

    public static class PlayerPrefs
    {
        /// <summary>
        /// Values live only in this dictionary for the life of the process, unlike Unity, which
        /// keeps them on the device between runs.
        /// </summary>
        static readonly Dictionary<string, object> values = new Dictionary<string, object>();
        public static int GetInt(string key, int defaultValue = 0) { object v; return values.TryGetValue(key, out v) && v is int ? (int)v : defaultValue; }
        public static string GetString(string key, string defaultValue = "") { object v; return values.TryGetValue(key, out v) && v is string ? (string)v : defaultValue; }
        public static void SetInt(string key, int value) { values[key] = value; }
        public static void SetString(string key, string value) { values[key] = value; }
        public static bool HasKey(string key) { return values.ContainsKey(key); }
        public static void DeleteAll() { values.Clear(); }
    }


    public static class Application
    {
        public static int loadedLevel { get; internal set; }
        public static string loadedLevelName { get; internal set; }
        public static string persistentDataPath { get; internal set; }
        /// <summary>
        /// No scene is loaded here, unlike Unity: the name goes to Host.Request and loadedLevel
        /// stays as it was.
        /// </summary>
        public static void LoadLevel(string name) { Host.Request(name); }
        public static void LoadLevel(int index) { Host.Request(SceneName(index)); }
        public static AsyncOperation LoadLevelAsync(string name) { return Host.LastAsyncOperation = new AsyncOperation(name); }
        public static void Quit() { Host.QuitRequested = true; }
        public static void OpenURL(string url) { Host.OpenedUrl = url; }
        static string SceneName(int index)
        {
            return index == loadedLevel && loadedLevelName != null ? loadedLevelName : index.ToString();
        }
    }

    /// <summary>An asynchronous scene load: done at once, the scene asked for once activation is allowed.</summary>
    public class AsyncOperation : YieldInstruction
    {
        readonly string scene;
        bool allow = true;
        internal AsyncOperation(string scene) { this.scene = scene; }
        public string sceneName { get { return scene; } }
        public bool allowSceneActivation
        {
            get { return allow; }
            set { allow = value; if (value) Host.Request(scene); }
        }
        /// <summary>
        /// True as soon as activation is allowed, unlike Unity, where isDone stays false while the
        /// load runs and while activation is held back.
        /// </summary>
        public bool isDone { get { return allow; } }
    }

    public class TextAsset : Object
    {
        public byte[] bytes { get; internal set; }
        public string text { get { return System.Text.Encoding.UTF8.GetString(bytes); } }
    }

    /// <summary>Loads the files of the game's Resources folder, copied beside the assembly.</summary>
    public static class Resources
    {
        /// <summary>
        /// Unlike Unity, which takes the path without an extension and returns an asset of its own
        /// type, this tries the exact file first, then the name with any extension, and always
        /// returns a TextAsset.
        /// </summary>
        public static Object Load(string path)
        {
            string dir = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Resources");
            string file = Path.Combine(dir, path);
            if (!File.Exists(file))
                file = Directory.Exists(Path.GetDirectoryName(file)) ? Directory.GetFiles(Path.GetDirectoryName(file), Path.GetFileName(path) + ".*").FirstOrDefault() : null;
            if (file == null) return null;
            return new TextAsset { name = Path.GetFileNameWithoutExtension(file), bytes = File.ReadAllBytes(file) };
        }
    }

    /// <summary>A real HTTP download on a background thread, polled by the game.</summary>
    public class WWW : IDisposable
    {
        readonly string address;
        volatile bool finished;
        long received, total = -1;
        byte[] data;
        string failure;

        public WWW(string url)
        {
            address = url;
            new Thread(Download) { IsBackground = true }.Start();
        }
        void Download()
        {
            try
            {
                WebRequest request = WebRequest.Create(address);
                using (WebResponse response = request.GetResponse())
                using (Stream stream = response.GetResponseStream())
                using (MemoryStream memory = new MemoryStream())
                {
                    total = response.ContentLength;
                    byte[] buffer = new byte[8192];
                    int n;
                    while ((n = stream.Read(buffer, 0, buffer.Length)) > 0) { memory.Write(buffer, 0, n); Interlocked.Add(ref received, n); }
                    data = memory.ToArray();
                }
            }
            catch (Exception e) { failure = e.Message; }
            finished = true;
        }
        public bool isDone { get { return finished; } }
        public float progress { get { return finished ? 1 : total > 0 ? (float)Interlocked.Read(ref received) / total : 0; } }
        public string error { get { return finished ? failure : null; } }
        public byte[] bytes { get { return finished ? data ?? new byte[0] : new byte[0]; } }
        public string text { get { return System.Text.Encoding.UTF8.GetString(bytes); } }
        /// <summary>The downloaded PNG or JPG as a texture (rows bottom-up, as Unity keeps them); null when it is no image.</summary>
        public Texture2D texture
        {
            get
            {
                StbImageSharp.ImageResult image;
                try { image = StbImageSharp.ImageResult.FromMemory(bytes, StbImageSharp.ColorComponents.RedGreenBlueAlpha); }
                catch (Exception) { return null; }
                Color[] pixels = new Color[image.Width * image.Height];
                for (int i = 0; i < pixels.Length; i++)
                {
                    int at = ((image.Height - 1 - i / image.Width) * image.Width + i % image.Width) * 4;
                    pixels[i] = new Color(image.Data[at] / 255f, image.Data[at + 1] / 255f, image.Data[at + 2] / 255f, image.Data[at + 3] / 255f);
                }
                Texture2D result = new Texture2D(image.Width, image.Height);
                result.SetPixels(pixels);
                return result;
            }
        }
        /// <summary>
        /// Does nothing here; in Unity, disposing a WWW stops a download still running.
        /// </summary>
        public void Dispose() { }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
        public static void LogError(object message) { Console.Error.WriteLine("Error: " + message); }
    }

    /// <summary>The player's input: the host sets the values that the scripts read.</summary>
    public static class Input
    {
        public static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        public static readonly HashSet<string> buttonsDown = new HashSet<string>();
        public static Vector3 acceleration;
        public static bool multiTouchEnabled;
        /// <summary>
        /// An axis never set reads as 0 here, whereas Unity throws for an axis that is not set up.
        /// </summary>
        public static float GetAxisRaw(string name) { float v; return axes.TryGetValue(name, out v) ? v : 0; }
        /// <summary>
        /// A button counts as down for as long as it is in the set, not only in the frame it was
        /// pressed as in Unity.
        /// </summary>
        public static bool GetButtonDown(string name) { return buttonsDown.Contains(name); }
        internal static void Reset() { axes.Clear(); buttonsDown.Clear(); acceleration = Vector3.zero; multiTouchEnabled = false; }
    }

    public static class SleepTimeout { public const int NeverSleep = -1, SystemSetting = -2; }

    public static class Screen
    {
        public static int width = 1280, height = 720;
        public static int sleepTimeout = SleepTimeout.SystemSetting;
    }

    public static class SystemInfo { public static string deviceModel { get { return "Stand-in host"; } } }

    public static class AudioListener
    {
        public static bool pause;
        public static float volume = 1;
    }


    public class AudioSource : Behaviour
    {
        /// <summary>How many times Play was called: the stand-in plays no sound.</summary>
        public int playCount;
        public void Play() { playCount++; }
    }

    public class Collider : Component
    {
        public bool enabled = true;
    }
    public class BoxCollider : Collider { }

    public class Rigidbody : Component
    {
        public Vector3 velocity, angularVelocity;
    }

    /// <summary>No physics world: nothing is ever hit.</summary>
    public static class Physics
    {
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float maxDistance) { hit = new RaycastHit(); return false; }
        public static bool SphereCast(Ray ray, float radius, out RaycastHit hit, float maxDistance = Mathf.Infinity) { hit = new RaycastHit(); return false; }
    }

    public class Camera : Behaviour
    {
        /// <summary>The first active enabled camera tagged "MainCamera".</summary>
        public static Camera main { get { return FindObjectsOfType<Camera>().FirstOrDefault(c => c.enabled && c.CompareTag("MainCamera")); } }
    }


    /// <summary>Immediate-mode GUI: the colour and depth are kept, drawing does nothing.</summary>
    public static class GUI
    {
        public static Color color = Color.white;
        public static int depth;
        public static void DrawTexture(Rect position, Texture image) { }
        public static void Label(Rect position, string text) { }
    }

    public enum TextureFormat { Alpha8, RGB24 = 3, RGBA32 = 4, ARGB32 = 5 }

    public class Texture : Object
    {
        public virtual int width { get; set; }
        public virtual int height { get; set; }
    }

    /// <summary>A texture whose pixels are kept in memory.</summary>
    public class Texture2D : Texture
    {
        Color[] pixels;
        public TextureFormat format { get; private set; }
        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, false) { }
        public Texture2D(int width, int height, TextureFormat format, bool mipmap)
        {
            this.width = width; this.height = height; this.format = format;
            pixels = new Color[width * height];
        }
        public Color[] GetPixels() { return (Color[])pixels.Clone(); }
        public void SetPixels(Color[] colors)
        {
            if (colors.Length != width * height) throw new ArgumentException("SetPixels: wrong number of pixels");
            pixels = (Color[])colors.Clone();
        }
        public Color[] GetPixels(int miplevel) { return GetPixels(); }
        public void SetPixels(Color[] colors, int miplevel) { SetPixels(colors); }
        /// <summary>
        /// Coordinates outside the texture are always clamped, whereas Unity clamps or repeats them
        /// by the texture's wrap mode.
        /// </summary>
        public Color GetPixel(int x, int y) { return pixels[Mathf.Clamp(y, 0, height - 1) * width + Mathf.Clamp(x, 0, width - 1)]; }
        /// <summary>The colour at normalized coordinates, mixed from the four nearest pixels.</summary>
        public Color GetPixelBilinear(float u, float v)
        {
            float x = u * width - 0.5f, y = v * height - 0.5f;
            int x0 = Mathf.FloorToInt(x), y0 = Mathf.FloorToInt(y);
            float fx = x - x0, fy = y - y0;
            return Color.Lerp(Color.Lerp(GetPixel(x0, y0), GetPixel(x0 + 1, y0), fx), Color.Lerp(GetPixel(x0, y0 + 1), GetPixel(x0 + 1, y0 + 1), fx), fy);
        }
        public void SetPixel(int x, int y, Color color) { pixels[y * width + x] = color; }
        public void Apply() { }
    }

    public class Sprite : Object
    {
        public Texture2D texture;
        public Rect rect;
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            return new Sprite { texture = texture, rect = rect, name = texture != null ? texture.name : "" };
        }
    }

    public class Shader : Object { }

    public class Material : Object
    {
        readonly Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();
        public Texture mainTexture;
        public Color color = Color.white;
        public Shader shader;
        public Material(Shader shader) { this.shader = shader; }
        /// <summary>
        /// Copies only the main texture, colour, shader and name, so SetColor values and texture
        /// offsets start empty, unlike Unity's copy, which takes every property.
        /// </summary>
        public Material(Material source) { mainTexture = source.mainTexture; color = source.color; shader = source.shader; name = source.name; }
        readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
        public void SetColor(string propertyName, Color value) { colors[propertyName] = value; if (propertyName == "_Color") color = value; }
        public Vector2 mainTextureOffset { get { return GetTextureOffset("_MainTex"); } set { SetTextureOffset("_MainTex", value); } }
        public void SetTextureOffset(string propertyName, Vector2 offset) { offsets[propertyName] = offset; }
        public Vector2 GetTextureOffset(string propertyName) { Vector2 v; return offsets.TryGetValue(propertyName, out v) ? v : Vector2.zero; }
    }

    public class Renderer : Component
    {
        Material instance;
        public bool enabled = true;
        public Material sharedMaterial;
        /// <summary>As in Unity, the first read makes the renderer its own copy of the shared material.</summary>
        public Material material
        {
            get
            {
                if (instance == null) instance = sharedMaterial == null ? new Material((Shader)null) : new Material(sharedMaterial);
                return instance;
            }
            set { instance = value; sharedMaterial = value; }
        }
    }
    public class MeshRenderer : Renderer { }

    public class Mesh : Object
    {
        public Vector3[] vertices = new Vector3[0];
        public int[] triangles = new int[0];
        public Vector2[] uv = new Vector2[0];
        public int vertexCount { get { return vertices.Length; } }
        /// <summary>Joins the meshes into this one, each moved by its matrix.</summary>
        public void CombineMeshes(CombineInstance[] combine)
        {
            List<Vector3> v = new List<Vector3>(); List<int> t = new List<int>(); List<Vector2> u = new List<Vector2>();
            foreach (CombineInstance c in combine)
            {
                if (c.mesh == null) continue;
                int start = v.Count;
                v.AddRange(c.mesh.vertices.Select(p => c.transform.MultiplyPoint3x4(p)));
                t.AddRange(c.mesh.triangles.Select(i => i + start));
                u.AddRange(c.mesh.uv.Length == c.mesh.vertices.Length ? c.mesh.uv : new Vector2[c.mesh.vertices.Length]);
            }
            vertices = v.ToArray(); triangles = t.ToArray(); uv = u.ToArray();
        }
    }

    public struct CombineInstance
    {
        public Mesh mesh;
        public Matrix4x4 transform;
    }

    public class MeshFilter : Component
    {
        public Mesh sharedMesh;
        /// <summary>
        /// Returns the shared mesh itself, unlike Unity, whose mesh getter first gives the filter
        /// its own copy.
        /// </summary>
        public Mesh mesh { get { return sharedMesh; } set { sharedMesh = value; } }
    }

    public class LightmapData
    {
        public Texture2D lightmapFar, lightmapNear;
    }

    public static class LightmapSettings { public static LightmapData[] lightmaps = new LightmapData[0]; }

    public struct AnimatorStateInfo
    {
        internal string state;
        public bool IsName(string name) { return state == name; }
    }

    /// <summary>Plays no animation: a trigger moves to the state that Host.AnimatorTriggers names for it.</summary>
    public class Animator : Behaviour
    {
        string state = "";
        public readonly HashSet<string> triggers = new HashSet<string>();
        public void SetTrigger(string name)
        {
            string next;
            if (Host.AnimatorTriggers.TryGetValue(name, out next)) { state = next; triggers.Remove(name); }
            else triggers.Add(name);
        }
        public void ResetTrigger(string name) { triggers.Remove(name); }
        public void Play(string stateName) { state = stateName; }
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) { return new AnimatorStateInfo { state = state }; }
    }
}

namespace UnityEngine.Rendering { public enum ShadowCastingMode { Off, On, TwoSided, ShadowsOnly } }
namespace UnityEngine.SceneManagement { public static class SceneManager { } }
