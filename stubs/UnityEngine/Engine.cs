// Stands in for the rest of UnityEngine the scripts use: Application, Debug, Screen, Input, SystemInfo,
// Camera (a simple fixed projection), Canvas, RectTransformUtility, box Physics, the renderers, Animator,
// and the blank assets (Sprite, Font, Material, AudioClip, TextAsset).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

namespace UnityEngine
{
    public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, LinuxPlayer = 13 }
    public enum ScreenOrientation { Portrait = 1, PortraitUpsideDown = 2, LandscapeLeft = 3, LandscapeRight = 4, AutoRotation = 5 }
    public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }

    public static class Application
    {
        /// <summary>A desktop player.</summary>
        public static RuntimePlatform platform => RuntimePlatform.WindowsPlayer;

        /// <summary>The folder named by WELRINOR_SAVE_DIR, else ./saves; made on demand.</summary>
        public static string persistentDataPath
        {
            get
            {
                var dir = Environment.GetEnvironmentVariable("WELRINOR_SAVE_DIR");
                if (string.IsNullOrEmpty(dir)) dir = Path.Combine(Directory.GetCurrentDirectory(), "saves");
                Directory.CreateDirectory(dir);
                return Path.GetFullPath(dir);
            }
        }

        /// <summary>Set by Quit; the start program and the text front stop their loop on it.</summary>
        public static bool IsQuitting { get; internal set; }
        public static event Action quitting;
        public static void Quit()
        {
            IsQuitting = true;
            quitting?.Invoke();
        }
    }

    /// <summary>Writes to standard error, only when WELRINOR_LOG is set (standard output is the text front's).</summary>
    public static class Debug
    {
        static readonly bool on = !string.IsNullOrEmpty(Environment.GetEnvironmentVariable("WELRINOR_LOG"));
        public static void Log(object message) { if (on) Console.Error.WriteLine(message); }
        public static void LogWarning(object message) { if (on) Console.Error.WriteLine("Warning: " + message); }
        public static void LogError(object message) { if (on) Console.Error.WriteLine("Error: " + message); }
        /// <summary>Always written, and kept in PlayerLoop.Errors.</summary>
        public static void LogException(Exception exception) => PlayerLoop.Report(exception);
    }

    public static class Screen
    {
        public static int width => 1920;
        public static int height => 1080;
        public static ScreenOrientation orientation { get; set; } = ScreenOrientation.LandscapeLeft;
        public static bool autorotateToLandscapeLeft { get; set; }
        public static bool autorotateToLandscapeRight { get; set; }
        public static bool autorotateToPortrait { get; set; }
        public static bool autorotateToPortraitUpsideDown { get; set; }
    }

    public static class Input
    {
        /// <summary>Set by the text front.</summary>
        public static Vector3 mousePosition { get; set; }
    }

    public static class SystemInfo
    {
        static string id;
        /// <summary>A hash of /etc/machine-id (or of the machine name): stable on one machine.</summary>
        public static string deviceUniqueIdentifier => id ??= Convert.ToHexString(SHA1.HashData(Encoding.UTF8.GetBytes(
            File.Exists("/etc/machine-id") ? File.ReadAllText("/etc/machine-id").Trim() : Environment.MachineName))).ToLowerInvariant();
    }

    /// <summary>A fixed orthographic projection along the camera's own axes: 100 pixels a unit,
    /// the camera's position at the centre of the 1920x1080 screen, z the depth in front of it.</summary>
    public class Camera : Behaviour
    {
        const float PixelsPerUnit = 100;
        public static Camera main => GameObject.FindGameObjectWithTag("MainCamera")?.GetComponent<Camera>();

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            var local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            return new Vector3(Screen.width / 2f + local.x * PixelsPerUnit, Screen.height / 2f + local.y * PixelsPerUnit, local.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 position) => transform.position + transform.rotation *
            new Vector3((position.x - Screen.width / 2f) / PixelsPerUnit, (position.y - Screen.height / 2f) / PixelsPerUnit, position.z);
    }

    public class Canvas : Behaviour { }

    /// <summary>The UI lives in screen pixels around the screen's centre (the canvas at the origin, scale 1).</summary>
    public static class RectTransformUtility
    {
        static Vector3 UIPoint(Vector2 screenPoint) => new Vector3(screenPoint.x - Screen.width / 2f, screenPoint.y - Screen.height / 2f, 0);

        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            localPoint = rect.InverseTransformPoint(UIPoint(screenPoint));
            return true;
        }

        public static bool ScreenPointToWorldPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector3 worldPoint)
        {
            worldPoint = UIPoint(screenPoint);
            worldPoint.z = rect.position.z;
            return true;
        }
    }

    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
        public bool isTrigger { get; set; }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = Vector3.one;

        /// <summary>The box in the world, axis-aligned around the rotated box: the object's position, rotation and lossy scale.</summary>
        internal (Vector3 min, Vector3 max) Bounds()
        {
            var scale = transform.lossyScale;
            var c = transform.position + transform.rotation * Vector3.Scale(center, scale);
            var half = Vector3.zero;
            foreach (var axis in new[] { new Vector3(size.x * scale.x / 2, 0, 0), new Vector3(0, size.y * scale.y / 2, 0), new Vector3(0, 0, size.z * scale.z / 2) })
            {
                var a = transform.rotation * axis;
                half += new Vector3(Math.Abs(a.x), Math.Abs(a.y), Math.Abs(a.z));
            }
            return (c - half, c + half);
        }
    }

    /// <summary>Box colliders only, triggers included, only enabled colliders on active objects.</summary>
    public static class Physics
    {
        static IEnumerable<BoxCollider> Boxes() =>
            PlayerLoop.live.OfType<BoxCollider>().Where(b => b.enabled && b.gameObject.activeInHierarchy).ToList();

        public static Collider[] OverlapBox(Vector3 center, Vector3 halfExtents) => OverlapBox(center, halfExtents, Quaternion.identity);

        /// <summary>The rotated box is taken as the axis-aligned box around it.</summary>
        public static Collider[] OverlapBox(Vector3 center, Vector3 halfExtents, Quaternion orientation)
        {
            Vector3 h = Vector3.zero;
            foreach (var corner in new[] { new Vector3(1, 0, 0), new Vector3(0, 1, 0), new Vector3(0, 0, 1) })
            {
                var axis = orientation * Vector3.Scale(corner, halfExtents);
                h += new Vector3(Math.Abs(axis.x), Math.Abs(axis.y), Math.Abs(axis.z));
            }
            Vector3 min = center - h, max = center + h;
            return Boxes().Where(b =>
            {
                var (bmin, bmax) = b.Bounds();
                return bmin.x <= max.x && bmax.x >= min.x && bmin.y <= max.y && bmax.y >= min.y && bmin.z <= max.z && bmax.z >= min.z;
            }).ToArray<Collider>();
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance)
        {
            var d = direction / Math.Max(direction.magnitude, 1e-9f);
            return Boxes().Any(b =>
            {
                var (min, max) = b.Bounds();
                float near = 0, far = maxDistance;
                float[] o = { origin.x, origin.y, origin.z }, v = { d.x, d.y, d.z }, lo = { min.x, min.y, min.z }, hi = { max.x, max.y, max.z };
                for (int i = 0; i < 3; i++)
                {
                    if (Math.Abs(v[i]) < 1e-9f) { if (o[i] < lo[i] || o[i] > hi[i]) return false; continue; }
                    float t1 = (lo[i] - o[i]) / v[i], t2 = (hi[i] - o[i]) / v[i];
                    near = Math.Max(near, Math.Min(t1, t2));
                    far = Math.Min(far, Math.Max(t1, t2));
                    if (near > far) return false;
                }
                return true;
            });
        }
    }

    public class Renderer : Component
    {
        Material m_Material;
        /// <summary>The renderer's own material (a blank one until set).</summary>
        public Material material
        {
            get => m_Material ??= new Material { _name = name };
            set => m_Material = value;
        }
    }

    public class SpriteRenderer : Renderer
    {
        [SerializeField] Sprite m_Sprite;
        public Sprite sprite { get => m_Sprite; set => m_Sprite = value; }
    }

    public class SkinnedMeshRenderer : Renderer { }

    public class LineRenderer : Renderer
    {
        Vector3[] m_Positions = new Vector3[0];
        public int positionCount
        {
            get => m_Positions.Length;
            set => Array.Resize(ref m_Positions, value);
        }
        public void SetPosition(int index, Vector3 position) => m_Positions[index] = position;
    }

    public class TrailRenderer : Renderer
    {
        public void Clear() { }
    }

    public class Animator : Behaviour
    {
        readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        public float speed { get; set; } = 1;
        public void SetBool(string name, bool value) => bools[name] = value;
    }

    public class Sprite : Object { }
    public class Font : Object { }
    public class AudioClip : Object { }

    public class Material : Object
    {
        readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
        public void SetColor(string name, Color value) => colors[name] = value;
    }

    public class TextAsset : Object
    {
        public string text { get; }
        internal TextAsset() : this("") { }
        internal TextAsset(string text) { this.text = text; }
        public override string ToString() => text;   // as Unity: the game reads tables by `asset + ""`
    }
}
