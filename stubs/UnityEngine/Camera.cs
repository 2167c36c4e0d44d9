// Part of the engine stand-in: Camera (with the screen/world conversions computed for real), Screen, Resolution,
// Cursor and QualitySettings as holders of their values.
using System.Linq;

namespace UnityEngine
{
    public enum CameraClearFlags { Skybox = 1, SolidColor = 2 }

    public class Camera : Behaviour
    {
        /// <summary>
        /// This is a fixed value here, unlike Unity, where fieldOfView is a property that can be
        /// set.
        /// </summary>
        const float fieldOfView = 60f;

        public static Camera main
        {
            get { return World.FindObjects(typeof(Camera)).Cast<Camera>().FirstOrDefault(c => c.enabled && c.CompareTag("MainCamera")); }
        }

        public bool orthographic { get; set; }
        public float orthographicSize { get; set; } = 5f;
        /// <summary>
        /// This is fixed here, unlike Unity, where the near clip plane can be set.
        /// </summary>
        public float nearClipPlane { get { return 0.3f; } }
        public float depth { get; set; }
        public int cullingMask { get; set; } = -1;
        public CameraClearFlags clearFlags { get; set; } = CameraClearFlags.Skybox;
        public Color backgroundColor { get; set; } = new Color(0.19f, 0.3f, 0.47f, 0f);
        public Rect rect { get; set; } = new Rect(0f, 0f, 1f, 1f);

        // Screen to viewport to camera space (x right, y up, z forward: distance from the camera) to world.
        public Vector3 ScreenToWorldPoint(Vector3 s)
        {
            var r = rect;
            var p = new Rect(r.x * Screen.width, r.y * Screen.height, r.width * Screen.width, r.height * Screen.height);
            var v = new Vector3((s.x - p.x) / p.width, (s.y - p.y) / p.height, s.z);
            float aspect = p.height > 0f ? p.width / p.height : 1f;
            float halfH = orthographic ? orthographicSize : v.z * Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
            var c = new Vector3((v.x * 2f - 1f) * halfH * aspect, (v.y * 2f - 1f) * halfH, v.z);
            return transform.position + transform.rotation * c;
        }
    }

    public struct Resolution
    {
        public int width { get; set; }
        public int height { get; set; }
    }

    public static class Screen
    {
        public static int width { get; private set; } = 1920;
        public static int height { get; private set; } = 1080;
        public static bool fullScreen { get; private set; } = true;
        public static Resolution currentResolution { get { return new Resolution { width = width, height = height }; } }
        /// <summary>
        /// This is a fixed list here, unlike Unity, which lists the modes the monitor supports.
        /// </summary>
        public static Resolution[] resolutions
        {
            get
            {
                return new[] { new[] { 1280, 720 }, new[] { 1366, 768 }, new[] { 1600, 900 }, new[] { 1920, 1080 } }
                    .Select(r => new Resolution { width = r[0], height = r[1] }).ToArray();
            }
        }
        /// <summary>
        /// The new size takes effect at once here, unlike Unity, where the switch happens when the
        /// current frame ends.
        /// </summary>
        public static void SetResolution(int width, int height, bool fullscreen)
        {
            Screen.width = width;
            Screen.height = height;
            fullScreen = fullscreen;
        }
    }

    public static class Cursor
    {
        public static bool visible { get; set; } = true;
    }

    public static class QualitySettings
    {
        static int level = 2;
        public static string[] names { get; } = { "Low", "Medium", "High", "Ultra" };
        public static int GetQualityLevel() { return level; }
        public static void SetQualityLevel(int index, bool applyExpensiveChanges) { level = Mathf.Clamp(index, 0, names.Length - 1); }
        public static int vSyncCount { get; set; } = 1;
        public static int antiAliasing { get; set; }
    }
}
